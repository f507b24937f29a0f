/*
 * Holds one result row for a deck: total questions, correct, incorrect and unanswered counts, and
 * two percentage figures kept as strings.
 */
using System;

namespace AlneVia.common_code.classes
{
    class RT_result
    {
        public int id { get; set; }
        public int deckid { get; set; }
        public string added { get; set; }
        public int totalqstns { get; set; }
        public int numcorrect { get; set; }
        public int numincorrect { get; set; }
        public int numnotanswered { get; set; }
        public string pcntcorrectanswered { get; set; }
        public string pcntcorrecttotal { get; set; }
        public DateTime dateadded { get; set; }


        /// <summary>
        /// Gives the record id -99 rather than 0, as Card's parameterless constructor does.
        /// </summary>
        public RT_result()
        {
            id = -99;
        }
        
        /// <summary>
        /// Stores each count exactly as given, with no relation enforced between them and
        /// totalqstns; dateadded is not set here and stays DateTime.MinValue, while added is a
        /// separate string.
        /// </summary>
        public RT_result(int id, int deckid, string added, int totalqstns, int numcorrect, int numincorrect, int numnotanswered,
            string pcntcorrectanswered, string pcntcorrecttotal)
        {
            this.id = id;
            this.deckid = deckid;
            this.added = added;
            this.totalqstns = totalqstns;
            this.numcorrect = numcorrect;
            this.numincorrect = numincorrect;
            this.numnotanswered = numnotanswered;
            this.pcntcorrectanswered = pcntcorrectanswered;
            this.pcntcorrecttotal = pcntcorrecttotal;
        }
    }
}
