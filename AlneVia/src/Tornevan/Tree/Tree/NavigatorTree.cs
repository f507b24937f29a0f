/*
 * Adapts NavCategory objects to TreeViewBase by mapping each override onto a category property:
 * name as key, ID and TVI_Type as an Expanded record, SubCategories as children, ParentCategory as
 * parent.
 */
namespace Tornevan.Tree.Tree
{
    using System.Collections.Generic;

    using Tornevan.Tree.BasicLayout;

    using AlneVia.common_code.classes;

    using Tornevan.Tree.Levels;

    public class NavigatorTree : TreeViewBase<NavCategory>
    {
        /// <summary>
        /// The key is the category name alone, so two categories sharing a name give equal keys.
        /// </summary>
        public override string GetItemKey(NavCategory item)
        {
            return item.CategoryName;
        }

        public override Expanded MyGetItemKey(NavCategory item)
        {
            return new Expanded {ID = item.ID, TVI = item.TVI_Type};
        }

        public override ICollection<NavCategory> GetChildItems(NavCategory parent)
        {
            return parent.SubCategories;
        }

        public override NavCategory GetParentItem(NavCategory item)
        {
            return item.ParentCategory;
        }
    }
}
