using System;
using System.Security.Cryptography;
using System.IO;
using System.Reflection;

namespace Tornevan.XS
{
    public static class Util_Misc
    {



        #region computeSHA256_hash_value
        /// <summary>
        /// Hashes a file in the program's own folder and returns the digest as a string of decimal
        /// byte values. The caller compares this string with the one stored in the authorization
        /// database, so its format must not change.
        /// </summary>
        public static string computeSHA256_hash_value(string The_Name)
        {

            // need to pre-pend the correct path with the file name.  
            string the_full_path_file_name = System.IO.Path.Combine(Get_exec_path().LocalPath, The_Name);

            // this is the string we are going to pass back from this call.

            string thehash = String.Empty;

            // cal 'create' internally handles the specific type of hash algo you want to execute.   
            // Get the file and compute hash value from it. Both are released even when the read
            // fails.
            using (SHA256 mySHA256 = SHA256.Create())
            using (FileStream fileStream = new FileStream(the_full_path_file_name, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Reset the file to the beginning before we read the bytes.

                fileStream.Position = 0;

                // Compute the hash of the fileStream.

                ConvertByteArray(mySHA256.ComputeHash(fileStream), ref thehash);


                // close the fileStream.
                fileStream.Close();
            }

            // pass back the string value.
            return thehash;

        }
        #endregion



        #region Get_exec_path
        /// <summary>
        /// Returns the folder of the executing assembly. CodeBase is a file URI, so it goes through
        /// LocalPath before GetDirectoryName.
        /// </summary>
        public static Uri Get_exec_path()
        {
            Uri uripath = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase);
            return new Uri(System.IO.Path.GetDirectoryName(uripath.LocalPath));
        }
        #endregion



        #region ConvertByteArray

        /// <summary>
        /// Appends each byte as an unpadded decimal number with no separator. For example, bytes 1,
        /// 23, 4 give "1234". The string length therefore varies from 32 to 96 characters for a
        /// 32-byte digest.
        /// </summary>
        public static void ConvertByteArray(byte[] array, ref string thehash)
        {

            for (int i = 0; i < array.Length; i++)
            {
                // manipulate thehash because it was passed by reference.
                thehash += array[i].ToString();
            }


        }
        #endregion



        #region get_program_version

        //https://stackoverflow.com/questions/909555/how-can-i-get-the-assembly-file-version/2188486
        public static string get_program_version()
        {

            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major
                + "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor
                + "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build
                + "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Revision;
        }
        #endregion


    }
}
