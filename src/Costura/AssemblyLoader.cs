/*
 * Resolves assembly loads the runtime cannot satisfy by loading them from Deflate-compressed
 * manifest resources inside the executing assembly. Attach hooks ResolveAssembly to
 * AppDomain.AssemblyResolve only once. Each request first checks a cache of names that failed
 * before, then the assemblies already loaded, matched by name and culture. After that it checks
 * the embedded resource table, keyed by the lowercased simple name with any culture prefix. A
 * match is inflated into memory and passed to Assembly.Load, and a miss is recorded in the null
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;

namespace Costura
{
    [CompilerGenerated]
    static class AssemblyLoader
    {
        /// <summary>
        /// Guards nullCache, because AssemblyResolve can be raised on several threads at once.
        /// </summary>
        static readonly object nullCacheLock = new object();

        /// <summary>
        /// Keys are the exact requested display names that found no embedded resource, compared
        /// case-sensitively; a hit makes ResolveAssembly return null without searching again.
        /// </summary>
        static readonly Dictionary<string, bool> nullCache = new Dictionary<string, bool>();

        /// <summary>
        /// Keys are in the form GetAssemblyResourceName produces; the ".compressed" suffix on each
        /// value makes LoadStream inflate the resource.
        /// </summary>
        static readonly Dictionary<string, string> assemblyNames = new Dictionary<string, string>
        {
            {"brandinfomanaged", "costura.brandinfomanaged.dll.compressed"},
            {"costura", "costura.costura.dll.compressed"},
            {"microsoft.win32.registry", "costura.microsoft.win32.registry.dll.compressed"},
            {"proxysdklogging", "costura.proxysdklogging.dll.compressed"},
            {"system.security.principal.windows", "costura.system.security.principal.windows.dll.compressed"}
        };

        /// <summary>
        /// With no entries, symbol lookups find nothing and assemblies are loaded without symbols.
        /// </summary>
        static readonly Dictionary<string, string> symbolNames = new Dictionary<string, string>
        {
        };

        static string CultureToString(CultureInfo culture)
        {
            // Mapping null to empty lets callers compare cultures as plain strings without null
            // checks.
            if (culture == null)
            {
                return string.Empty;
            }

            return culture.Name;
        }

        static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;
            var assemblies = currentDomain.GetAssemblies();
            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();
                if (string.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) && string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }
            return null;
        }

        static string GetAssemblyResourceName(AssemblyName requestedAssemblyName)
        {
            var resourceName = requestedAssemblyName.Name.ToLowerInvariant();
            // Requests that carry a culture get a prefix: "Foo" with culture "de-DE" becomes
            // "de-de.foo", while a neutral "Foo" stays "foo".
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                resourceName = (CultureToString(requestedAssemblyName.CultureInfo) + "." + resourceName).ToLowerInvariant();
            }
            return resourceName;
        }

        static void CopyTo(Stream source, Stream destination)
        {
            var array = new byte[81920];
            int count;
            // Read returning 0 marks the end of the stream; a short read only copies the count
            // actually read.
            while ((count = source.Read(array, 0, array.Length)) != 0)
            {
                destination.Write(array, 0, count);
            }
        }

        static Stream LoadStream(string fullName)
        {
            var thisAssembly = Assembly.GetExecutingAssembly();
            // Inflated bytes go into a MemoryStream rewound to 0, so the using blocks can dispose
            // the resource and deflate streams while the caller still reads the copy.
            if (fullName.EndsWith(".compressed"))
            {
                using (var input = thisAssembly.GetManifestResourceStream(fullName))
                using (var compressedStream = new DeflateStream(input, CompressionMode.Decompress))
                {
                    var uncompressedStream = new MemoryStream();
                    CopyTo(compressedStream, uncompressedStream);
                    uncompressedStream.Position = 0;
                    return uncompressedStream;
                }
            }
            return thisAssembly.GetManifestResourceStream(fullName);
        }

        static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            // A name missing from the table yields null, which callers treat as "not embedded".
            if (resourceNames.TryGetValue(name, out string resourceName))
            {
                return LoadStream(resourceName);
            }

            return null;
        }

        static byte[] ReadStream(Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var assemblyResourceName = GetAssemblyResourceName(requestedAssemblyName);

            byte[] assemblyBytes;
            using (var assemblyStream = LoadStream(assemblyNames, assemblyResourceName))
            {
                // Returning null here lets ResolveAssembly cache the miss and try its fallback.
                if (assemblyStream == null)
                {
                    return null;
                }
                assemblyBytes = ReadStream(assemblyStream);
            }

            using (var symbolsStream = LoadStream(symbolNames, assemblyResourceName))
            {
                if (symbolsStream != null)
                {
                    var symbolsBytes = ReadStream(symbolsStream);
                    return Assembly.Load(assemblyBytes, symbolsBytes);
                }
            }

            return Assembly.Load(assemblyBytes);
        }

        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            var name = e.Name;
            var requestedAssemblyName = new AssemblyName(name);

            lock (nullCacheLock)
            {
                // Checked first so that names already known to be missing skip the assembly scan
                // and resource lookup.
                if (nullCache.ContainsKey(name))
                {
                    return null;
                }
            }

            // Reusing a loaded match avoids loading a second copy of the same assembly from bytes.
            var existingAssembly = ReadExistingAssembly(requestedAssemblyName);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, requestedAssemblyName);
            if (assembly == null)
            {
                lock (nullCacheLock)
                {
                    // The miss is recorded before the fallback, so later requests for this name
                    // return null even if Assembly.Load below succeeds.
                    nullCache[name] = true;
                }
                // Only retargetable references get a normal load by name; other misses return
                // null.
                if ((requestedAssemblyName.Flags & AssemblyNameFlags.Retargetable) != 0)
                {
                    assembly = Assembly.Load(requestedAssemblyName);
                }
            }

            return assembly;
        }

        private static int isAttached;

        public static void Attach(bool subscribe = true)
        {
            // Exchange sets the flag and returns its previous value, so only the first call goes
            // on, even when that call passed subscribe as false.
            if (Interlocked.Exchange(ref isAttached, 1) == 1)
            {
                return;
            }
            if (subscribe)
            {
                var appDomain = AppDomain.CurrentDomain;
                appDomain.AssemblyResolve += ResolveAssembly;
            }
        }
    }
}
