using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Tornevan.Tree.Levels;
using Tornevan.Tree.BasicLayout;
using Tornevan.Tree.Tree.ViewModel;

namespace AlneVia
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Position in the decks, in tree order, where the next Find starts.
        /// </summary>
        private int Next_Search_Index = 0;

        #region nav_tree_set_up

        /// <summary>
        /// Registers the navigator model under "Nav", where GetNav looks for it, hands its
        /// categories to the tree and follows the tree's selection. It runs while the window is
        /// built, so the model is there before startup step BU5 loads the decks into it.
        /// </summary>
        private void Set_Up_Nav_Tree()
        {
            Resources.Add("Nav", new NavModel());
            Nav_Tree.Items = GetNav().Categories;
            Nav_Tree.SelectedItemChanged += Nav_Tree_SelectedItemChanged;
        }

        /// <summary>
        /// A selection made by the user ends any search in progress; a selection made by Find,
        /// while Reset_Search is false, keeps it going.
        /// </summary>
        private void Nav_Tree_SelectedItemChanged(object sender, RoutedTreeItemEventArgs<NavCategory> e)
        {
            if (Reset_Search)
            {
                Next_Search_Index = 0;
                btnFindDeck.Content = MW_Const.Find;
                Label_Search_Feedback.Content = string.Empty;
            }
            Set_Homepage_Header_Based_On_Selected_Item();
        }

        #endregion

        #region nav_tree_sort

        /// <summary>
        /// Sorts every level of the tree as the checked radio says, then selects the item that was
        /// selected before, since moving a node hands the selection to its parent. Nodes are
        /// moved, not rebuilt, so expanded nodes stay expanded.
        /// </summary>
        private void ChangeSortOrder(object sender, RoutedEventArgs e)
        {
            string sort_order = MW_Const.Sorted_By_ID_Ascending;
            if (rbAscending.IsChecked == true)
            {
                sort_order = MW_Const.Sorted_By_Name_Ascending;
            }
            else if (rbDescending.IsChecked == true)
            {
                sort_order = MW_Const.Sorted_By_Name_Descending;
            }

            NavCategory selected = Nav_Tree.SelectedItem;
            GetNav().Sort(sort_order);
            if (selected != null)
            {
                Nav_Tree.SelectedItem = selected;
            }
        }

        #endregion

        #region nav_tree_search

        private void SearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // New search text starts again from the first deck.
            Next_Search_Index = 0;
            btnFindDeck.Content = MW_Const.Find;
            Label_Search_Feedback.Content = string.Empty;
        }

        private void SearchBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Deck names cannot hold these characters, so they are not taken here either.
            if (e.Text == String.Empty) { e.Handled = true; }
            else if (Util_NA.Not_allowable_TCD_Playlist_character(e.Text)) { e.Handled = true; }
        }

        /// <summary>
        /// Selects the next deck, in tree order, whose name holds the search text, ignoring case.
        /// The button reads "Find Next" while more matches follow; after the last match, or when
        /// none is found, the next click starts again from the first deck.
        /// </summary>
        private void SelectItem(object sender, RoutedEventArgs e)
        {
            string search_text = SearchBox.Text.Trim().ToLower();
            if (search_text.Length == 0)
            {
                return;
            }

            List<NavCategory> decklist = new List<NavCategory>();
            Add_Decks_In_Tree_Order(decklist, GetNav().Categories);

            int foundindex = Find_Deck_Match(decklist, search_text, Next_Search_Index);
            if (foundindex < 0)
            {
                Next_Search_Index = 0;
                btnFindDeck.Content = MW_Const.Find;
                Label_Search_Feedback.Content = MW_Const.Complete_No_Matches;
                SearchBox.Focus();
                return;
            }

            // The parents are expanded so the found deck can be seen.
            NavCategory deck = decklist[foundindex];
            for (NavCategory parent = deck.ParentCategory; parent != null; parent = parent.ParentCategory)
            {
                TreeViewItem parent_tvi = Nav_Tree.TryFindNode(parent);
                if (parent_tvi != null)
                {
                    parent_tvi.IsExpanded = true;
                }
            }

            Reset_Search = false;
            Nav_Tree.SelectedItem = deck;
            Reset_Search = true;
            TreeViewItem tvi = Nav_Tree.TryFindNode(deck);
            if (tvi != null)
            {
                tvi.BringIntoView();
            }

            Next_Search_Index = foundindex + 1;
            if (Find_Deck_Match(decklist, search_text, Next_Search_Index) < 0)
            {
                Next_Search_Index = 0;
                btnFindDeck.Content = MW_Const.Find;
                Label_Search_Feedback.Content = MW_Const.Complete_Last_Match;
            }
            else
            {
                btnFindDeck.Content = MW_Const.Find_Next;
                Label_Search_Feedback.Content = string.Empty;
            }
        }

        private static void Add_Decks_In_Tree_Order(List<NavCategory> decklist, IEnumerable<NavCategory> categories)
        {
            foreach (NavCategory category in categories)
            {
                if (category.TVI_Type == MW_Const.Deck_Indicator)
                {
                    decklist.Add(category);
                }
                Add_Decks_In_Tree_Order(decklist, category.SubCategories);
            }
        }

        /// <summary>
        /// Index of the first deck from start on whose lower-case name holds search_text; -1 if none.
        /// </summary>
        private static int Find_Deck_Match(List<NavCategory> decklist, string search_text, int start)
        {
            for (int i = start; i < decklist.Count; i++)
            {
                if (decklist[i].DisplayName.ToLower().Contains(search_text))
                {
                    return i;
                }
            }
            return -1;
        }

        private void Hide_Search_Option()
        {
            lblSearchfor.Visibility = Visibility.Hidden;
            SearchBox.Visibility = Visibility.Hidden;
            btnFindDeck.Visibility = Visibility.Hidden;
            Label_Search_Feedback.Visibility = Visibility.Hidden;
        }

        #endregion

        #region homepage_header

        /// <summary>
        /// Shows the options, header, colours and term, course and deck labels for the selected
        /// item, and keeps Term_Name, Course_Name, Deck_Name and deckid for the screens it opens.
        /// Nothing changes while no item is selected.
        /// </summary>
        private void Set_Homepage_Header_Based_On_Selected_Item()
        {
            NavCategory selected = Nav_Tree.SelectedItem;
            if (selected == null)
            {
                return;
            }

            Library_Options_Grid.Visibility = Visibility.Collapsed;
            Term_Options_Grid.Visibility = Visibility.Collapsed;
            Course_Options_Grid.Visibility = Visibility.Collapsed;
            Hide_Deck_Options();
            HPSecond_Label_Border.Visibility = Visibility.Hidden;
            HPThird_Label_Border.Visibility = Visibility.Hidden;
            Term_Name = string.Empty;
            Course_Name = string.Empty;
            Deck_Name = string.Empty;

            if (selected.TVI_Type == MW_Const.Library_Indicator)
            {
                GHH_Options.Content = MW_Const.LibraryOptionsContent;
                Border_Homepage_Header.Background = MW_Const.LibraryColorBrush;
                Library_Options_Grid.Visibility = Visibility.Visible;
                HPFirst_Label.Content = selected.DisplayName;
                HPFirst_Label_Border.Background = MW_Const.LibraryColorBrush;
                return;
            }

            if (selected.TVI_Type == MW_Const.Term_Indicator)
            {
                Term_Name = selected.DisplayName;
                GHH_Options.Content = MW_Const.TermOptionsContent;
                Border_Homepage_Header.Background = MW_Const.TermColorBrush;
                Term_Options_Grid.Visibility = Visibility.Visible;
            }
            else if (selected.TVI_Type == MW_Const.Course_Indicator)
            {
                Term_Name = selected.ParentCategory.DisplayName;
                Course_Name = selected.DisplayName;
                GHH_Options.Content = MW_Const.CourseOptionsContent;
                Border_Homepage_Header.Background = MW_Const.CourseColorBrush;
                Course_Options_Grid.Visibility = Visibility.Visible;
            }
            else if (selected.TVI_Type == MW_Const.Deck_Indicator)
            {
                Term_Name = selected.ParentCategory.ParentCategory.DisplayName;
                Course_Name = selected.ParentCategory.DisplayName;
                Deck_Name = selected.DisplayName;
                deckid = selected.ID;
                GHH_Options.Content = MW_Const.DeckOptionsContent;
                Border_Homepage_Header.Background = MW_Const.DeckColorBrush;
                Show_Deck_Options();
            }

            HPFirst_Label.Content = Term_Name;
            HPFirst_Label_Border.Background = MW_Const.TermColorBrush;
            if (Course_Name.Length > 0)
            {
                HPSecond_Label.Content = Course_Name;
                HPSecond_Label_Border.Background = MW_Const.CourseColorBrush;
                HPSecond_Label_Border.Visibility = Visibility.Visible;
            }
            if (Deck_Name.Length > 0)
            {
                HPThird_Label.Content = Set_Deck_Label_Content();
                HPThird_Label_Border.Background = MW_Const.DeckColorBrush;
                HPThird_Label_Border.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The selected deck's name and card count, e.g. "Verbs  (12 cards)". The count is read from
        /// the database, since a deck's node built again by a move starts with a count of 0.
        /// </summary>
        private string Set_Deck_Label_Content()
        {
            int card_count = DB_Util.Get_Number_Of_Cards_In_This_Deck(Nav_Tree.SelectedItem.ID);
            return Nav_Tree.SelectedItem.DisplayName + "  (" + card_count.ToString() + (card_count == 1 ? " card)" : " cards)");
        }

        private void Show_Deck_Options()
        {
            Deck_Options_Grid.Visibility = Visibility.Visible;
            Deck_Options_Grid.IsEnabled = true;
            Deck_Options_Grid.IsHitTestVisible = true;
        }

        private void Hide_Deck_Options()
        {
            Deck_Options_Grid.Visibility = Visibility.Collapsed;
            Deck_Options_Grid.IsEnabled = false;
            Deck_Options_Grid.IsHitTestVisible = false;
        }

        #endregion

        #region grid_left_state

        private void Enable_Grid_Left(bool enable)
        {
            Grid_Left.IsEnabled = enable;
        }

        private void Enable_Grid_Left_IsHitTestVisible(bool enable)
        {
            Grid_Left.IsHitTestVisible = enable;
        }

        /// <summary>
        /// Locks the tree, the sort radios and the search while another panel is open, so the
        /// selection that panel works on cannot change under it.
        /// </summary>
        private void Grid_Left_State_Available(Boolean available)
        {
            Nav_Tree.IsHitTestVisible = available;
            Nav_Tree.IsEnabled = available;
            rbNoSort.IsHitTestVisible = available;
            rbNoSort.IsEnabled = available;
            rbNoSort.IsTabStop = available;
            rbAscending.IsHitTestVisible = available;
            rbAscending.IsEnabled = available;
            rbAscending.IsTabStop = available;
            rbDescending.IsHitTestVisible = available;
            rbDescending.IsEnabled = available;
            rbDescending.IsTabStop = available;
            SearchBox.IsHitTestVisible = available;
            SearchBox.IsEnabled = available;
            SearchBox.IsTabStop = available;
            btnFindDeck.IsHitTestVisible = available;
            btnFindDeck.IsEnabled = available;
            btnFindDeck.IsTabStop = available;
        }

        #endregion
    }
}
