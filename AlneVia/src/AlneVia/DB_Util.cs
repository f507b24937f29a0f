/*
 * Holds the program's database work as static methods around one shared SQLite connection, conn.
 * Set_up_db must run first: it places a working copy of the shipped database in the user's local
 * data folder and encrypts it. Get_Connected_SL then opens conn on that copy. The data methods
 * build parameterized commands on conn and map rows into the program's objects, while a few take
 * the caller's connection or open their own. Counters in the SysNums row advance by read, add one
 * and write back, and many readers report errors with a message box and a marker value instead of
 * throwing.
 */
using AlneVia.common_code.classes;
using AlneVia.common_code.stringfiles;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Windows;

namespace AlneVia
{
    /// <summary>
    /// Static-only holder: the private constructor below stops instances, so callers reach every
    /// member through the class and all of them share the single conn field.
    /// </summary>
    class DB_Util
    {
        private DB_Util() { }
        /// <summary>
        /// Shared by most methods in this class and left open between calls. It stays null until
        /// Get_Connected_SL assigns it, so a query made before that call fails on the null
        /// reference. DB_Close_Connection closes it but keeps the reference.
        /// </summary>
        public static SQLiteConnection conn;
        //#####################################################################
        //  Set up Speak To Your Mind Database
        //#####################################################################
        public static void Set_up_db()
        {
            // The working database lives under the local application data folder in "Speak To Your
            // Mind\Data". Get_Connected_SL rebuilds the same path in a single Combine call, so a
            // change to the folder names must be made in both places.
            string strUserAppDataPath = System.IO.Path.Combine
                                    (
                                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                        "Speak To Your Mind"
                                    );

            //  look for Data directory
            strUserAppDataPath = System.IO.Path.Combine(strUserAppDataPath, "Data");
            // Directory.CreateDirectory also succeeds on a folder that already exists; the test
            // only skips a call that would do nothing.
            if (!System.IO.Directory.Exists(strUserAppDataPath))
            {
                System.IO.Directory.CreateDirectory(strUserAppDataPath);
            }

            // The seed file is expected beside the running executable, since StartupPath is that
            // program's folder. If no seed is there on a first run, File.Copy below throws and no
            // working copy is made.
            string strAppSTYMDBPath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "STYM.db");

            string strUserSTYMDBPath = System.IO.Path.Combine(strUserAppDataPath, "STYM.db");

            // Only a first run copies. Once the user's file exists it is kept as it is, so data
            // written in earlier sessions survives later starts even when the seed beside the
            // program is replaced.
            if (!System.IO.File.Exists(strUserSTYMDBPath))
            {
                // File.Copy is called without the overwrite flag; the Exists test just above is
                // what makes the target path free.
                System.IO.File.Copy(strAppSTYMDBPath, strUserSTYMDBPath);
                // The shipped seed is plain; its copy is encrypted once, with the password that
                // Get_Connected_SL opens it with.
                using (SQLiteConnection seedconn = new SQLiteConnection("data source=\"" + strUserSTYMDBPath + "\""))
                {
                    // The seed connection carries no password, matching the plain shipped file,
                    // and the using block disposes of it once the new password is set.
                    seedconn.Open();
                    seedconn.ChangePassword("<database-password>");
                }
            }

        }//Set_up_db();

        /// <summary>
        /// Opens the shared conn on the user's working copy. Set_up_db has to run first so the file
        /// exists and is already encrypted with this same password. Each call assigns a new
        /// connection to conn without closing the one it held before.
        /// </summary>
        public static void Get_Connected_SL()
        {
            // The connection string is built as data source= followed by the quoted path; the
            // quotes keep a path with spaces, such as one through "Speak To Your Mind", inside one
            // value.
            string sldriver = "data source=";
            string slquote = @"""";

            //  The name of the database we are working will be the User's STYM.db file

            //  https://system.data.sqlite.org/index.html/doc/trunk/www/Welcome.wiki

            string sqldbframe = System.IO.Path.Combine
                                    (
                                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                        "Speak To Your Mind\\Data\\STYM.db"
                                    );

            // Must equal the password that Set_up_db gives ChangePassword, or the encrypted pages
            // of the working copy cannot be read through this connection.
            string stympass = "<database-password>";

            //-------------------------------------
            //  Password Protection
            //-------------------------------------
            //  https://system.data.sqlite.org/index.html/doc/trunk/www/readme.htm

            conn = new SQLiteConnection(sldriver + slquote + sqldbframe + slquote);
            // SetPassword has to come before Open, because the password is applied when the
            // connection opens the file.
            conn.SetPassword(stympass);
            conn.Open();
        }//Get_Connected_SL

        //#####################################################################
        //#####################################################################
        public static void DB_Close_Connection()
        {
            // Closes the shared connection; conn still refers to the closed object, so
            // Get_Connected_SL must run again before any further query.
            conn.Close();
        }//DB_Close_Connection

        //#####################################################################
        //#####################################################################
        //#####################################################################
        //#####################################################################

        //#####################################################################
        //  Check Burlington for One and Done
        //#####################################################################
        public static string Get_burlington()
        {
            // Returns the burlington text of the first Vermont row. With no rows, Read returns
            // false and the indexer below throws; a NULL value fails the string cast.
            string slSQL2;
            SQLiteDataReader sqlite_datareader2;
            slSQL2 = "" +
            "SELECT " +
                "burlington " +
            "FROM " +
                "Vermont";
            //--------------------------------
            SQLiteCommand sqlite_cmd2;
            sqlite_cmd2 = DB_Util.conn.CreateCommand();
            sqlite_cmd2.CommandText = slSQL2;

            // The reader is read once, so with several Vermont rows only the first is returned.
            sqlite_datareader2 = sqlite_cmd2.ExecuteReader();
            sqlite_datareader2.Read();
            return (string)sqlite_datareader2["burlington"];

        }//Get_burlington()

        /// <summary>
        /// Writes the fixed text "oneanddone" into burlington. The UPDATE has no WHERE clause, so
        /// every Vermont row takes it, and Get_burlington afterwards returns exactly that text.
        /// </summary>
        public static void burlingtons_done()
        {
            // do sql
            string slSQL;

            slSQL = "" +
            "Update " +
                "Vermont " +
            "Set " +
            "burlington = @settingparm";

            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            // The value is bound as a parameter rather than spliced into the SQL text, though here
            // it is a constant.
            sqlite_cmd.Parameters.AddWithValue("@settingparm", "oneanddone");
            sqlite_cmd.ExecuteNonQuery();
        }//burlingtons_done()


        //#####################################################################
        //  Method to build KEY VALUE for password driven
        //  File encryption
        //#####################################################################

        public static byte[] Get_Key_Value()
        {
            // Each byte is set to its own index, so the array holds 0, 1, 2 up to 31. Every call
            // builds a fresh array with the same 32 bytes, that is 256 bits.
            byte[] myKey = new byte[32];
            for (int i = 0; i < 32; i++)
            {
                myKey[i] = (byte)i;
            }
            return myKey;
        }//Get_Key_Value


        public static byte[] Get_IV_Value()
        {
            // Built the same way as the key: 16 bytes, 128 bits, holding 0 through 15, the same on
            // every call and every run.
            byte[] myIV = new byte[16];
            for (int i = 0; i < 16; i++)
            {
                myIV[i] = (byte)i;
            }
            return myIV;
        }//Get_IV_Value

        #region Regular test time diff works

        //#####################################################################
        //#####################################################################
        public static int Get_number_Of_trial_compares(string param_isafter)
        {


            // Counts Tdts rows whose isafter equals the argument. Any SQLiteException, for example
            // from a missing Tdts table, gives 0, the same result as no matching rows.
            try
            {

                // The command is bound to conn through its Connection property rather than
                // conn.CreateCommand; both give a command tied to the shared connection.
                SQLiteCommand sqlite_cmd2 = new SQLiteCommand();
                sqlite_cmd2.Connection = DB_Util.conn;
                sqlite_cmd2.CommandText = "" +
                "SELECT " +
                    "count(*) " +
                "FROM " +
                    "Tdts " +
                "WHERE " +
                    "isafter = @disafter";

                // isafter is compared as given, so the caller's text must match the stored value
                // exactly, case included.
                sqlite_cmd2.Parameters.AddWithValue("@disafter", param_isafter);


                // count(*) yields one row even when nothing matches, so ExecuteScalar has a value
                // to convert; Convert.ToInt32 accepts the integer type the provider hands back.
                return Convert.ToInt32(sqlite_cmd2.ExecuteScalar());
            }
            catch (SQLiteException )
            {
                return 0;
            }

        }//Get_number_Of_trial_compares


        //#####################################################################
        //#####################################################################
        public static void Insert_trial_datetime(int paramnum, string paramtime, string paramisafter, string paramcalledfrom)
        {
            //  Sql statement for this insert

            string strSql;

            // Appends one timing row. The caller chooses entrynum and formats timepoint as text;
            // Get_maxentry_datetime later finds a timepoint by that number, and Get_max_entry
            // returns the highest number stored.
            strSql = "" +
            "INSERT INTO " +
                "Tdts " +
                "(" +
                    "entrynum," +
                    "timepoint," +
                    "isafter," +
                    "calledfrom" +
                ")" +
            "" +
                "Values" +
                "(" +
                    "@numParm," +
                    "@timeParm," +
                    "@isafterParm," +
                        "@calledfromParm" +
                ")";

            //------------------------
            SQLiteCommand sqlite_cmd;

            sqlite_cmd = DB_Util.conn.CreateCommand();

            sqlite_cmd.CommandText = strSql;

            sqlite_cmd.Parameters.AddWithValue("@numParm", paramnum);
            sqlite_cmd.Parameters.AddWithValue("@timeParm", paramtime);
            sqlite_cmd.Parameters.AddWithValue("@isafterParm", paramisafter);
            sqlite_cmd.Parameters.AddWithValue("@calledfromParm", paramcalledfrom);

            sqlite_cmd.ExecuteNonQuery();

        }//Insert_trial_datetime

        //#####################################################################
        //#####################################################################
        public static string Get_maxentry_datetime(int param_entrynum)
        {
            // Looks up the timepoint text of one entry. If several rows share the entrynum, only
            // the first the reader yields is returned; with no match the method returns the string
            // "0", which callers must treat as not found.
            string strSql;

            strSql = "" +
            "SELECT " +
                "timepoint " +
            "FROM " +
                "Tdts " +
            "where " +
            "entrynum = @enum";
            //------------------
            SQLiteCommand sqlite_cmd2 = new SQLiteCommand();
            sqlite_cmd2.Connection = DB_Util.conn;
            sqlite_cmd2.CommandText = strSql;
            sqlite_cmd2.Parameters.AddWithValue("@enum", param_entrynum);
            //-------------------------------
            SQLiteDataReader sqlite_datareader2;
            sqlite_datareader2 = sqlite_cmd2.ExecuteReader();

            // HasRows is tested before Read, so a missing entry gives "0" instead of an error from
            // the indexer.
            if (sqlite_datareader2.HasRows)
            {
                sqlite_datareader2.Read();

                return (string)sqlite_datareader2["timepoint"];
            }
            else
            {
                return "0";
            }

        }//Get_maxentry_datetime

        //#####################################################################
        //#####################################################################
        public static int Get_recordcount_tdts()
        {
            // Counts every Tdts row. Unlike Get_number_Of_trial_compares, a SQLite error here is
            // not caught and reaches the caller.
            string strSql;
            strSql = "SELECT count(*) FROM Tdts";
            //----------------------------------
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = strSql;


            return Convert.ToInt32(cmd.ExecuteScalar());
        }//Get_recordcount_tdts()

        //#####################################################################
        //#####################################################################
        public static int Get_max_entry()
        {
            // Returns the largest entrynum across all Tdts rows. The aggregate gives a single row,
            // so ExecuteScalar is enough and no reader loop is needed.
            string strSql;
            strSql = "SELECT max(entrynum) FROM Tdts";
            //----------------------------------
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = strSql;

            

            return  Convert.ToInt32(cmd.ExecuteScalar());
        }//Get_max_entry()

        #endregion Regular test time diff works

        #region Used for program startup time

        //#####################################################################
        //#####################################################################
        public static void Update_test_bu_total_startup_time(string param_setting)
        {
            // do sql
            string slSQL;
            // Stores the given text in bu_start_time. The UPDATE has no WHERE clause, so every
            // Test row is changed, and the table acts as a single row of settings that the
            // Get_test_ methods read back.
            slSQL = "" +
            "Update " +
                "Test " +
            "Set " +
            "bu_start_time = @settingparm";
            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@settingparm", param_setting);
            sqlite_cmd.ExecuteNonQuery();
        }//Update_test_bu_total_startup_time

        //#####################################################################
        //#####################################################################
        public static string Get_test_bu_total_startup_time()
        {
            // Reads bu_start_time from the first Test row. With an empty table Read returns false
            // and the indexer throws, and a NULL column fails the string cast; nothing here
            // catches either.
            string slSQL2;
            SQLiteDataReader sqlite_datareader2;
            slSQL2 = "" +
            "SELECT " +
                "bu_start_time " +
            "FROM " +
                "Test";
            //--------------------------------
            SQLiteCommand sqlite_cmd2;
            sqlite_cmd2 = DB_Util.conn.CreateCommand();
            sqlite_cmd2.CommandText = slSQL2;

            sqlite_datareader2 = sqlite_cmd2.ExecuteReader();
            sqlite_datareader2.Read();
            return (string)sqlite_datareader2["bu_start_time"];

        }//Get_test_bu_total_startup_time()

        #endregion Used for program startup time

        //#####################################################################
        //#####################################################################
        #region Focus on SQLite testing

        public static bool Update_test_bu_initialization_error(string param_setting)
        {
            // do sql
            string slSQL;

            // Sets bu_initialization on every Test row, as the UPDATE carries no WHERE;
            // Get_test_force_bu_initialization_error returns the value written.
            slSQL = "" +
            "Update " +
                "Test " +
            "Set " +
            "bu_initialization = @settingparm";

            //--Do command
            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@settingparm", param_setting);
            // Reaching the return means the UPDATE ran; a failing statement throws before it, so
            // the true result carries no failure information.
            sqlite_cmd.ExecuteNonQuery();
            //-------------------

            return true;

        }//Update_test_bu_initialization_error

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static string Get_test_force_bu_initialization_error()
        {
            // Reads bu_initialization from the first Test row only; the caller gets the stored
            // text as it is, with no conversion.
            string slSQL2;
            SQLiteDataReader sqlite_datareader2;
            slSQL2 = "" +
            "SELECT " +
                "bu_initialization " +
            "FROM " +
                "Test";
            //--------------------------------
            SQLiteCommand sqlite_cmd2;
            sqlite_cmd2 = DB_Util.conn.CreateCommand();
            sqlite_cmd2.CommandText = slSQL2;

            sqlite_datareader2 = sqlite_cmd2.ExecuteReader();
            sqlite_datareader2.Read();
            return (string)sqlite_datareader2["bu_initialization"];

        }//Get_test_force_bu_initialization_error()

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static bool Update_test_bu_db_setup_error(string param_setting)
        {
            // do sql
            string slSQL;

            // Sets bu_db_setup on every Test row; the bool returned is true on every path that
            // returns, while errors propagate as exceptions.
            slSQL = "" +
            "Update " +
                "Test " +
            "Set " +
            "bu_db_setup = @settingparm";

            //--Do command
            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@settingparm", param_setting);
            sqlite_cmd.ExecuteNonQuery();
            //-------------------

            return true;

        }//Update_test_bu_db_setup_error

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static string Get_test_force_bu_db_setup_error()
        {
            // Reads bu_db_setup from the first Test row, the value Update_test_bu_db_setup_error
            // last wrote.
            string slSQL2;
            SQLiteDataReader sqlite_datareader2;
            slSQL2 = "" +
            "SELECT " +
                "bu_db_setup " +
            "FROM " +
                "Test";
            //--------------------------------
            SQLiteCommand sqlite_cmd2;
            sqlite_cmd2 = DB_Util.conn.CreateCommand();
            sqlite_cmd2.CommandText = slSQL2;

            sqlite_datareader2 = sqlite_cmd2.ExecuteReader();
            sqlite_datareader2.Read();
            return (string)sqlite_datareader2["bu_db_setup"];

        }//Get_test_force_bu_db_setup_error()

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static bool Update_test_db_connection_error(string param_setting)
        {
            // do sql
            string slSQL;

            // Writes db_connection for the whole Test table; it needs conn already open, since the
            // statement runs on the shared connection.
            slSQL = "" +
            "Update " +
                "Test " +
            "Set " +
            "db_connection = @settingparm";

            //--Do command
            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@settingparm", param_setting);
            sqlite_cmd.ExecuteNonQuery();
            //-------------------

            return true;

        }//Update_test_db_connection_error

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static string Get_test_force_db_connection_error()
        {
            // Returns the db_connection text of the first Test row; an empty table makes the
            // indexer throw after Read finds nothing.
            string slSQL2;
            SQLiteDataReader sqlite_datareader2;
            slSQL2 = "" +
            "SELECT " +
                "db_connection " +
            "FROM " +
                "Test";
            //--------------------------------
            SQLiteCommand sqlite_cmd2;
            sqlite_cmd2 = DB_Util.conn.CreateCommand();
            sqlite_cmd2.CommandText = slSQL2;

            sqlite_datareader2 = sqlite_cmd2.ExecuteReader();
            sqlite_datareader2.Read();
            return (string)sqlite_datareader2["db_connection"];

        }//Get_test_force_db_connection_error()

        //#####################################################################
        //#####################################################################
        //#####################################################################

        #endregion Focus on SQLite testing

        #region DB integrity and backup_integrity error

        //#####################################################################
        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static bool Update_test_db_integrity_error(string param_setting)
        {
            // do sql
            string slSQL;

            // Writes db_integrity on every Test row and returns true once the statement has run.
            slSQL = "" +
            "Update " +
                "Test " +
            "Set " +
            "db_integrity = @settingparm";

            //--Do command
            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@settingparm", param_setting);
            sqlite_cmd.ExecuteNonQuery();
            //-------------------

            return true;

        }//Update_test_db_integrity_error

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static string Get_test_force_db_integrity_error()
        {
            // Reads db_integrity from the first Test row as text.
            string slSQL2;
            SQLiteDataReader sqlite_datareader2;
            slSQL2 = "" +
            "SELECT " +
                "db_integrity " +
            "FROM " +
                "Test";
            //--------------------------------
            SQLiteCommand sqlite_cmd2;
            sqlite_cmd2 = DB_Util.conn.CreateCommand();
            sqlite_cmd2.CommandText = slSQL2;

            sqlite_datareader2 = sqlite_cmd2.ExecuteReader();
            sqlite_datareader2.Read();
            return (string)sqlite_datareader2["db_integrity"];

        }//Get_test_force_db_integrity_error()

        //#####################################################################
        //#####################################################################
        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static bool Update_test_ta_integrity_error(string param_setting)
        {
            // do sql
            string slSQL;

            // Writes ta_integrity on every Test row; like the other Test setters it returns true
            // or throws.
            slSQL = "" +
            "Update " +
                "Test " +
            "Set " +
            "ta_integrity = @settingparm";

            //--Do command
            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@settingparm", param_setting);
            sqlite_cmd.ExecuteNonQuery();
            //-------------------

            return true;

        }//Update_test_ta_integrity_error

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static string Get_test_force_ta_integrity_error()
        {
            // Reads ta_integrity from the first Test row; a NULL value fails the string cast.
            string slSQL2;
            SQLiteDataReader sqlite_datareader2;
            slSQL2 = "" +
            "SELECT " +
                "ta_integrity " +
            "FROM " +
                "Test";
            //--------------------------------
            SQLiteCommand sqlite_cmd2;
            sqlite_cmd2 = DB_Util.conn.CreateCommand();
            sqlite_cmd2.CommandText = slSQL2;

            sqlite_datareader2 = sqlite_cmd2.ExecuteReader();
            sqlite_datareader2.Read();
            return (string)sqlite_datareader2["ta_integrity"];

        }//Get_test_force_ta_integrity_error()

        //#####################################################################
        //#####################################################################
        //#####################################################################
        //#####################################################################

        #endregion DB integrity and backup_integrity error

        #region General SQLite error



        //#####################################################################
        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static bool Update_test_bu_general_error(string param_setting)
        {
            // do sql
            string slSQL;

            // Writes bu_general on every Test row, the same single-row pattern as the setters
            // above.
            slSQL = "" +
            "Update " +
                "Test " +
            "Set " +
            "bu_general = @settingparm";

            //--Do command
            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@settingparm", param_setting);
            sqlite_cmd.ExecuteNonQuery();
            //-------------------

            return true;

        }//Update_test_bu_general_error

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static string Get_test_force_bu_general_error()
        {
            // Reads bu_general from the first Test row.
            string slSQL2;
            SQLiteDataReader sqlite_datareader2;
            slSQL2 = "" +
            "SELECT " +
                "bu_general " +
            "FROM " +
                "Test";
            //--------------------------------
            SQLiteCommand sqlite_cmd2;
            sqlite_cmd2 = DB_Util.conn.CreateCommand();
            sqlite_cmd2.CommandText = slSQL2;

            sqlite_datareader2 = sqlite_cmd2.ExecuteReader();
            sqlite_datareader2.Read();
            return (string)sqlite_datareader2["bu_general"];

        }//Get_test_force_bu_general_error()

        //#####################################################################
        //#####################################################################
        //#####################################################################
        //#####################################################################

        #endregion General SQLite error

        #region Activation errors

        //#####################################################################
        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static bool Update_test_bu_activation_error(string param_setting)
        {
            // do sql
            string slSQL;

            // Writes bu_activation on every Test row and returns true after the UPDATE runs.
            slSQL = "" +
            "Update " +
                "Test " +
            "Set " +
            "bu_activation = @settingparm";

            //--Do command
            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@settingparm", param_setting);
            sqlite_cmd.ExecuteNonQuery();
            //-------------------

            return true;

        }//Update_test_bu_activation_error

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static string Get_test_force_bu_activation_error()
        {
            // Reads bu_activation from the first Test row.
            string slSQL2;
            SQLiteDataReader sqlite_datareader2;
            slSQL2 = "" +
            "SELECT " +
                "bu_activation " +
            "FROM " +
                "Test";
            //--------------------------------
            SQLiteCommand sqlite_cmd2;
            sqlite_cmd2 = DB_Util.conn.CreateCommand();
            sqlite_cmd2.CommandText = slSQL2;

            sqlite_datareader2 = sqlite_cmd2.ExecuteReader();
            sqlite_datareader2.Read();
            return (string)sqlite_datareader2["bu_activation"];

        }//Get_test_force_bu_activation_error()

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static string Get_test_force_bu_act_keymaxused_error()
        {
            // Reads bu_keymaxused from the first Test row; Update_test_bu_act_keymaxused_error is
            // its writer.
            string slSQL2;
            SQLiteDataReader sqlite_datareader2;
            slSQL2 = "" +
            "SELECT " +
                "bu_keymaxused " +
            "FROM " +
                "Test";
            //--------------------------------
            SQLiteCommand sqlite_cmd2;
            sqlite_cmd2 = DB_Util.conn.CreateCommand();
            sqlite_cmd2.CommandText = slSQL2;

            sqlite_datareader2 = sqlite_cmd2.ExecuteReader();
            sqlite_datareader2.Read();
            return (string)sqlite_datareader2["bu_keymaxused"];

        }//Get_test_force_bu_act_keymaxused_error()

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static bool Update_test_bu_act_keymaxused_error(string param_setting)
        {
            // do sql
            string slSQL;

            // Writes bu_keymaxused on every Test row.
            slSQL = "" +
            "Update " +
                "Test " +
            "Set " +
            "bu_keymaxused = @settingparm";

            //--Do command
            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@settingparm", param_setting);
            sqlite_cmd.ExecuteNonQuery();
            //-------------------

            return true;

        }//Update_test_bu_act_keymaxused_error

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static string Get_test_force_bu_act_datetime_error()
        {
            // Reads bu_datetime from the first Test row; Update_test_bu_act_datetime_error is its
            // writer.
            string slSQL2;
            SQLiteDataReader sqlite_datareader2;
            slSQL2 = "" +
            "SELECT " +
                "bu_datetime " +
            "FROM " +
                "Test";
            //--------------------------------
            SQLiteCommand sqlite_cmd2;
            sqlite_cmd2 = DB_Util.conn.CreateCommand();
            sqlite_cmd2.CommandText = slSQL2;

            sqlite_datareader2 = sqlite_cmd2.ExecuteReader();
            sqlite_datareader2.Read();
            return (string)sqlite_datareader2["bu_datetime"];

        }//Get_test_force_bu_act_datetime_error()

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static bool Update_test_bu_act_datetime_error(string param_setting)
        {
            // do sql
            string slSQL;

            // Writes bu_datetime on every Test row.
            slSQL = "" +
            "Update " +
                "Test " +
            "Set " +
            "bu_datetime = @settingparm";

            //--Do command
            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@settingparm", param_setting);
            sqlite_cmd.ExecuteNonQuery();
            //-------------------

            return true;

        }//Update_test_bu_act_datetime_error

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static string Get_test_force_bu_act_virtualmachine_error()
        {
            // Reads bu_virtualmachine from the first Test row;
            // Update_test_bu_act_virtualmachine_error is its writer.
            string slSQL2;
            SQLiteDataReader sqlite_datareader2;
            slSQL2 = "" +
            "SELECT " +
                "bu_virtualmachine " +
            "FROM " +
                "Test";
            //--------------------------------
            SQLiteCommand sqlite_cmd2;
            sqlite_cmd2 = DB_Util.conn.CreateCommand();
            sqlite_cmd2.CommandText = slSQL2;

            sqlite_datareader2 = sqlite_cmd2.ExecuteReader();
            sqlite_datareader2.Read();
            return (string)sqlite_datareader2["bu_virtualmachine"];

        }//Get_test_force_bu_act_virtualmachine_error()

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static bool Update_test_bu_act_virtualmachine_error(string param_setting)
        {
            // do sql
            string slSQL;

            // Writes bu_virtualmachine on every Test row and returns true after the statement
            // runs.
            slSQL = "" +
            "Update " +
                "Test " +
            "Set " +
            "bu_virtualmachine = @settingparm";

            //--Do command
            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@settingparm", param_setting);
            sqlite_cmd.ExecuteNonQuery();
            //-------------------

            return true;

        }//Update_test_bu_act_virtualmachine_error

        //#####################################################################
        //#####################################################################
        //#####################################################################
        #endregion Activation errors


        //#####################################################################
        //#####################################################################
        //#####################################################################
        #region SQLite Integrity check

        public static SqliteResults Run_Integrity_Check()
        {
            try
            {
                SQLiteCommand sqlite_cmd;
                sqlite_cmd = conn.CreateCommand();

                sqlite_cmd.CommandText = "PRAGMA integrity_check";
                // Convert.ToString gives an empty string for a null or DBNull scalar instead of
                // throwing.
                string strScalar = Convert.ToString(sqlite_cmd.ExecuteScalar());

                return new SqliteResults(0, strScalar);

            }
            catch (SQLiteException exSQL_e)
            {
                // A SQLiteException is folded into the result as its code and message, so callers
                // get a value here rather than an exception.
                return new SqliteResults(exSQL_e.ErrorCode, exSQL_e.Message);
            }
        }        //#####################################################################

        //#####################################################################
        public static SqliteResults Run_Backup_Integrity_Check()
        {
            // Checks the backup file through a connection of its own instead of conn, so the
            // working database's connection is neither used nor changed. get_backup_db_directory
            // creates the Backup folder first when it is missing.
            string sldriver = "data source=";
            string slquote = @"""";

            //  The backup STYM db lives in a safe, NON-programfiles location so it does not get 
            //  trashed or deleted when the application is recopied on top of itself
            //  It is kept in the MyDocuments "Speak To Your Mind" directory

            string sqldbframe = System.IO.Path.Combine
                                    (
                                        get_backup_db_directory(),
                                        "STYM_backup.db"
                                    );

            SQLiteConnection conn_backup;
            // The same password the working copy uses; Run_DB_Backup opens this file with it as
            // well.
            string stympass = "<database-password>";
            conn_backup = new SQLiteConnection(sldriver + slquote + sqldbframe + slquote);
            conn_backup.SetPassword(stympass);
            // Open comes before the try, so a failure to open reaches the caller as an exception
            // rather than as a SqliteResults.
            conn_backup.Open();

            try
            {
                SQLiteCommand sqlite_cmd;
                sqlite_cmd = conn_backup.CreateCommand();

                sqlite_cmd.CommandText = "PRAGMA integrity_check";
                string strScalar = Convert.ToString(sqlite_cmd.ExecuteScalar());

                return new SqliteResults(0, strScalar);
            }
            catch (SQLiteException exSQL_e)
            {
                return new SqliteResults(exSQL_e.ErrorCode, exSQL_e.Message);
            }
            finally
            {
                // finally closes the backup connection after a successful check and after a caught
                // error alike.
                conn_backup.Close();
            }

        }//#####################################################################
        //#####################################################################
        public static SqliteResults Run_Quick_Check()
        {
            try
            {
                SQLiteCommand sqlite_cmd;
                sqlite_cmd = conn.CreateCommand();

                sqlite_cmd.CommandText = "PRAGMA quick_check";
                string strScalar = Convert.ToString(sqlite_cmd.ExecuteScalar());

                return new SqliteResults(0, strScalar);
                
            }
            catch (SQLiteException exSQL_e)
            {
                return new SqliteResults(exSQL_e.ErrorCode, exSQL_e.Message);
            }
        }//#####################################################################
        ////#####################################################################
        ////#####################################################################

        #endregion SQLite Integrity check

        #region Activation Backup

        
        public static int Run_DB_Backup()
        {

            // Copies the live database into STYM_backup.db and reports where it stopped: 0 done,
            // -1 or -2 when opening the backup raised a SQLite or another exception, -3 or -4 when
            // the copy raised a SQLite or another exception. No exception leaves the method.
            SQLiteConnection dest_backup;

            #region Try-catch for open new backupdb

            try
            {
                string sldriver = "data source=";
                string slquote = @"""";

                //  https://system.data.sqlite.org/index.html/doc/trunk/www/Welcome.wiki

                //  The backup STYM db lives in a safe, NON-programfiles location so it does not get 
                //  trashed or deleted when the application is recopied on top of itself
                //  It is kept in the MyDocuments "Speak To Your Mind" directory


                string sqldbframe = System.IO.Path.Combine
                                    (
                                        get_backup_db_directory(),
                                        "STYM_backup.db"
                                    );

                // The backup connection uses the working copy's password;
                // Run_Backup_Integrity_Check opens the same file with the same string.
                string stympass = "<database-password>";

                dest_backup = new SQLiteConnection(sldriver + slquote + sqldbframe + slquote);
                dest_backup.SetPassword(stympass);
                // Opening creates STYM_backup.db if it is not there yet, so the first backup needs
                // no prepared file.
                dest_backup.Open();
            }
            catch (SQLiteException )
            {
                // The open failed; dest_backup is not closed here.
                return -1;
            }
            catch (Exception )
            {
                return -2;
            }

            #endregion Try-catch for open new backupdb

            #region Try-catch for save backupdb with startdb
            try
            {
                // Arguments: the destination connection, "main" as both the destination and the
                // source schema, -1 pages so the whole database is copied in one step, no progress
                // callback, and 0 ms retry wait. The destination's previous contents are replaced
                // by the source's pages.
                DB_Util.conn.BackupDatabase(dest_backup, "main", "main", -1, null, 0);

                //----------------------------
                dest_backup.Close();
                //----------------------------
                return 0;

            }
            catch (SQLiteException )
            {
                // -3: SQLite error during the copy; the backup connection is closed all the same.
                dest_backup.Close();
                return -3;
            }
            catch (Exception )
            {
                // Any non-SQLite exception during the copy ends here; the connection is closed as
                // in the -3 branch before the code is returned.
                dest_backup.Close();
                return -4;
            }

            #endregion Try-catch for save backupdb with startdb

        }//'Run_DB_Backup()
        /// <summary>
        /// Gives the Backup folder under the user's documents folder in "Speak To Your Mind",
        /// creating it when absent. Both backup methods get their path here, so the folder exists
        /// before a connection tries to create the file inside it.
        /// </summary>
        public static string get_backup_db_directory()
        {

            // Environment.SpecialFolder.Personal resolves to the user's documents folder.
            string strBackupDBPath = System.IO.Path.Combine
                                    (
                                        Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                        "Speak To Your Mind"
                                    );

            strBackupDBPath = System.IO.Path.Combine(strBackupDBPath, "Backup");

            if (!System.IO.Directory.Exists(strBackupDBPath))
            {
                // CreateDirectory also builds the "Speak To Your Mind" parent if that is missing
                // too.
                System.IO.Directory.CreateDirectory(strBackupDBPath);
            }

            return strBackupDBPath;

        }//'get_backup_db_directory

        #endregion Activation backup


        //#####################################################################
        //#####################################################################
        //#####################################################################
        #region SQLite version

        public static string Get_Current_Version()
        {

            // Asks the loaded SQLite engine for its version; this describes the library in use,
            // while Get_Version_Record reads a version stored in the sys table.
            try
            {

                //  https://sqlite.org/lang_corefunc.html

                string sSql = "SELECT sqlite_version(*)";

                SQLiteCommand sqlite_cmd = DB_Util.conn.CreateCommand();
                sqlite_cmd.CommandText = sSql;
                // ExecuteScalar returns the version text of the SQLite library the provider
                // loaded.
                return Convert.ToString(sqlite_cmd.ExecuteScalar());

            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error retrieving Get_Current_Version " + exSqlite_e.Message,
                                strings_db.Alert);
                // The text "-1" marks failure after the message box, so a caller must test for it
                // before treating the result as a version.
                return "-1";
            }





        }//'Get_Current_Version

        #endregion SQLite version

        //#####################################################################
        //#####################################################################
        //#####################################################################


        #region Data set retrieval

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Get_mxttrm()
        {

            // Reads mxttrm from the first mxnums row. There are three outcomes: the stored number,
            // 0 when mxnums has no rows, and -1 after a message box when SQLite reports an error.
            // The five Get_mx methods below follow the same pattern for their own columns.
            try
            {
                SQLiteCommand cmd; SQLiteDataReader sddr;
                string sSql;

                sSql = "" +
                    "SELECT " +
                        "mxttrm " +
                    "FROM " +
                        "mxnums";

                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = sSql;

                sddr = cmd.ExecuteReader();

                // HasRows is tested first so an empty table yields 0 instead of an error from the
                // indexer.
                if (sddr.HasRows)
                {

                    sddr.Read();

                    // The (int) unbox needs the value to arrive as an Int32; an
                    // InvalidCastException is not a SQLiteException, so this handler does not take
                    // it.
                    return (int)sddr["mxttrm"];
                }
                else
                {

                    return 0;

                }

            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error using Get_mxttrm " + exSqlite_e.Message,
                                strings_db.Alert);
                return -1;
            }

        }//'Get_mxttrm

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Get_mxtcrs()
        {

            // Reads mxtcrs from mxnums: the stored value, 0 with no rows, -1 after a message on a
            // SQLite error.
            try
            {
                SQLiteCommand cmd; SQLiteDataReader sddr;
                string sSql;

                sSql = "" +
                    "SELECT " +
                        "mxtcrs " +
                    "FROM " +
                        "mxnums";
                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = sSql;

                sddr = cmd.ExecuteReader();

                if (sddr.HasRows)
                {

                    sddr.Read();

                    return (int)sddr["mxtcrs"];

                }
                else
                {
                    return 0;
                }


            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error using Get_mxtcrs " + exSqlite_e.Message,
                                strings_db.Alert);
                return -1;
            }

        }//'Get_mxtcrs

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Get_mxtdck()
        {

            // Reads mxtdck from mxnums with the same three outcomes: value, 0 for an empty table,
            // -1 on error.
            try
            {
                SQLiteCommand cmd; SQLiteDataReader sddr;
                string sSql;

                sSql = "" +
                    "SELECT " +
                        "mxtdck " +
                    "FROM " +
                        "mxnums";


                cmd = DB_Util.conn.CreateCommand();


                cmd.CommandText = sSql;

                sddr = cmd.ExecuteReader();

                if (sddr.HasRows)
                {


                    sddr.Read();

                    return (int)sddr["mxtdck"];

                }
                else
                {
                    return 0;
                }


            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error using Get_mxtdck " + exSqlite_e.Message,
                                strings_db.Alert);
                return -1;
            }

        }//'Get_mxtdck
        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Get_mxatrm()
        {

            // Reads mxatrm from mxnums; 0 and -1 carry the same meanings as in Get_mxttrm.
            try
            {
                SQLiteCommand cmd; SQLiteDataReader sddr;
                string sSql;


                sSql = "" +
                    "SELECT " +
                        "mxatrm " +
                    "FROM " +
                        "mxnums";


                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = sSql;

                sddr = cmd.ExecuteReader();

                if (sddr.HasRows)
                {


                    sddr.Read();

                    return (int)sddr["mxatrm"];

                }
                else
                {
                    return 0;
                }




            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error using Get_mxatrm " + exSqlite_e.Message,
                                strings_db.Alert);
                return -1;
            }

        }//'Get_mxatrm


        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Get_mxacrs()
        {

            // Reads mxacrs from the first mxnums row, 0 when empty and -1 after a SQLite error
            // message.
            try
            {

                SQLiteCommand cmd; SQLiteDataReader sddr;
                string sSql;

                sSql = "" +
                    "SELECT " +
                        "mxacrs " +
                    "FROM " +
                        "mxnums";
                cmd = DB_Util.conn.CreateCommand();


                cmd.CommandText = sSql;

                sddr = cmd.ExecuteReader();

                if (sddr.HasRows)
                {

                    sddr.Read();

                    return (int)sddr["mxacrs"];
                }
                else
                {
                    return 0;
                }



            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show("There was an error using Get_mxacrs " + exSqlite_e.Message,
                                strings_db.Alert);
                return -1;
            }

        }//'Get_mxacrs

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Get_mxadck()
        {

            // Reads mxadck from mxnums; like its siblings it shows the error text before returning
            // -1.
            try
            {
                SQLiteCommand cmd; SQLiteDataReader sddr;
                string sSql;
                sSql = "" +
                    "SELECT " +
                        "mxadck " +
                    "FROM " +
                        "mxnums";

                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = sSql;

                sddr = cmd.ExecuteReader();

                if (sddr.HasRows)
                {

                    sddr.Read();

                    return (int)sddr["mxadck"];

                }
                else
                {
                    return 0;
                }



            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error using Get_mxadck " + exSqlite_e.Message,
                                strings_db.Alert);
                return -1;
            }

        }//'Get_mxadck


        #endregion Data set retrieval

        //#####################################################################
        //#####################################################################
        //#####################################################################


        #region Library methods

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static List<Term> Get_List_Of_Libraries()
        {
			// Builds one Term per Libraries row, in the order SQLite returns them. No per-row date
			// is read: each Term gets the single DateTime.Now taken below, before the query runs.
			// SQLite errors are not caught here and reach the caller.
			List <Term>objTerms = new List<Term>();

            DateTime myTime = DateTime.Now;

            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "SELECT * FROM Libraries";

            SQLiteDataReader sqldr;
            sqldr = cmd.ExecuteReader();

            while (sqldr.Read())
            {

                // isexpanded and isselected pass through as text; the tree setters in this class
                // store 'true' or 'false', so those strings are what Term receives.
                Term objTerm = new Term((int)sqldr["id"],
                    sqldr["name"].ToString(),
                    myTime,
                    sqldr["isexpanded"].ToString(),
                    sqldr["isselected"].ToString()
                );

                objTerms.Add(objTerm);
            }//'loop

            return objTerms;
        }//Get_List_Of_Libraries()



        //#####################################################################
        //#####################################################################
        //#####################################################################
        internal static List<Term> Get_List_Of_Terms(string orderby_param)
        {
            // Picks one of four fixed statements by the order code: "A" names ascending, "D" names
            // descending, "I" ids ascending, and anything else, null included, no ORDER BY, which
            // leaves the order to SQLite. The argument only selects a text and never enters the
            // SQL.
            List<Term> objTerms = new List<Term>();

            //  This method uses the OrderBy as the only key

            string sStock = "SELECT * FROM Terms";
            // upper(name) makes the sort ignore case: "apple", "Banana", "cherry" come out in that
            // order, while a plain name sort would put "Banana" first because uppercase letters
            // sort before lowercase.
            string sAscend = "SELECT * FROM Terms ORDER BY upper(name) asc";
            string sDescend = "SELECT * FROM Terms ORDER BY upper(name) desc";
            // Orders by the numeric id rather than by the name.
            string sInsert = "SELECT * FROM Terms ORDER BY ID asc";

            SQLiteCommand cmd;
            SQLiteDataReader sqldr; 

            cmd = DB_Util.conn.CreateCommand();

            #region Building SQL

            // The comparison is exact, so a lowercase "a" does not select ascending order and
            // falls through to the statement without ORDER BY.
            if (orderby_param == "A")
            {
                cmd.CommandText = sAscend;
            }
            else if (orderby_param == "D")
            {
                cmd.CommandText = sDescend;
            }
            else if (orderby_param == "I")
            {
                cmd.CommandText = sInsert;
            }
            else
            {
                cmd.CommandText = sStock;
            }

            #endregion Building SQL


            sqldr = cmd.ExecuteReader();

            while (sqldr.Read())
            {
                // Unlike Get_List_Of_Libraries, each Term here gets its own stored added value,
                // which must come back as a DateTime for the cast.
                Term objTerm = new Term((int)sqldr["id"],
                    sqldr["name"].ToString(),
                    (DateTime)sqldr["added"],
                    sqldr["isexpanded"].ToString(),
                    sqldr["isselected"].ToString()
                );

                objTerms.Add(objTerm);
            }//'loop

            return objTerms;
        }//Get_List_Of_Terms()


        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static bool Does_Term_Exist(string param_name)
        {

            // Name check that ignores case: the column is lowered in SQL and the argument with
            // ToLower, so "Biology" matches a stored "biology". A null name throws at ToLower,
            // inside the try but outside the SQLiteException handler.
            try
            {

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                string sSql;

                sSql = "SELECT * FROM Terms WHERE lower(name) = @dname";
                cmd.CommandText = sSql;
                // The argument is lowered before binding so both sides of the comparison are
                // lowercase.
                cmd.Parameters.AddWithValue("@dname", param_name.ToLower());

                SQLiteDataReader sqldr;
                sqldr = cmd.ExecuteReader();

                // HasRows answers the question without reading any row.
                return sqldr.HasRows;
            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show("There was an error retrieving data using Does_Term_Exist " + exSqlite_e.Message,
                               strings_db.Alert);
                // Reporting true after an error means a caller that refuses duplicate names also
                // refuses a name it could not check.
                return true;
                //'if error, just return true
            }

        }//'Does_Term_Exist
        //#####################################################################
        //#####################################################################


        public static void Insert_New_Term(int param_id, string param_name)
        {

            // Adds a Term with a caller-supplied id and the current local time as added. The tree
            // flag columns are not given values here, so they get whatever the table holds for new
            // rows.
            DateTime myTime = DateTime.Now;

            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = DB_Util.conn;

            string ssql = "" +
            "INSERT INTO " +
                "Terms " +
                    "(" +
                        "id," +
                        "name," +
                        "added" +
                    ")" +
                 "Values" +

                    "(" +
                        "@IDParm," +
                        "@NameParm," +
                        "@CDateParm" +
                    ")";
            cmd.CommandText = ssql;
            cmd.Parameters.AddWithValue("@IDParm", param_id);
            cmd.Parameters.AddWithValue("@NameParm", param_name);
            // The DateTime is bound as a parameter, leaving its stored form to the provider;
            // Get_List_Of_Terms casts it back to DateTime.
            cmd.Parameters.AddWithValue("@CDateParm", myTime);

            cmd.ExecuteNonQuery();

        }//'Insert_New_Term(int param_id, string param_name)


        //#####################################################################
        //#####################################################################
        public static void Update_This_Term(int param_id, string param_name)
        {

            // Renames the Term with this id; added and the tree flags stay as they were. An id
            // with no row updates nothing and raises no error.
            DateTime myTime = DateTime.Now;

            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Terms " +
            "Set " +
                "name = @nameparm " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.Parameters.AddWithValue("@nameparm", param_name);
            cmd.ExecuteNonQuery();


        }//'Update_This_Term(int param_id, string param_name)


        //#####################################################################
        //#####################################################################
        public static void Delete_This_Term(int param_id)
        {

            // do sql
            string slSQL;
            // Deletes only the Terms row; Courses rows whose termid points to it stay unless they
            // are removed separately.
            slSQL = "" +
            "DELETE " +
                "from Terms " +
            "WHERE " +
                "id = @dcatid";

            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@dcatid", param_id);
            sqlite_cmd.ExecuteNonQuery();

        }//'Delete_This_Term(int param_id)


        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static int Set_Next_Term_Number()
        {

            try
            {
                // A failed read gives -99, which is passed on and never stored as a counter.
                int dnum = Get_Term_Number();
                if (dnum == -99)
                {
                    return -99;
                }
                // Example: a stored 41 becomes 42, which is written and returned, so the returned
                // number is the one to use next.
                dnum = dnum + 1;

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                // No WHERE clause: every SysNums row takes the new value, which keeps it in step
                // with readers that use the first row.
                cmd.CommandText = "UPDATE SysNums SET Term_Number = @DNum";
                cmd.Parameters.AddWithValue("@DNum", dnum);

                cmd.ExecuteNonQuery();

                // The new counter is returned only after the UPDATE has succeeded; a failing
                // UPDATE lands in the catch and gives -99.
                return dnum;
            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//Set_Next_Term_Number

        //#####################################################################
        //#####################################################################

        public static int Get_Term_Number()
        {

            // Reads Term_Number from the first SysNums row. SysNums works as a one-row table of
            // counters and codes shared by the Set_Next and Get pairs in this class. On a SQLite
            // error the message is shown and -99 returned, the value Set_Next_Term_Number tests
            // for.
            try
            {
                string sSql;

                sSql = "SELECT * FROM SysNums";


                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = sSql;

                SQLiteDataReader sqldr;
                sqldr = cmd.ExecuteReader();

                // The result of Read is not tested; with no SysNums row the indexer raises an
                // exception that is not a SQLiteException.
                sqldr.Read();

                return (int)sqldr["Term_Number"];
            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//'Get_Term_Number


        #endregion Library methods



        #region Courses

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static int Set_Next_Course_Number()
        {

            // Same read, add one, write back cycle for Course_Number: a stored 7 is written back
            // as 8 and 8 is returned; -99 from the read is passed on without writing.
            try
            {
                int dnum = Get_Course_Number();
                if (dnum == -99)
                {
                    return -99;
                }
                dnum = dnum + 1;

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = "UPDATE SysNums SET Course_Number = @DNum";
                cmd.Parameters.AddWithValue("@DNum", dnum);

                cmd.ExecuteNonQuery();

                return dnum;
            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//Set_Next_Course_Number

        //#####################################################################
        //#####################################################################

        public static int Get_Course_Number()
        {

            // Reads Course_Number from the first SysNums row, or -99 after a message on a SQLite
            // error.
            try
            {
                string sSql;
                sSql = "SELECT * FROM SysNums";

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = sSql;

                SQLiteDataReader sqldr;

                sqldr = cmd.ExecuteReader();

                sqldr.Read();

                return (int)sqldr["Course_Number"];

            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//'Get_Course_Number

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static List<Course> Get_List_Of_Courses()
        {

         // Lists every Courses row in the order SQLite returns them, each with its termid and
         // stored added date; SQLite errors reach the caller.
         List<Course> objCourses = new List<Course>();

            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "SELECT * FROM Courses";

            SQLiteDataReader sqldr;
            sqldr = cmd.ExecuteReader();

            while (sqldr.Read())
            {

                Course objCourse = new Course((int)sqldr["id"],
                    sqldr["name"].ToString(),
                    (DateTime)sqldr["added"],
                    (int)sqldr["termid"],
                    sqldr["isexpanded"].ToString(),
                    sqldr["isselected"].ToString()
                );

                objCourses.Add(objCourse);
            }//'loop

            return objCourses;

        }//Get_List_Of_Courses

        //#####################################################################
        //#####################################################################
        public static List<Course> Get_List_Of_Courses_For_This_Term(int termid_param,
        string orderby_param)
        {

        

        // Same four order codes as Get_List_Of_Terms, with termid limiting the rows to one term.
        // On a SQLite error the list built so far is returned after the message, so a failure
        // midway gives a partial list rather than an empty one.
        List<Course> objCourses = new List<Course>();


            string sStock = "SELECT * FROM Courses where termid = @dtermid";
            string sAscend = "SELECT * FROM Courses where termid = @dtermid ORDER BY upper(name) asc";
            string sDescend = "SELECT * FROM Courses where termid = @dtermid ORDER BY upper(name) desc";
            string sInsert = "SELECT * FROM Courses where termid = @dtermid ORDER BY id asc";

            try
            {

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                #region Build SQL


                if (orderby_param == "A")
                {
                    cmd.CommandText = sAscend;
                }
                else if (orderby_param == "D")
                {
                    cmd.CommandText = sDescend;
                }
                else if (orderby_param == "I")
                {
                    cmd.CommandText = sInsert;
                }
                else
                {
                    cmd.CommandText = sStock;
                }

                // All four statements contain @dtermid, so this one parameter, added after the
                // text is chosen, serves whichever was picked.
                cmd.Parameters.AddWithValue("@dtermid", termid_param);
                #endregion Build SQL

                SQLiteDataReader sqldr;
                sqldr = cmd.ExecuteReader();

                while (sqldr.Read())
                {

                    Course objCourse = new Course((int)sqldr["id"],
                        sqldr["name"].ToString(),
                        (DateTime)sqldr["added"],
                        (int)sqldr["termid"],
                        sqldr["isexpanded"].ToString(),
                        sqldr["isselected"].ToString()
                    );

                    objCourses.Add(objCourse);
                }//'loop

                return objCourses;

            }
            catch (SQLiteException exSqlite_e)
            {

                // objCourses is the same list the loop was filling, so whatever rows were read
                // before the error are still in it.
                MessageBox.Show("There was an error retrieving course data using Get_List_Of_Courses_For_This_Library " + exSqlite_e.Message,
                               strings_db.Alert);

                return objCourses;
            }




        }//Get_List_Of_Courses_For_This_Term()

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Insert_New_Course(int param_id, string param_name, int param_termid)
        {

            // Links the new course to a term through termid; the method does not look that term
            // up. Does_Course_Exist is the duplicate-name check a caller can run first.
            DateTime myTime = DateTime.Now;

            SQLiteCommand cmd;

            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "INSERT INTO " +
                "Courses " +
                    "(" +
                        "id," +
                        "name," +
                        "added," +
                        "termid" +
                    ")" +
                 "Values" +

                    "(" +
                        "@IDParm," +
                        "@NameParm," +
                        "@CDateParm," +
                        "@TermIDParm" +
                    ")";
            cmd.Parameters.AddWithValue("@IDParm", param_id);
            cmd.Parameters.AddWithValue("@NameParm", param_name);
            cmd.Parameters.AddWithValue("@CDateParm", myTime);
            cmd.Parameters.AddWithValue("@TermIDParm", param_termid);
            cmd.ExecuteNonQuery();

        }//Insert_New_Course


        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Update_This_Course(int param_id, string param_name, int param_termid)
        {

            // Renames the course and may move it to another term by changing termid; added and the
            // tree flags stay as they were.
            DateTime myTime = DateTime.Now;
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Courses " +
            "Set " +
                "name = @nameparm, " +
                "termid = @termidparm " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.Parameters.AddWithValue("@nameparm", param_name);
            cmd.Parameters.AddWithValue("@termidparm", param_termid);
            cmd.ExecuteNonQuery();


        }//Update_This_Course

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Update_Library_Tree_IsSelected_Settings(int param_id)
        {

            // Marks one Libraries row selected with the text 'true'. Other rows are not cleared
            // here, so several rows can hold 'true' at once.
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Libraries " +
            "Set " +
                "isselected = 'true' " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.ExecuteNonQuery();


        }//Update_Library_Tree_IsSelected_Settings

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Update_Library_Tree_IsExpanded_Settings(int param_id)
        {

            // Marks one Libraries row expanded with 'true'; like the selected flag it is only ever
            // set here, never cleared.
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Libraries " +
            "Set " +
                "isexpanded = 'true' " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.ExecuteNonQuery();


        }//Update_Library_Tree_IsExpanded_Settings


		//#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Update_Terms_Tree_IsSelected_Settings(int param_id)
        {

            // Sets isselected to 'true' for one Terms row; Update_All_Terms_Tree_Settings_To_False
            // is the matching reset.
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Terms " +
            "Set " +
                "isselected = 'true' " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.ExecuteNonQuery();


        }//Update_Terms_Tree_IsSelected_Settings

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Update_Terms_Tree_IsExpanded_Settings(int param_id)
        {

            // Sets isexpanded to 'true' for one Terms row, leaving isselected as it was.
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Terms " +
            "Set " +
                "isexpanded = 'true' " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.ExecuteNonQuery();


        }//Update_Terms_Tree_IsExpanded_Settings()

        //#####################################################################
        //#####################################################################
        //#####################################################################


        public static void Update_All_Terms_Tree_Settings_To_False()
        {

            // Resets both flags on every Terms row to 'false'. It has to run before the per-row
            // setters; run after them it would wipe the marks they just made.
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Terms " +
            "Set " +
                "isexpanded = 'false', " +
                "isselected = 'false'";
            cmd.ExecuteNonQuery();


        }//Update_All_Terms_Tree_Settings_To_False

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Update_Course_Tree_IsSelected_Settings(int param_id)
        {

            // Sets isselected to 'true' for one course; Update_All_Course_Tree_Settings_To_False
            // clears it again.
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Courses " +
            "Set " +
                "isselected = 'true' " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.ExecuteNonQuery();


        }//Update_Course_Tree_IsSelected_Settings

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Update_Course_Tree_IsExpanded_Settings(int param_id)
        {

            // Sets isexpanded to 'true' for one course, leaving its selection flag untouched.
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Courses " +
            "Set " +
                "isexpanded = 'true' " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.ExecuteNonQuery();


        }//Update_Course_Tree_IsExpanded_Settings

        //#####################################################################
        //#####################################################################
        //#####################################################################

        #region Tree sort

        public static void Update_Tree_Sort_Setting(string param_sortvalue)
        {

            // Writes the sort code into SortOrder of every StateSettings row, as there is no WHERE
            // clause; Get_Tree_Sort_Setting reads it back.
            SQLiteCommand cmd;

            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "StateSettings " +
            "Set " +
                "SortOrder = @sortparm";
            cmd.Parameters.AddWithValue("@sortparm", param_sortvalue);

            cmd.ExecuteNonQuery();

        }//Update_Tree_Sort_Setting()

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static string Get_Tree_Sort_Setting()
        {

            // Starts empty, so a StateSettings table with no rows gives an empty string.
            string strSortSetting = string.Empty;

            SQLiteCommand cmd;
            SQLiteDataReader sqldr;

            cmd = DB_Util.conn.CreateCommand();


            cmd.CommandText = "" +
            "SELECT " +
                "* " +
            "FROM " +
                "StateSettings";



            sqldr = cmd.ExecuteReader();
            // The loop overwrites on each row, so with several rows the last one read wins.
            while (sqldr.Read())
            {
                strSortSetting = sqldr["SortOrder"].ToString();
            }

            return strSortSetting;

        }//'Get_Tree_Sort_Setting

        #endregion Tree sort

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Update_All_Course_Tree_Settings_To_False()
        {

            // Resets isexpanded and isselected on every course, the course counterpart of the
            // Terms reset; it has to run before the per-row setters.
            SQLiteCommand cmd;

            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Courses " +
            "Set " +
                "isexpanded = 'false', " +
                "isselected = 'false'";

            cmd.ExecuteNonQuery();


        }//'Update_All_Course_Tree_Settings_To_False

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Delete_This_Course(int param_id)
        {

            // Removes the course row only; Decks rows with this courseid remain.
            string slSQL;
            slSQL = "" +
            "DELETE " +
                "from Courses " +
            "WHERE " +
                "id = @dcatid";


            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@dcatid", param_id);
            sqlite_cmd.ExecuteNonQuery();

        }//'Delete_This_Course

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static bool Does_Course_Exist(string param_name)
        {
            //'this function checks the Course to prevent a dup
            //'before we insert or update it.
            //'search by "name"
            param_name = param_name.ToLower();

            // The name was lowered before the try, and lower(name) lowers the column, so the match
            // ignores case. The search spans all terms, so a course name already used under one
            // term counts as existing for every other term too.
            try
            {

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                string sSql;

                sSql = "SELECT * FROM Courses WHERE lower(name) = @dname";
                cmd.CommandText = sSql;
                cmd.Parameters.AddWithValue("@dname", param_name);

                SQLiteDataReader sqldr;
                sqldr = cmd.ExecuteReader();

                return sqldr.HasRows;
            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show("There was an error using Does_Course_Exist " + exSqlite_e.Message,
                               strings_db.Alert);
                // A failed lookup answers true, which makes a caller that blocks duplicates treat
                // the name as taken.
                return true;
                //'if error, just return true
            }

        }//Does_Course_Exist

        #endregion Courses



        #region Decks

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static List<Deck> Get_List_Of_Decks_For_This_Course(int catid_param)
        {
            //'Note that we do not need order by

            List<Deck> objDecks = new List<Deck>();

            // Lists the decks of one course in the order SQLite returns them, using the
            // six-argument Deck constructor and reading no card count. A SQLite error returns the
            // decks read before it, after a message.
            try
            {

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = "SELECT * FROM Decks where courseid = @dcatid";

                cmd.Parameters.AddWithValue("@dcatid", catid_param);
                SQLiteDataReader sqldr;
                sqldr = cmd.ExecuteReader();

                while (sqldr.Read())
                {

                    Deck objDeck = new Deck((int)sqldr["id"],
                        sqldr["name"].ToString(),
                        (DateTime)sqldr["added"],
                        (int)sqldr["courseid"],
                        sqldr["isexpanded"].ToString(),
                        sqldr["isselected"].ToString()
                    );

                    objDecks.Add(objDeck);
                }//'loop

                return objDecks;
            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error using Get_List_Of_Decks_For_This_Course " + exSqlite_e.Message,
                               strings_db.Alert);

                // The partly filled list is handed back, as in the course listing.
                return objDecks;
            }

        }//Get_List_Of_Decks_For_This_Course

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static List<Deck> Get_List_Of_Decks()
        {
            //'Note that we do not need order by

           List<Deck> objDecks = new List<Deck>();

            // Reads every deck and, for each, calls Get_Number_Of_Cards_In_This_Deck, a second
            // query on conn while this reader is still open. Each deck costs one extra count
            // query; SQLite errors in the main query itself are not caught.
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "SELECT * FROM Decks";

            SQLiteDataReader sqldr;
            sqldr = cmd.ExecuteReader();

            while (sqldr.Read())
            {

                Deck objDeck = new Deck();
                objDeck.ID = (int)sqldr["id"];
                objDeck.Name = sqldr["name"].ToString();
                objDeck.CreationDate = (DateTime)sqldr["added"];
                objDeck.CourseID = (int)sqldr["courseid"];
                objDeck.CodeAlpha = sqldr["codealpha"].ToString();
                objDeck.IsExpanded = sqldr["isexpanded"].ToString();
                objDeck.IsSelected = sqldr["isselected"].ToString();

                // A failed count shows its own message and gives 0, so that deck shows CardCount 0
                // while the loop carries on.
                objDeck.CardCount = Get_Number_Of_Cards_In_This_Deck(objDeck.ID);

                objDecks.Add(objDeck);

            }//'loop

            return objDecks;

        }//Get_List_Of_Decks()

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static Number_Book_Entry Populate_Number_Book()
        {
     // Fills only DeckCode, from SysNums; with no row it keeps Number_Book_Entry's own default.
     // Read runs before the HasRows test, and HasRows still reports whether the result had any
     // row.
     Number_Book_Entry objNBEntry = new Number_Book_Entry();


            SQLiteDataReader sqldr;
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();

            //---------------------------------
            cmd.CommandText = "SELECT Deck_Code from SysNums";
            sqldr = cmd.ExecuteReader();
            sqldr.Read();

            if (sqldr.HasRows)
            {
                // DBNull.ToString() gives an empty string, so a NULL Deck_Code arrives as ""
                // rather than as an error.
                objNBEntry.DeckCode = sqldr["Deck_Code"].ToString();
            }

            return objNBEntry;

        }//Populate_Number_Book()


        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Set_Next_RandomTest_Number()
        {

            // Advances Rtest_Number the same way as the other counters: read it, add one, write it
            // to every SysNums row, return the new value; -99 from the read stops the write.
            try
            {
                int dnum = Get_RandomTest_Number();
                if (dnum == -99)
                {
                    return -99;
                }
                dnum = dnum + 1;

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = "UPDATE SysNums SET Rtest_Number = @DNum";
                cmd.Parameters.AddWithValue("@DNum", dnum);

                cmd.ExecuteNonQuery();

                return dnum;
            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//Set_Next_RandomTest_Number


        //#####################################################################
        //#####################################################################

        public static int Get_RandomTest_Number()
        {

            // Reads Rtest_Number from the first SysNums row, or -99 after a message when SQLite
            // fails.
            try
            {
                string sSql;
                sSql = "SELECT * FROM SysNums";

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = sSql;

                SQLiteDataReader sqldr;

                sqldr = cmd.ExecuteReader();

                sqldr.Read();

                return (int)sqldr["Rtest_Number"];

            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//'Get_RandomTest_Number

        //#####################################################################
        //#####################################################################

        public static int Set_Next_Audio_Number()
        {

            // Advances Audio_Number by one through Get_Audio_Number; the returned value is the one
            // just stored, or -99 when the read or the write failed.
            try
            {
                int dnum = Get_Audio_Number();
                if (dnum == -99)
                {
                    return -99;
                }
                dnum = dnum + 1;

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = "UPDATE SysNums SET Audio_Number = @DNum";
                cmd.Parameters.AddWithValue("@DNum", dnum);

                cmd.ExecuteNonQuery();

                return dnum;
            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//Set_Next_Audio_Number


        //#####################################################################
        //#####################################################################

        public static int Get_Audio_Number()
        {

            // Reads Audio_Number from the first SysNums row; -99 marks a SQLite error.
            try
            {
                string sSql;
                sSql = "SELECT * FROM SysNums";

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = sSql;

                SQLiteDataReader sqldr;

                sqldr = cmd.ExecuteReader();

                sqldr.Read();

                return (int)sqldr["Audio_Number"];

            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//'Get_Audio_Number


        #region Deck Number

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Set_Next_Deck_Number()
        {

            // Advances Deck_Number: a stored 15 becomes 16, which is written and returned. A -99
            // from Get_Deck_Number is passed on without touching the table.
            try
            {
                int dnum = Get_Deck_Number();
                if (dnum == -99)
                {
                    return -99;
                }
                dnum = dnum + 1;

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                // This statement names its parameter @DDNum; only the name used in this statement
                // and its AddWithValue must agree.
                cmd.CommandText = "UPDATE SysNums SET Deck_Number = @DDNum";
                cmd.Parameters.AddWithValue("@DDNum", dnum);

                cmd.ExecuteNonQuery();

                return dnum;
            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//Set_Next_Deck_Number

        //#####################################################################
        //#####################################################################

        public static int Get_Deck_Number()
        {

            // Reads Deck_Number from the first SysNums row, -99 after a message on a SQLite error.
            try
            {
                string sSql;
                sSql = "SELECT * FROM SysNums";

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = sSql;

                SQLiteDataReader sqldr;

                sqldr = cmd.ExecuteReader();

                sqldr.Read();

                return (int)sqldr["Deck_Number"];

            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show(exSqlite_e.Message);
                return -99;


            }

        }//Get_Deck_Number

        //#####################################################################
        //#####################################################################

        public static void Set_Next_Deck_Code(string New_Deck_Code_parm)
        {

            // Writes a caller-built code into Deck_Code of every SysNums row; unlike the numeric
            // counters it is not derived here. After a SQLite error the method returns normally,
            // with only the message box showing the failure.
            try
            {

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = "UPDATE SysNums SET Deck_Code = @DCode";
                cmd.Parameters.AddWithValue("@DCode", New_Deck_Code_parm);

                cmd.ExecuteNonQuery();

            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);

            }

        }//Set_Next_Deck_Code

        //#####################################################################
        //#####################################################################

        public static void Set_Next_Deck_Code_Inside_Transaction(string New_Deck_Code_parm, SQLiteConnection conn_parm)
        {

            // Same update, run on the connection the caller passes, so it joins any transaction
            // open on that connection and is committed or rolled back with it.
            try
            {

                SQLiteCommand cmd;
                cmd = conn_parm.CreateCommand();
                cmd.CommandText = "UPDATE SysNums SET Deck_Code = @DCode";
                cmd.Parameters.AddWithValue("@DCode", New_Deck_Code_parm);

                cmd.ExecuteNonQuery();

            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);

            }

        }//Set_Next_Deck_Code_Inside_Transaction

        //#####################################################################
        //#####################################################################

        public static string Get_Deck_Code_Inside_Transaction(SQLiteConnection conn_parm)
        {

            // Reads Deck_Code through the caller's connection, so inside a transaction it sees
            // that transaction's own uncommitted writes, such as a code just set by
            // Set_Next_Deck_Code_Inside_Transaction.
            try
            {
                string sSql;
                sSql = "SELECT * FROM SysNums";

                SQLiteCommand cmd;
                cmd = conn_parm.CreateCommand();

                cmd.CommandText = sSql;

                SQLiteDataReader sqldr;

                sqldr = cmd.ExecuteReader();

                sqldr.Read();

                // ToString turns a NULL Deck_Code into "", so an unset code reads as empty; null
                // comes back only from the error branch.
                return sqldr["Deck_Code"].ToString();

            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show(exSqlite_e.Message);
                // No code: the error text is shown, not handed on as a deck code.
                return null;


            }

        }//'Get_Deck_Code_Inside_Transaction

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Update_This_Deck_CodeNum(int param_id, int param_num)
        {

            // Sets the numeric part of one deck's code. Insert_New_Deck starts it at 1 and
            // Get_Current_Deck_CodeNum reads it back; a missing id changes nothing.
            SQLiteCommand cmd;

            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Decks " +
            "Set " +
                "codenum = @codeparm " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.Parameters.AddWithValue("@codeparm", param_num);
            cmd.ExecuteNonQuery();


        }//Update_This_Deck_CodeNum

        //#####################################################################
        //#####################################################################

        public static void Update_This_Deck_CodeNum_Inside_Transaction(int param_id, int param_num,
        SQLiteConnection conn_parm)
        {

            // Same update on the caller's connection, so it becomes part of whatever transaction
            // that connection has open.
            SQLiteCommand cmd;

            cmd = conn_parm.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Decks " +
            "Set " +
                "codenum = @codeparm " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.Parameters.AddWithValue("@codeparm", param_num);
            cmd.ExecuteNonQuery();


        }//Update_This_Deck_CodeNum_Inside_Transaction

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Get_Current_Deck_CodeNum(int param_id)
        {

            // Returns the deck's codenum, 0 when no deck has this id, and -1 after a message when
            // SQLite fails.
            try
            {

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                string sSql;
                sSql = "SELECT codenum FROM Decks WHERE ID = @ddeckid";

                cmd.CommandText = sSql;
                cmd.Parameters.AddWithValue("@ddeckid", param_id);

                SQLiteDataReader sqldr;
                sqldr = cmd.ExecuteReader();

                if (sqldr.HasRows)
                {
                    sqldr.Read();
                    return (int)sqldr["codenum"];
                }
                else
                {
                    return 0;
                }

            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error using Does_Deck_Exist " + exSqlite_e.Message,
                               strings_db.Alert);
                return -1;
            }

        }//Get_Current_Deck_CodeNum

        //#####################################################################
        //#####################################################################

        public static int Get_Current_Deck_CodeNum_Inside_Transaction(int param_id,
        SQLiteConnection conn_parm)
        {

            // Transaction-bound twin of Get_Current_Deck_CodeNum: same 0 and -1 results, read
            // through the caller's connection so it sees changes that connection has not committed
            // yet.
            try
            {

                SQLiteCommand cmd;
                cmd = conn_parm.CreateCommand();

                string sSql;
                sSql = "SELECT codenum FROM Decks WHERE ID = @ddeckid";

                cmd.CommandText = sSql;
                cmd.Parameters.AddWithValue("@ddeckid", param_id);

                SQLiteDataReader sqldr;
                sqldr = cmd.ExecuteReader();

                if (sqldr.HasRows)
                {
                    sqldr.Read();
                    return (int)sqldr["codenum"];
                }
                else
                {
                    return 0;
                }

            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error using Does_Deck_Exist " + exSqlite_e.Message,
                               strings_db.Alert);
                return -1;
            }

        }//Get_Current_Deck_CodeNum_Inside_Transaction

        #endregion Deck Number

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Insert_New_Deck(int param_id, string param_name, int param_courseid,
        string param_codealpha)
        {

            // Creates a deck with codenum 1 and both ever-shuffled flags set to "False".
            // @ShuffledParm appears twice in the VALUES list, so one parameter fills both
            // manual_evershuffled and auto_evershuffled.
            string strSql;
            strSql = "" +
            "INSERT INTO " +
                "Decks " +
                    "(" +
                        "id," +
                        "name," +
                        "added," +
                        "courseid," +
                        "codealpha," +
                        "codenum," +
                        "manual_evershuffled," +
                        "auto_evershuffled" +
                    ")" +
                 "Values" +

                    "(" +
                        "@IDParm," +
                        "@NameParm," +
                        "@CDateParm," +
                        "@CourseIDParm," +
                        "@CodeAlphaParm," +
                        "@CodeNumParm," +
                        "@ShuffledParm," +
                        "@ShuffledParm" +
                    ")";

            DateTime myTime = DateTime.Now;


            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = strSql;
            cmd.Parameters.AddWithValue("@IDParm", param_id);
            cmd.Parameters.AddWithValue("@NameParm", param_name);
            cmd.Parameters.AddWithValue("@CDateParm", myTime);
            cmd.Parameters.AddWithValue("@CourseIDParm", param_courseid);
            cmd.Parameters.AddWithValue("@CodeAlphaParm", param_codealpha);
            // Every new deck starts its code number at 1, whatever the caller's other values.
            cmd.Parameters.AddWithValue("@CodeNumParm", 1);
            // The capital-F "False" is a different text from the "True" the EverShuffled getters
            // look for, so a new deck reads as never shuffled.
            cmd.Parameters.AddWithValue("@ShuffledParm", "False");

            cmd.ExecuteNonQuery();

        }//Insert_New_Deck
        //#####################################################################
        //#####################################################################


        public static void Update_This_Deck(int param_id, string param_name, int param_courseid)
        {

            // Renames the deck and can move it to another course; its code, flags and cards stay
            // as they were.
            DateTime myTime = DateTime.Now;

            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Decks " +
            "Set " +
                "name = @nameparm, " +
                "courseid = @courseidparm " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.Parameters.AddWithValue("@nameparm", param_name);
            cmd.Parameters.AddWithValue("@courseidparm", param_courseid);
            cmd.ExecuteNonQuery();


        }//Update_This_Deck

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Update_Deck_Tree_IsSelected_Settings(int param_id)
        {

            // Writes 'true' into isselected of one deck. The lowercase table name decks still
            // reaches Decks, since SQLite matches identifiers without regard to case.
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "decks " +
            "Set " +
                "isselected = 'true' " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.ExecuteNonQuery();


        }//Update_Deck_Tree_IsSelected_Settings

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Update_All_Deck_Tree_Settings_To_False()
        {

            // Clears both tree flags on every deck, the same reset pattern as for terms and
            // courses.
            SQLiteCommand cmd;

            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "decks " +
            "Set " +
                "isexpanded = 'false', " +
                "isselected = 'false'";

            cmd.ExecuteNonQuery();


        }//Update_All_Deck_Tree_Settings_To_False

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Delete_This_Deck(int param_id)
        {

            // do sql
            string slSQL;
            // Removes the deck row only. Its cards go through Delete_This_Decks_Cards, a separate
            // call; running only this one leaves Cards rows whose deckid matches no deck.
            slSQL = "" +
            "DELETE " +
                "from Decks " +
            "WHERE " +
                "id = @deckid";


            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@deckid", param_id);
            sqlite_cmd.ExecuteNonQuery();

        }//Delete_This_Deck
        //#####################################################################
        //#####################################################################
        public static void Delete_This_Decks_Cards(int param_id)
        {

            // do sql
            string slSQL;
            // Deletes every card of the deck in one statement; no position renumbering is needed
            // because none of the deck's cards remain.
            slSQL = "" +
            "DELETE " +
                "from Cards " +
            "WHERE " +
                "deckid = @deckid";


            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = slSQL;
            sqlite_cmd.Parameters.AddWithValue("@deckid", param_id);
            sqlite_cmd.ExecuteNonQuery();

        }//Delete_This_Decks_Cards

        //#####################################################################
        //#####################################################################

        #region SQL to Update  and Get Manual/Auto ever shuffled


        public static bool Get_Deck_Manual_EverShuffled(int param_id)
        {

            // True only when the deck exists and its manual_evershuffled text is exactly "True";
            // "true", "False", NULL and a missing deck all give false, as does a SQLite error
            // after its message.
            try
            {
                string strTest = string.Empty;

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                string sSql;
                sSql = "SELECT * FROM Decks WHERE id = @did";

                cmd.CommandText = sSql;

                cmd.Parameters.AddWithValue("@did", param_id);

                SQLiteDataReader sqldr;

                sqldr = cmd.ExecuteReader();

                if (sqldr.HasRows)
                {
                    sqldr.Read();
                    if (sqldr["manual_evershuffled"].ToString() == "True")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // A missing deck also reports false, so "never shuffled" and "no such deck"
                    // return the same value.
                    return false;
                }
            }
            catch (SQLiteException exSqlite_e)
            {


                MessageBox.Show("There was an error using Get_Deck_Manual_EverShuffled " + exSqlite_e.Message,
                               strings_db.Alert);
                return false;
            }


        }//Get_Deck_Manual_EverShuffled

        //#####################################################################
        //#####################################################################
        public static bool Get_Deck_Auto_EverShuffled(int param_id)
        {

            // Same rule for auto_evershuffled: only the exact text "True" counts, every other
            // outcome is false.
            try
            {
                string strTest = string.Empty;

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                string sSql;
                sSql = "SELECT * FROM Decks WHERE id = @did";

                cmd.CommandText = sSql;

                cmd.Parameters.AddWithValue("@did", param_id);

                SQLiteDataReader sqldr;

                sqldr = cmd.ExecuteReader();

                if (sqldr.HasRows)
                {
                    sqldr.Read();
                    if (sqldr["auto_evershuffled"].ToString() == "True")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (SQLiteException exSqlite_e)
            {


                MessageBox.Show("There was an error using Get_Deck_Auto_EverShuffled " + exSqlite_e.Message,
                               strings_db.Alert);
                return false;
            }


        }//Get_Deck_Auto_EverShuffled

        //#####################################################################
        //#####################################################################

        public static void Update_Deck_Manual_EverShuffled(int param_id)
        {
            // Sets manual_evershuffled to "True" for one deck. Within this class the only writer
            // of "False" is Insert_New_Deck, at creation.
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "decks " +
            "Set " +
                "manual_evershuffled = 'True' " +
            "WHERE " +
                "id = @did";

            cmd.Parameters.AddWithValue("@did", param_id);
            cmd.ExecuteNonQuery();


        }//Update_Deck_Manual_EverShuffled


        //#####################################################################
        //#####################################################################

        public static void Update_Deck_Auto_EverShuffled(int param_id)
        {
            // Sets auto_evershuffled to "True" for one deck, the spelling
            // Get_Deck_Auto_EverShuffled tests for.
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "decks " +
            "Set " +
                "auto_evershuffled = 'True' " +
            "WHERE " +
                "id = @did";

            cmd.Parameters.AddWithValue("@did", param_id);
            cmd.ExecuteNonQuery();


        }//Update_Deck_Auto_EverShuffled

        #endregion SQL to Update  and Get Manual/Auto ever shuffled

        //#####################################################################
        //#####################################################################
        public static bool Does_Deck_Exist(string param_name)
        {

            // Same case-ignoring rule as the term and course checks, searched across all courses.
            // The name is lowered before the try, so a null name throws there, outside the
            // handler.
            param_name = param_name.ToLower();

            try
            {

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                string sSql;
                sSql = "SELECT * FROM Decks WHERE lower(name) = @dname";

                cmd.CommandText = sSql;
                cmd.Parameters.AddWithValue("@dname", param_name);

                SQLiteDataReader sqldr;
                sqldr = cmd.ExecuteReader();

                return sqldr.HasRows;

            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show("There was an error using Does_Deck_Exist " + exSqlite_e.Message,
                               strings_db.Alert);
                // An error reports the name as taken, the same choice the term and course checks
                // make.
                return true;
                //'if error, just return true
            }

        }//Does_Deck_Exist

        #endregion Decks


        #region Options

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static StudyOptionClass Get_Program_Default_Options(string param_mode)
        {

            // Reads the shipped defaults for one study mode from PDOptions into a new
            // StudyOptionClass. When no row matches, or SQLite fails, the object comes back with
            // its own defaults, so the return alone does not show whether a row was found.
            StudyOptionClass objSO = new StudyOptionClass();

            SQLiteCommand cmd;
            SQLiteDataReader sqldr;


            string slSQL1;
            string slSQL2;
            string slSQL3;
            string slSQL;
            slSQL1 = "" +
            "SELECT " +
                "StudyMode,SelectCat,BegRange,EndRange,SA,EC,VC,MC,SC,NC,NI,SI,MI,VI,EI,NA,";
            slSQL2 = "" +
                    "Display,CLOrder,QTime,ATime,QATime,QTimeAQ,ATimeAQ,Qphraseindex,Qphrase,";
            slSQL3 = "" +
                    "Aphraseindex,Aphrase,IsSpeechOn,Voice,VoiceID,Volume,Rate,HLWord,DisplayWord,AudioType,AudioFile,AudioDir,";
            slSQL =
              "AddToItunes,Playlist,FirstTimeInMode from PDOptions WHERE StudyMode = @dmode";

            try
            {
                // The column list is split over four strings; joined, they name every column read
                // below, so a column added to the reads must also be added to one of these pieces.
                string strSQL = slSQL1 + slSQL2 + slSQL3 + slSQL;

                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = strSQL;
                cmd.Parameters.AddWithValue("@dmode", param_mode);

                sqldr = cmd.ExecuteReader();

                if (sqldr.HasRows)
                {
                    sqldr.Read();

                    objSO.StudyMode = sqldr["StudyMode"].ToString();
                    objSO.SelectCat = sqldr["SelectCat"].ToString();
                    // Numbers go through Convert rather than casts, so any stored numeric type
                    // works; a NULL here raises InvalidCastException, which the SQLiteException
                    // handler does not take.
                    objSO.BegRange = Convert.ToInt32(sqldr["BegRange"]);
                    objSO.EndRange = Convert.ToInt32(sqldr["EndRange"]);
                    //  SA, EC, VC, MC, SC, NC,";
                    objSO.SA = sqldr["SA"].ToString();
                    objSO.EC = sqldr["EC"].ToString();
                    objSO.VC = sqldr["VC"].ToString();
                    objSO.MC = sqldr["MC"].ToString();
                    objSO.SC = sqldr["SC"].ToString();
                    objSO.NC = sqldr["NC"].ToString();
                    //  NI, SI, MI, VI, EI, NA",
                    objSO.NI = sqldr["NI"].ToString();
                    objSO.SI = sqldr["SI"].ToString();
                    objSO.MI = sqldr["MI"].ToString();
                    objSO.VI = sqldr["VI"].ToString();
                    objSO.EI = sqldr["EI"].ToString();
                    objSO.NA = sqldr["NA"].ToString();

                    objSO.Display = sqldr["Display"].ToString();
                    objSO.CLOrder = sqldr["CLOrder"].ToString();

                    objSO.QTime = Convert.ToInt32(sqldr["QTime"]);
                    objSO.ATime = Convert.ToInt32(sqldr["ATime"]);
                    objSO.QATime = Convert.ToInt32(sqldr["QATime"]);
                    objSO.QTimeAQ = Convert.ToInt32(sqldr["QTimeAQ"]);
                    objSO.ATimeAQ = Convert.ToInt32(sqldr["ATimeAQ"]);

                    objSO.Qphraseindex = Convert.ToInt32(sqldr["Qphraseindex"]);
                    objSO.Qphrase = sqldr["Qphrase"].ToString();
                    objSO.Aphraseindex = Convert.ToInt32(sqldr["Aphraseindex"]);
                    objSO.Aphrase = sqldr["Aphrase"].ToString();

                    //  IsSpeechOn,Voice,VoiceID,Volume,Rate,HLWord,DisplayWord,";
                    objSO.IsSpeechOn = sqldr["IsSpeechOn"].ToString();
                    objSO.Voice = sqldr["Voice"].ToString();
                    objSO.VoiceID = sqldr["VoiceID"].ToString();
                    // Volume and Rate are read as doubles; the other speech fields are kept as
                    // text.
                    objSO.Volume = Convert.ToDouble(sqldr["Volume"]);
                    objSO.Rate = Convert.ToDouble(sqldr["Rate"]);
                    objSO.HLWord = sqldr["HLWord"].ToString();
                    objSO.DisplayWord = sqldr["DisplayWord"].ToString();

                    //  AudioType,AudioFile,AudioDir,";
                    objSO.AudioType = sqldr["AudioType"].ToString();
                    objSO.AudioFile = sqldr["AudioFile"].ToString();
                    objSO.AudioDir = sqldr["AudioDir"].ToString();


                    objSO.AddToItunes = sqldr["AddToItunes"].ToString();
                    objSO.Playlist = sqldr["Playlist"].ToString();
                    objSO.FirstTimeInMode = sqldr["FirstTimeInMode"].ToString();

                }

                // objSO is returned whether or not a row matched; only the fields of a matched row
                // are filled.
                return objSO;

            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return objSO;
            }


        }//Get_Program_Default_Options
        //#####################################################################
        //#####################################################################

        public static StudyOptionClass Get_User_Modified_Options(string param_mode)
        {
            //-----------------------------------

            StudyOptionClass objSO = new StudyOptionClass();


            // Same mapping as Get_Program_Default_Options but from UMOptions, the user's edited
            // options per mode; Update_User_Modified_Study_Options writes to the same rows.
            SQLiteCommand cmd;
            SQLiteDataReader sqldr;


            string slSQL1;
            string slSQL3;
            string slSQL4;
            string slSQL5;
            string slSQL6;
            string slSQL7;
            string slSQL8;
            string slSQL9;
            string slSQL10;
            string slSQL2;
            string slSQLTEST2;
            slSQL1 = "SELECT " +
                "StudyMode,";
            slSQL3 = " SelectCat, BegRange, EndRange,";
            slSQL4 = " SA, EC, VC, MC, SC, NC,";
            slSQL5 = " NI, SI, MI, VI, EI, NA,";
            slSQL6 = " Display, CLOrder,";
            slSQL7 = " QTime, ATime, QATime, QTimeAQ, ATimeAQ,";
            slSQL8 = " Qphraseindex, Qphrase,";
            slSQL9 = " Aphraseindex, Aphrase,";
            slSQL10 = " IsSpeechOn, Voice, VoiceID, Volume, Rate, HLWord, DisplayWord,";
            slSQL2 = " AudioType, AudioFile, AudioDir,";
            slSQLTEST2 = " AddToItunes, Playlist, FirstTimeInMode";
            string slSQLA =
                " from UMOptions WHERE StudyMode = @dmode";
            // Every piece after the first begins with a space, so the joined text keeps words
            // apart: "StudyMode," + " SelectCat, ..." gives "StudyMode, SelectCat, ...", and "
            // from UMOptions" is separated from FirstTimeInMode.
            try
            {

                //-------------------------

                string strSQL = slSQL1 + slSQL3 + slSQL4 + slSQL5 + slSQL6 + slSQL7 + slSQL8;

                strSQL = strSQL + slSQL9 + slSQL10 + slSQL2 + slSQLTEST2 + slSQLA;
                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = strSQL;


                cmd.Parameters.AddWithValue("@dmode", param_mode);

                sqldr = cmd.ExecuteReader();

                // HasRows is tested before Read; with no row for the mode the object keeps its
                // defaults.
                if (sqldr.HasRows)
                {
                    sqldr.Read();

                    #region On the fly divide out of DEckID setting from mode setting

                    objSO.StudyMode = sqldr["StudyMode"].ToString();

                    #endregion  On the fly divide out of DEckID setting from mode setting
                    objSO.SelectCat = sqldr["SelectCat"].ToString();
                    objSO.BegRange = Convert.ToInt32(sqldr["BegRange"]);
                    objSO.EndRange = Convert.ToInt32(sqldr["EndRange"]);
                    //  SA, EC, VC, MC, SC, NC,";
                    objSO.SA = sqldr["SA"].ToString();
                    objSO.EC = sqldr["EC"].ToString();
                    objSO.VC = sqldr["VC"].ToString();
                    objSO.MC = sqldr["MC"].ToString();
                    objSO.SC = sqldr["SC"].ToString();
                    objSO.NC = sqldr["NC"].ToString();
                    //  NI, SI, MI, VI, EI, NA",
                    objSO.NI = sqldr["NI"].ToString();
                    objSO.SI = sqldr["SI"].ToString();
                    objSO.MI = sqldr["MI"].ToString();
                    objSO.VI = sqldr["VI"].ToString();
                    objSO.EI = sqldr["EI"].ToString();
                    objSO.NA = sqldr["NA"].ToString();


                    objSO.Display = sqldr["Display"].ToString();
                    objSO.CLOrder = sqldr["CLOrder"].ToString();

                    objSO.QTime = Convert.ToInt32(sqldr["QTime"]);
                    objSO.ATime = Convert.ToInt32(sqldr["ATime"]);
                    objSO.QATime = Convert.ToInt32(sqldr["QATime"]);
                    objSO.QTimeAQ = Convert.ToInt32(sqldr["QTimeAQ"]);
                    objSO.ATimeAQ = Convert.ToInt32(sqldr["ATimeAQ"]);

                    objSO.Qphraseindex = Convert.ToInt32(sqldr["Qphraseindex"]);
                    objSO.Qphrase = sqldr["Qphrase"].ToString();
                    objSO.Aphraseindex = Convert.ToInt32(sqldr["Aphraseindex"]);
                    objSO.Aphrase = sqldr["Aphrase"].ToString();

                    //  IsSpeechOn,Voice,VoiceID,Volume,Rate,HLWord,DisplayWord,";
                    objSO.IsSpeechOn = sqldr["IsSpeechOn"].ToString();
                    objSO.Voice = sqldr["Voice"].ToString();
                    objSO.VoiceID = sqldr["VoiceID"].ToString();
                    objSO.Volume = Convert.ToDouble(sqldr["Volume"]);
                    objSO.Rate = Convert.ToDouble(sqldr["Rate"]);
                    objSO.HLWord = sqldr["HLWord"].ToString();
                    objSO.DisplayWord = sqldr["DisplayWord"].ToString();



                    //  AudioType,AudioFile,AudioDir,";

                    objSO.AudioType = sqldr["AudioType"].ToString();
                    objSO.AudioFile = sqldr["AudioFile"].ToString();

                    objSO.AudioDir = sqldr["AudioDir"].ToString();



                    objSO.AddToItunes = sqldr["AddToItunes"].ToString();
                    objSO.Playlist = sqldr["Playlist"].ToString();
                    objSO.FirstTimeInMode = sqldr["FirstTimeInMode"].ToString();


                }


                return objSO;

            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return objSO;
            }


        }//Get_User_Modified_Options
        //#####################################################################
        //#####################################################################
        public static int Update_User_Modified_Study_Options(string param_mode,
                StudyOptionClass SO)
        {

            try
            {

                //  breaking the code into more manageable
                //  chunks did the trick

                SQLiteCommand cmd;
                // Overwrites the edited options of one mode and returns how many rows matched the
                // StudyMode: 0 when UMOptions has no row for it, -99 after a message on a SQLite
                // error. StudyMode and FirstTimeInMode are not in the SET list, so they keep their
                // stored values.
                cmd = DB_Util.conn.CreateCommand();

                string slSQL;
                string slSQLA;
                string slSQLB;
                //-----------------

                slSQL = "UPDATE UMOptions SET ";

                // Each fragment ends with ", " except slSQLC, whose last item Playlist has none,
                // so the joined text has no comma before WHERE.
                slSQLA = "SelectCat = @SOSelectCat, " +
                        "BegRange = @SOBegRange, " +
                        "EndRange = @SOEndRange, " +
                        "SA = @SOSA, " +
                        "EC = @SOEC, " +
                        "VC = @SOVC, " +
                        "MC = @SOMC, " +
                        "SC = @SOSC, " +
                        "NC = @SONC, ";

                slSQLB =
                        "NI = @SONI, " +
                        "SI = @SOSI, " +
                        "MI = @SOMI, " +
                        "VI = @SOVI, " +
                        "EI = @SOEI, " +
                        "NA = @SONA, " +
                        "Display = @SODisplay, " +
                        "CLOrder = @SOCLOrder, " +
                        "QTime = @SOQTime, " +
                        "ATime = @SOATime, " +
                        "QTimeAQ = @SOQTimeAQ, " +
                        "ATimeAQ = @SOATimeAQ, " +
                        "QATime = @SOQATime, " +
                        "Qphraseindex = @SOQphraseindex, " +
                        "Qphrase = @SOQphrase, " +
                        "Aphraseindex = @SOAphraseindex, " +
                        "Aphrase = @SOAphrase, " +
                        "IsSpeechOn = @SOIsSpeechOn, " +
                        "Voice = @SOVoice, " +
                    "VoiceID = @SOVoiceID, " +
                    "Rate = @SORate, " +
                    "HLWord = @SOHLWord, " +
                    "DisplayWord = @SODisplayWord, ";

                string slSQLC = "Volume = @SOVolume, " +
                "AudioType = @SOAudioType, " +
                "AudioFile = @SOAudioFile, " +
                "AudioDir = @SOAudioDir, " +
                "AddToItunes = @SOAddToItunes, " +
                "Playlist = @SOPlaylist";

                string slSQLD = " WHERE StudyMode = @dmode";

                //------------------
                string strSQLEntire = slSQL + slSQLA + slSQLB + slSQLC + slSQLD;

                cmd.CommandText = strSQLEntire;
                //------------------
                cmd.Parameters.AddWithValue("@SOSelectCat", SO.SelectCat);
                // Values bind by parameter name, so the order of these calls does not have to
                // follow the order of the SET list.
                cmd.Parameters.AddWithValue("@SOBegRange", SO.BegRange);
                cmd.Parameters.AddWithValue("@SOEndRange", SO.EndRange);
                cmd.Parameters.AddWithValue("@SOSA", SO.SA);
                cmd.Parameters.AddWithValue("@SOEC", SO.EC);
                cmd.Parameters.AddWithValue("@SOVC", SO.VC);
                cmd.Parameters.AddWithValue("@SOMC", SO.MC);
                cmd.Parameters.AddWithValue("@SOSC", SO.SC);
                cmd.Parameters.AddWithValue("@SONC", SO.NC);
                cmd.Parameters.AddWithValue("@SONI", SO.NI);
                cmd.Parameters.AddWithValue("@SOSI", SO.SI);
                cmd.Parameters.AddWithValue("@SOMI", SO.MI);
                cmd.Parameters.AddWithValue("@SOVI", SO.VI);
                cmd.Parameters.AddWithValue("@SOEI", SO.EI);
                cmd.Parameters.AddWithValue("@SONA", SO.NA);

                cmd.Parameters.AddWithValue("@SODisplay", SO.Display);
                cmd.Parameters.AddWithValue("@SOCLOrder", SO.CLOrder);

                cmd.Parameters.AddWithValue("@SOQTime", SO.QTime);
                cmd.Parameters.AddWithValue("@SOATime", SO.ATime);
                cmd.Parameters.AddWithValue("@SOQTimeAQ", SO.QTimeAQ);
                cmd.Parameters.AddWithValue("@SOATimeAQ", SO.ATimeAQ);
                cmd.Parameters.AddWithValue("@SOQATime", SO.QATime);

                cmd.Parameters.AddWithValue("@SOQphraseindex", SO.Qphraseindex);
                cmd.Parameters.AddWithValue("@SOQphrase", SO.Qphrase);
                cmd.Parameters.AddWithValue("@SOAphraseindex", SO.Aphraseindex);
                cmd.Parameters.AddWithValue("@SOAphrase", SO.Aphrase);

                cmd.Parameters.AddWithValue("@SOIsSpeechOn", SO.IsSpeechOn);
                cmd.Parameters.AddWithValue("@SOVoice", SO.Voice);
                cmd.Parameters.AddWithValue("@SOVoiceID", SO.VoiceID);
                cmd.Parameters.AddWithValue("@SORate", SO.Rate);
                cmd.Parameters.AddWithValue("@SOHLWord", SO.HLWord);
                cmd.Parameters.AddWithValue("@SODisplayWord", SO.DisplayWord);



                cmd.Parameters.AddWithValue("@SOVolume", SO.Volume);

                cmd.Parameters.AddWithValue("@SOAudioType", SO.AudioType);
                cmd.Parameters.AddWithValue("@SOAudioFile", SO.AudioFile);
                cmd.Parameters.AddWithValue("@SOAudioDir", SO.AudioDir);
                cmd.Parameters.AddWithValue("@SOAddToItunes", SO.AddToItunes);
                cmd.Parameters.AddWithValue("@SOPlaylist", SO.Playlist);
                cmd.Parameters.AddWithValue("@dmode", param_mode);



                // ExecuteNonQuery's count is the result, so 0 means the mode had no row to update
                // and nothing changed.
                return cmd.ExecuteNonQuery();

            }
            catch (SQLiteException exSqlite_e)

            {

                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//Update_User_Modified_Study_Options

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static StudyOptionClass Get_Cardlist_Study_Options(int param_id, string param_mode)
        {
            //-----------------------------------

            StudyOptionClass objSO = new StudyOptionClass();




            // Per-deck options: the row is picked by deck id and study mode together, and it
            // carries OverwriteFile, CreateDir and ShowCardID, which the mode-wide reads do not
            // select. With no row, the new object's defaults come back.
            SQLiteCommand cmd;
            SQLiteDataReader sqldr;


            string slSQL;
            string slSQL2;
            string slSQL3;
            string slSQL4;
            string slSqlZero;
            string slSQLa;
            string slSQLb;
            string slSQLc;
            slSqlZero = "" +
                    "SELECT " +
                        "DECKID, SelectCat, BegRange, EndRange,";
            slSQLa =  " SA, EC, VC, MC, SC, NC,";
            slSQLb = " NI, SI, MI, VI, EI, NA,";
            slSQLc = " StudyMode, Display, CLOrder,";
            slSQL = " QTime, ATime, QATime, QTimeAQ, ATimeAQ,";
            slSQL2 =  " Qphraseindex, Qphrase,";
            slSQL3 =  " Aphraseindex, Aphrase,";
            slSQL4 =  " IsSpeechOn, Voice, VoiceID, Volume, Rate, HLWord, DisplayWord,";

            string slSQL5 =  " AudioType, AudioFile, OverwriteFile, AudioDir, CreateDir,";

            string slSQL6 = " AddToItunes, Playlist, ShowCardID, FirstTimeInMode";
            string slSQL7 =
                " from CLStudyOptions WHERE DECKID = @dnum and StudyMode = @dmode";
            try
            {
                //-------------------------

                string strSQL = slSqlZero + slSQLa + slSQLb + slSQLc + slSQL + slSQL2 + slSQL3 + slSQL4;

                // Joined with the first pieces, this ends in the WHERE clause over DECKID and
                // StudyMode.
                strSQL = strSQL + slSQL5 + slSQL6 + slSQL7;
                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = strSQL;

                cmd.Parameters.AddWithValue("@dnum", param_id);

                cmd.Parameters.AddWithValue("@dmode", param_mode);

                sqldr = cmd.ExecuteReader();

                if (sqldr.HasRows)
                {
                    sqldr.Read();
                    // DeckID is filled only when a row was found; otherwise it keeps the object's
                    // default value.
                    objSO.DeckID = Convert.ToInt32(sqldr["DeckID"]);
                    objSO.SelectCat = sqldr["SelectCat"].ToString();
                    objSO.BegRange = Convert.ToInt32(sqldr["BegRange"]);
                    objSO.EndRange = Convert.ToInt32(sqldr["EndRange"]);
                    //  SA, EC, VC, MC, SC, NC,";
                    objSO.SA = sqldr["SA"].ToString();
                    objSO.EC = sqldr["EC"].ToString();
                    objSO.VC = sqldr["VC"].ToString();
                    objSO.MC = sqldr["MC"].ToString();
                    objSO.SC = sqldr["SC"].ToString();
                    objSO.NC = sqldr["NC"].ToString();
                    //  NI, SI, MI, VI, EI, NA",
                    objSO.NI = sqldr["NI"].ToString();
                    objSO.SI = sqldr["SI"].ToString();
                    objSO.MI = sqldr["MI"].ToString();
                    objSO.VI = sqldr["VI"].ToString();
                    objSO.EI = sqldr["EI"].ToString();
                    objSO.NA = sqldr["NA"].ToString();
                    objSO.StudyMode = sqldr["StudyMode"].ToString();

                    objSO.Display = sqldr["Display"].ToString();
                    objSO.CLOrder = sqldr["CLOrder"].ToString();

                    objSO.QTime = Convert.ToInt32(sqldr["QTime"]);
                    objSO.ATime = Convert.ToInt32(sqldr["ATime"]);
                    objSO.QATime = Convert.ToInt32(sqldr["QATime"]);
                    objSO.QTimeAQ = Convert.ToInt32(sqldr["QTimeAQ"]);
                    objSO.ATimeAQ = Convert.ToInt32(sqldr["ATimeAQ"]);

                    objSO.Qphraseindex = Convert.ToInt32(sqldr["Qphraseindex"]);
                    objSO.Qphrase = sqldr["Qphrase"].ToString();
                    objSO.Aphraseindex = Convert.ToInt32(sqldr["Aphraseindex"]);
                    objSO.Aphrase = sqldr["Aphrase"].ToString();

                    //  IsSpeechOn,Voice,VoiceID,Volume,Rate,HLWord,DisplayWord,";
                    objSO.IsSpeechOn = sqldr["IsSpeechOn"].ToString();
                    objSO.Voice = sqldr["Voice"].ToString();
                    objSO.VoiceID = sqldr["VoiceID"].ToString();
                    objSO.Volume = Convert.ToDouble(sqldr["Volume"]);
                    objSO.Rate = Convert.ToDouble(sqldr["Rate"]);
                    objSO.HLWord = sqldr["HLWord"].ToString();
                    objSO.DisplayWord = sqldr["DisplayWord"].ToString();

                    //  AudioType,AudioFile,AudioDir,";
                    objSO.AudioType = sqldr["AudioType"].ToString();
                    objSO.AudioFile = sqldr["AudioFile"].ToString();
                    objSO.OverwriteFile = sqldr["OverwriteFile"].ToString();
                    objSO.AudioDir = sqldr["AudioDir"].ToString();
                    objSO.CreateDir = sqldr["CreateDir"].ToString();

                    objSO.AddToItunes = sqldr["AddToItunes"].ToString();
                    objSO.Playlist = sqldr["Playlist"].ToString();
                    objSO.ShowCardID = sqldr["ShowCardID"].ToString();
                    objSO.FirstTimeInMode = sqldr["FirstTimeInMode"].ToString();

                }


                return objSO;

            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return objSO;
            }


        }//Get_Cardlist_Study_Options

        //#####################################################################
        //#####################################################################
        public static bool Do_Cardlist_Study_Options_Records_Exist(int param_deckid,
                                    string param_studymode)
        {

            // Reports whether a per-deck row exists for this deck and mode, which lets a caller
            // choose between Insert_Cardlist_Study_Options and Update_Cardlist_Study_Options.
            string slSQL;
            string slSQLAND;

            slSQL = "" +
            "SELECT " +
                "* " +
            "FROM " +
                "CLStudyOptions " +
                "WHERE DeckID = @ddeckid ";


            slSQLAND = "" +
                "and StudyMode = @dstudymode";

            try
            {

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                // The trailing space in slSQL keeps "@ddeckid" and "and" apart once the two pieces
                // are joined.
                string strSQLFull = slSQL + slSQLAND;

                cmd.CommandText = strSQLFull;

                cmd.Parameters.AddWithValue("@ddeckid", param_deckid);
                cmd.Parameters.AddWithValue("@dstudymode", param_studymode);
                // HasRows is taken straight from the reader without reading a row.
                return cmd.ExecuteReader().HasRows;

            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show("There was an error using Do_Cardlist_Study_Options_Records_Exist " + exSqlite_e.Message,
                               strings_db.Alert);
                // An error answers true, which would steer such a caller to the update path, where
                // a missing row makes ExecuteNonQuery return 0.
                return true;
                //'if error, just return true
            }


        }//Do_Cardlist_Study_Options_Records_Exist

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Insert_Cardlist_Study_Options(StudyOptionClass SO)
        {

            // Adds the per-deck row for SO.DeckID and SO.StudyMode, writing every option field,
            // ShowCardID and FirstTimeInMode included, and a CLID_Mode key built from the two.
            string slSQL;
            string slSQLAA;
            string slSQLBB;
            string slSQLCC;
            string slSQLDD;
            string slSQLEE;
            string slSQLFF;
            string slSQLGG;

            //-------------------------------

            slSQL = "INSERT INTO CLStudyOptions (CLID_Mode, DeckID, SelectCat, BegRange, EndRange, ";

             slSQLAA = "SA, EC, VC, MC, SC, NC, ";

             slSQLBB = "NI, SI, MI, VI, EI, NA, ";


             slSQLCC =
            "StudyMode, Display, CLOrder, ";

             slSQLDD = "QTime, ATime, QTimeAQ, ATimeAQ, QATime, ";

             slSQLEE = "Qphraseindex, Qphrase, Aphraseindex, Aphrase, ";

             slSQLFF = "IsSpeechOn, Voice, VoiceID, Volume, Rate, HLWord, DisplayWord, ";

             slSQLGG = "AudioType, AudioFile, OverwriteFile, AudioDir, CreateDir, ";

            string strSQLA = "AddToItunes, Playlist, ShowCardID, FirstTimeInMode)";

            //-----------------------------------------------
            string slSQLAAA = "Values (@SOCLID_Mode, @SOdeckid, @SOSelectCat, @SOBegRange, @SOEndRange, ";
            string slSQLBBB = "@SOSA, @SOEC, @SOVC, @SOMC, @SOSC, @SONC, ";
            string slSQLCCC = "@SONI, @SOSI, @SOMI, @SOVI, @SOEI, @SONA, ";
            string slSQLDDD = "@SOStudyMode, @SODisplay, @SOCLOrder, ";
            string slSQLEEE = "@SOQTime, @SOATime, @SOQTimeAQ, @SOATimeAQ, @SOQATime, ";
            string slSQLFFF = "@SOQphraseindex, @SOQphrase, @SOAphraseindex, @SOAphrase, ";
            string slSQLGGG = "@SOIsSpeechOn, @SOVoice, @SOVoiceID, @SOVolume, @SORate, @SOHLWord, @SODisplayWord, ";
            string slSQLHHH = "@SOAudioType, @SOAudioFile, @SOOverwriteFile, @SOAudioDir, @SOCreateDir,";
            string slSQLIII = "@SOAddToItunes, @SOPlaylist,";
            string slSQLJJJ = "@SOShowCardID, @SOFirstTimeInMode)";

            // The column list and the VALUES list run in the same order, 45 entries each; INSERT
            // pairs them by position, so moving a column in one list without the other stores
            // values in the wrong columns.
            string strSQLFull =
                        slSQL + slSQLAA + slSQLBB + slSQLCC + slSQLDD + slSQLEE + slSQLFF + slSQLGG + strSQLA +
                        slSQLAAA + slSQLBBB + slSQLCCC + slSQLDDD + slSQLEEE + slSQLFFF + slSQLGGG + slSQLHHH + slSQLIII + slSQLJJJ;


            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();

            cmd.CommandText = strSQLFull;

            // The key is text, not a sum: DeckID is turned to a string first, so deck 12 with mode
            // "Study" gives "12Study".
            cmd.Parameters.AddWithValue("@SOCLID_Mode", SO.DeckID.ToString() + SO.StudyMode);
            cmd.Parameters.AddWithValue("@SODeckID", SO.DeckID);
            cmd.Parameters.AddWithValue("@SOSelectCat", SO.SelectCat);
            cmd.Parameters.AddWithValue("@SOBegRange", SO.BegRange);
            cmd.Parameters.AddWithValue("@SOEndRange", SO.EndRange);
            cmd.Parameters.AddWithValue("@SOSA", SO.SA);
            cmd.Parameters.AddWithValue("@SOEC", SO.EC);
            cmd.Parameters.AddWithValue("@SOVC", SO.VC);
            cmd.Parameters.AddWithValue("@SOMC", SO.MC);
            cmd.Parameters.AddWithValue("@SOSC", SO.SC);
            cmd.Parameters.AddWithValue("@SONC", SO.NC);
            cmd.Parameters.AddWithValue("@SONI", SO.NI);
            cmd.Parameters.AddWithValue("@SOSI", SO.SI);
            cmd.Parameters.AddWithValue("@SOMI", SO.MI);
            cmd.Parameters.AddWithValue("@SOVI", SO.VI);
            cmd.Parameters.AddWithValue("@SOEI", SO.EI);
            cmd.Parameters.AddWithValue("@SONA", SO.NA);
            cmd.Parameters.AddWithValue("@SOStudyMode", SO.StudyMode);
            cmd.Parameters.AddWithValue("@SODisplay", SO.Display);
            cmd.Parameters.AddWithValue("@SOCLOrder", SO.CLOrder);
            cmd.Parameters.AddWithValue("@SOQTime", SO.QTime);
            cmd.Parameters.AddWithValue("@SOATime", SO.ATime);
            cmd.Parameters.AddWithValue("@SOQTimeAQ", SO.QTimeAQ);
            cmd.Parameters.AddWithValue("@SOATimeAQ", SO.ATimeAQ);
            cmd.Parameters.AddWithValue("@SOQATime", SO.QATime);
            cmd.Parameters.AddWithValue("@SOQphraseindex", SO.Qphraseindex);
            cmd.Parameters.AddWithValue("@SOQphrase", SO.Qphrase);
            cmd.Parameters.AddWithValue("@SOAphraseindex", SO.Aphraseindex);
            cmd.Parameters.AddWithValue("@SOAphrase", SO.Aphrase);
            cmd.Parameters.AddWithValue("@SOIsSpeechOn", SO.IsSpeechOn);
            cmd.Parameters.AddWithValue("@SOVoice", SO.Voice);
            cmd.Parameters.AddWithValue("@SOVoiceID", SO.VoiceID);
            cmd.Parameters.AddWithValue("@SOVolume", SO.Volume);
            cmd.Parameters.AddWithValue("@SORate", SO.Rate);
            cmd.Parameters.AddWithValue("@SOHLWord", SO.HLWord);
            cmd.Parameters.AddWithValue("@SODisplayWord", SO.DisplayWord);
            cmd.Parameters.AddWithValue("@SOAudioType", SO.AudioType);
            cmd.Parameters.AddWithValue("@SOAudioFile", SO.AudioFile);
            cmd.Parameters.AddWithValue("@SOOverwriteFile", SO.OverwriteFile);
            cmd.Parameters.AddWithValue("@SOAudioDir", SO.AudioDir);
            cmd.Parameters.AddWithValue("@SOCreateDir", SO.CreateDir);
            cmd.Parameters.AddWithValue("@SOAddToItunes", SO.AddToItunes);
            cmd.Parameters.AddWithValue("@SOPlaylist", SO.Playlist);
            cmd.Parameters.AddWithValue("@SOShowCardID", SO.ShowCardID);
            cmd.Parameters.AddWithValue("@SOFirstTimeInMode", SO.FirstTimeInMode);
            cmd.ExecuteNonQuery();



        }//Insert_Cardlist_Study_Options

        //#####################################################################
        //#####################################################################

        public static int Update_Cardlist_Study_Options(int param_id, string param_mode,
                    StudyOptionClass SO)
        {

            // Rewrites the per-deck row for one deck and mode and returns how many rows changed,
            // or -99 after a message. ShowCardID and FirstTimeInMode are left out of the SET list;
            // they change only through their own setters below.
            try
            {

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                string slSQL;
                string slSQLA;
                string slSQLB;
                string slSQLBB;
                string slSQLC;
                slSQL = "UPDATE CLStudyOptions SET ";

                 slSQLA = "SelectCat = @SOSelectCat, " +
                        "BegRange = @SOBegRange, " +
                        "EndRange = @SOEndRange, " +
                        "SA = @SOSA, " +
                        "EC = @SOEC, " +
                        "VC = @SOVC, " +
                        "MC = @SOMC, " +
                        "SC = @SOSC, " +
                        "NC = @SONC, ";

                 slSQLB = "NI = @SONI, " +
                        "SI = @SOSI, " +
                        "MI = @SOMI, " +
                        "VI = @SOVI, " +
                        "EI = @SOEI, " +
                        "NA = @SONA, " +
                       "Display = @SODisplay, " +
                        "CLOrder = @SOCLOrder, " +
                        "QTime = @SOQTime, " +
                        "ATime = @SOATime, " +
                        "QTimeAQ = @SOQTimeAQ, " +
                        "ATimeAQ = @SOATimeAQ, " +
                        "QATime = @SOQATime, " +
                        "Qphraseindex = @SOQphraseindex, " +
                        "Qphrase = @SOQphrase, " +
                        "Aphraseindex = @SOAphraseindex, " +
                        "Aphrase = @SOAphrase, " +
                        "IsSpeechOn = @SOIsSpeechOn, " +
                        "Voice = @SOVoice, " +
                        "VoiceID = @SOVoiceID, " +
                        "Rate = @SORate, " +
                        "HLWord = @SOHLWord, " +
                        "DisplayWord = @SODisplayWord, ";

                 slSQLBB = "Volume = @SOVolume, " +
                "AudioType = @SOAudioType, " +
                        "AudioFile = @SOAudioFile, " +
                        "OverwriteFile = @SOOverwriteFile, " +
                        "AudioDir = @SOAudioDir, " +
                        "CreateDir = @SOCreateDir, ";

                 slSQLC =
                   "AddToItunes = @SOAddToItunes, " +
                   "Playlist = @SOPlaylist";

                 string slSQLD =
                   " WHERE DECKID = @dnum and StudyMode = @dmode";

                // Pieces join in order A, B, BB, C, D; each ends with ", " except slSQLC, whose
                // Playlist item is the last before WHERE.
                string slSQLFull = slSQL + slSQLA + slSQLB + slSQLBB + slSQLC + slSQLD;
                //------------------
                cmd.CommandText = slSQLFull;
                //------------------
                cmd.Parameters.AddWithValue("@SOSelectCat", SO.SelectCat);
                cmd.Parameters.AddWithValue("@SOBegRange", SO.BegRange);
                cmd.Parameters.AddWithValue("@SOEndRange", SO.EndRange);
                cmd.Parameters.AddWithValue("@SOSA", SO.SA);
                cmd.Parameters.AddWithValue("@SOEC", SO.EC);
                cmd.Parameters.AddWithValue("@SOVC", SO.VC);
                cmd.Parameters.AddWithValue("@SOMC", SO.MC);
                cmd.Parameters.AddWithValue("@SOSC", SO.SC);
                cmd.Parameters.AddWithValue("@SONC", SO.NC);
                cmd.Parameters.AddWithValue("@SONI", SO.NI);
                cmd.Parameters.AddWithValue("@SOSI", SO.SI);
                cmd.Parameters.AddWithValue("@SOMI", SO.MI);
                cmd.Parameters.AddWithValue("@SOVI", SO.VI);
                cmd.Parameters.AddWithValue("@SOEI", SO.EI);
                cmd.Parameters.AddWithValue("@SONA", SO.NA);


                cmd.Parameters.AddWithValue("@SODisplay", SO.Display);
                cmd.Parameters.AddWithValue("@SOCLOrder", SO.CLOrder);
                cmd.Parameters.AddWithValue("@SOQTime", SO.QTime);
                cmd.Parameters.AddWithValue("@SOATime", SO.ATime);
                cmd.Parameters.AddWithValue("@SOQTimeAQ", SO.QTimeAQ);
                cmd.Parameters.AddWithValue("@SOATimeAQ", SO.ATimeAQ);
                cmd.Parameters.AddWithValue("@SOQATime", SO.QATime);
                cmd.Parameters.AddWithValue("@SOQphraseindex", SO.Qphraseindex);
                cmd.Parameters.AddWithValue("@SOQphrase", SO.Qphrase);
                cmd.Parameters.AddWithValue("@SOAphraseindex", SO.Aphraseindex);
                cmd.Parameters.AddWithValue("@SOAphrase", SO.Aphrase);
                cmd.Parameters.AddWithValue("@SOIsSpeechOn", SO.IsSpeechOn);
                cmd.Parameters.AddWithValue("@SOVoice", SO.Voice);
                cmd.Parameters.AddWithValue("@SOVoiceID", SO.VoiceID);
                cmd.Parameters.AddWithValue("@SORate", SO.Rate);
                cmd.Parameters.AddWithValue("@SOHLWord", SO.HLWord);
                cmd.Parameters.AddWithValue("@SODisplayWord", SO.DisplayWord);

                cmd.Parameters.AddWithValue("@SOVolume", SO.Volume);

                cmd.Parameters.AddWithValue("@SOAudioType", SO.AudioType);
                cmd.Parameters.AddWithValue("@SOAudioFile", SO.AudioFile);
                cmd.Parameters.AddWithValue("@SOOverwriteFile", SO.OverwriteFile);
                cmd.Parameters.AddWithValue("@SOAudioDir", SO.AudioDir);
                cmd.Parameters.AddWithValue("@SOCreateDir", SO.CreateDir);
                cmd.Parameters.AddWithValue("@SOAddToItunes", SO.AddToItunes);
                cmd.Parameters.AddWithValue("@SOPlaylist", SO.Playlist);
                //------------------
                cmd.Parameters.AddWithValue(    "@dnum", param_id);
                // @dnum and @dmode pick the row; with no match nothing changes and the returned
                // count is 0.
                cmd.Parameters.AddWithValue("@dmode", param_mode);
                //------------------
                return cmd.ExecuteNonQuery();

            }
            catch (SQLiteException exSqlite_e)
            {


                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//Update_Cardlist_Study_Options()

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Update_Cardlist_Speech_Settings(int param_id, string param_mode,
                    double param_volume, double param_rate)
        {

            // Changes only Volume and Rate of the deck-and-mode row, leaving the other options as
            // stored; returns rows changed or -99.
            try
            {

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
            string slSQL;
            string slSQLA;
            string slSQLC;
            //------------------
            slSQL = "UPDATE CLStudyOptions SET ";

            slSQLA = "Volume = @SOVolume, " +
                    "Rate = @SORate ";

            slSQLC = " WHERE DECKID = @dnum and StudyMode = @dmode";

            //------------------
            string slSQLFull = slSQL + slSQLA + slSQLC;
                //------------------
                cmd.CommandText = slSQLFull;
                //------------------
                cmd.Parameters.AddWithValue("@SOVolume", param_volume); 
            cmd.Parameters.AddWithValue("@SORate", param_rate);
            //------------------
            cmd.Parameters.AddWithValue("@dnum", param_id);
            cmd.Parameters.AddWithValue("@dmode", param_mode);
                //------------------
                return cmd.ExecuteNonQuery();

            }
            catch (SQLiteException exSqlite_e)
            {


                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//Update_Cardlist_Speech_Settings

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Update_Cardlist_Show_Card_ID_Setting(int param_id, string param_mode,
                    string param_show_value)
        {

            // Writes the given text into ShowCardID for one deck and mode; returns rows changed, 0
            // when that row is missing, -99 on a SQLite error.
            try
            {


                SQLiteCommand cmd;

                cmd = DB_Util.conn.CreateCommand();
                //------------------
                string slSQL;
                string slSQLA;
                string slSQLC;
                //------------------
                 slSQL = "UPDATE CLStudyOptions SET ";

                 slSQLA = "ShowCardID = @Show_ID_Value ";

                 slSQLC = " WHERE DECKID = @dnum and StudyMode = @dmode";

                //------------------
                string slSQLFull = slSQL + slSQLA + slSQLC;
                //------------------
                cmd.CommandText = slSQLFull;
                //------------------
                cmd.Parameters.AddWithValue("@Show_ID_Value", param_show_value);
                //------------------
                cmd.Parameters.AddWithValue("@dnum", param_id);
                cmd.Parameters.AddWithValue("@dmode", param_mode);
                //------------------
                return cmd.ExecuteNonQuery();
            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }


        }//Update_Cardlist_Show_Card_ID_Setting

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Update_Cardlist_First_Time_In_Mode_Setting(int param_id, string param_mode,
                    string param_first_time_value, int param_beg_range, int param_end_range)
        {
            // Sets FirstTimeInMode together with BegRange and EndRange in one statement, so the
            // three change in the same write or not at all.
            try
            {

                SQLiteCommand cmd;

                cmd = DB_Util.conn.CreateCommand();
                //------------------
                string slSQL ;
                string slSQLA;
                string slSQLB;
                string slSQLC;
                // slSQLC ends with a space and slSQL2 begins with WHERE, giving "... EndRange =
                // @dendrange WHERE DECKID = ...".
                slSQL = "UPDATE CLStudyOptions SET ";

                 slSQLA = "FirstTimeInMode = @First_Time_In_Mode_Value, ";

                 slSQLB = "BegRange = @dbegrange, ";
                 slSQLC = "EndRange = @dendrange ";

                //---------------------------
                string slSQL2 =
                    "WHERE DECKID = @dnum and StudyMode = @dmode";
                //---------------------------
                string slFullSQL = slSQL + slSQLA + slSQLB + slSQLC + slSQL2;
                //------------------
                cmd.CommandText = slFullSQL;

                cmd.Parameters.AddWithValue("@First_Time_In_Mode_Value", param_first_time_value);
                cmd.Parameters.AddWithValue("@dnum", param_id);
                cmd.Parameters.AddWithValue("@dmode", param_mode);
                cmd.Parameters.AddWithValue("@dbegrange", param_beg_range);
                cmd.Parameters.AddWithValue("@dendrange", param_end_range);
                //------------------
                return cmd.ExecuteNonQuery();

            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//Update_Cardlist_First_Time_In_Mode_Setting


        //#####################################################################
        //#####################################################################
        #endregion Options


        #region Random Tests

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static void Insert_New_RTest(int param_id, int param_deckid,
            int param_totalqstns, int param_numcorrect, int param_numincorrect,
                int param_numnotanswered, string param_pcnt_correct_answered,
                string param_pcnt_correct_total)
        {

            // Stores one finished random test for a deck: the counts as ints, the two percentages
            // as text the caller formats, and the current local time as added. The id comes from
            // the caller.
            DateTime myTime = DateTime.Now;

            string slSQL01;
            string slSQL01A;
            string slSQL02;
            string slSQL02A;
            string slSQL03;


            slSQL01 =
            "INSERT INTO " +
                "RTests " +
                    "(" +
                        "id, " +
                        "added," +
                        "deckid," +
                        "totalqstns," +
                        "numcorrect," +
                        "numincorrect,"+
                        "numnotanswered, " ;

            slSQL01A ="" +
                        "pcnt_correct_answered, " +
                        "pcnt_correct_total" +
                    ") ";

            slSQL02A =
                 "Values" +

                    "(" +
                        "@Did," +
                        "@Dadded,"+
                        "@Ddeckid," +
                        "@Dtotalqstns," +
                        "@Dnumcorrect," +
                        "@Dnumincorrect," +
                        "@Dnumnotanswered, ";

            slSQL02 = "" +
                        " @dpcnt_correct_answered, ";

            slSQL03 = "" +
                        "@dpcnt_correct_total" +
                    ")";

            string strSql;
            // Joined order is the column list, then the VALUES list; both name the same nine
            // fields in the same order.
            strSql = slSQL01 + slSQL01A + slSQL02A + slSQL02 + slSQL03;


            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = strSql;

            cmd.Parameters.AddWithValue("@Did", param_id);
            cmd.Parameters.AddWithValue("@Dadded", myTime);
            cmd.Parameters.AddWithValue("@Ddeckid", param_deckid);
            cmd.Parameters.AddWithValue("@Dtotalqstns",param_totalqstns);
            cmd.Parameters.AddWithValue("@Dnumcorrect",param_numcorrect);
            cmd.Parameters.AddWithValue("@Dnumincorrect",param_numincorrect);
            cmd.Parameters.AddWithValue("@Dnumnotanswered", param_numnotanswered);
            cmd.Parameters.AddWithValue("@dpcnt_correct_answered", param_pcnt_correct_answered);
            cmd.Parameters.AddWithValue("@dpcnt_correct_total", param_pcnt_correct_total);

            cmd.ExecuteNonQuery();

        }//'Insert_New_RTest


        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static List<RT_result> Get_List_Of_Random_Test_Results_for_this_deck(int param_deckid)
        {
            // Lists a deck's test results, highest id first. A SQLite error returns the results
            // read so far after a message.
            List<RT_result> objRTS = new List<RT_result>();

            try
            {

                // These locals are reused across rows; each row overwrites all nine before its
                // RT_result is built, so no value carries over from the row before.
                int tid = 0;
                int tdeckid = 0;
                string tadded = string.Empty;
                int ttotalqstns = 0;
                int tnumcorrect = 0;
                int tnumincorrect = 0;
                int tnumnotanswered = 0;
                string tpcntCorrectAnswered = string.Empty;
                string tpcntCorrectTotal = string.Empty;

            string selectSql;

            string selectSqlA;
            string selectSqlB;
            string selectSqlC;
            string selectSqlD;
            string selectSqlE;
            //------------------------------
            selectSql = "" +
            "SELECT " +
                "id, deckid, added, totalqstns, ";
            selectSqlA = "" +
                            "numcorrect, numincorrect, numnotanswered, ";
            selectSqlB = "" +
                            "pcnt_correct_answered, pcnt_correct_total ";
            selectSqlC = "" +
            "FROM " +
                    "RTests ";
            selectSqlD = "" +
            "WHERE " +
                        "deckid = @ddeckid ";
            selectSqlE = "" +
            "ORDER BY "+
                "id desc ";
            //---------------------------
            string strSql;
            strSql = selectSql + selectSqlA + selectSqlB+ selectSqlC + selectSqlD + selectSqlE;

            SQLiteCommand cmd2;
            SQLiteDataReader sqldr2;

            cmd2 = DB_Util.conn.CreateCommand();
            cmd2.CommandText = strSql;
            cmd2.Parameters.AddWithValue("@ddeckid", param_deckid);
            sqldr2 = cmd2.ExecuteReader();

           

            while (sqldr2.Read())
                {
                    tid = (int)sqldr2["id"];
                    tdeckid = (int)sqldr2["deckid"];
                    // added is turned to text with ToString, so its format follows the current
                    // culture's date and time pattern.
                    tadded = sqldr2["added"].ToString();
                    ttotalqstns = (int)sqldr2["totalqstns"];
                    tnumcorrect = (int)sqldr2["numcorrect"];
                    tnumincorrect = (int)sqldr2["numincorrect"];
                    tnumnotanswered = (int)sqldr2["numnotanswered"];
                    tpcntCorrectAnswered = sqldr2["pcnt_correct_answered"].ToString();
                    tpcntCorrectTotal = sqldr2["pcnt_correct_total"].ToString();

                    RT_result objRTsingle = new RT_result(
                    tid, tdeckid, tadded, ttotalqstns, tnumcorrect, tnumincorrect, tnumnotanswered,
                    tpcntCorrectAnswered, tpcntCorrectTotal);

                    objRTS.Add(objRTsingle);


                }//'While loop

                return objRTS;


            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error using Get_Random_Test_Results_for_this_deck " + exSqlite_e.Message,
                               strings_db.Alert);
              

                return objRTS;

            }

        }//Get_List_Of_Random_Test_Results_for_this_deck

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Delete_This_Random_Test_Result_For_This_Deck(int param_deckid,  int param_id)
        {

            // do sql
            string slSQL;
            // Both the deck id and the result id must match, so a result id belonging to another
            // deck deletes nothing.
            string slSQLA;
            slSQL = "" +
            "DELETE " +
                "from RTests " +
            "WHERE " +
                "DECKID = @ddeckid ";

            slSQLA = "" +
            "AND ID = @did";

            string strFullSql = slSQL + slSQLA;

            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = strFullSql;
            sqlite_cmd.Parameters.AddWithValue("@ddeckid", param_deckid);
            sqlite_cmd.Parameters.AddWithValue("@did", param_id);
            sqlite_cmd.ExecuteNonQuery();

        }//Delete_This_Random_Test_Result_For_This_Deck

        #endregion Random Tests


        //#####################################################################
        //#####################################################################
        //#####################################################################

        #region Self-Assessment
        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static void Get_SA_Assessment_Counts_For_This_Deck(int param_id, ref int Number_Correct,
        ref int Number_Incorrect, ref int Number_Unanswered, ref int Number_5C, ref int Number_4C,
        ref int Number_3C, ref int Number_2C, ref int Number_1C, ref int Number_5I, ref int Number_4I,
        ref int Number_3I, ref int Number_2I, ref int Number_1I)
        {

            // Tallies self-assessment marks over every card of a deck into the ref counters.
            // saanswer "C" or "I" counts as correct or incorrect and then into the bucket for
            // certainty "1" to "5"; any other answer, such as the "U" new cards get, counts as
            // unanswered.
            string strSAAnswer = string.Empty;
            string strSACertainty = string.Empty;

            try
            {
                // Zeroed here, so values the caller passed in are discarded; after a SQLite error
                // the counters hold whatever was tallied before it.
                Number_Correct = 0;
                Number_Incorrect = 0;
                Number_Unanswered = 0;

                Number_1C = 0;
                Number_2C = 0;
                Number_3C = 0;
                Number_4C = 0;
                Number_5C = 0;

                Number_1I = 0;
                Number_2I = 0;
                Number_3I = 0;
                Number_4I = 0;
                Number_5I = 0;

                SQLiteCommand cmd2;
                SQLiteDataReader sqldr2;

                string sSql;

                cmd2 = DB_Util.conn.CreateCommand();

                sSql = "" +
                    "SELECT " +
                        "* " +
                    "FROM " +
                        "Cards " +
                    "WHERE " +
                        "DECKID = @dnum";

                cmd2.CommandText = sSql;
                cmd2.Parameters.AddWithValue("@dnum", param_id);

                sqldr2 = cmd2.ExecuteReader();

                while (sqldr2.Read())
                {
                    strSAAnswer = sqldr2["saanswer"].ToString();
                    strSACertainty = sqldr2["sacertainty"].ToString();

                    // Example: cards (C,3), (C,0), (I,5), (U,0) give Correct 2, Number_3C 1,
                    // Incorrect 1, Number_5I 1, Unanswered 1; the (C,0) card raises Correct
                    // without entering any C bucket, so Correct can exceed the sum of its buckets.
                    if (strSAAnswer == "C")
                    {
                        Number_Correct = Number_Correct + 1;
                        if (strSACertainty == "1")
                        {
                            Number_1C = Number_1C + 1;
                        }
                        else if (strSACertainty == "2")
                        {
                            Number_2C = Number_2C + 1;
                        }
                        else if (strSACertainty == "3")
                        {
                            Number_3C = Number_3C + 1;
                        }
                        else if (strSACertainty == "4")
                        {
                            Number_4C = Number_4C + 1;
                        }
                        else if (strSACertainty == "5")
                        {
                            Number_5C = Number_5C + 1;
                        }

                    }
                    else if (strSAAnswer == "I")
                    {
                        Number_Incorrect = Number_Incorrect + 1;
                        if (strSACertainty == "1")
                        {
                            Number_1I = Number_1I + 1;
                        }
                        else if (strSACertainty == "2")
                        {
                            Number_2I = Number_2I + 1;
                        }
                        else if (strSACertainty == "3")
                        {
                            Number_3I = Number_3I + 1;
                        }
                        else if (strSACertainty == "4")
                        {
                            Number_4I = Number_4I + 1;
                        }
                        else if (strSACertainty == "5")
                        {
                            Number_5I = Number_5I + 1;
                        }
                    }
                    else
                    {
                        Number_Unanswered = Number_Unanswered + 1;
                    }
                }
            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show("There was an error using Get_SA_Correctness_Counts_For_This_Deck "
                              + exSqlite_e.Message, strings_db.Alert);
            }

        }// Get_SA_Assessment_Counts_For_This_Deck

        //#####################################################################
        //#####################################################################
        //#####################################################################
        public static void Update_SA_Values_For_Card(int param_id, string param_sacertainty,
        string param_saanswer)
        {

            // Records one card's self-assessment by card id alone. The texts are stored as given,
            // so only "C" or "I" and "1" to "5" are counted by
            // Get_SA_Assessment_Counts_For_This_Deck; anything else counts as unanswered there or
            // lands in no bucket.
            string slSQL ;
            string slSQLA;
            string slSQLB;
            string slSQLC;
            slSQL = "Update Cards set ";
            slSQLA = "sacertainty = @sacertaintyparm, ";
            slSQLB = "saanswer = @saanswerparm ";
            slSQLC = "where id = @idparm";

            string strFullSql = slSQL + slSQLA + slSQLB + slSQLC;

            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = strFullSql;
            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.Parameters.AddWithValue("@sacertaintyparm", param_sacertainty);
            cmd.Parameters.AddWithValue("@saanswerparm", param_saanswer);
            cmd.ExecuteNonQuery();

        }//'Update_SA_Values_For_Card
        #endregion Self-Assessment

        #region Cards



        public static List<Card> Get_List_Of_Cards_For_This_Deck(int param_id)
        {
            //'note for cards we always order by pos
            //'Note that this procedure also retrieves the 
            //'sacertainty and the saanswer from the 
            //'card record.

            List<Card> objCards = new List<Card>();
            // A SQLite error returns the cards read up to that point, after a message.
            try
            {
                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = "SELECT * FROM Cards where deckid = @dnum ORDER BY POS";
                cmd.Parameters.AddWithValue("@dnum", param_id);

                SQLiteDataReader sqldr;

                sqldr = cmd.ExecuteReader();

                while (sqldr.Read())
                {
                    // The sixth argument is the fixed text "U", not a column of Cards; all other
                    // values come from the row.
                    Card objCard = new Card(
                        (int)sqldr["id"],
                        (int)sqldr["deckid"], 
                        sqldr["question"].ToString(),
                        sqldr["answer"].ToString(),
                        (int)sqldr["pos"],
                        "U",
                        (int)sqldr["manual_shuffledpos"],
                        (int)sqldr["auto_shuffledpos"],
                        sqldr["saanswer"].ToString(),
                        sqldr["sacertainty"].ToString(),
                        sqldr["codealpha"].ToString(),
                        (int)sqldr["codenum"],
                        sqldr["deckcode"].ToString()
                    );

                    objCards.Add(objCard);

                }//'while
                return objCards;
            }
            catch(SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error using Get_Cards " + exSqlite_e.Message, 
                               strings_db.Alert);

                return objCards;

            }
        }//Get_List_Of_Cards_For_This_Deck()

        //#####################################################################
        //#####################################################################

        public static int Get_Number_Of_Cards_In_This_Deck(int param_deck_id)
        {
            // A failed count shows a message and returns 0, the same value as an empty deck;
            // Get_List_Of_Decks uses this for CardCount.
            try
            {

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                string sSql;

                sSql = "SELECT count(*) FROM Cards where deckid = @dnum";
            cmd.CommandText = sSql;
                cmd.Parameters.AddWithValue("@dnum", param_deck_id);
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show("There was an error using Get_Number_Of_Cards_In_This_Deck " + exSqlite_e.Message,
                               strings_db.Alert);
                return 0;
            }

        }//Get_Number_Of_Cards_In_This_Deck

        //#####################################################################
        //#####################################################################
        public static int Get_Count_Of_Cards()
        {

            // Counts cards across all decks; 0 after a message also stands for a SQLite error.
            try
            {
                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = "SELECT count(*) FROM Cards";

                return Convert.ToInt32(cmd.ExecuteScalar());


            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show("There was an error using Get_Number_Of_Cards " + exSqlite_e.Message,
                               strings_db.Alert);
                return 0;
            }

        }//Get_Count_Of_Cards

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Set_Next_Card_Number()
        {

            // Advances Card_Number: a stored 120 becomes 121, written to every SysNums row and
            // returned; -99 from the read is passed on without writing.
            try
            {
                int dnum = Get_Card_Number();
                if (dnum == -99)
                {
                    return -99;
                }
                dnum = dnum + 1;

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = "UPDATE SysNums SET Card_Number = @DNum";
                cmd.Parameters.AddWithValue("@DNum", dnum);

                cmd.ExecuteNonQuery();

                return dnum;
            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//Set_Next_Card_Number


        //#####################################################################
        //#####################################################################

        public static int Get_Card_Number()
        {

            // Reads Card_Number from the first SysNums row, or -99 after a message on a SQLite
            // error.
            try
            {

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = "SELECT * FROM SysNums";

                SQLiteDataReader sqldr;

                sqldr = cmd.ExecuteReader();
                sqldr.Read();

                return (int)sqldr["Card_Number"];

            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show(exSqlite_e.Message);
                return -99;
            }

        }//Get_Card_Number

        //#####################################################################
        //#####################################################################

        public static void Insert_New_Card(int param_deckid, int param_id, string param_qtext,
        string param_atext, int param_pos, int param_shuffledpos, string param_alphacode, int param_codenum, 
            string param_deckcode)
        {

            // New cards start with sacertainty "0" and saanswer "U", which the self-assessment
            // tally counts as unanswered and outside every certainty bucket.
            DateTime myTime = DateTime.Now;

            //'put in U for unknown...
            string strSASource = "0";
            string strSAAnswer = "U";

            string slSQL;
             string slSQLA;
            slSQL = "" +
            "INSERT INTO " +
                "Cards " +
                    "(" +
                        "id," +
                        "deckid," +
                        "question," +
                        "answer," +
                        "added," +
                        "pos," +
                        "manual_shuffledpos," +
                        "auto_shuffledpos," +
                        "sacertainty," +
                        "saanswer," +
                        "codealpha," +
                        "codenum," +
                        "deckcode" +
                    ") ";
            // VALUES follows the column list above, thirteen entries each; @shuffledposparm
            // appears twice, so both manual_shuffledpos and auto_shuffledpos start at the same
            // position.
            slSQLA =
                    "Values" +
                    "(@idparm,@deckidparm,@qparm,@aparm,@CDateParm,@posparm,@shuffledposparm,@shuffledposparm,@sacertaintyparm,@saanswerparm,@codealphaparm,@codenumparm,@deckcodeparm)";

            string strFull;
            strFull = slSQL + slSQLA;

            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();

            cmd.CommandText = strFull;
            cmd.Parameters.AddWithValue("@Idparm", param_id);
            cmd.Parameters.AddWithValue("@deckidparm", param_deckid);
            cmd.Parameters.AddWithValue("@qparm", param_qtext);
            cmd.Parameters.AddWithValue("@aparm", param_atext);
            cmd.Parameters.AddWithValue("@CDateParm", myTime);
            cmd.Parameters.AddWithValue("@posparm", param_pos);
            // One parameter for two placeholders: the manual and auto shuffle orders begin
            // identical for a new card.
            cmd.Parameters.AddWithValue("@shuffledposparm", param_shuffledpos);
            cmd.Parameters.AddWithValue("@sacertaintyparm", strSASource); //SA source or default value
            cmd.Parameters.AddWithValue("@saanswerparm", strSAAnswer);   //SA answer or U for unknown
            cmd.Parameters.AddWithValue("@codealphaparm", param_alphacode);
            cmd.Parameters.AddWithValue("@codenumparm", param_codenum);
            cmd.Parameters.AddWithValue("@deckcodeparm", param_deckcode);

            cmd.ExecuteNonQuery();

        }//Insert_New_Card()

        //#####################################################################
        //#####################################################################

        public static void Delete_This_SL_Card(int param_deckid, int param_cardid)
        {

            // do sql
            string slSQL;
            // Needs both deck id and card id. Removing the card leaves a gap in pos, which
            // Update_Decrement_Deck_Card_Positions closes when called with the removed card's
            // position.
            string slSqlA;

            slSQL = "" +
            "DELETE " +
                "from Cards " +
            "WHERE " +
                "deckid = @deckid ";

            slSqlA = "" +
            "and id = @cardid";

            string strFullSQLD = slSQL + slSqlA;

            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();
            sqlite_cmd.CommandText = strFullSQLD;
            sqlite_cmd.Parameters.AddWithValue("@deckid", param_deckid);
            sqlite_cmd.Parameters.AddWithValue("@cardid", param_cardid);
            sqlite_cmd.ExecuteNonQuery();

        }//'Delete_This_SL_Card

        //#####################################################################
        //#####################################################################
        public static void Update_This_Card(int param_deckid, int param_id,
                string param_qtext, string param_atext)
        {

            // Changes question and answer of one card, matched by card id and deck id; positions
            // and self-assessment are left alone.
            DateTime myTime = DateTime.Now;

            string slSQL;
            string slSqlA;
            string slSqlB;
            slSQL = "Update Cards set question = @qparm";
            slSqlA = ", answer = @aparm ";
            slSqlB = "where id = @idparm and deckid = @deckidparm";

            string strFullSQL = slSQL + slSqlA + slSqlB;

            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();

            cmd.CommandText = strFullSQL;
            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.Parameters.AddWithValue("@deckidparm", param_deckid);
            cmd.Parameters.AddWithValue("@qparm", param_qtext);
            cmd.Parameters.AddWithValue("@aparm", param_atext);
            cmd.ExecuteNonQuery();


        }//'Update_This_Card

        //#####################################################################
        //#####################################################################

        public static void Update_This_Card_Position(int param_deckid, int param_id,
             int param_pos)
        {

            // Sets one card's pos directly; no other card is shifted, so keeping positions
            // distinct rests with the caller.
            DateTime myTime = DateTime.Now;

            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Cards " +
            "Set " +
                "pos = @posparm " +
            "where " +
                "id = @idparm and deckid = @deckidparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.Parameters.AddWithValue("@deckidparm", param_deckid);
            cmd.Parameters.AddWithValue("@posparm", param_pos);


            cmd.ExecuteNonQuery();


        }//'Update_This_Card_Position

        //#####################################################################
        //#####################################################################

        public static void Update_Increment_Deck_Card_Positions(int param_deckid, int param_pos)
        {

            string strSql;

            string slSQL;
            string slSqlA;


            // Opens a slot: every card of the deck at position p or later moves up one. With
            // positions 1 to 5 and p = 3, the cards at 3, 4 and 5 become 4, 5 and 6, so a new card
            // can take 3.
            slSQL = "Update Cards set pos = pos + 1";
            slSqlA = " where deckid = @deckidparm and pos >= @posparm";
            
            strSql = slSQL + slSqlA;

            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = strSql;
            cmd.Parameters.AddWithValue("@deckidparm", param_deckid);
            cmd.Parameters.AddWithValue("@posparm", param_pos);

            cmd.ExecuteNonQuery();

        }//Update_Increment_Deck_Card_Positions

        //#####################################################################
        //#####################################################################

        public static void Update_Decrement_Deck_Card_Positions(int param_deckid, int param_pos)
        {
            string strSql;

            string slSQL;
            string slSqlA;

            // Closes a gap: cards at pos p or later move down one. After the card at 3 is removed
            // from 1 to 5, calling with p = 3 turns 4 and 5 into 3 and 4. The test includes p
            // itself, so a card still sitting at p would drop to p - 1.
            slSQL = "Update Cards set pos = pos - 1";
            slSqlA = " where deckid = @deckidparm and pos >= @posparm";

            
            

            strSql = slSQL + slSqlA ;

            // A SQLite transaction belongs to the connection, so the command made on conn below
            // runs inside it. Commit makes the shift durable; leaving the using block without
            // Commit, as on an exception, rolls it back.
            using (SQLiteTransaction trans = conn.BeginTransaction())
            {
                /////////////////
                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = strSql;
                cmd.Parameters.AddWithValue("@deckidparm", param_deckid);
                cmd.Parameters.AddWithValue("@posparm", param_pos);

                cmd.ExecuteNonQuery();
                /////////////////
                trans.Commit();
            }
        }//Update_Decrement_Deck_Card_Positions


        //#####################################################################
        //#####################################################################

        public static void Update_Decrement_Deck_Card_Manual_Shuffled_Positions(int param_deckid, int param_pos)
        {
            string strSql;

            string slSQL;
            string slSqlA;

            // Same gap-closing shift applied to manual_shuffledpos, so the manual shuffle order
            // stays without holes after a removal.
            slSQL = "Update Cards set manual_shuffledpos = manual_shuffledpos - 1";
            slSqlA = " where deckid = @deckidparm and manual_shuffledpos >= @posparm";




            strSql = slSQL + slSqlA;

            using (SQLiteTransaction trans = conn.BeginTransaction())
            {
                /////////////////
                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = strSql;
                cmd.Parameters.AddWithValue("@deckidparm", param_deckid);
                cmd.Parameters.AddWithValue("@posparm", param_pos);

                cmd.ExecuteNonQuery();
                /////////////////
                trans.Commit();
            }
        }//Update_Decrement_Deck_Card_Manual_Shuffled_Positions

        //#####################################################################
        //#####################################################################

        public static void Update_Decrement_Deck_Card_Auto_Shuffled_Positions(int param_deckid, int param_pos)
        {
            string strSql;

            string slSQL;
            string slSqlA;

            // Same shift for auto_shuffledpos, wrapped in its own transaction on conn.
            slSQL = "Update Cards set auto_shuffledpos = auto_shuffledpos - 1";
            slSqlA = " where deckid = @deckidparm and auto_shuffledpos >= @posparm";




            strSql = slSQL + slSqlA;

            using (SQLiteTransaction trans = conn.BeginTransaction())
            {
                /////////////////
                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();
                cmd.CommandText = strSql;
                cmd.Parameters.AddWithValue("@deckidparm", param_deckid);
                cmd.Parameters.AddWithValue("@posparm", param_pos);

                cmd.ExecuteNonQuery();
                /////////////////
                trans.Commit();
            }
        }//Update_Decrement_Deck_Card_Auto_Shuffled_Positions


        //#####################################################################
        //#####################################################################

        public static void Add_Performance_Record(int param_id, string param_description)
        {
            // Logs one timestamped description, storing the moment both whole and split into
            // fields. Example: 14:05:09.123 stores hour 14, minute 5, second 9, millisecond 123,
            // and kind "Local", the Kind that DateTime.Now carries.
            DateTime myTime = DateTime.Now;
            //--------------------------
            string slSQL;
            string slSqlA;
            slSQL = "" +
            "INSERT INTO " +
                "Performance " +
                    "(" +
                        "ID," +
                        "Description," +
                        "loggedtime,"+
                        "kind,"+
                        "year,"+
                        "month,"+
                        "day,"+
                        "dayofyear,"+
                        "hour,"+
                        "minute,"+
                        "second,"+
                        "millisecond" +
                    ")" ;

            
            slSqlA = "" +
                 "Values" +
                    "(" +
                        "@idparm," +
                        "@descriptionparm," +
                        "@CurrentDateParm,"+
                        "@kindparm,"+
                        "@yearparm,"+
                        "@monthparm,"+
                        "@dayparm,"+
                        "@dayofyearparm,"+
                        "@hourparm,"+
                        "@minuteparm,"+
                        "@secondparm,"+
                        "@millisecondparm" +
                    ")";

            //---------------------

            using (SQLiteTransaction trans = conn.BeginTransaction())
            {
                /////////////////
                string strSql = slSQL + slSqlA;

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = strSql;

                cmd.Parameters.AddWithValue("@Idparm", param_id);
                cmd.Parameters.AddWithValue("@descriptionparm", param_description);
                cmd.Parameters.AddWithValue("@CurrentDateParm", myTime);
                // Kind is written as its name, so the column holds text such as "Local" rather
                // than a number.
                cmd.Parameters.AddWithValue("@kindparm", myTime.Kind.ToString());
                cmd.Parameters.AddWithValue("@yearparm", myTime.Year);
                cmd.Parameters.AddWithValue("@monthparm", myTime.Month);
                cmd.Parameters.AddWithValue("@dayparm", myTime.Day);
                cmd.Parameters.AddWithValue("@dayofyearparm", myTime.DayOfYear);
                cmd.Parameters.AddWithValue("@hourparm", myTime.Hour);
                cmd.Parameters.AddWithValue("@minuteparm", myTime.Minute);
                cmd.Parameters.AddWithValue("@secondparm", myTime.Second);
                cmd.Parameters.AddWithValue("@millisecondparm", myTime.Millisecond);

                cmd.ExecuteNonQuery();
                /////////////////
                trans.Commit();
            }
        }//Add_Performance_Record


        //#####################################################################
        //#####################################################################

        public static void Update_Card_Manual_Shuffled_Position(int param_id,
             int param_pos)
        {

            // Sets one card's manual_shuffledpos by card id alone; no other card is shifted.
            DateTime myTime = DateTime.Now;

            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Cards " +
            "Set " +
                "manual_shuffledpos = @posparm " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.Parameters.AddWithValue("@posparm", param_pos);
            cmd.ExecuteNonQuery();


        }//'Update_Card_Manual_Shuffled_Position


        //#####################################################################
        //#####################################################################

        public static void Update_Card_Auto_Shuffled_Position(int param_id,
             int param_pos)
        {

            // Sets one card's auto_shuffledpos by card id alone, the automatic counterpart of the
            // manual setter.
            DateTime myTime = DateTime.Now;

            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "Update " +
                "Cards " +
            "Set " +
                "auto_shuffledpos = @posparm " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.Parameters.AddWithValue("@posparm", param_pos);
            cmd.ExecuteNonQuery();


        }//'Update_Card_Auto_Shuffled_Position

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static Card Get_This_Card(int param_deckid, int param_cardid)
        {
            //'Note that there should be just one match... also that
            //'this sub does NOT put itself inside a 
            //'transaction
            Card objCard = new Card();

            // With no match, and after a SQLite error message, the caller gets a new default Card.
            try
            {

                SQLiteCommand cmd;
                SQLiteDataReader sqldr;
                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = "SELECT * FROM Cards WHERE DECKID = @dnum AND ID = @cardid";
                cmd.Parameters.AddWithValue("@dnum", param_deckid);
                cmd.Parameters.AddWithValue("@cardid", param_cardid);


                sqldr = cmd.ExecuteReader();
                // If rows repeat, each pass overwrites the fields, so the Card holds the last row
                // read.
                while (sqldr.Read())
                {
                    objCard.id = (int)sqldr["id"];
                    objCard.deckid = (int)sqldr["deckid"];
                    objCard.question = sqldr["question"].ToString();
                    objCard.answer = sqldr["answer"].ToString();
                    objCard.pos = (int)sqldr["pos"];
                    objCard.manualshuffledpos = (int)sqldr["manual_shuffledpos"];
                    objCard.autoshuffledpos = (int)sqldr["auto_shuffledpos"];
                    objCard.saanswer = sqldr["saanswer"].ToString();
                    objCard.sacertain = sqldr["sacertainty"].ToString();
                    objCard.codealpha = sqldr["codealpha"].ToString();
                    objCard.codenum = (int)sqldr["codenum"];
                    objCard.deckcode = sqldr["deckcode"].ToString();

                }//''While sqldr.Read

                return objCard;
            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show("There was an error using Select_This_Card " + exSqlite_e.Message,
                               strings_db.Alert);
                return objCard;
            }


        }//'Get_This_Card
    #endregion Cards

    #region Audio

    //#####################################################################
    //#####################################################################
    //#####################################################################
    //#####################################################################

    public static void Insert_New_Audio(Sound_File_Args ssf)
    {

            // Logs one generated sound file in Audiolog inside its own transaction. begintime,
            // endtime and elapsedtime stay unset until Update_Audio_with_elapsed_time fills them
            // for the same id.
            string slSQLA;
            string slSQLB;
            string slSQLC;
            string slSQLD;

            slSQLA = "" +
            "INSERT INTO " +
                "Audiolog (id,filetype,created,coursename,cardorder,deckname,filename,";

            slSQLB = "" +
                     "qadoindicator,srate,svolume,svoice,taa,taq,cardcount, playlistname)";


            slSQLC = " Values (@pid,@pfiletype,@pcreated,@pcoursename,@pcardorder,@pdeckname,@pfilename,";

            slSQLD = "@pqadoindicator,@psrate,@psvolume,@psvoice,@ptaa,@ptaq,@pcardcount,@pplaylistname)";

            DateTime myTime = DateTime.Now;

            using (SQLiteTransaction trans = conn.BeginTransaction())
            {
                /////////////////
                string strFullSql = slSQLA + slSQLB + slSQLC + slSQLD;

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = strFullSql;

                cmd.Parameters.AddWithValue("@pid", ssf.ID);
                cmd.Parameters.AddWithValue("@pfiletype", ssf.SoundFileType);
                cmd.Parameters.AddWithValue("@pcreated", myTime);
                cmd.Parameters.AddWithValue("@pcoursename", ssf.CourseName);
                cmd.Parameters.AddWithValue("@pcardorder", ssf.CardOrder);
                cmd.Parameters.AddWithValue("@pdeckname", ssf.DeckName);
                cmd.Parameters.AddWithValue("@pfilename", ssf.FileName);
                cmd.Parameters.AddWithValue("@pqadoindicator", ssf.QADO_indicator); //3 characters: q for question
                cmd.Parameters.AddWithValue("@psrate", ssf.SRate);
                cmd.Parameters.AddWithValue("@psvolume", ssf.SVolume);
                cmd.Parameters.AddWithValue("@psvoice", ssf.SVoice);
                cmd.Parameters.AddWithValue("@ptaa", ssf.TAA);
                cmd.Parameters.AddWithValue("@ptaq", ssf.TAQ);
                cmd.Parameters.AddWithValue("@pcardcount", ssf.CardCount);
                cmd.Parameters.AddWithValue("@pplaylistname", ssf.Playlist);



                // Commit follows the single insert; an exception before it leaves the using block
                // and the insert is rolled back.
                cmd.ExecuteNonQuery();
                /////////////////
                trans.Commit();
            }
           
   }//Insert_New_Audio

    //#####################################################################
    //#####################################################################
    public static void Update_Audio_with_elapsed_time(int param_id, string param_btime,
    string param_etime, string param_elapsed_time)
    {


            // Times arrive as text the caller formats and are stored as given. The row is matched
            // by id, so it must have been inserted first, or nothing is updated.
            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();
            cmd.CommandText = "" +
            "UPDATE " +
                "Audiolog " +
            "SET " +
                "begintime = @Dbegintime, " +
                "endtime = @Dendtime, " +
                "elapsedtime = @Delapsedtime " +
            "where " +
                "id = @idparm";

            cmd.Parameters.AddWithValue("@idparm", param_id);
            cmd.Parameters.AddWithValue("@Dbegintime", param_btime);
            cmd.Parameters.AddWithValue("@Dendtime", param_etime);
            cmd.Parameters.AddWithValue("@Delapsedtime", param_elapsed_time);
            cmd.ExecuteNonQuery();

        }//Update_Audio_with_elapsed_time

        //#####################################################################
        //#####################################################################
        public static void Add_Audio_Detail_Record(int param_id, int param_det_id, string param_line_1)
    {

            // Appends a detail line tied to an Audiolog id, stamping it with the current date as
            // yyyy-MM-dd text and the time as HH-mm-ss.
            string slSQLA;
            string slSQLB;
            slSQLA = "" +
            "INSERT INTO " +
                "AudioLogDetails " +
                    "(" +
                        "id," +
                        "det_id,"+
                        "det_date,"+
                        "det_time,"+
                        "line_1" +
                    ")";


            slSQLB = "" +
                 " Values" +
                    "(" +
                        "@pid," +
                        "@pdet_id," +
                        "@pdet_date," +
                        "@pdet_time," +
                        "@pline_1" +
                    ")";


            DateTime myTime = DateTime.Now;

            string strDateTemp = myTime.ToString("yyyy-MM-dd");
            // HH is the 24-hour clock and the separators are hyphens, so 14:05:09 is stored as
            // "14-05-09".
            string strTimeTemp = myTime.ToString("HH-mm-ss");

            using (SQLiteTransaction trans = conn.BeginTransaction())
            {
                /////////////////
                string  strFullSql = slSQLA + slSQLB;

                SQLiteCommand cmd;
                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = strFullSql;

                cmd.Parameters.AddWithValue("@pid", param_id);
                cmd.Parameters.AddWithValue("@pdet_id", param_det_id);
                cmd.Parameters.AddWithValue("@pdet_date", strDateTemp);
                cmd.Parameters.AddWithValue("@pdet_time", strTimeTemp);
                cmd.Parameters.AddWithValue("@pline_1", param_line_1);

                cmd.ExecuteNonQuery();



                /////////////////
                trans.Commit();
            }

    }//Add_Audio_Detail_Record

    #endregion Audio

    #region Version and Activation


    //#####################################################################
    //#####################################################################
    //#####################################################################


    public static string Get_Version_Record()
    {

            // Reads Version from sys; the loop keeps the last row's value, and an empty table
            // gives an empty string. The bare catch takes any exception, not only SQLite ones, and
            // also returns empty.
            string strVersion = string.Empty;

            try
            {
                SQLiteCommand cmd;
                SQLiteDataReader sqldr;

                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = "SELECT * FROM sys";

                sqldr = cmd.ExecuteReader();
                while (sqldr.Read())
                {
                    strVersion = sqldr["Version"].ToString();

                }
                return strVersion;
            }
            catch
            {
                // This message carries no exception text, since the bare catch does not name one.
                MessageBox.Show("There was an error retrieving version information using Get_Version_Record",
                               strings_db.Alert);
                return string.Empty;

            }
        }//Get_Version_Record

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static string Get_Release_Date_Record()
    {

            // Same shape as Get_Version_Record for ReleaseDate, but only SQLite errors are caught
            // here.
            string strReleaseDate = string.Empty;

            try
            {
                SQLiteCommand cmd;
                SQLiteDataReader sqldr;

                cmd = DB_Util.conn.CreateCommand();

                cmd.CommandText = "SELECT * FROM sys";

                sqldr = cmd.ExecuteReader();
                while (sqldr.Read())
                {
                    strReleaseDate = sqldr["ReleaseDate"].ToString();

                }
                return strReleaseDate;
            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show("There was an error using Get_Release_Date_Record " + exSqlite_e.Message,
                               strings_db.Alert);
                return string.Empty;

            }
        }//Get_Release_Date_Record

        //#####################################################################
        //#####################################################################
        //#####################################################################


      
        public static void Set_Activation_Data(string Key_parm)
        {

            // Stores the activation key and the current moment as several texts plus local and UTC
            // values, in every Sys row, as there is no WHERE clause. Retrieve_Activation_Data
            // reads back the key, Act_date and Act_time.
            DateTime myTime = DateTime.Now;

            string slSQL;
            string slSQLA;
            string slSQLB;
            slSQL = "" +
            "Update " +
                "Sys ";
            slSQLA = "SET " +
                "Act_Key = @DKey, ";
            slSQLB = "Act_date = @Ddate, " +
                     "Act_time = @Dtime, " +
                     "Act_date_short = @Ddateshort, " +
                     "Act_time_short = @Dtimeshort, " +
                     "Act_date_local = @Ddatelocal, " +
                     "Act_date_utc = @Ddateutc";

            string strFullSql;
            strFullSql = slSQL + slSQLA + slSQLB;

            SQLiteCommand cmd;
            cmd = DB_Util.conn.CreateCommand();

            cmd.CommandText = strFullSql;

            cmd.Parameters.AddWithValue("@DKey", Key_parm);
            // The long and short forms follow the current culture, so the stored text differs
            // between machines with different regional formats.
            cmd.Parameters.AddWithValue("@Ddate", myTime.ToLongDateString());
            cmd.Parameters.AddWithValue("@Dtime", myTime.ToLongTimeString());
            cmd.Parameters.AddWithValue("@Ddateshort", myTime.ToShortDateString());
            cmd.Parameters.AddWithValue("@Dtimeshort", myTime.ToShortTimeString());
            // myTime comes from DateTime.Now and is already local, so ToLocalTime returns it
            // unchanged; ToUniversalTime shifts it by the machine's UTC offset.
            cmd.Parameters.AddWithValue("@Ddatelocal", myTime.ToLocalTime());
            cmd.Parameters.AddWithValue("@Ddateutc", myTime.ToUniversalTime());
            cmd.ExecuteNonQuery();


        }//Set_Activation_Data
        //#####################################################################
        //#####################################################################

        public static void Retrieve_Activation_Data(ref string Key_parm, ref string Date_parm,
            ref string Time_parm)
        {
          
            // Fills the three ref strings from sys, the last row winning. With no rows, or after a
            // SQLite error, they keep whatever the caller passed in.
            try
            {
                SQLiteCommand cmd;
                SQLiteDataReader sqldr;

                cmd = DB_Util.conn.CreateCommand();

                string SqlStatement;
                string SqlStatementA;
                SqlStatement = "SELECT * FROM ";
                SqlStatementA = "sys";

                string SqlStatementFull = SqlStatement + SqlStatementA;
                //------------------------
                cmd.CommandText = SqlStatementFull;

                sqldr = cmd.ExecuteReader();
                // Each row overwrites all three values, so with several rows the last one read
                // wins.
                while (sqldr.Read())
                {

                    Key_parm = sqldr["Act_key"].ToString();
                    Date_parm = sqldr["Act_date"].ToString();
                    Time_parm = sqldr["Act_time"].ToString();


                }

            }
            catch (SQLiteException exSqlite_e)
            {
                MessageBox.Show("There was an error using Get_Release_Date_Record " + exSqlite_e.Message, strings_db.Alert);

            }
        }//''Retrieve_Activation_Data
        #endregion Version and Activation

        #region General record count SQLite methods

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Clean_Out_Performance_Table()
    {


            // Deletes every Performance row and returns how many were removed, 0 for an empty
            // table; SQLite errors reach the caller.
            SQLiteCommand sqlite_cmd;
            sqlite_cmd = DB_Util.conn.CreateCommand();

            sqlite_cmd.CommandText = "DELETE from Performance";


            return  sqlite_cmd.ExecuteNonQuery();

        }//'Clean_Out_Performance_Table

        //#####################################################################
        //#####################################################################
        //#####################################################################

        public static int Get_Count_Of_Terms_Records()
    {
            // 0 after a message on error, the same value as an empty table.
            SQLiteCommand cmd;

            try
            {


                cmd = DB_Util.conn.CreateCommand();


                // The PCount alias does not affect ExecuteScalar, which returns the first column
                // of the first row.
                cmd.CommandText = "SELECT Count(*) as PCount FROM Terms";
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error using Get_Count_Of_Terms_Records " + exSqlite_e.Message,
                               strings_db.Alert);
                return 0;

            }

        }//Get_Count_Of_Terms_Records

        //#####################################################################
        //#####################################################################

        public static int Get_Count_Of_Courses_Records()
    {

            // Counts Courses rows, 0 on error after the message.
            SQLiteCommand cmd;

            try
            {


                cmd = DB_Util.conn.CreateCommand();


                cmd.CommandText = "SELECT Count(*) as PCount FROM Courses";
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error using Get_Count_Of_Courses_Records " + exSqlite_e.Message,
                               strings_db.Alert);
                return 0;

            }
        }//'Get_Count_Of_Courses_Records

        //#####################################################################
        //#####################################################################

        public static int Get_Count_Of_Decks_Records()
        {

            // Counts Decks rows, 0 on error after the message, the last of the three count helpers
            // sharing this pattern.
            SQLiteCommand cmd;

            try
            {


                cmd = DB_Util.conn.CreateCommand();


                cmd.CommandText = "SELECT Count(*) as PCount FROM Decks";
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (SQLiteException exSqlite_e)
            {

                MessageBox.Show("There was an error using Get_Count_Of_Decks_Records " + exSqlite_e.Message,
                               strings_db.Alert);
                return 0;
            }


        }//'Get_Count_Of_Decks_Records

        #endregion General record count SQLite methods

    }//Class DB_Util

}//Namespace AlneVia
