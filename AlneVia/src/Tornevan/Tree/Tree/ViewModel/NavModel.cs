namespace Tornevan.Tree.Tree.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Tornevan.Tree.Levels;

    /// <summary>
    /// The navigator tree's items: one library root holding the terms, courses and decks. The
    /// main window registers one instance as the resource "Nav".
    /// </summary>
    public class NavModel
    {
        private readonly ObservableCollection<NavCategory> categories = new ObservableCollection<NavCategory>();

        public ObservableCollection<NavCategory> Categories
        {
            get { return categories; }
        }

        /// <summary>
        /// Searches the hierarchy level by level, so of two entries with the same ID the one
        /// nearer the root is found. Null when no entry has the ID.
        /// </summary>
        public NavCategory TryFindCategoryByID(int id)
        {
            Queue<NavCategory> pending = new Queue<NavCategory>(categories);
            while (pending.Count > 0)
            {
                NavCategory category = pending.Dequeue();
                if (category.ID == id)
                {
                    return category;
                }
                foreach (NavCategory child in category.SubCategories)
                {
                    pending.Enqueue(child);
                }
            }
            return null;
        }

        /// <summary>
        /// Reorders every level in place: "A" by name ascending, "D" by name descending, anything
        /// else ("I") by ID. Names compare without case, as the database's upper(name) order does.
        /// Items are moved, not removed, so an observing tree keeps its nodes.
        /// </summary>
        public void Sort(string order)
        {
            Sort_Level(categories, order);
        }

        private static void Sort_Level(ObservableCollection<NavCategory> level, string order)
        {
            List<NavCategory> sorted;
            if (order == "A")
            {
                sorted = level.OrderBy(c => c.DisplayName, StringComparer.OrdinalIgnoreCase).ThenBy(c => c.ID).ToList();
            }
            else if (order == "D")
            {
                sorted = level.OrderByDescending(c => c.DisplayName, StringComparer.OrdinalIgnoreCase).ThenBy(c => c.ID).ToList();
            }
            else
            {
                sorted = level.OrderBy(c => c.ID).ToList();
            }
            for (int i = 0; i < sorted.Count; i++)
            {
                int j = level.IndexOf(sorted[i]);
                if (j != i)
                {
                    level.Move(j, i);
                }
                Sort_Level(sorted[i].SubCategories, order);
            }
        }
    }
}
