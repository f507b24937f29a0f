using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace AlneVia
{
    // Util - Card codes, the audio folder, percentages and file access.
    public static class Util
    {
        /// <summary>
        /// Hands out the deck's next card number and stores the one after it; a new deck starts
        /// at 1, so its first card is code A-1 for deck code A.
        /// </summary>
        public static int Generate_New_Deck_CodeNum(int deckid)
        {
            int code_num = DB_Util.Get_Current_Deck_CodeNum(deckid);
            DB_Util.Update_This_Deck_CodeNum(deckid, code_num + 1);
            return code_num;
        }

        /// <summary>
        /// The saved audio folder when it exists, else the default "Speak To Your Mind" folder in
        /// the user's Documents (MW_Const.Global_Audio_Directory).
        /// </summary>
        public static string Settings_Get_MP3_Directory(string saved_directory)
        {
            if (!String.IsNullOrWhiteSpace(saved_directory) && Directory.Exists(saved_directory))
            {
                return saved_directory;
            }
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + MW_Const.Global_Audio_Directory;
        }

        /// <summary>
        /// part as a percentage of total, 0 when total is 0 (an empty deck).
        /// </summary>
        public static double Calculate_Percentage(int part, int total)
        {
            if (total == 0)
            {
                return 0;
            }
            return (double)part / total * 100.0;
        }

        /// <summary>
        /// Gives the current user the right to delete the file and clears its read-only flag, so
        /// a delete refused with UnauthorizedAccessException can be tried again.
        /// </summary>
        public static void GrantDeleteAccess(string path)
        {
            FileSecurity security = File.GetAccessControl(path);
            security.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User,
                FileSystemRights.Delete, AccessControlType.Allow));
            File.SetAccessControl(path, security);
            File.SetAttributes(path, FileAttributes.Normal);
        }
    }
}
