/*
 * Holds one flashcard record: its deck link, question and answer text, several alternative
 * positions, grading fields and code parts.
 */
using System;

namespace AlneVia.common_code.classes
{
    public class Card
    {
        public int id { get; set; }
        public int deckid { get; set; }
        public string question { get; set; }
        public string answer { get; set; }
        public DateTime creationdate { get; set; }
        public int pos { get; set; }
        public int orderedpos { get; set; }
        public int manualshuffledpos { get; set; }
        public int autoshuffledpos { get; set; }
        public string Grade { get; set; }
        public string sacertain { get; set; }
        public string saanswer { get; set; }
        public string codealpha { get; set; }
        public int codenum { get; set; }
        public string deckcode { get; set; }

        /// <summary>
        /// Leaves id at -99 instead of 0; every other member keeps its default, such as null
        /// strings and DateTime.MinValue for creationdate.
        /// </summary>
        public Card()
        {
            id = -99;
        }

        /// <summary>
        /// Sets both pos and orderedpos from Pos, so the two start equal; creationdate is not
        /// assigned and stays DateTime.MinValue. Note saanswer comes before sacertain here.
        /// </summary>
        public Card(int ID, int DeckID, string Question, string Answer, int Pos, string Grade, int ManualShuffledPos, int AutoShuffledPos,
                        string saanswer, string sacertain, string scodealpha, int scodenum, string sdeckcode)
        {
            id = ID;
            deckid = DeckID;
            question = Question;
            answer = Answer;
            pos = Pos;
            orderedpos = Pos;
            manualshuffledpos = ManualShuffledPos;
            autoshuffledpos = AutoShuffledPos;
            // The parameter shares the property's name, so this. is needed; without it the
            // parameter would be assigned to itself.
            this.Grade = Grade;
            this.saanswer = saanswer;
            this.sacertain = sacertain;
            codealpha = scodealpha;
            codenum = scodenum;
            deckcode = sdeckcode;
        }
    }
}
