// Stand-in for ADOX.Catalog (COM): Create makes the empty database file named by Data Source=;
// its tables are then added through the ODBC driver (stubs/odbc), which keeps them in SQLite.
using System.IO;
using System.Text.RegularExpressions;

namespace ADOX
{
    public class Catalog
    {
        public object Create(string ConnectString)
        {
            string path = Regex.Match(ConnectString, "Data Source=([^;]*)").Groups[1].Value;
            File.WriteAllBytes(path, new byte[0]);
            return null;
        }
    }
}
