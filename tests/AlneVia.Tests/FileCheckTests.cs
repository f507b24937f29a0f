using System;
using System.IO;
using Tornevan.XS;
using Xunit;

namespace AlneVia.Tests
{
    using Util_Misc = Tornevan.XS.Util_Misc;

    /// <summary>
    /// Startup step TA256: each shipped file is hashed and checked against its row in
    /// authorize.db.
    /// </summary>
    [Collection("authorize.db")]
    public class FileCheckTests
    {
        [Theory]
        [InlineData("shastymexe")]
        [InlineData("shata")]
        [InlineData("shaxs")]
        public void File_check_records_accepts_refuses_and_rebaselines(string table)
        {
            Action<string> check = table == "shastymexe" ? xstartup.check_shastymexe
                : table == "shata" ? (Action<string>)xstartup.check_shata : xstartup.check_shaxs;
            string name = "ta256_" + table + ".bin";
            string path = Path.Combine(Util_Misc.Get_exec_path().LocalPath, name);
            File.WriteAllText(path, "first build");
            using (xstartup.authconn = TestDb.OpenCopy("authorize.db"))
            {
                // The first run records the version and the hash.
                check(name);
                Assert.Equal(Util_Misc.get_program_version(), Scalar("SELECT version FROM " + table));
                Assert.Equal(Util_Misc.computeSHA256_hash_value(name), Scalar("SELECT sha256 FROM " + table));

                // The unchanged file passes.
                check(name);

                // A changed file under the same version is refused.
                File.WriteAllText(path, "tampered build");
                Assert.ThrowsAny<Exception>(() => check(name));

                // A new version takes the new hash.
                Scalar("UPDATE " + table + " SET version = '0.0.0.0'");
                check(name);
                Assert.Equal(Util_Misc.computeSHA256_hash_value(name), Scalar("SELECT sha256 FROM " + table));
                Assert.Equal("1", Scalar("SELECT count(*) FROM " + table));
            }
            File.Delete(path);
        }

        private static string Scalar(string sql)
        {
            using (var cmd = new System.Data.SQLite.SQLiteCommand(sql, xstartup.authconn))
            {
                return Convert.ToString(cmd.ExecuteScalar());
            }
        }
    }
}
