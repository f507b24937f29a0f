/*
 * Holds a single deck code, which starts as "A" on construction.
 */
namespace AlneVia.common_code.classes
{
    public class Number_Book_Entry
    {
        public string DeckCode { get; set; }

        public Number_Book_Entry()
        {
            DeckCode = "A";
        }

    }
}
