using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using AlneVia.common_code;

namespace AlneVia
{
    /// <summary>
    /// The program's side of Util_Misc. The executable's folder comes from the second part's
    /// Util_Misc, so both parts find the files beside the executable the same way.
    /// </summary>
    public static class Util_Misc
    {
        public static Uri Get_exec_path()
        {
            return Tornevan.XS.Util_Misc.Get_exec_path();
        }

        /// <summary>
        /// The licensing data file beside the executable; every licensing call uses this path.
        /// </summary>
        public static string Get_tafilepath()
        {
            return Path.Combine(Get_exec_path().LocalPath, MW_Const.Global_dat_Name);
        }

        /// <summary>
        /// Opens the help file beside the executable at the topic, or at its start page when the
        /// topic is null.
        /// </summary>
        public static void Display_Help_File(string topic)
        {
            string helpfile = Path.Combine(Get_exec_path().LocalPath, Help_Const.helpfile);
            if (topic == null)
            {
                Help.ShowHelp(null, helpfile);
            }
            else
            {
                Help.ShowHelp(null, helpfile, HelpNavigator.Topic, topic);
            }
        }

        public static byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key, byte[] IV)
        {
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, aesAlg.CreateEncryptor(), CryptoStreamMode.Write))
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(plainText);
                    }
                    return msEncrypt.ToArray();
                }
            }
        }

        public static string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, aesAlg.CreateDecryptor(), CryptoStreamMode.Read))
                using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                {
                    return srDecrypt.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// The encrypted bytes as text, for a label or a log line.
        /// </summary>
        public static string CreateEncryptedStringFromBytes(byte[] encrypted)
        {
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Writes one main-log line with the product key encrypted; a blank or null key is logged
        /// as an encrypted empty key.
        /// </summary>
        public static void Enc_Log_PK(string key)
        {
            Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, PK_Log_Line(key));
        }

        internal static string PK_Log_Line(string key)
        {
            return "PK:  " + CreateEncryptedStringFromBytes(EncryptStringToBytes_Aes(key ?? string.Empty, DB_Util.Get_Key_Value(), DB_Util.Get_IV_Value()));
        }
    }
}
