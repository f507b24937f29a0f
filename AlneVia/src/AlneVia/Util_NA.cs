using System;

namespace AlneVia
{
    /// <summary>
    /// The characters the name boxes (term, course, deck and playlist names) refuse.
    /// </summary>
    public static class Util_NA
    {
        /// <summary>
        /// MW_Const.invalid_name_characters is a display list with spaces between the characters,
        /// so it is split into its entries; the apostrophe (strings_mw.name_cannot_contain) and
        /// the square braces (strings_mw.invalid_characters) join them.
        /// </summary>
        private static readonly string[] Not_allowable_characters =
            (MW_Const.invalid_name_characters + "  '  [  ]").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

        public static bool Not_allowable_TCD_Playlist_character(string typed)
        {
            foreach (string character in Not_allowable_characters)
            {
                if (typed.Contains(character))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
