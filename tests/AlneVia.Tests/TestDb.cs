using System;
using System.Data.SQLite;
using System.IO;

namespace AlneVia.Tests
{
    /// <summary>
    /// Opens a fresh copy of a seed database shipped beside the test assembly. The program sets a
    /// password before it opens its databases, which System.Data.SQLite supports on Windows only,
    /// so the tests open the connection themselves and hand it to the program's static field.
    /// </summary>
    internal static class TestDb
    {
        public static SQLiteConnection OpenCopy(string seedName)
        {
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "_" + seedName);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, seedName), copy);
            var conn = new SQLiteConnection("data source=\"" + copy + "\"");
            conn.Open();
            return conn;
        }
    }
}
