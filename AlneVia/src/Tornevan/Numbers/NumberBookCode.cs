using AlneVia;
using AlneVia.common_code.classes;

namespace Tornevan.Numbers
{
    /// <summary>
    /// Hands out the letter codes of new decks: A, B, ... Z, AA, AB, ... AZ, BA, ... ZZ, AAA, so
    /// no code repeats. The code the next deck gets is kept in SysNums.Deck_Code.
    /// </summary>
    public class NumberBookCode
    {
        private Number_Book_Entry Number_Book = new Number_Book_Entry();

        /// <summary>
        /// Loads the code the next deck gets (startup step BU5).
        /// </summary>
        public void Populate_Number_Book()
        {
            Number_Book = DB_Util.Populate_Number_Book();
        }

        /// <summary>
        /// Returns the current code for the new deck and stores the one after it.
        /// </summary>
        public string Generate_New_Deck_Code()
        {
            string New_Deck_Code = Number_Book.DeckCode;
            Number_Book.DeckCode = Get_Next_Deck_Code(New_Deck_Code);
            DB_Util.Set_Next_Deck_Code(Number_Book.DeckCode);
            return New_Deck_Code;
        }

        /// <summary>
        /// Counts in letters like spreadsheet columns: the last letter steps on, a Z turns to A
        /// and carries, and a carry past the first letter adds a letter ("AZ" gives "BA", "ZZ"
        /// gives "AAA").
        /// </summary>
        private static string Get_Next_Deck_Code(string Deck_Code)
        {
            char[] letters = Deck_Code.ToCharArray();
            int i = letters.Length - 1;
            while (i >= 0 && letters[i] == 'Z')
            {
                letters[i] = 'A';
                i--;
            }
            if (i < 0)
            {
                return "A" + new string(letters);
            }
            letters[i]++;
            return new string(letters);
        }
    }
}
