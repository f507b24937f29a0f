/*
 * Builds the log folder path Speak To Your Mind\Logs under the user's Personal special folder,
 * creating it when missing, and hands out full paths for the main and updater log files. Callers
 * keep the path and success flag from a create method and pass both to Write2LogFile, which
 * appends one time-stamped line per call.
 */
using System;
using System.IO;

namespace AlneVia.common_code
{
    public static class Log
    {
        public static string Create_log_directory()
        {
            string strAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            strAppDataPath = Path.Combine(strAppDataPath, "Speak To Your Mind");
            strAppDataPath = Path.Combine(strAppDataPath, "Logs");
            // CreateDirectory also makes any missing parent folder, so one call covers both
            // levels.
            if (!Directory.Exists(strAppDataPath))
            {
                Directory.CreateDirectory(strAppDataPath);
            }
            return strAppDataPath;
        }

        /// <summary>
        /// Builds the same path as Create_log_directory but never creates the folder.
        /// </summary>
        public static string return_log_directory()
        {
            string retVal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            retVal = Path.Combine(retVal, "Speak To Your Mind");
            retVal = Path.Combine(retVal, "Logs");
            return retVal;
        }

        /// <summary>
        /// Any exception while finding or creating the folder is caught, the ref path is emptied
        /// and false returned; the file itself is not created here.
        /// </summary>
        public static bool Create_Log_File(ref string dlogfilepath)
        {
            try
            {
                dlogfilepath = Path.Combine(Create_log_directory(), "STYMmain.log");
                return true;
            }
            catch
            {
                // The logging directory could not be found or created.
                dlogfilepath = string.Empty;
                return false;
            }
        }
        
        public static bool Write2LogFile(bool isloggingavailable, string dfile, string msg)
        {
            if (isloggingavailable)
            {
                // FileMode.Append creates the file if needed and writes at its end; exceptions
                // from opening or writing are not caught here.
                FileStream log = new FileStream(dfile, FileMode.Append, FileAccess.Write);
                StreamWriter logfile = new StreamWriter(log);
                // Uses the current culture's short date and short time, so the stamp has no
                // seconds.
                logfile.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + "  " + msg);

                logfile.Close();
            }
            // Returns true whether or not a line was written.
            return true;
        }

        public static bool Create_Updater_Log_File(ref string dlogfilepath)
        {
            try
            {
                dlogfilepath = Path.Combine(Create_log_directory(), "STYMupdate.log");
                return true;
            }
            catch
            {
                // The logging directory could not be found or created.
                dlogfilepath = string.Empty;
                return false;
            }
        }
    }
}
