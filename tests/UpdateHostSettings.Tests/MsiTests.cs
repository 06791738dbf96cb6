/*
 * Tests UHSTask.GetHostMsiVersion and GetMsiVersion against installer images that wixl builds on
 * the fly from data/Host.wxs. Each image gets its own name, version, platform and upgrade code.
 * GetHostMsiVersion returns the version only when the image's bitness matches the requested one
 * and the product is a host. Otherwise it returns "" and puts a message in errors. GetMsiVersion
 * reads the version of any image, and a plain text file plays the part of a file that cannot be
 * opened as an installer.
 */
using System;
using System.Diagnostics;
using System.IO;
using UpdateHostSettings;
using Xunit;

namespace UpdateHostSettings.Tests
{
    public class MsiTests
    {
        /// <summary>
        /// The upgrade code MakeMsi uses by default. The other-product tests pass a different code
        /// together with a different name.
        /// </summary>
        public const string HostUpgradeCode = "{EA621266-B692-11D4-8526-00A0243F43C0}";

        /// <summary>
        /// Makes an install image with wixl from data/Host.wxs.
        /// </summary>
        public static string MakeMsi(string fileName, string version, string platform, string upgradeCode = HostUpgradeCode, string name = "Fabrikam Host")
        {
            // Each call builds in a new GUID-named folder under the temp path, so images with the
            // same file name never overwrite each other.
            string folder = Path.Combine(Path.GetTempPath(), "uhs-tests", "msi-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string msi = Path.Combine(folder, fileName);
            // wixl is started directly (UseShellExecute false), so it must be on the PATH. As the
            // tests pair them, INTEL yields a 32-bit image and AMD64 a 64-bit one.
            ProcessStartInfo start = new ProcessStartInfo("wixl", string.Format("-D Name=\"{0}\" -D Version={1} -D Platform={2} -D UpgradeCode={3} -o \"{4}\" \"{5}\"",
                name, version, platform, upgradeCode, msi, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Host.wxs"))) { UseShellExecute = false };
            using (Process wixl = Process.Start(start))
            {
                wixl.WaitForExit();
                // A nonzero exit code stops the test here, so a failed build is never mistaken for
                // a refused image.
                Assert.Equal(0, wixl.ExitCode);
            }
            return msi;
        }

        /// <summary>
        /// errors starts as null and must be "" after a success, so the method sets it even when
        /// nothing goes wrong.
        /// </summary>
        [Fact]
        public void HostImageOfTheWantedBitnessGivesItsVersion()
        {
            string errors = null;
            Assert.Equal("10.1.3500", UHSTask.GetHostMsiVersion(MakeMsi("Host.msi", "10.1.3500", "INTEL"), false, ref errors));
            Assert.Equal("", errors);
            Assert.Equal("10.1.3600", UHSTask.GetHostMsiVersion(MakeMsi("Host-x64.msi", "10.1.3600", "AMD64"), true, ref errors));
        }

        /// <summary>
        /// A mismatch in either direction gives "" and a message naming the bitness that was
        /// expected.
        /// </summary>
        [Theory]
        [InlineData("INTEL", true, "Expected 64-bit installer for Fabrikam Host, but MSI is wrong bitness/architecture.")]
        [InlineData("AMD64", false, "Expected 32-bit installer for Fabrikam Host, but MSI is wrong bitness/architecture.")]
        public void ImageOfTheOtherBitnessIsRefused(string platform, bool want64Bit, string message)
        {
            string errors = null;
            Assert.Equal("", UHSTask.GetHostMsiVersion(MakeMsi("Host.msi", "10.1.3500", platform), want64Bit, ref errors));
            Assert.Equal(message, errors);
        }

        /// <summary>
        /// The bitness matches here (INTEL with 32-bit wanted), so the refusal can only come from
        /// the product name, which the message quotes.
        /// </summary>
        [Fact]
        public void ImageOfAnotherProductIsRefusedByName()
        {
            string errors = null;
            string msi = MakeMsi("Other.msi", "2.0.0", "INTEL", "{11111111-2222-3333-4444-555555555555}", "Contoso Viewer");
            Assert.Equal("", UHSTask.GetHostMsiVersion(msi, false, ref errors));
            Assert.Equal("This MSI is not a Host installer, product name is 'Contoso Viewer'", errors);
        }

        /// <summary>
        /// Each method returns "" with its own message prefix. Only the prefixes are checked
        /// because the error code that follows them varies.
        /// </summary>
        [Fact]
        public void FileThatIsNotAnImageCannotBeOpened()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "not an installer");
            string errors = null;
            Assert.Equal("", UHSTask.GetHostMsiVersion(file, false, ref errors));
            Assert.StartsWith("Cannot open MSI file, error code = ", errors);
            Assert.Equal("", UHSTask.GetMsiVersion(file, ref errors));
            Assert.StartsWith("GetMsiVersion(" + file + ") cannot open MSI, rc = ", errors);
        }

        /// <summary>
        /// GetMsiVersion checks neither bitness nor product name: a 64-bit image of another product
        /// still yields its version.
        /// </summary>
        [Fact]
        public void GetMsiVersionReadsAnyImagesVersion()
        {
            string errors = null;
            Assert.Equal("2.0.1", UHSTask.GetMsiVersion(MakeMsi("Other.msi", "2.0.1", "AMD64", "{11111111-2222-3333-4444-555555555555}"), ref errors));
        }
    }
}
