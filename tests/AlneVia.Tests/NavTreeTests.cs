/*
 * Builds a small navigator tree in memory: a library root, one term, one course and three decks
 * with mixed-case names and out-of-order IDs. One test searches it by ID across levels, and the
 * other sorts it three ways and checks the course's deck order after each.
 */
using System.Linq;
using Tornevan.Tree.Levels;
using Tornevan.Tree.Tree.ViewModel;
using Xunit;

namespace AlneVia.Tests
{
    /// <summary>
    /// The navigator model, built as Load_decks_from_db_into_decks_list builds it.
    /// </summary>
    public class NavTreeTests
    {
        /// <summary>
        /// A fresh tree per call keeps one test's sorting from changing another's starting order.
        /// </summary>
        private static NavModel Load()
        {
            NavModel nav = new NavModel();
            NavCategory lib = new NavCategory("Library", "0", null, "N", 0, null);
            nav.Categories.Add(lib);
            NavCategory term = new NavCategory("Spanish", "1", lib, "T", 1, null);
            lib.SubCategories.Add(term);
            NavCategory course = new NavCategory("verbs", "4", term, "C", 4, null);
            term.SubCategories.Add(course);
            // Insertion order Beta 7, alpha 9, Gamma 8 matches neither name nor ID order, so a
            // sort that did nothing fails every assertion.
            course.SubCategories.Add(new NavCategory("Beta", "7", course, "D", 7, "B7", 3));
            course.SubCategories.Add(new NavCategory("alpha", "9", course, "D", 9, "A9", 5));
            course.SubCategories.Add(new NavCategory("Gamma", "8", course, "D", 8, "G8", 0));
            return nav;
        }

        [Fact]
        public void Find_by_ID_searches_the_whole_hierarchy()
        {
            NavModel nav = Load();
            NavCategory deck = nav.TryFindCategoryByID(9);
            Assert.Equal("alpha", deck.DisplayName);
            Assert.Equal("verbs", deck.ParentCategory.DisplayName);
            // An ID found at no level gives null rather than an exception.
            Assert.Null(nav.TryFindCategoryByID(42));
        }

        [Fact]
        public void Sort_orders_every_level_by_name_or_ID()
        {
            NavModel nav = Load();
            // The collection is read once before sorting, so the assertions expect Sort to reorder
            // it in place.
            var decks = nav.TryFindCategoryByID(4).SubCategories;

            // alpha before Beta shows that name order ignores case; an ordinal comparison would
            // put Beta and Gamma first.
            nav.Sort("A");
            Assert.Equal(new[] { "alpha", "Beta", "Gamma" }, decks.Select(d => d.DisplayName));
            nav.Sort("D");
            Assert.Equal(new[] { "Gamma", "Beta", "alpha" }, decks.Select(d => d.DisplayName));
            nav.Sort("I");
            Assert.Equal(new[] { 7, 8, 9 }, decks.Select(d => d.ID));
        }
    }
}
