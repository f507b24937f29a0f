using System;
using System.IO;

namespace AlneVia
{
    // Util - Card codes and the audio folder.
    public static class Util_1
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
        /// The folder audio files are saved to: the saved one, or the default folder.
        /// </summary>
        public static string Get_MP3_Directory_To_Use(string saved_directory)
        {
            return Settings_Get_MP3_Directory(saved_directory);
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
    }
}
