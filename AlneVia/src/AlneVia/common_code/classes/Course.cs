/*
 * Holds a course record linked to a term by TermID, with its expanded and selected states stored
 * as strings.
 */
using System;

namespace AlneVia.common_code.classes
{
    class Course
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public DateTime CreationDate { get; set; }
        public int TermID { get; set; }
        public string IsExpanded { get; set; }
        public string IsSelected { get; set; }

        public Course(int ID, string Name, DateTime dtCreationDate, int TermID, string IsExpanded, string IsSelected)
        {
            this.ID = ID;
            this.Name = Name;
            // Overwritten below by dtCreationDate, so the stored date is always the argument.
            CreationDate = DateTime.Now;
            this.TermID = TermID;
            this.IsExpanded = IsExpanded;
            this.IsSelected = IsSelected;
            CreationDate = dtCreationDate;
        }
    }
}
