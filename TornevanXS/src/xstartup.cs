/*
 * Verifies named files in the executable's folder against SHA-256 values stored in a
 * password-protected SQLite database, one table per file: shastymexe, shata and shaxs.
 * Authorize_DB_Connect must run first: it copies the deployed database into the user's local
 * application data folder, encrypts that copy, and opens the static connection that every query
 * here uses. Each check method hashes its file and reads the program version. It seeds its table
 * when empty, rewrites the stored row when the version differs, and throws when the stored hash
 * differs from the computed one.
 */
using System;
using System.Windows.Forms;
using System.Data.SQLite;

namespace Tornevan.XS
{
    /// <summary>
    /// Every member is static and shares the one connection held in authconn, so the class works as
    /// a single process-wide gate.
    /// </summary>
    public class xstartup
    {
        /// <summary>
        /// Assigned by Get_Connected_Authorize; every insert, update and select below depends on it
        /// being opened first.
        /// </summary>
        public static SQLiteConnection authconn;

        /// <summary>
        /// Returns the flag it is given: false gives false and true gives true, and nothing is
        /// allocated along the way.
        /// </summary>
        public static bool Load_Flashcard_Cache(bool Allocate_Cache)
        {

            if (!Allocate_Cache)
            {
                return false;
            }

            return true;


        }



        /// <summary>
        /// The hash is Util_Misc's text form, each byte's decimal value appended in turn, so bytes
        /// 10 and 255 give "10255". It is compared only against text produced the same way.
        /// </summary>
        public static void check_shastymexe(string The_EXE_Name)
        {
            // hash the file passed then return broken out into a string.
            string thedatabasestringvalue = Util_Misc.computeSHA256_hash_value(The_EXE_Name);

            // get the current string version build from the manifest.
            string theprogramversion = Util_Misc.get_program_version();

            // using the SELECT count(*) from shastymexe - insert or update the string version.

            if (Get_shastymexe_recordcount() == 0)
            {
                // string paramversion, string paramhash
                Insert_shastymexe(theprogramversion, thedatabasestringvalue);

            }

            // After the seeding insert above, the table holds at least one row, so this read has a
            // value to return.
            string getsha256version = Get_shastymexe_version();

            if (theprogramversion != getsha256version)
            {
                // string paramversion, string paramhash
                Update_shastymexe(theprogramversion, thedatabasestringvalue);

            }

            // use the input version - we have just inserted or updated - now compare the hash
            // values.

            string getsha256value = Get_shastymexe_value();

            if (thedatabasestringvalue != getsha256value)
            {

                throw new Exception(string.Empty);


            }

        }




        /// <summary>
        /// A database error is rethrown as a plain Exception carrying the same message, so callers
        /// cannot catch it as SQLiteException here, unlike the other inserts.
        /// </summary>
        public static int Insert_shastymexe(string paramversion, string paramhash)
        {
            try
            {

                SQLiteCommand insertcommand = new SQLiteCommand(authconn);

                // (version, sha256)
                insertcommand.CommandText = "INSERT INTO shastymexe (version, sha256) Values (@versionParm, @hashParm)";

                insertcommand.Parameters.AddWithValue("@versionParm", paramversion);
                insertcommand.Parameters.AddWithValue("@hashParm", paramhash);

                return insertcommand.ExecuteNonQuery();

            }
            catch (SQLiteException theexception)
            {
                throw new Exception(theexception.Message);

            }


        }


        /// <summary>
        /// The statement has no WHERE clause, so it rewrites every row; the check only inserts into
        /// an empty table, so it normally holds one row.
        /// </summary>
        public static int Update_shastymexe(string paramversion, string paramhash)
        {

            SQLiteCommand updatecommand = new SQLiteCommand(authconn);


            updatecommand.CommandText = "Update shastymexe set version = @versionparm, sha256 = @hashparm";

            updatecommand.Parameters.AddWithValue("@versionParm", paramversion);
            updatecommand.Parameters.AddWithValue("@hashparm", paramhash);

            // Commit the changes.
            return updatecommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads the first row returned; the cast requires the sha256 column to hold text, since a
        /// NULL comes back as DBNull and cannot be cast to string.
        /// </summary>
        public static string Get_shastymexe_value()
        {

            using (SQLiteCommand sqlCommand = new SQLiteCommand(authconn))
            {
                sqlCommand.CommandText = "SELECT sha256 FROM shastymexe";
                using (SQLiteDataReader sqlReader = sqlCommand.ExecuteReader())
                {
                    // 'sha256'
                    sqlReader.Read();
                    return (string)sqlReader["sha256"];
                }
            }

        }

        /// <summary>
        /// Same single-row read as Get_shastymexe_value, but for the version column that
        /// check_shastymexe compares with the running build.
        /// </summary>
        public static string Get_shastymexe_version()
        {

            using (SQLiteCommand sqlCommand = new SQLiteCommand(authconn))
            {
                sqlCommand.CommandText = "SELECT version FROM shastymexe";
                using (SQLiteDataReader sqlReader = sqlCommand.ExecuteReader())
                {
                    sqlReader.Read();
                    return (string)sqlReader["version"];
                }
            }
        }

        /// <summary>
        /// SQLite returns count(*) as a 64-bit integer, which Convert.ToInt32 narrows for the zero
        /// test in the check.
        /// </summary>
        public static int Get_shastymexe_recordcount()
        {

            try
            {

                SQLiteCommand getcountcommand = new SQLiteCommand(authconn);
                getcountcommand.CommandText = "SELECT count(*) FROM shastymexe";
                return Convert.ToInt32(getcountcommand.ExecuteScalar());


            }
            catch (SQLiteException)
            {

                // Any SQL failure, such as a missing table, surfaces as a plain Exception rather
                // than an SQLiteException.
                throw new Exception(string.Empty);

            }



        }

        #region authorize database connection

        /// <summary>
        /// The order matters: setup guarantees the database file exists and is encrypted before the
        /// connect step opens it with the password.
        /// </summary>
        public static void Authorize_DB_Connect(string Global_DB_Directory, string Global_DB_Data_Directory, string Global_Authorization_DB_Name)
        {

            Set_up_authorize_db(Global_DB_Directory, Global_DB_Data_Directory, Global_Authorization_DB_Name);
            Get_Connected_Authorize(Global_DB_Directory, Global_DB_Data_Directory, Global_Authorization_DB_Name);

        }

        /// <summary>
        /// Builds the path LocalApplicationData, then Glbl_DB_Dir, then Glbl_DB_Data_Dir, creating
        /// any folders that are missing.
        /// </summary>
        public static void Set_up_authorize_db(string Glbl_DB_Dir, string Glbl_DB_Data_Dir, string Glbl_Auth_DB_Name)
        {

            string folderPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), Glbl_DB_Dir);
            folderPath = System.IO.Path.Combine(folderPath, Glbl_DB_Data_Dir);
            if (!System.IO.Directory.Exists(folderPath))
            {
                // This's where we store the database for this application..
                System.IO.Directory.CreateDirectory(folderPath);
            }

            // this is where the *.db that is deployed with the app resides.
            string startupPath = System.IO.Path.Combine(Application.StartupPath, Glbl_Auth_DB_Name);

            // The copy's path must match the one Get_Connected_Authorize rebuilds from the same
            // three arguments.
            string filePath = System.IO.Path.Combine(folderPath, Glbl_Auth_DB_Name);

            // Copy the *.db database file to the folder
            if (!System.IO.File.Exists(filePath))
            {
                // Runs only when no copy exists, so stored hashes survive later starts; File.Copy
                // throws if the deployed file is absent from the startup folder.
                System.IO.File.Copy(startupPath, filePath);
                // The deployed database is plain; its copy is encrypted once, with the password that
                // Get_Connected_Authorize opens it with.
                using (SQLiteConnection seedconn = new SQLiteConnection("data source=\"" + filePath + "\""))
                {
                    seedconn.Open();
                    seedconn.ChangePassword("DB_PASSWORD_PLACEHOLDER");
                }
            }
        }


        /// <summary>
        /// Replaces authconn with a new connection on each call; the password must be set before
        /// Open so the encrypted copy can be read.
        /// </summary>
        public static void Get_Connected_Authorize(string Glbl_DB_Dir, string Glbl_DB_Data_Dir, string Glbl_Auth_DB_Name)
        {
            string authorize_db_path = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), Glbl_DB_Dir), Glbl_DB_Data_Dir), Glbl_Auth_DB_Name);

            // set the database password.
            authconn = new SQLiteConnection("data source=\"" + authorize_db_path + "\"");
            // Must equal the string passed to ChangePassword in Set_up_authorize_db, or the
            // encrypted file cannot be read.
            authconn.SetPassword("DB_PASSWORD_PLACEHOLDER");

            // Get the connection - i.e., Get the file.
            authconn.Open();

        }

        /// <summary>
        /// Closes the shared connection; the hash queries need Get_Connected_Authorize again before
        /// they can run.
        /// </summary>
        public static void Authorize_DB_Close_Connection()
        {
            authconn.Close();
        }
        #endregion


        /// <summary>
        /// Same seed, re-baseline and compare sequence as check_shastymexe, applied to the file
        /// named by The_TA_Name and stored in table shata.
        /// </summary>
        public static void check_shata(string The_TA_Name)
        {
            // hash the file passed then return broken out into a string.
            string thedatabasestringvalue = Util_Misc.computeSHA256_hash_value(The_TA_Name);

            // get the current string version build from the manifest.
            string theprogramversion = Util_Misc.get_program_version();

            // using the SELECT count(*) from shata - insert or update the string version.

            if (Get_shata_recordcount() == 0)
            {
                // string paramversion, string paramhash
                Insert_shata(theprogramversion, thedatabasestringvalue);

            }

            string getsha256version = Get_shata_version();

            // A version change overwrites the stored hash with the current one, so only a
            // same-version mismatch fails below.
            if (theprogramversion != getsha256version)
            {
                // string paramversion, string paramhash
                Update_shata(theprogramversion, thedatabasestringvalue);

            }

            // use the input version - we have just inserted or updated - now compare the hash
            // values.

            string getsha256value = Get_shata_value();

            // Reached with the stored value either just written or left from an earlier run of the
            // same version.
            if (thedatabasestringvalue != getsha256value)
            {

                throw new Exception(string.Empty);


            }

        }


        /// <summary>
        /// Unlike Insert_shastymexe, SQLite errors here propagate unchanged as SQLiteException.
        /// </summary>
        public static int Insert_shata(string paramversion, string paramhash)
        {

            SQLiteCommand insertcommand = new SQLiteCommand(authconn);

            // (version, sha256)
            insertcommand.CommandText = "INSERT INTO shata (version, sha256) Values (@versionParm, @hashParm)";

            insertcommand.Parameters.AddWithValue("@versionParm", paramversion);
            insertcommand.Parameters.AddWithValue("@hashParm", paramhash);

            return insertcommand.ExecuteNonQuery();

        }


        /// <summary>
        /// Without a WHERE clause this updates every row of shata at once.
        /// </summary>
        public static int Update_shata(string paramversion, string paramhash)
        {

            SQLiteCommand updatecommand = new SQLiteCommand(authconn);


            updatecommand.CommandText = "Update shata set version = @versionparm, sha256 = @hashparm";

            updatecommand.Parameters.AddWithValue("@versionParm", paramversion);
            updatecommand.Parameters.AddWithValue("@hashparm", paramhash);

            // Commit the changes.
            return updatecommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns the sha256 text of the first row, which check_shata compares with the freshly
        /// computed hash.
        /// </summary>
        public static string Get_shata_value()
        {

            using (SQLiteCommand sqlCommand = new SQLiteCommand(authconn))
            {
                sqlCommand.CommandText = "SELECT sha256 FROM shata";
                using (SQLiteDataReader sqlReader = sqlCommand.ExecuteReader())
                {
                    // 'sha256'
                    sqlReader.Read();
                    return (string)sqlReader["sha256"];
                }
            }

        }

        /// <summary>
        /// Returns the first row's version text, which check_shata compares with
        /// get_program_version's four-part string.
        /// </summary>
        public static string Get_shata_version()
        {

            using (SQLiteCommand sqlCommand = new SQLiteCommand(authconn))
            {
                sqlCommand.CommandText = "SELECT version FROM shata";
                using (SQLiteDataReader sqlReader = sqlCommand.ExecuteReader())
                {
                    sqlReader.Read();
                    return (string)sqlReader["version"];
                }
            }
        }

        /// <summary>
        /// Converts the 64-bit count(*) result to int; SQL errors become a plain Exception.
        /// </summary>
        public static int Get_shata_recordcount()
        {

            try
            {

                SQLiteCommand getcountcommand = new SQLiteCommand(authconn);
                getcountcommand.CommandText = "SELECT count(*) FROM shata";
                return Convert.ToInt32(getcountcommand.ExecuteScalar());


            }
            catch (SQLiteException)
            {

                throw new Exception(string.Empty);

            }



        }

        /// <summary>
        /// Third instance of the same check, for the file named by The_XS_Name and table shaxs; its
        /// tolerance of new versions comes from the update step.
        /// </summary>
        public static void check_shaxs(string The_XS_Name)
        {
            // hash the file passed then return broken out into a string.
            string thedatabasestringvalue = Util_Misc.computeSHA256_hash_value(The_XS_Name);

            // get the current string version build from the manifest.
            string theprogramversion = Util_Misc.get_program_version();

            // using the SELECT count(*) from shaxs - insert or update the string version.

            if (Get_shaxs_recordcount() == 0)
            {
                // string paramversion, string paramhash
                Insert_shaxs(theprogramversion, thedatabasestringvalue);

            }

            string getsha256version = Get_shaxs_version();

            if (theprogramversion != getsha256version)
            {
                // string paramversion, string paramhash
                Update_shaxs(theprogramversion, thedatabasestringvalue);

            }

            // use the input version - we have just inserted or updated - now compare the hash
            // values.

            string getsha256value = Get_shaxs_value();

            // A mismatch here means the file changed while the recorded version stayed the same.
            if (thedatabasestringvalue != getsha256value)
            {

                throw new Exception(string.Empty);


            }

        }


        /// <summary>
        /// Called only when shaxs is empty, so a first run stores the current file hash as the
        /// baseline.
        /// </summary>
        public static int Insert_shaxs(string paramversion, string paramhash)
        {

            SQLiteCommand insertcommand = new SQLiteCommand(authconn);

            // (version, sha256)
            insertcommand.CommandText = "INSERT INTO shaxs (version, sha256) Values (@versionParm, @hashParm)";

            insertcommand.Parameters.AddWithValue("@versionParm", paramversion);
            insertcommand.Parameters.AddWithValue("@hashParm", paramhash);

            return insertcommand.ExecuteNonQuery();

        }


        /// <summary>
        /// Rewrites every row in shaxs, keeping version and hash in step with the running build.
        /// </summary>
        public static int Update_shaxs(string paramversion, string paramhash)
        {

            SQLiteCommand updatecommand = new SQLiteCommand(authconn);


            updatecommand.CommandText = "Update shaxs set version = @versionparm, sha256 = @hashparm";

            updatecommand.Parameters.AddWithValue("@versionParm", paramversion);
            updatecommand.Parameters.AddWithValue("@hashparm", paramhash);

            // Commit the changes.
            return updatecommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads the stored baseline hash for the shaxs check from the first row returned.
        /// </summary>
        public static string Get_shaxs_value()
        {

            using (SQLiteCommand sqlCommand = new SQLiteCommand(authconn))
            {
                sqlCommand.CommandText = "SELECT sha256 FROM shaxs";
                using (SQLiteDataReader sqlReader = sqlCommand.ExecuteReader())
                {
                    // 'sha256'
                    sqlReader.Read();
                    return (string)sqlReader["sha256"];
                }
            }

        }

        /// <summary>
        /// Reads the stored version text for the shaxs check; the comparison in check_shaxs is an
        /// exact string match.
        /// </summary>
        public static string Get_shaxs_version()
        {

            using (SQLiteCommand sqlCommand = new SQLiteCommand(authconn))
            {
                sqlCommand.CommandText = "SELECT version FROM shaxs";
                using (SQLiteDataReader sqlReader = sqlCommand.ExecuteReader())
                {
                    sqlReader.Read();
                    return (string)sqlReader["version"];
                }
            }
        }

        /// <summary>
        /// Returns how many rows shaxs holds; zero triggers the seeding insert in check_shaxs.
        /// </summary>
        public static int Get_shaxs_recordcount()
        {

            try
            {

                SQLiteCommand getcountcommand = new SQLiteCommand(authconn);
                getcountcommand.CommandText = "SELECT count(*) FROM shaxs";
                return Convert.ToInt32(getcountcommand.ExecuteScalar());


            }
            catch (SQLiteException)
            {

                // Hides the SQLiteException type from callers, who see only a general Exception.
                throw new Exception(string.Empty);

            }
        }
    }
}
