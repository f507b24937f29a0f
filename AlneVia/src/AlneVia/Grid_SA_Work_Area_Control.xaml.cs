/*
 * Runs a three-step self-assessment over the shared MainWindow._ocards list for one card at a
 * time. The user picks a certainty, reveals the answer, then grades it correct or incorrect, and
 * three caret elements mark the current step. Current_SA_Card is the index into that shared list,
 * and navigation sets it through Set_Current_SA_Card before SAMove_Common_Mechanics rebuilds the
 * display from the card's stored certainty and grade. Certainty "0" and grade "U" mean unassessed,
 * and SA_Update_certainty_and_answer writes back every card whose certainty is not "0". The
 * card-ID label's visibility is read from and written back to the study options stored under "S".
 */
using System.Windows;
using System.Windows.Controls;

namespace AlneVia
{
    /// <summary>
    /// Interaction logic for Grid_SA_Work_Area_Control.xaml
    /// </summary>
    public partial class Grid_SA_Work_Area_Control : UserControl
    {
        /// <summary>
        /// Starts at -1 with no card selected; the methods that index _ocards with it assume
        /// Set_Current_SA_Card has already stored a valid index.
        /// </summary>
        private int Current_SA_Card = -1;

        public Grid_SA_Work_Area_Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resets the area to an empty state but selects no card, so the question and answer stay
        /// blank until Set_Current_SA_Card runs.
        /// </summary>
        public void Open_SAW_Control_Setup()
        {
            SA_Work_Area_Controls.Visibility = System.Windows.Visibility.Visible;
            SAquestion.Clear();
            SAanswer.Clear();
            lblSACardNumbers.Content = "0 of 0";

            // Only the exact string "false" hides the ID label; any other stored value shows it.
            if (DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "S").ShowCardID == "false")
            {
                sa_lbl_card_id.Visibility = System.Windows.Visibility.Collapsed;
                sa_lbl_no_id.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                sa_lbl_no_id.Visibility = System.Windows.Visibility.Collapsed;
                sa_lbl_card_id.Visibility = System.Windows.Visibility.Visible;
            }

            // Opacity is used as the step state: the Set_SA_steps_all_as_* methods test for
            // exactly 0 or 1, so the carets start at those values with step 1 shown.
            SA_Caret_1.Opacity = 1.0;
            SA_Caret_2.Opacity = 0.0;
            SA_Caret_3.Opacity = 0.0;

        }
        /// <summary>
        /// Marks every card unassessed, which also keeps them out of SA_Update_certainty_and_answer
        /// until they are rated again.
        /// </summary>
        public void SA_Set_list_as_unassessed()
        {
            for (int i = MainWindow._ocards.Count -1; i >= 0 ;i--)
            {
                MainWindow._ocards[i].certainty = "0";
                MainWindow._ocards[i].grade = "U";
            }
        }
        /// <summary>
        /// Only an empty list is guarded; the index itself is not range checked, so callers pass 0
        /// through MaxCardSub. The field is set first so the text and the later status methods read
        /// the same card.
        /// </summary>
        public void Set_Current_SA_Card(int param_current_sa_card)
        {
            if (MainWindow._ocards.Count > 0)
            {
                Current_SA_Card = param_current_sa_card;
                SAquestion.Text = MainWindow._ocards[Current_SA_Card].qfragment;
                SAanswer.Text = MainWindow._ocards[Current_SA_Card].afragment;
                sa_lbl_card_id.Content = MainWindow._ocards[Current_SA_Card].deckcode;
            }
        }
        private void Disable_SA_Navigation_Buttons()
        {
            btnSAFirst.IsEnabled = false;
            btnSAFirst.IsHitTestVisible = false;
            btnSAPrev.IsEnabled = false;
            btnSAPrev.IsHitTestVisible = false;
            btnSANext.IsEnabled = false;
            btnSANext.IsHitTestVisible = false;
            btnSALast.IsEnabled = false;
            btnSALast.IsHitTestVisible = false;
        }
        /// <summary>
        /// All four buttons are disabled first, then enabled by position. Example: with 3 cards, so
        /// MaxCardSub is 2, index 2 enables First and Prev but leaves Next and Last off. With one
        /// card, index 0 leaves all four off.
        /// </summary>
        private void Set_SA_Navigation_Buttons()
        {
            Disable_SA_Navigation_Buttons();
            if (MainWindow.Number_Of_Cards > 0)
            {
                if (Current_SA_Card > 0)
                {
                    btnSAFirst.IsEnabled = true;
                    btnSAFirst.IsHitTestVisible = true;
                    btnSAPrev.IsEnabled = true;
                    btnSAPrev.IsHitTestVisible = true;
                }
                if (Current_SA_Card < MainWindow.MaxCardSub)
                {
                    btnSANext.IsEnabled = true;
                    btnSANext.IsHitTestVisible = true;
                    btnSALast.IsEnabled = true;
                    btnSALast.IsHitTestVisible = true;
                }
            }
        }

        /// <summary>
        /// Completes step 3. The grading radios are locked after
        /// SA_Set_Grading_labels_and_radio_buttons because its call to Show_The_SA_Answer
        /// re-enables them, so reversing the order would leave grading open.
        /// </summary>
        public void SA_Graded_By_User(string Correct_or_Incorrect)
        {
            Util_SA_RT.Run_Caret_Animation("Hide", SA_Caret_3, 0.35, SA_Caret_3);
            MainWindow._ocards[Current_SA_Card].grade = Correct_or_Incorrect;
            SA_Set_Grading_labels_and_radio_buttons();
            Set_all_grading_rb_tab_etc(false);
            

            Util_Animation.Enable_Grid(SA_interaction_grid, true);
            SA_interaction_grid.Focus();

        }
        /// <summary>
        /// Completes step 1 by storing the certainty, locking the certainty group, enabling Show
        /// Answer and moving the caret from step 1 to step 2. The interaction grid is switched off
        /// here and back on in SA_Graded_By_User.
        /// </summary>
        public void SA_Certainty_Chosen_By_User(string certainty_chosen)
        {
            MainWindow._ocards[Current_SA_Card].certainty = certainty_chosen;
            btnSA_Show_Answer.IsEnabled = true;
            Util_Animation.Enable_Grid(SA_interaction_grid, false);
            sa_groupBoxCertainty.IsHitTestVisible = false;
            Set_all_certainty_rb_tab_etc(false);
            
            Util_SA_RT.Run_Caret_Animation("Hide", SA_Caret_1, 0.35, SA_Caret_1);
            Util_SA_RT.Run_Caret_Animation("Show", SA_Caret_2, 0.35, SA_Caret_2);

        }
        /// <summary>
        /// IsHitTestVisible blocks the mouse and IsTabStop removes keyboard tab access; the checked
        /// state is left as it is.
        /// </summary>
        private void Set_all_certainty_rb_tab_etc(bool enable)
        {
            rb_SA_Extremely.IsHitTestVisible = enable;
            rb_SA_Extremely.IsTabStop = enable;
            rb_SA_Very.IsHitTestVisible = enable;
            rb_SA_Very.IsTabStop = enable;
            rb_SA_Moderately.IsHitTestVisible = enable;
            rb_SA_Moderately.IsTabStop = enable;
            rb_SA_Slightly.IsHitTestVisible = enable;
            rb_SA_Slightly.IsTabStop = enable;
            rb_SA_Notatall.IsHitTestVisible = enable;
            rb_SA_Notatall.IsTabStop = enable;
        }
        private void Set_all_grading_rb_tab_etc(bool enable)
        {
            rb_SA_Correct.IsHitTestVisible = enable;
            rb_SA_Correct.IsTabStop = enable;
            rb_SA_Incorrect.IsHitTestVisible = enable;
            rb_SA_Incorrect.IsTabStop = enable;
        }
        private void Set_SA_all_certainty_radio_buttons_unchecked()
        {
            rb_SA_Extremely.IsChecked = false;
            rb_SA_Very.IsChecked = false;
            rb_SA_Moderately.IsChecked = false;
            rb_SA_Slightly.IsChecked = false;
            rb_SA_Notatall.IsChecked = false;
        }
               
        /// <summary>
        /// Maps the stored certainty "5" down to "1" onto the Extremely through Not at all radios,
        /// and a match leaves certainty locked with Show Answer enabled. Any other value, such as
        /// the unassessed "0", reopens the group and disables Show Answer, sending the user back to
        /// step 1. Only one radio is checked and none are cleared here, so
        /// Set_SA_all_certainty_radio_buttons_unchecked must run first.
        /// </summary>
        private void Set_SA_certainty()
        {
             btnSA_Show_Answer.IsEnabled = true;
             sa_groupBoxCertainty.IsHitTestVisible = false;
            Set_all_certainty_rb_tab_etc(false);
            if (MainWindow._ocards[Current_SA_Card].certainty == "5")
                {
                    rb_SA_Extremely.IsChecked = true;
                }
                else
                {
                    if (MainWindow._ocards[Current_SA_Card].certainty == "4")
                    {
                        rb_SA_Very.IsChecked = true;
                    }
                    else
                    {
                        if (MainWindow._ocards[Current_SA_Card].certainty == "3")
                        {
                            rb_SA_Moderately.IsChecked = true;
                        }
                        else
                        {
                            if (MainWindow._ocards[Current_SA_Card].certainty == "2")
                            {
                                rb_SA_Slightly.IsChecked = true;
                            }
                            else
                            {
                                if (MainWindow._ocards[Current_SA_Card].certainty == "1")
                                {
                                    rb_SA_Notatall.IsChecked = true;
                                }
                                else
                                {
                                    btnSA_Show_Answer.IsEnabled = false;
                                    sa_groupBoxCertainty.IsHitTestVisible = true;
                                    Set_all_certainty_rb_tab_etc(true);
                                }
                            }
                        }
                    }
                }   

        }

        /// <summary>
        /// Shows the result of a live grading. "U" clears the label, "C" places the result grid at
        /// top offset 40 with a green check, and any other grade is shown as incorrect at offset 64
        /// with a red cross.
        /// </summary>
        private void SA_Set_Grading_labels_and_radio_buttons()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                if (MainWindow._ocards[Current_SA_Card].grade == "U")
                {
                    SA_Result_Label.Foreground = null;
                    SA_Result_Label.Content = string.Empty;
                }
                else
                {
                    if (MainWindow._ocards[Current_SA_Card].grade == "C")
                    {
                        SA_Grade_Result_Grid.Margin = new Thickness(215, 40, 0, 0);
                        SA_Result_Label.Foreground = System.Windows.Media.Brushes.Green;
                        SA_Result_Label.Content = icon_const.Icon_Constants.icon_thin_checkmark.ToString();
                        Show_The_SA_Answer();
                        sa_groupBoxGrading.IsHitTestVisible = false;
                    }
                    else
                    {
                        SA_Grade_Result_Grid.Margin = new Thickness(215, 64, 0, 0);
                        SA_Result_Label.Foreground = System.Windows.Media.Brushes.Red;
                        SA_Result_Label.Content = icon_const.Icon_Constants.icon_thin_x.ToString();
                        Show_The_SA_Answer();
                        sa_groupBoxGrading.IsHitTestVisible = false;
                    }
                }
            }

        }

        /// <summary>
        /// Order matters. Clearing comes first, then certainty, which may disable Show Answer.
        /// Grade comes last, because for a graded card it calls Show_The_SA_Answer and overrides
        /// the hidden answer set by Set_SA_Display_On_Move.
        /// </summary>
        private void Set_SA_Certainty_Answer_Grading_Status()
        {
            Set_SA_all_certainty_radio_buttons_unchecked();
            Set_SA_certainty();
            Set_SA_grade();
        }

        private void Show_The_SA_Question()
        {
            SAquestion.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Uncovers the answer and moves input from the certainty group to the grading group.
        /// </summary>
        private void Show_The_SA_Answer()
        {
            SAAInsideBorder.Background = System.Windows.Media.Brushes.White;
            SAanswer.Visibility = System.Windows.Visibility.Visible;
            btnSA_Show_Answer.IsEnabled = false;
            sa_groupBoxCertainty.IsHitTestVisible = false;
            sa_groupBoxCertainty.IsTabStop = false;
            sa_groupBoxGrading.IsHitTestVisible = true;
            Set_all_grading_rb_tab_etc(true);
        }

        /// <summary>
        /// Covers the answer with the card-cover brush and reopens certainty; Set_SA_certainty
        /// later locks it again if the card already has a certainty.
        /// </summary>
        private void Hide_The_SA_Answer()
        {
            SAanswer.Visibility = System.Windows.Visibility.Hidden;
            SAAInsideBorder.Background = MW_Const.CardCoverBrush;
            btnSA_Show_Answer.IsEnabled = true;
            sa_groupBoxCertainty.IsHitTestVisible = true;
            Set_all_certainty_rb_tab_etc(true);
            sa_groupBoxGrading.IsHitTestVisible = false; //remove any focus associated with the controls ...
            Set_all_grading_rb_tab_etc(false);
        }
      
        private void btnSA_Show_Answer_Click(object sender, RoutedEventArgs e)
        {
            SA_Show_Answer_Click();
        }
        private void SA_Show_Answer_Click()
        {
            Show_The_SA_Answer();
            Util_SA_RT.Run_Caret_Animation("Hide", SA_Caret_2, 0.35, SA_Caret_2);
            Util_SA_RT.Run_Caret_Animation("Show", SA_Caret_3, 0.35, SA_Caret_3);
        }

        /// <summary>
        /// Shares the reveal path with the button, but only while the button is enabled, so a click
        /// before a certainty is chosen or after the reveal does nothing.
        /// </summary>
        private void _Answer_Click(object sender, RoutedEventArgs e)
        {
            if (btnSA_Show_Answer.IsEnabled)
            {
                SA_Show_Answer_Click();
            }
        }

        /// <summary>
        /// The count shown is one-based, so index 0 of 12 cards reads "1 of 12". With no cards the
        /// label keeps its earlier text, such as the "0 of 0" set during setup.
        /// </summary>
        private void Set_SA_Card_Navigation_Information()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                lblSACardNumbers.Content = (Current_SA_Card + 1).ToString() + " of " + MainWindow.Number_Of_Cards.ToString();
            }
        }

        private void Set_SA_Display_On_Move()
        {
            Show_The_SA_Question();
            Hide_The_SA_Answer();
        }

        /// <summary>
        /// Called after a card is selected. It resets question and answer visibility, then the
        /// buttons and counter, then restores certainty and grade, which may reveal the answer
        /// again.
        /// </summary>
        public void SAMove_Common_Mechanics()
        {
            Set_SA_Display_On_Move();
            Set_SA_Navigation_Buttons();
            Set_SA_Card_Navigation_Information();
            Set_SA_Certainty_Answer_Grading_Status();
        }
        private void SAMove_First()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                Set_Current_SA_Card(0);
                SAMove_Common_Mechanics();
            }
        }
        /// <summary>
        /// The bounds are checked again here, so a move stays within 0 to MaxCardSub whatever the
        /// button states are.
        /// </summary>
        private void SAMove_Next()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                if (Current_SA_Card < MainWindow.MaxCardSub)
                {
                    Set_Current_SA_Card(Current_SA_Card + 1);
                    SAMove_Common_Mechanics();
                }
            }
        }
        private void SAMove_Prev()
        {

            if (MainWindow.Number_Of_Cards > 0)
            {
                if (Current_SA_Card > 0)
                {
                    Set_Current_SA_Card(Current_SA_Card - 1);
                    SAMove_Common_Mechanics();
                }
            }
        }
        private void SAMove_Last()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                Set_Current_SA_Card(MainWindow.MaxCardSub);
                SAMove_Common_Mechanics();
            }
        }

        private void btnSAFirst_Click(object sender, RoutedEventArgs e)
        {
            SAMove_First();
        }

        private void btnSAPrev_Click(object sender, RoutedEventArgs e)
        {
            SAMove_Prev();
        }

        private void btnSANext_Click(object sender, RoutedEventArgs e)
        {
            SAMove_Next();
        }

        private void btnSALast_Click(object sender, RoutedEventArgs e)
        {
            SAMove_Last();
        }


        /// <summary>
        /// Saves each card from index 0 to MaxCardSub whose certainty is not "0", passing its id,
        /// certainty and grade. A card rated but not yet graded is saved with grade "U". A
        /// MaxCardSub of -1 means no cards and skips the loop.
        /// </summary>
        public void SA_Update_certainty_and_answer()
        {

            if (MainWindow.MaxCardSub > -1)
            {
                for (int i = 0; i <= MainWindow.MaxCardSub; i++)
                {
                    if (MainWindow._ocards[i].certainty != "0")
                    {
                        DB_Util.Update_SA_Values_For_Card(MainWindow._ocards[i].id, MainWindow._ocards[i].certainty, MainWindow._ocards[i].grade);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the label's current visibility as "true" or "false", the same strings
        /// Open_SAW_Control_Setup reads back.
        /// </summary>
        public void SA_Update_card_id_setting()
        {
            if (sa_lbl_card_id.Visibility == System.Windows.Visibility.Visible)
            {
                DB_Util.Update_Cardlist_Show_Card_ID_Setting(MainWindow.deckid, "S", "true");
            }
            else
            {
                DB_Util.Update_Cardlist_Show_Card_ID_Setting(MainWindow.deckid, "S", "false");
            }
        }

        /// <summary>
        /// Restores a card's grade when moving to it. "C" or "I" checks the matching radio, shows
        /// the same result mark and offsets as live grading, reveals the answer, and locks grading
        /// after Show_The_SA_Answer has reopened it. All carets are hidden because every step is
        /// done. Any other grade clears the radios and label and returns the carets to step 1.
        /// </summary>
        private void Set_SA_grade()
        {

            if (MainWindow.Number_Of_Cards > 0)
            {
                if (MainWindow._ocards[Current_SA_Card].grade == "C")
                {
                    rb_SA_Correct.IsChecked = true;
                    SA_Grade_Result_Grid.Margin = new Thickness(215, 40, 0, 0);
                    SA_Result_Label.Foreground = System.Windows.Media.Brushes.Green;
                    SA_Result_Label.Content = icon_const.Icon_Constants.icon_thin_checkmark.ToString();
                    Show_The_SA_Answer();
                    sa_groupBoxGrading.IsHitTestVisible = false;
                    Set_all_grading_rb_tab_etc(false);
                    Set_SA_steps_all_as_done();
                }
                else
                {
                    if (MainWindow._ocards[Current_SA_Card].grade == "I")
                    {
                        rb_SA_Incorrect.IsChecked = true;
                        SA_Grade_Result_Grid.Margin = new Thickness(215, 64, 0, 0);
                        SA_Result_Label.Foreground = System.Windows.Media.Brushes.Red;
                        SA_Result_Label.Content = icon_const.Icon_Constants.icon_thin_x.ToString();
                        Show_The_SA_Answer();
                        sa_groupBoxGrading.IsHitTestVisible = false;
                        Set_all_grading_rb_tab_etc(false);
                        Set_SA_steps_all_as_done();
                    }
                    else
                    {
                        rb_SA_Correct.IsChecked = false;
                        rb_SA_Incorrect.IsChecked = false;
                        SA_Result_Label.Foreground = null;
                        SA_Result_Label.Content = string.Empty;
                        Set_SA_steps_all_as_not_done();
                    }
                }
            }
        }
        /// <summary>
        /// Each caret is animated only when it is not already at its target. A caret caught at a
        /// fractional opacity matches neither test and is left as it is.
        /// </summary>
        private void Set_SA_steps_all_as_not_done()
        {
            if (SA_Caret_1.Opacity == 0)
            {
                Util_SA_RT.Run_Caret_Animation("Show", SA_Caret_1, 0.35, SA_Caret_1);
            }

            if (SA_Caret_2.Opacity == 1)
            {
                Util_SA_RT.Run_Caret_Animation("Hide", SA_Caret_2, 0.35, SA_Caret_2);
            }

            if (SA_Caret_3.Opacity == 1)
            {
                Util_SA_RT.Run_Caret_Animation("Hide", SA_Caret_3, 0.35, SA_Caret_3);
            }

        }
        /// <summary>
        /// Fades out every caret that is fully shown, so a finished card shows no current step.
        /// </summary>
        private void Set_SA_steps_all_as_done()
        {
            if (SA_Caret_1.Opacity == 1)
            {
                Util_SA_RT.Run_Caret_Animation("Hide", SA_Caret_1, 0.35, SA_Caret_1);
            }

            if (SA_Caret_2.Opacity == 1)
            {
                Util_SA_RT.Run_Caret_Animation("Hide", SA_Caret_2, 0.35, SA_Caret_2);
            }
          
            if (SA_Caret_3.Opacity == 1)
            {
                Util_SA_RT.Run_Caret_Animation("Hide", SA_Caret_3, 0.35, SA_Caret_3);
            }

        }
       
        /// <summary>
        /// Changes only the display; SA_Update_card_id_setting writes the choice to the stored
        /// options.
        /// </summary>
        private void btn_sa_id_Click(object sender, RoutedEventArgs e)
        {
            if(sa_lbl_card_id.Visibility == System.Windows.Visibility.Visible )
            {
                sa_lbl_card_id.Visibility = System.Windows.Visibility.Collapsed;
                sa_lbl_no_id.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                sa_lbl_no_id.Visibility = System.Windows.Visibility.Collapsed;
                sa_lbl_card_id.Visibility = System.Windows.Visibility.Visible;
            }
        }

        
    }
}
