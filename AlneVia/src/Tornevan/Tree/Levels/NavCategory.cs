namespace Tornevan.Tree.Levels
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// One entry of the navigator tree: the library ("N"), a term ("T"), a course ("C") or a
    /// deck ("D"). It does not add itself to its parent; the caller adds it to
    /// ParentCategory.SubCategories.
    /// </summary>
    public class NavCategory
    {
        private readonly ObservableCollection<NavCategory> subCategories = new ObservableCollection<NavCategory>();

        public NavCategory(string displayName, string categoryName, NavCategory parent, string tviType, int id, string codeAlpha)
            : this(displayName, categoryName, parent, tviType, id, codeAlpha, 0)
        {

        }

        public NavCategory(string displayName, string categoryName, NavCategory parent, string tviType, int id, string codeAlpha, int cardCount)
        {
            DisplayName = displayName;
            CategoryName = categoryName;
            ParentCategory = parent;
            TVI_Type = tviType;
            ID = id;
            CodeAlpha = codeAlpha;
            Card_Count = cardCount;
        }

        public string DisplayName { get; set; }

        /// <summary>
        /// The tree key: the ID as a string ("0" for the library).
        /// </summary>
        public string CategoryName { get; private set; }

        public NavCategory ParentCategory { get; private set; }

        public ObservableCollection<NavCategory> SubCategories
        {
            get { return subCategories; }
        }

        public string TVI_Type { get; private set; }

        public int ID { get; private set; }

        public string CodeAlpha { get; private set; }

        public int Card_Count { get; set; }

        /// <summary>
        /// The tree shows a node's text through this.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
