using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Tornevan.Tree.Tree;
using Tornevan.Tree.Levels;
using AlneVia.common_code.classes;
using AlneVia.common_code.stringfiles;
using System.Collections.Generic;
using System.Windows.Media;
using Tornevan.Numbers;

namespace AlneVia
{
    public partial class MainWindow : Window
    {
        //======================================================================
        //                  Delete Course subroutines START
        //======================================================================
        private void Delete_Course_Save()
        {
            NavCategory selected_NavCategory = Nav_Tree.SelectedItem;           //get NavCategory object for the course selected
            int course_id = selected_NavCategory.ID;                            //get course id From the object
            // The deck list is read before any deletion, because once the course is gone this
            // lookup by course_id can no longer find its decks.
            List<Deck> decklist = DB_Util.Get_List_Of_Decks_For_This_Course(course_id);       //get the list of decks for this course

            if (decklist.Count > 0)                                             //if count > 0 decks exist, so delete their cards
            {
                // Every deck of the course is deleted along with its cards, so no deck or card row
                // is left pointing at a course that no longer exists.
                for (int i = 0; i < decklist.Count; i++)
                {
                    int deck_id = decklist[i].ID;
                    DB_Util.Delete_This_Deck(deck_id);
                    DB_Util.Delete_This_Decks_Cards(deck_id);
                }
            }

            // The course row is deleted only after all its decks and cards, so the child rows are
            // gone before the parent.
            DB_Util.Delete_This_Course(course_id);                             //delete this course from the db

            // The node is removed from its parent's SubCategories so the tree stops showing the
            // course; this relies on the selected item having a parent term.
            selected_NavCategory.ParentCategory.SubCategories.Remove(selected_NavCategory);              //delete this course from the Nav Tree

            Fresh_Courses_List();                                               //Refresh the course list
            Fresh_Decks_List();                                                 //Refresh the deck list
            Delete_Close_and_Cleanup();                                         //Close and clean up
        }//end method
        //======================================================================
        //                  Delete Course subroutines END
        //======================================================================



        //======================================================================
        //                  Delete Deck subroutines START
        //======================================================================
        private void Delete_Deck_Save()
        {
            NavCategory selected_NavCategory = Nav_Tree.SelectedItem;           //get NavCategory object for the deck selected
            int deck_id = selected_NavCategory.ID;                             //get deck id From the object

            // Here the tree node is removed before the database rows, unlike Delete_Course_Save,
            // where the database goes first.
            selected_NavCategory.ParentCategory.SubCategories.Remove(selected_NavCategory);              //delete this deck from the Nav Tree
            DB_Util.Delete_This_Deck(deck_id);                                 //delete this deck from the db
            // Cards are removed by deck_id, the same key the deck row was deleted by, so the deck
            // leaves no cards behind.
            DB_Util.Delete_This_Decks_Cards(deck_id);                          //delete any cards from the card list for this deck from the db

            Fresh_Decks_List();                                                 //Refresh the deck list
            Delete_Close_and_Cleanup();                                         //Close and clean up
        }//end method
        //======================================================================
        //                  Delete Deck subroutines END
        //======================================================================



        //======================================================================
        //                Edit Term, Course or Deck Subroutines START
        //======================================================================
        //======================================================================
        //                  Load TermCourseEditComboBox START
        //Purpose:  This method loads the TermCourse combobox for Edit Deck
        //          processing only.
        //NOTE:  For Edit deck, TermCourse combobox has term and course entries.
        //======================================================================
        private void Load_OC_TC()
        {
            TC.Clear();
            List<Term> termlist = new List<Term>();
            List<Course> courselist = new List<Course>();

            termlist.Clear();                                   //clear out the list
            // The sort code follows the radio buttons: "I" for no sort, "A" for ascending, "D" for
            // descending. If none is checked, termlist stays empty and the combo shows nothing.
            if (rbNoSort.IsChecked == true)
            {
                termlist = DB_Util.Get_List_Of_Terms("I");         //No Sort selected
            }
            else if (rbAscending.IsChecked == true)
            {
                termlist = DB_Util.Get_List_Of_Terms("A");         //Ascending selected
            }
            else if (rbDescending.IsChecked == true)
            {
                termlist = DB_Util.Get_List_Of_Terms("D");        //Descending selected
            }

            for (int i = 0; i < termlist.Count(); i++)              //cycle thru each term and then each course for that term
            {
                TermCourse term_row = new TermCourse();
                term_row.id = termlist[i].ID;
                term_row.name = termlist[i].Name;
                term_row.isterm = "yes";
                term_row.enableit = "no";
                term_row.boldit = "yes";
                TC.Add(term_row);                                //add a term to term_course

                courselist.Clear();                             //clear out the list
                // Courses under each term use the same sort code as the terms, so the whole combo
                // follows one sort choice.
                if (rbNoSort.IsChecked == true)
                {
                    courselist = DB_Util.Get_List_Of_Courses_For_This_Term(termlist[i].ID, "I");           //No Sort selected
                }
                else if (rbAscending.IsChecked == true)
                {
                    courselist = DB_Util.Get_List_Of_Courses_For_This_Term(termlist[i].ID, "A");           //Ascending selected
                }
                else if (rbDescending.IsChecked == true)
                {
                    courselist = DB_Util.Get_List_Of_Courses_For_This_Term(termlist[i].ID, "D");           //Descending selected
                }

                // Course rows come right after their term row, which keeps each course placed
                // under the term it belongs to.
                for (int j = 0; j < courselist.Count(); j++)
                {
                    TermCourse course_row = new TermCourse();
                    course_row.id = courselist[j].ID;
                    course_row.name = courselist[j].Name;
                    course_row.isterm = "no";
                    course_row.enableit = "yes";
                    course_row.boldit = "no";
                    TC.Add(course_row);                                     //add a course to term_course
                }//end j loop
            }//end i loop

            // The data context is reset on every load so the combo shows the TC contents just
            // rebuilt.
            comboBoxEdit.DataContext = TC;
            comboBoxEdit.DisplayMemberPath = "name";        //adding these lines instead of using XAML fixed a scrolling issue
            comboBoxEdit.SelectedValuePath = "id";
	    }//end Load_OC_TC method
        //======================================================================
        //                  Load TermCourseEditComboBox END
        //======================================================================



        //======================================================================
        //                  Edit Term Subroutines START
        //======================================================================

        //==============================================================
        //  Edit_Term() method START
        //==============================================================
        private void Edit_Term()
        {
            Current_Help_Topic = "Edit_a_term.htm";

            Edit_Basic_Setup("Edit this term", MW_Const.TermColorBrush, String.Empty, String.Empty, "To change the name of this term, enter the new name below.");
            Edit_Additional_Setup_For_Term();

            tbEditTCDName.Focus();
        }//end Edit_Term() method
        //==============================================================
        //  Edit_Term() method END
        //==============================================================
        //======================================================================
        //                  Edit Term Subroutines END
        //======================================================================


        //======================================================================
        //                  Edit Course Subroutines START
        //======================================================================

        //==============================================================
        //  Edit_Course() method START
        //==============================================================
        private void Edit_Course()
        {
            Current_Help_Topic = "Edit_a_course.htm";
            Edit_Basic_Setup("Edit this course", MW_Const.CourseColorBrush, "To move this course to a different term, choose the new term below.", "Decks for this course will also be moved.", "To change the name of this course, enter the new name below.");
            Edit_Additional_Setup_For_Course_or_Deck();

            // The current parent term id is kept so Edit_Course_Save can tell a rename from a
            // move.
            existing_course_term_id = Nav_Tree.SelectedItem.ParentCategory.ID;                          //Set existing course term id

            Load_Terms_in_EditComboBox();                                                                  //Load EditComboBox
            Set_EditComboBox_Library_SelectedIndex(existing_course_term_id);                               //Set EditComboBox to selected item

            System.Windows.Input.Keyboard.Focus(comboBoxEdit);

        }//end Edit_Course() method
        //==============================================================
        //  Edit_Course() method END
        //==============================================================
        //======================================================================
        //                  Load Terms in EditComboBox START
        //======================================================================
        private void Load_Terms_in_EditComboBox()
        {
            TC.Clear();
            List<Term> termlist = new List<Term>();
            termlist.Clear();                                   //clear out the list
            if (rbNoSort.IsChecked == true)
            {
                termlist = DB_Util.Get_List_Of_Terms("I");         //No Sort selected
            }
            else if (rbAscending.IsChecked == true)
            {
                termlist = DB_Util.Get_List_Of_Terms("A");         //Ascending selected
            }
            else if (rbDescending.IsChecked == true)
            {
                termlist = DB_Util.Get_List_Of_Terms("D");        //Descending selected
            }

            for (int i = 0; i < termlist.Count(); i++)              //cycle thru each term and add to combo
            {
                TermCourse term_row = new TermCourse();
                term_row.id = termlist[i].ID;
                term_row.name = termlist[i].Name;
                term_row.isterm = "yes";
                term_row.boldit = "no";
                term_row.enableit = "yes";
                TC.Add(term_row);                                //add a term to term_course
            }//end i loop

            comboBoxEdit.DataContext = TC;
            comboBoxEdit.DisplayMemberPath = "name";        //adding these lines instead of using XAML fixed a scrolling issue
            comboBoxEdit.SelectedValuePath = "id";
        }//end Load_Terms_in_EditComboBox method
        //======================================================================
        //                  Load Terms in EditComboBox END
        //======================================================================



        //======================================================================
        //                  Set EditComboBox Selected Library Index START
        //======================================================================
        private void Set_EditComboBox_Library_SelectedIndex(int library_id_parm)
        {
            // The index is cleared first so a match from an earlier load never lingers when the
            // current list has no such id.
            comboBoxEdit.SelectedIndex = -1;                         //set nothing selected
            for (int i = 0; i < TC.Count; i++)
            {
                // No break is used, so if the same id appeared more than once the last match would
                // win; TC here holds ids of one kind, which keeps them unique.
                if (TC[i].id == library_id_parm) { comboBoxEdit.SelectedIndex = i; }
            }

            // If the id is not in the list, the first row is chosen so SelectedValue is never null
            // when Save casts it to int.
            if (TC.Count > 0 && comboBoxEdit.SelectedIndex == -1) { comboBoxEdit.SelectedIndex = 0; } //if nothing is selected, select the first item
        }//end Set_EditComboBox_Library_SelectedIndex method
        //==============================================================
        //  Set EditComboBox Selected Library Index END
        //==============================================================
        //======================================================================
        //                  Edit Course Subroutines END
        //======================================================================






        //==============================================================
        //  Edit_Deck() method START
        //==============================================================
        private void Edit_Deck()
        {
            Current_Help_Topic = "Edit_a_deck.htm";
            Edit_Basic_Setup("Edit this deck", MW_Const.DeckColorBrush, "", "To move this deck to a different course, choose the new course below.", "To change the name of this deck, enter the new name below.");
            Edit_Additional_Setup_For_Course_or_Deck();

            // The current parent course id is kept so Edit_Deck_Save can tell whether the deck is
            // moving.
            existing_deck_course_id = Nav_Tree.SelectedItem.ParentCategory.ID;                          //Set existing deck course id

            Load_OC_TC();                                                                               //Load EditComboBox
            Set_EditDeckComboBox_Courses_SelectedIndex(existing_deck_course_id);                               //Select the combo row

            System.Windows.Input.Keyboard.Focus(comboBoxEdit);

        }//end Edit_Deck() method
        //==============================================================
        //  Edit_Deck() method END
        //==============================================================
        //======================================================================
        //                  Set EditComboBox_Course SelectedIndex
        //======================================================================
        private void Set_EditDeckComboBox_Courses_SelectedIndex(int course_id_parm)
        {
            comboBoxEdit.SelectedIndex = -1;                                 //clear Selected
            for (int i = 0; i < TC.Count; i++)
            {
                // In the deck combo a term and a course can share the same numeric id, and with no
                // break the later row wins; course rows follow their term, so a matching course
                // after its term is the one chosen.
                if (TC[i].id == course_id_parm) { comboBoxEdit.SelectedIndex = i; }
            }

            // Falls back to the first row, which in this combo is a term row, so Save always has a
            // value to cast.
            if (TC.Count > 0 && comboBoxEdit.SelectedIndex == -1) { comboBoxEdit.SelectedIndex = 0; } //if nothing is selected, select the first item
        }//end Set_EditDeckComboBox_Courses_SelectedIndex method
        //==============================================================
        //  Set_EditDeckComboBox_Courses_SelectedIndex method END
        //==============================================================



        //======================================================================
        //                  Edit Deck/Course/Term Subroutines START
        //======================================================================
        //==============================================================
        //  Cycle the main grid for Edit Deck/Course/Term
        //==============================================================
        private void Edit_TCD_State_Available(Boolean available)
        {
            Edit_TCD.IsHitTestVisible = available;
            comboBoxEdit.IsHitTestVisible = available;
            comboBoxEdit.IsEnabled = available;
            comboBoxEdit.IsTabStop = available;
            tbEditTCDName.IsHitTestVisible = available;
            tbEditTCDName.IsEnabled = available;
            tbEditTCDName.IsTabStop = available;
            btnEditSave.IsHitTestVisible = available;
            btnEditSave.IsEnabled = available;
            btnEditSave.IsTabStop = available;
            btnEditCancel.IsHitTestVisible = available;
            btnEditCancel.IsEnabled = available;
            btnEditCancel.IsTabStop = available;
        }//end method
        //==============================================================
        //  Edit_TCD_State_Available method END
        //==============================================================
        //==============================================================
        //  Edit_Basic_Setup method START
        //==============================================================
        private void Edit_Basic_Setup
            (
                String GHH_Text,
                SolidColorBrush GHH_Color,
                String Directions1_Text,
                String Directions2_Text,
                String Directions3_Text
            )
        {
            Run_HomePage_Animation("Hide", Homepage_Menu_Options.Name);
            Homepage_Menu_Options.IsHitTestVisible = false;

            Program_Close_Button_Disable();                                          //disable the program close button
            Set_mnu_items_about__options_and_updates_isenabled(false);              //disable menu items About, Options and Updates

            Load_Pasting_Handlers();

            GHH_Options.Content = GHH_Text;
            Border_Homepage_Header.Background = GHH_Color;
            Edit_Entry_Info.Foreground = GHH_Color;
            Add_Edit_TCD_Info_Border.BorderBrush = GHH_Color;
            Basic_Setup_for_Add_Edit_TCD_Info();

            lblEditDirections_1.Content = Directions1_Text;
            lblEditDirections_2.Content = Directions2_Text;
            lblEditDirections_3.Content = Directions3_Text;

            Run_TCD_Animation("Show", Edit_TCD);
            Edit_TCD_State_Available(true);

            // The name box is cleared here, and the per-type setup called after this fills it with
            // the selected name, so the order of the calls matters.
            tbEditTCDName.Clear();                                             //clear out editname textbox

            // The left grid is locked while editing so the tree selection, which Save reads,
            // cannot change under the open panel.
            Grid_Left_State_Available(false);
        }//end Edit_Basic_Setup
        //==============================================================
        //  Edit_Basic_Setup method END
        //==============================================================



        //======================================================================
        //                  Setup for Edit Term START
        //======================================================================
        private void Edit_Additional_Setup_For_Term()
        {
            // Term editing has no combo box, so the name box and buttons move up into the space
            // the combo would take.
            lblEditDirections_3.Margin = new Thickness(1, 10, 1, 0);
            tbEditTCDName.Margin = new Thickness(88, 50, 1, 0);
            btnEditSave.Margin = new Thickness(120, 100, 1, 0);
            btnEditCancel.Margin = new Thickness(257, 100, 1, 0);
            Edit_Entry_Info.Margin = new Thickness(382, 48, 0, 0);
            Add_Edit_TCD_Info_Message.Margin = new Thickness(87, 92, 0, 0);

            lblEditDirections_1.Visibility = Visibility.Hidden;
            lblEditDirections_2.Visibility = Visibility.Hidden;
            comboBoxEdit.IsHitTestVisible = false;
            comboBoxEdit.IsTabStop = false;
            comboBoxEdit.Visibility = Visibility.Hidden;              //make term/course area invisible
            Edit_TCD_Line_1.Visibility = Visibility.Hidden;
            Edit_TCD_Line_2.Visibility = Visibility.Hidden;

            tbEditTCDName.Text = Nav_Tree.SelectedItem.DisplayName;       //set edit name content to selected term name

        }//end method
        //==============================================================
        //  Edit_Additional_Setup_For_Term method END
        //==============================================================



        //======================================================================
        //                  Setup for Course/Deck START
        //======================================================================
        private void Edit_Additional_Setup_For_Course_or_Deck()
        {
            // Course and deck editing show the combo, so the controls move down below it; these
            // margins must stay in step with the term layout above.
            lblEditDirections_3.Margin = new Thickness(1, 130, 1, 0);
            tbEditTCDName.Margin = new Thickness(88, 170, 1, 0);
            btnEditSave.Margin = new Thickness(120, 230, 1, 0);
            btnEditCancel.Margin = new Thickness(257, 230, 1, 0);
            Edit_Entry_Info.Margin = new Thickness(382, 168, 0, 0);
            Add_Edit_TCD_Info_Message.Margin = new Thickness(87, 212, 0, 0);

            lblEditDirections_1.Visibility = Visibility.Visible;
            lblEditDirections_2.Visibility = Visibility.Visible;
            comboBoxEdit.IsHitTestVisible = true;
            comboBoxEdit.IsTabStop = true;
            comboBoxEdit.Visibility = Visibility.Visible;              //make term/course area visible
            Edit_TCD_Line_1.Visibility = Visibility.Visible;
            Edit_TCD_Line_2.Visibility = Visibility.Visible;

            //Set textbox item to selected library name
            tbEditTCDName.Text = Nav_Tree.SelectedItem.DisplayName;               //set edit name content to selected library name
        }//end method
        //======================================================================
        //                  Setup for Course/Deck END
        //======================================================================
        private void tbEditTCDName_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Empty input and characters Util_NA rejects are blocked at typing time; pasted text
            // goes through the handlers set up by Load_Pasting_Handlers.
            if (e.Text == String.Empty) { e.Handled = true; }
            else if (Util_NA.Not_allowable_TCD_Playlist_character(e.Text)) { e.Handled = true; }
        }
        //==============================================================
        //  Edit_Save
        //==============================================================
        private void btnEditSave_Click(object sender, RoutedEventArgs e)
        {
            // Save dispatches on the selected node type: "T", "C" or "D". Any other type does
            // nothing and leaves the panel open.
            if (Nav_Tree.SelectedItem.TVI_Type == "T") { Edit_Term_Save(); }
            else if (Nav_Tree.SelectedItem.TVI_Type == "C") { Edit_Course_Save(); }
            else if (Nav_Tree.SelectedItem.TVI_Type == "D") { Edit_Deck_Save(); }
        }//end Edit_Save method ==============================================================
        //  Edit_Save END
        //==============================================================



        //==============================================================
        //  Edit_Cancel
        //==============================================================
        private void btnEditCancel_Click(object sender, RoutedEventArgs e)
        {
            Edit_Close_and_Cleanup();
        }//end Edit_Cancel method
        //==============================================================
        //  Edit_Cancel END
        //==============================================================



        //==============================================================
        //  Edit_Close_and_Cleanup
        //==============================================================
        private void Edit_Close_and_Cleanup()
        {
            Current_Help_Topic = "Home_screen.htm";

            Run_TCD_Animation("Hide", Edit_TCD);
            Edit_TCD_State_Available(false);

            Program_Close_Button_Enable();                                      //enable the program close button
            Set_mnu_items_about__options_and_updates_isenabled(true);           //enable menu items: About, Options and Updates

            Set_Homepage_Header_Based_On_Selected_Item();
            Run_HomePage_Animation("Show", Homepage_Menu_Options.Name);
            Homepage_Menu_Options.IsHitTestVisible = true;

            Grid_Left_State_Available(true);

            Nav_Tree.Tree.Focus();
        }//end Edit_Close_and_Cleanup method
        //==============================================================
        //  Edit_Close_and_Cleanup END
        //==============================================================




        //==============================================================
        //  Edit_Term_Save()
        //==============================================================
        private void Edit_Term_Save()
        {
            //Get Edit term information

            String old_name = Nav_Tree.SelectedItem.DisplayName.Trim();      //Get TreeView term name (the original name) 

            String new_name = tbEditTCDName.Text.Trim();                     //Get the edited term name from textbox and trim 

            // An unchanged name, compared after trimming both sides, just closes the panel with no
            // database write.
            if (new_name != old_name)                                               //if the values changed, continue
            {
                if (new_name.Length > 0)                                      //New term name length > 0
                {
                    string old_name_lower = old_name.ToLower();                          //Convert original term name to lower
                    string new_name_lower = new_name.ToLower();                          //Convert new term name to lower
                    // Duplicate check is skipped when only the letter case changed, so "Math" can
                    // become "math" without the existing record counting as a clash with itself.
                    if (old_name_lower != new_name_lower && DB_Util.Does_Term_Exist(new_name))                                         //if term name is in use, display Message Grid
                    {
                        Set_Up_And_Display_Grid_Message_TCD("Duplicate term name cannot be used.", "Please enter a unique term name.", "E", "T", false);
                    }
                    else                                                    //Term name is not in use, so continue
                    {
                        int term_id = Nav_Tree.SelectedItem.ID;             //Get term id
                        DB_Util.Update_This_Term(term_id, new_name);               //Update term

                        Nav_Tree.SelectedItem.DisplayName = new_name;                      //set the NavCategory.DisplayName to the new value

                        
                        // The category is found again by ID so the selection points at the node
                        // held in the navigation model.
                        NavCategory category = GetNav().TryFindCategoryByID(term_id);
                        if (category != null)
                        {
                            // Setting the selection to null first forces a real change, so setting
                            // the same category again raises the selection update even though the
                            // object did not change.
                            Nav_Tree.SelectedItem = null;
                            Nav_Tree.SelectedItem = category;
                        }

                        // Both the layout and the tree are refreshed so the new DisplayName shows
                        // on screen.
                        Nav_Tree.RefreshLayout();
                        Nav_Tree.Refresh();

                        Fresh_Terms_List();                     //Refresh the term list
                        Edit_Close_and_Cleanup();               //Close and clean up
                    }//end else
                }//end new_name.length > 0 if
                else                                             //Error if new term name length is equal to 0
                {
                    Set_Up_And_Display_Grid_Message_TCD("Term name cannot be blank.", "Please enter a " + "term" + " name.", "E", "T", false);
                }//end else
            }//end values changed if
            else                                            //else if term name was not changed, just close and clean up
            {
                Edit_Close_and_Cleanup();               //Close and clean up
            }//end else
        }//end Edit_Term_Save()
        //==============================================================
        //  Edit_Term_Save() END
        //==============================================================



        //==============================================================
        //  Edit_Course_Save()
        //==============================================================
        private void Edit_Course_Save()
        {
            //Get Edit course information

            int course_id = Nav_Tree.SelectedItem.ID;

            // This original name is not trimmed, unlike in Edit_Term_Save, so a stored name with
            // outer spaces counts as changed even when the text box shows the same words.
            String old_name = Nav_Tree.SelectedItem.DisplayName;             //Get TreeView course name (the original name) 
            String new_name = tbEditTCDName.Text.Trim();                     //Get the edited course name from textbox and trim 

            // SelectedValue is cast straight to int, so a combo row must be selected here; the
            // Set_..._SelectedIndex methods pick the first row when the parent is not found, which
            // keeps this non-null whenever the list has rows.
            int new_term_id = (int)comboBoxEdit.SelectedValue;               //Get Term selected TermCourse id

            // A save goes ahead if either the name or the chosen term changed; a move to another
            // term with the same name still has to be written.
            if (new_name != old_name || existing_course_term_id != new_term_id)          //if the values changed, continue
            {
                if (new_name.Length > 0)                             //New course name length > 0
                {
                    String old_name_lower = old_name.ToLower();
                    String new_name_lower = new_name.ToLower();
                    // When the new name differs from the old one only in case, the existing-name
                    // check is skipped, since the only match would be this course.
                    if (old_name_lower != new_name_lower && DB_Util.Does_Course_Exist(new_name))       //if course name is in use, display Message Grid
                    {
                        Set_Up_And_Display_Grid_Message_TCD("Duplicate course name cannot be used.", "Please enter a unique course name.", "E", "C", false);
                    }
                    else                                         //course name not in use, so continue
                    {
                        // The database is updated before the tree, with the new term id, so the
                        // stored parent is right even when the tree then has to be rebuilt.
                        DB_Util.Update_This_Course(course_id, new_name, new_term_id);                //Update this course
                        if (existing_course_term_id == new_term_id)                                    //if course term did not change, simply update the name
                        {
                            Nav_Tree.SelectedItem.DisplayName = new_name;                      //set the NavCategory.DisplayName to the new value

                            NavCategory category = GetNav().TryFindCategoryByID(course_id);
                            if (category != null)
                            { 
                                // Clearing and then setting the selection again makes the tree
                                // treat this as a new selection, so the renamed course is selected
                                // and shown again.
                                Nav_Tree.SelectedItem = null;
                                Nav_Tree.SelectedItem = category;
                            }

                            Nav_Tree.RefreshLayout();
                            Nav_Tree.Refresh();
                        }
                        else                                        //if course term has changed, implement TreeView changes
                        {
                            // The expanded state is read before the old course node is removed,
                            // because the rebuilt node starts collapsed and this is the only
                            // chance to restore how the user left it.
                            bool is_Expanded = Nav_Tree.TryFindNodeByKey(course_id.ToString(), true).IsExpanded;

                            // The target term node is found by ID; this assumes the term chosen in
                            // the combo exists in the navigation tree.
                            NavCategory new_term = GetNav().TryFindCategoryByID(new_term_id);      //NEW term NavCategory object

                            NavCategory old_course = Nav_Tree.SelectedItem;
                            // A fresh NavCategory is built under the new term instead of
                            // re-parenting the old one, because the old node's ParentCategory
                            // still points at the old term.
                            NavCategory new_course = new NavCategory(new_name, course_id.ToString(), new_term, "C", course_id, null);

                            //if any decks, move them
                            ObservableCollection<NavCategory> old_decks = Nav_Tree.SelectedItem.SubCategories;
                            if (old_decks.Count > 0)
                            {
                                int i = 0;
                                while (i < old_decks.Count)
                                {
                                    // Each deck is rebuilt as a new node whose parent is the new
                                    // course, keeping its ID and CodeAlpha, so the moved subtree
                                    // matches what the database now holds.
                                    NavCategory newDeck = new NavCategory(old_decks[i].DisplayName, old_decks[i].ID.ToString(), new_course, "D", old_decks[i].ID, old_decks[i].CodeAlpha);
                                    new_course.SubCategories.Add(newDeck);
                                    i++;
                                }//end while
                            }//end old_decks.Count if

                            // Removal from the old term comes before adding to the new term, so
                            // the same course key is never present twice when the tree is searched
                            // by key below.
                            old_course.ParentCategory.SubCategories.Remove(old_course);                                 //remove old course from OLD term
                            new_term.SubCategories.Add(new_course);                                                     //add new course to NEW term

                            //Expand node
                            TreeViewItem course_node = Nav_Tree.TryFindNodeByKey(course_id.ToString(), true);
                            course_node.IsExpanded = is_Expanded;
                            course_node.IsSelected = true;

                            Nav_Tree.Refresh();

                            // The deck list is refreshed because every deck of the moved course
                            // now sits under a different term.
                            Fresh_Decks_List();                         //Refresh the Deck list
                        }//end new_term_id <> existing if/else

                        // The course list is refreshed for both a rename and a move.
                        Fresh_Courses_List();                           //Refresh the Course list
                        Edit_Close_and_Cleanup();                       //Close and clean up
                    }//end else
                }//end new_name.length > 0 if
                else                                            //Error if new course name length is equal to 0
                {
                    Set_Up_And_Display_Grid_Message_TCD("Course name cannot be blank.", "Please enter a " + "course" + " name.", "E", "C", false);
                }//end else
            }//end values changed if
            else                                            //else if course name was not changed, just close and clean up
            {
                Edit_Close_and_Cleanup();                    //Close and clean up
            }//end else
        }//end Edit_Course_Save()   
        //==============================================================
        //  Edit_Course_Save() END
        //==============================================================



        //==============================================================
        //  Edit_Deck_Save()
        //==============================================================
        private void Edit_Deck_Save()
        {
            //Get Edit deck information

            int deck_id = Nav_Tree.SelectedItem.ID;

            String old_name = Nav_Tree.SelectedItem.DisplayName;             //Get TreeView deck name (the original name) 
            String new_name = tbEditTCDName.Text.Trim();                     //Get the edited deck name from textbox and trim 

            int new_course_id = (int)comboBoxEdit.SelectedValue;               //Get Course selected TermCourse id

            // Either a new name or a new parent course is enough to continue; a move alone keeps
            // the same name.
            if (new_name != old_name || existing_deck_course_id != new_course_id)                //if the values changed, continue
            {
                if (new_name.Length > 0)                             //New deck name length > 0
                {
                    String old_name_lower = old_name.ToLower();
                    String new_name_lower = new_name.ToLower();
                    // A case-only rename skips the existence check, because Does_Deck_Exist would
                    // find this same deck and wrongly report a duplicate.
                    if (old_name_lower != new_name_lower && DB_Util.Does_Deck_Exist(new_name))       //if deck name is in use, display Message Grid
                    {
                        Set_Up_And_Display_Grid_Message_TCD("Duplicate deck name cannot be used.", "Please enter a unique deck name.", "E", "D", false);
                    }
                    else                                         //deck name not in use, so continue
                    {
                        // new_course_id is taken from a course row in the combo.
                        DB_Util.Update_This_Deck(deck_id, new_name, new_course_id);                //Update this deck
                        if (existing_deck_course_id == new_course_id)                                    //if deck course did not change, simply update the name
                        {
                            Nav_Tree.SelectedItem.DisplayName = new_name;                      //set the NavCategory.DisplayName to the new value

                            NavCategory category = GetNav().TryFindCategoryByID(deck_id);
                            if (category != null)
                            {
                                Nav_Tree.SelectedItem = null;
                                Nav_Tree.SelectedItem = category;
                            }

                            Nav_Tree.RefreshLayout();
                            Nav_Tree.Refresh();
                        }//end if
                        else
                        {
                            
                            // The new parent course is found by ID in the navigation model and
                            // must exist there for the add below.
                            NavCategory new_course = GetNav().TryFindCategoryByID(new_course_id);      //NEW course NavCategory object

                            NavCategory selected_deck = Nav_Tree.SelectedItem;
                            // The deck's CodeAlpha is carried over to the new node so the moved
                            // deck keeps the same code it was inserted with.
                            NavCategory new_deck = new NavCategory(new_name, deck_id.ToString(), new_course, "D", deck_id, selected_deck.CodeAlpha);

                            selected_deck.ParentCategory.SubCategories.Remove(selected_deck);                                 //remove old deck from OLD course
                            new_course.SubCategories.Add(new_deck);                                                     //add new deck to NEW course

                            selected_deck = GetNav().TryFindCategoryByID(deck_id);
                            if (selected_deck != null)
                            {
                                // The moved deck is found again by ID because selected_deck still
                                // refers to the removed node; the new node is the one that has to
                                // be selected.
                                Nav_Tree.SelectedItem = null;
                                Nav_Tree.SelectedItem = selected_deck;
                            }

                            Nav_Tree.Refresh();

                            // The course list is refreshed only on a move, since a course's set of
                            // decks changed.
                            Fresh_Courses_List();                                   //Refresh the Course list
                        }//end new_course_id <> existing if/else

                        Fresh_Decks_List();                     //Refresh the Deck list
                        Edit_Close_and_Cleanup();               //Close and clean up
                    }//end else
                }//end new_name.length > 0 if
                else                                            //Error if new deck name length is equal to 0
                {
                    Set_Up_And_Display_Grid_Message_TCD("Deck name cannot be blank.", "Please enter a " + "deck" + " name.", "E", "D", false);
                }//end else
            }//end values changed if
            else                                        //else if deck name was not changed, just close and clean up
            {
                Edit_Close_and_Cleanup();               //Close and clean up
            }//end else
        }//end Edit_Deck_Save()   
        //==============================================================
        //  Edit_Deck_Save() END
        //==============================================================
        //======================================================================
        //                  Edit Deck/Course/Term Subroutines END
        //======================================================================

        //======================================================================
        //                Edit Term, Course or Deck Subroutines END
        //======================================================================






        //======================================================================
        //                Add Term, Course or Deck Subroutines START
        //======================================================================
        //==============================================================
        //  Cycle the main grid for Add Deck/Course/Term
        //==============================================================
        private void Add_TCD_State_Available(Boolean available)
        {
            Add_TCD.IsHitTestVisible = available;
            tbAddTCDName.IsHitTestVisible = available;
            tbAddTCDName.IsEnabled = available;
            tbAddTCDName.IsTabStop = available;
            btnAddSave.IsHitTestVisible = available;
            btnAddSave.IsEnabled = available;
            btnAddSave.IsTabStop = available;
            btnAddCancel.IsHitTestVisible = available;
            btnAddCancel.IsEnabled = available;
            btnAddCancel.IsTabStop = available;
        }//end method
        //==============================================================
        //  Add_TCD_State_Available method END
        //==============================================================
        //======================================================================
        //  Add_New_Setup method START
        //======================================================================
        private void Add_New_Setup
            (
                String GHH_Text,
                SolidColorBrush GHH_Color,
                String Directions1_Text
            )
        {
            Run_HomePage_Animation("Hide", Homepage_Menu_Options.Name);
            Homepage_Menu_Options.IsHitTestVisible = false;

            Program_Close_Button_Disable();                                     //disable the program close button
            Set_mnu_items_about__options_and_updates_isenabled(false);          //disable menu items About, Options and Updates

            Load_Pasting_Handlers();

            GHH_Options.Content = GHH_Text;
            Border_Homepage_Header.Background = GHH_Color;
            Set_Menu_Options_BorderBrush(GHH_Color);
            Add_Entry_Info.Foreground = GHH_Color;
            Add_Edit_TCD_Info_Border.BorderBrush = GHH_Color;
            Add_Edit_TCD_Info_Message.Margin = new Thickness(87, 92, 0, 0);
            Basic_Setup_for_Add_Edit_TCD_Info();

            lblAddDirections_1.Content = Directions1_Text;

            Run_TCD_Animation("Show", Add_TCD);
            Add_TCD_State_Available(true);

            tbAddTCDName.Clear();                                             //clear out new name textbox
            // Focus goes to the name box after the panel is shown and enabled, since a disabled
            // box cannot take focus.
            tbAddTCDName.Focus();

            Grid_Left_State_Available(false);
        }//end Add_New_Setup
        //======================================================================
        //  Add_New_Setup method END
        //======================================================================



        //======================================================================
        //    Basic_Setup_for_Add_Edit_TCD_Info method START
        //======================================================================
        private void Basic_Setup_for_Add_Edit_TCD_Info()
        {
            Add_Edit_TCD_Info_1.Text = strings_mw.char_max_25;
            Add_Edit_TCD_Info_2.Text = strings_mw.name_cannot_contain;
            Add_Edit_TCD_Info_3.Text = strings_mw.invalid_characters;
        }//end method
        //======================================================================
        //  Basic_Setup_for_Add_Edit_TCD_Info method END
        //======================================================================



        //==============================================================
        //  tbAddTCDName_PreviewTextInput START
        //==============================================================
        private void tbAddTCDName_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            if (e.Text == String.Empty) { e.Handled = true; }
            else if (Util_NA.Not_allowable_TCD_Playlist_character(e.Text)) { e.Handled = true; }
        }




        //======================================================================
        //                  Add Term Subroutines START
        //======================================================================
        //==============================================================
        //  Add_Term() method START
        //==============================================================
        private void Add_Term()
        {
            // The limit is checked when the add panel opens, so the panel never opens once the
            // stored count has reached Max_Ts.
            if (DB_Util.Get_Count_Of_Terms_Records() >= MW_Const.Max_Ts)
            {
                Set_Up_And_Display_Grid_Message_TCD("New term cannot be added.  Maximum limit of " + MW_Const.Max_Ts + " terms has", "been reached.  Please refer to Help for additional information.", "T", "T", true);
            }
            else
            { 
                Current_Help_Topic = "Add_a_term.htm";

                Add_New_Setup("Add a new term to the library", MW_Const.TermColorBrush, "Enter the term name below.");
            }
        }//end Add_Term() method
        //==============================================================
        //  Add_Term() method END
        //==============================================================


        //======================================================================
        //                  Add Term Subroutines END
        //======================================================================






        //==============================================================
        //  Add_Course() method START
        //==============================================================
        private void Add_Course()
        {
            // A course is refused when the stored course count has reached Max_Cs, counted across
            // all terms.
            if (DB_Util.Get_Count_Of_Courses_Records() >= MW_Const.Max_Cs)
            {
                Set_Up_And_Display_Grid_Message_TCD("New course cannot be added.  Maximum limit of " + MW_Const.Max_Cs + " courses has", "been reached.  Please refer to Help for additional information.", "T", "C", true);
            }
            else
            {
                Current_Help_Topic = "Add_a_course.htm";

                Add_New_Setup("Add a new course to this term", MW_Const.CourseColorBrush, "Enter the course name below.");
            }

            
        }//end Add_Course() method
        //==============================================================
        //  Add_Course() method END
        //==============================================================






        //==============================================================
        //  Add_Deck() method START
        //==============================================================
        private void Add_Deck()
        {
            // The deck limit Max_Ds counts all decks, not just those in the selected course.
            if (DB_Util.Get_Count_Of_Decks_Records() >= MW_Const.Max_Ds)
            {
                Set_Up_And_Display_Grid_Message_TCD("New deck cannot be added.  Maximum limit of " + MW_Const.Max_Ds + " decks has", "been reached.  Please refer to Help for additional information.", "T", "D", true);
            }
            else
            {
                Current_Help_Topic = "Add_a_deck.htm";

                Add_New_Setup("Add a new deck to this course", MW_Const.DeckColorBrush, "Enter the deck name below.");
            }
        }//end Add_Deck() method
        //==============================================================
        //  Add_Deck() method END
        //==============================================================
        //======================================================================
        //                  Add Deck/Course/Term Subroutines END
        //======================================================================

       






        //======================================================================
        //                  Add Save and Cancel (Deck, Course, Term) START
        //======================================================================
        //==============================================================
        //  Add_Save
        //==============================================================
        private void btnAddSave_Click(object sender, RoutedEventArgs e)
        {
            // The parent type decides what is being added: "N" adds a term, "T" a course, "C" a
            // deck. Any other type does nothing.
            if (Nav_Tree.SelectedItem.TVI_Type == "N") { Add_Term_Save(); }
            else if (Nav_Tree.SelectedItem.TVI_Type == "T") { Add_Course_Save(); }
            else if (Nav_Tree.SelectedItem.TVI_Type == "C") { Add_Deck_Save(); }
        }//end Add_Save method 
        //==============================================================
        //  Add_Save END
        //==============================================================



        //==============================================================
        //  Add_Cancel
        //==============================================================
        private void btnAddCancel_Click(object sender, RoutedEventArgs e)
        {
            Add_Close_and_Cleanup();
        }//end Add_Cancel method
        //==============================================================
        //  Add_Cancel END
        //==============================================================



        //==============================================================
        //  Add_Close_and_Cleanup
        //==============================================================
        private void Add_Close_and_Cleanup()
        {
            Current_Help_Topic = "Home_screen.htm";

            Run_TCD_Animation("Hide", Add_TCD);
            Add_TCD_State_Available(false);

            Program_Close_Button_Enable();                                      //enable the program close button
            Set_mnu_items_about__options_and_updates_isenabled(true);           //enable menu items: About, Options and Updates

            Set_Homepage_Header_Based_On_Selected_Item();
            Run_HomePage_Animation("Show", Homepage_Menu_Options.Name);
            Homepage_Menu_Options.IsHitTestVisible = true;

            Grid_Left_State_Available(true);
            Nav_Tree.Tree.Focus();
        }//end Add_Close_and_Cleanup method
        //==============================================================
        //  Add_Close_and_Cleanup END
        //==============================================================





        //==============================================================
        //  Add_Term_Save()
        //==============================================================
        private void Add_Term_Save()
        {
            //Get Add term information

            String new_name = tbAddTCDName.Text.Trim();                      //Get the term name from textbox and trim 

            // The name is trimmed first, so a name of only spaces counts as blank and is refused.
            if (new_name.Length > 0)                                          //Term name length > 0
            {
                // Unlike in edit, there is no case-only exception here, since no existing item
                // could be the one being named.
                if (!DB_Util.Does_Term_Exist(new_name))                                             //if term name is not in use, continue
                {
                    //Create term and update the tree
                    int term_id = DB_Util.Set_Next_Term_Number();                   //Set ID for new term
                    // The database row is written before the tree node is made, using the same id
                    // for both, so the node matches the stored term.
                    DB_Util.Insert_New_Term(term_id, new_name);                       //Insert term

                    NavCategory parent = Nav_Tree.SelectedItem;
                    NavCategory new_term = new NavCategory(new_name, term_id.ToString(), parent, "T", term_id, null);
                    parent.SubCategories.Add(new_term);
                    // The new node must be in the parent's SubCategories before TryFindNode can
                    // find its TreeViewItem.
                    Nav_Tree.TryFindNode(new_term).IsSelected = true;
                    Nav_Tree.Refresh();

                    Fresh_Terms_List();                                 //Refresh the term list

                    Add_Close_and_Cleanup();                            //Close and clean up
                }                                                                               //term name is in use, so show error
                else                                                    //Error if new term name is in use (or exists)
                {
                    Set_Up_And_Display_Grid_Message_TCD("Duplicate term name cannot be used.", "Please enter a unique term name.", "A", "T", false);
                }//end else

            }//end new_name.length > 0 if
            else                                                        //Error if new term name length is equal to 0
            {
                Set_Up_And_Display_Grid_Message_TCD("Term name cannot be blank.", "Please enter a " + "term" + " name.", "A", "T", false);
            }//end else

        }//end Add_Term_Save()
        //==============================================================
        //  Add_Term_Save() END
        //==============================================================





        //==============================================================
        //  Add_Course_Save()
        //==============================================================
        private void Add_Course_Save()
        {
            //Get Add course information

            String new_name = tbAddTCDName.Text.Trim();                      //Get the course name from textbox and trim 

            if (new_name.Length > 0)                                          //Course name length > 0
            {
                if (!DB_Util.Does_Course_Exist(new_name))                                            //if course name is not in use, continue
                {
                    //Create course and update the tree
                    int termId = Nav_Tree.SelectedItem.ID;
                    int course_id = DB_Util.Set_Next_Course_Number();                   //Set ID for new course
                    // The new course is stored under the selected term's id, which is also the
                    // parent node in the tree.
                    DB_Util.Insert_New_Course(course_id, new_name, termId);              //Insert course

                    NavCategory parent = Nav_Tree.SelectedItem;
                    NavCategory new_course = new NavCategory(new_name, course_id.ToString(), parent, "C", course_id, null);
                    parent.SubCategories.Add(new_course);
                    Nav_Tree.TryFindNode(new_course).IsSelected = true;
                    Nav_Tree.Refresh();

                    Fresh_Courses_List();                               //Refresh the course list

                    Add_Close_and_Cleanup();                            //Close and clean up
                }                                                       //end if course name is not in use
                else                                                    //Error if new course name is in use (or exists)
                {
                    Set_Up_And_Display_Grid_Message_TCD("Duplicate course name cannot be used.", "Please enter a unique course name.", "A", "C", false);
                }//end else

            }//end new_name.length > 0 if
            else                                                        //Error if new course name length is equal to 0
            {
                Set_Up_And_Display_Grid_Message_TCD("Course name cannot be blank.", "Please enter a " + "course" + " name.", "A", "C", false);
            }//end else

        }//end Add_Course_Save()
        //==============================================================
        //  Add_Course_Save() END
        //==============================================================

        //==============================================================
        //  Add_Deck_Save()
        //==============================================================
        private void Add_Deck_Save()
        {
            //Get Add deck information

            String new_name = tbAddTCDName.Text.Trim();                      //Get the deck name from textbox and trim 

            if (new_name.Length > 0)                                          //Deck name length > 0
            {
                if (!DB_Util.Does_Deck_Exist(new_name))                                             //if deck name is not in use, continue
                {
                    //Create deck and update tree and card list
                    int courseId = Nav_Tree.SelectedItem.ID;
                    int deck_id = DB_Util.Set_Next_Deck_Number();                   //Set ID for new deck
                    // A new deck code is generated and saved with the deck, and the same value
                    // goes onto the tree node.
                    String code_alpha = NumberBookCode.Generate_New_Deck_Code();
                    DB_Util.Insert_New_Deck(deck_id, new_name, courseId, code_alpha);  //Insert deck

                    // A study options record is created for each of the four modes "M", "A", "S"
                    // and "R" only if it is missing, so running this twice for one id never makes
                    // duplicates.
                    if (!DB_Util.Do_Cardlist_Study_Options_Records_Exist(deck_id, "M"))
                    {
                        Util_SM_Options.Add_Study_Mode_Options_Record(deck_id, "M");
                    }
                    if (!DB_Util.Do_Cardlist_Study_Options_Records_Exist(deck_id, "A"))
                    {
                        Util_SM_Options.Add_Study_Mode_Options_Record(deck_id, "A");
                    }
                    if (!DB_Util.Do_Cardlist_Study_Options_Records_Exist(deck_id, "S"))
                    {
                        Util_SM_Options.Add_Study_Mode_Options_Record(deck_id, "S");
                    }
                    if (!DB_Util.Do_Cardlist_Study_Options_Records_Exist(deck_id, "R"))
                    {
                        Util_SM_Options.Add_Study_Mode_Options_Record(deck_id, "R");
                    }

                    NavCategory parent = Nav_Tree.SelectedItem;
                    NavCategory new_deck = new NavCategory(new_name, deck_id.ToString(), parent, "D", deck_id, code_alpha);
                    parent.SubCategories.Add(new_deck);

                    // The new deck is selected so the home header and menu that follow match the
                    // deck just added.
                    Nav_Tree.TryFindNode(new_deck).IsSelected = true;
                    Nav_Tree.Refresh();

                    Fresh_Decks_List();                                 //Refresh the Deck list

                    Add_Close_and_Cleanup();                            //Close and clean up
                }                                                                           //deck name is in use, so show error
                else                                                    //Error if new deck name is in use (or exists)
                {
                    Set_Up_And_Display_Grid_Message_TCD("Duplicate deck name cannot be used.", "Please enter a unique deck name.", "A", "D", false);
                }//end else

            }//end new_name.length > 0 if
            else                                                        //Error if new deck name length is equal to 0
            {
                Set_Up_And_Display_Grid_Message_TCD("Deck name cannot be blank.", "Please enter a " + "deck" + " name.", "A", "D", false);
            }//end else

        }//end Add_Deck_Save()
        //==============================================================
        //  Add_Deck_Save() END
        //==============================================================
        //======================================================================
        //                  Add Save and Cancel (Deck, Course, Term) END
        //======================================================================





        //======================================================================
        //    Add_Edit_Entry_Info_MouseEnter START for Add, Edit and Delete
        //======================================================================
        private void Add_Edit_Entry_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The character-rule message is shown only while the pointer is over the info icon.
            Add_Edit_TCD_Info_Message.Visibility = Visibility.Visible;
        }//end method
        //======================================================================
        //    Add_Edit_Entry_Info_MouseEnter END
        //======================================================================


        //======================================================================
        //    Add_Edit_Entry_Info_MouseLeave START for Add, Edit and Delete
        //======================================================================
        private void Add_Edit_Entry_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Collapsed rather than Hidden, so the message takes no layout space when not shown.
            Add_Edit_TCD_Info_Message.Visibility = Visibility.Collapsed;
        }//end method
        //======================================================================
        //    Add_Edit_Entry_Info_MouseLeave END
        //======================================================================




        //======================================================================
        //                Add Term, Course or Deck Subroutines END
        //======================================================================
    }//end class MainWindow
}//end namespace AlneVia
