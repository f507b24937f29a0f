using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Tornevan.Tree.Levels;
using AlneVia.common_code.classes;

namespace AlneVia
{
    /// <summary>
    /// The home-page tiles of the library, terms, courses and decks: add, edit and delete, and the
    /// pulse of the tile under the mouse.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The parent of the node being deleted; selected once the delete is done. Cancel leaves
        /// it null and the selection as it was.
        /// </summary>
        private NavCategory Delete_Parent;

        private void Button_Add_Term_Click(object sender, RoutedEventArgs e) { Add_Term(); }
        private void Button_Add_Course_Click(object sender, RoutedEventArgs e) { Add_Course(); }
        private void Button_Add_Deck_Click(object sender, RoutedEventArgs e) { Add_Deck(); }

        private void Button_Edit_Term_Click(object sender, RoutedEventArgs e) { Edit_Term(); }
        private void Button_Edit_Course_Click(object sender, RoutedEventArgs e) { Edit_Course(); }
        private void Button_Edit_Deck_Click(object sender, RoutedEventArgs e) { Edit_Deck(); }

        private void Button_Delete_Term_Click(object sender, RoutedEventArgs e)
        {
            Current_Help_Topic = "Delete_a_term.htm";
            Delete_Basic_Setup(MW_Const.TermColorBrush, MW_Const.Delete_Term_Msg1, MW_Const.Delete_Term_Msg2, MW_Const.Delete_Term_Msg3, MW_Const.Delete_Term_Msg4);
        }

        private void Button_Delete_Course_Click(object sender, RoutedEventArgs e)
        {
            Current_Help_Topic = "Delete_a_course.htm";
            Delete_Basic_Setup(MW_Const.CourseColorBrush, MW_Const.Delete_Course_Msg1, MW_Const.Delete_Course_Msg2, MW_Const.Delete_Course_Msg3, MW_Const.Delete_Course_Msg4);
        }

        private void Button_Delete_Deck_Click(object sender, RoutedEventArgs e)
        {
            Current_Help_Topic = "Delete_a_deck.htm";
            Delete_Basic_Setup(MW_Const.DeckColorBrush, MW_Const.Delete_Deck_Msg1, MW_Const.Delete_Deck_Msg2, MW_Const.Delete_Deck_Msg3, String.Empty);
        }

        /// <summary>
        /// Opens the delete panel the way Edit_Basic_Setup opens the edit panel: the home-page
        /// tiles hide, the program close button and the menus are locked, and so is the tree, so
        /// the selection that the delete reads cannot change under the open panel.
        /// </summary>
        private void Delete_Basic_Setup(SolidColorBrush GHH_Color, String Msg1, String Msg2, String Msg3, String Msg4)
        {
            Run_HomePage_Animation("Hide", Homepage_Menu_Options.Name);
            Homepage_Menu_Options.IsHitTestVisible = false;

            Program_Close_Button_Disable();
            Set_mnu_items_about__options_and_updates_isenabled(false);

            GHH_Options.Content = Msg1;
            Border_Homepage_Header.Background = GHH_Color;

            lblDeleteDirections_1.Content = Msg1;
            lblDeleteDirections_2.Content = Msg2;
            lblDeleteDirections_3.Content = Msg3;
            lblDeleteDirections_4.Content = Msg4;

            Run_TCD_Animation("Show", Delete_TCD);
            btnDeleteDelete.IsEnabled = true;
            btnDeleteCancel.IsEnabled = true;
            btnDeleteCancel.Focus();

            Grid_Left_State_Available(false);
        }

        private void btnDeleteDelete_Click(object sender, RoutedEventArgs e)
        {
            Delete_Parent = Nav_Tree.SelectedItem.ParentCategory;
            if (Nav_Tree.SelectedItem.TVI_Type == "T") { Delete_Term_Save(); }
            else if (Nav_Tree.SelectedItem.TVI_Type == "C") { Delete_Course_Save(); }
            else if (Nav_Tree.SelectedItem.TVI_Type == "D") { Delete_Deck_Save(); }
        }

        private void btnDeleteCancel_Click(object sender, RoutedEventArgs e)
        {
            Delete_Close_and_Cleanup();
        }

        /// <summary>
        /// Deletes the selected term with its courses, their decks and the decks' cards, children
        /// before parents, as Delete_Course_Save does for a course.
        /// </summary>
        private void Delete_Term_Save()
        {
            NavCategory selected_NavCategory = Nav_Tree.SelectedItem;
            int term_id = selected_NavCategory.ID;

            List<Course> courselist = DB_Util.Get_List_Of_Courses_For_This_Term(term_id, string.Empty);
            foreach (Course course in courselist)
            {
                foreach (Deck deck in DB_Util.Get_List_Of_Decks_For_This_Course(course.ID))
                {
                    DB_Util.Delete_This_Deck(deck.ID);
                    DB_Util.Delete_This_Decks_Cards(deck.ID);
                }
                DB_Util.Delete_This_Course(course.ID);
            }
            DB_Util.Delete_This_Term(term_id);

            selected_NavCategory.ParentCategory.SubCategories.Remove(selected_NavCategory);

            Fresh_Terms_List();
            Fresh_Courses_List();
            Fresh_Decks_List();
            Delete_Close_and_Cleanup();
        }

        private void Delete_Close_and_Cleanup()
        {
            Current_Help_Topic = "Home_screen.htm";

            Run_TCD_Animation("Hide", Delete_TCD);
            btnDeleteDelete.IsEnabled = false;
            btnDeleteCancel.IsEnabled = false;

            Program_Close_Button_Enable();
            Set_mnu_items_about__options_and_updates_isenabled(true);

            // After a delete the parent of the deleted node is selected.
            if (Delete_Parent != null)
            {
                Nav_Tree.SelectedItem = Delete_Parent;
                Delete_Parent = null;
            }

            Set_Homepage_Header_Based_On_Selected_Item();
            Run_HomePage_Animation("Show", Homepage_Menu_Options.Name);
            Homepage_Menu_Options.IsHitTestVisible = true;

            Grid_Left_State_Available(true);

            Nav_Tree.Tree.Focus();
        }

        private void Set_Menu_Options_BorderBrush(SolidColorBrush The_Brush)
        {
            Homepage_Border.BorderBrush = The_Brush;
        }

        /// <summary>
        /// Every tile shares these two handlers. The tile is told apart by the sender's name
        /// ("_Add_Term"), which names its border ("Metro_Border_Add_Term") and the border's grid.
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            Pulse_Tile((Button)sender, true);
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            Pulse_Tile((Button)sender, false);
        }

        /// <summary>
        /// A pulse takes the border's margin from the pulse value to none on every side, so the
        /// border grows by the double pulse, and moves its grid in by the grid's pulse value.
        /// Leaving the tile runs it back.
        /// </summary>
        private void Pulse_Tile(Button tile, bool pulse)
        {
            string border_name = "Metro_Border" + tile.Name;
            int height = (int)((Border)FindName(border_name)).ActualHeight;
            Thickness border_rest = new Thickness(MW_Const.Metro_pulse_value);
            Thickness border_pulsed = new Thickness(0);
            Thickness grid_rest = new Thickness(MW_Const.Grid_unpulsed_value);
            Thickness grid_pulsed = new Thickness(MW_Const.Grid_pulsed_value);
            if (pulse)
            {
                Run_Button_Animation(border_rest, border_pulsed, border_name, height, height + MW_Const.Metro_double_pulse_value, grid_rest, grid_pulsed);
            }
            else
            {
                Run_Button_Animation(border_pulsed, border_rest, border_name, height, height - MW_Const.Metro_double_pulse_value, grid_pulsed, grid_rest);
            }
        }
    }
}
