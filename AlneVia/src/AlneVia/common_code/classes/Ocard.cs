/*
 * Holds a card row with question and answer fragments, several positions including newlistpos,
 * grade, certainty and code parts; its constructor sets nothing, so ints start at 0 and strings at
 * null.
 */
namespace AlneVia.common_code.classes
{
    class Ocard
    {
        public int id { get; set; }
        public int pos { get; set; }
        public string qfragment { get; set; }
        public string afragment { get; set; }
        public int manualshuffledpos { get; set; }
        public int autoshuffledpos { get; set; }
        public int newlistpos { get; set; }
        public string grade { get; set; }
        public string certainty { get; set; }
        public string codealpha { get; set; }
        public int codenum { get; set; }
        public string deckcode { get; set; }

        public Ocard()
        {

        }
    }
}
