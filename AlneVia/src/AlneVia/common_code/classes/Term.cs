using System;

namespace AlneVia.common_code.classes
{
    /// <summary>
    /// A term (and the library root, which DB_Util reads in the same shape). IsExpanded and
    /// IsSelected hold the tree flags as stored, "true" or "false".
    /// </summary>
    class Term
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public DateTime CreationDate { get; set; }
        public string IsExpanded { get; set; }
        public string IsSelected { get; set; }

        public Term(int ID, string Name, DateTime dtCreationDate, string IsExpanded, string IsSelected)
        {
            this.ID = ID;
            this.Name = Name;
            CreationDate = dtCreationDate;
            this.IsExpanded = IsExpanded;
            this.IsSelected = IsSelected;
        }
    }
}
