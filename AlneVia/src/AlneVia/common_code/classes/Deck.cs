/*
 * Holds a deck record tied to a course by CourseID, with code parts, a card count and expanded and
 * selected states held as strings.
 */
using System;

namespace AlneVia.common_code.classes
{
    public class Deck
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public DateTime CreationDate { get; set; }
        public int CourseID { get; set; }
        public string CodeAlpha { get; set; }
        public int CodeNum { get; set; }
        public int CardCount { get; set; }
        public string IsExpanded { get; set; }
        public string IsSelected { get; set; }

        public Deck()
        {

        }

        /// <summary>
        /// Stamps the current time as CreationDate; CourseID, the codes, CardCount and both state
        /// strings keep their defaults.
        /// </summary>
        public Deck(int ID, string strDeckName)
        {
            this.ID = ID;
            Name = strDeckName;
            CreationDate = DateTime.Now;
        }

        /// <summary>
        /// Takes the creation date from the caller; CodeAlpha, CodeNum and CardCount stay null and
        /// 0.
        /// </summary>
        public Deck(int ID, string strDeckName, DateTime dtCreationDate, int CourseIDParm, string IsExpanded, string IsSelected)
        {
            this.ID = ID;
            Name = strDeckName;
            CreationDate = dtCreationDate;
            CourseID = CourseIDParm;
            this.IsExpanded = IsExpanded;
            this.IsSelected = IsSelected;
        }
    }
}
