/*
 * Runs a random test over one deck. It draws a chosen number of cards at random from
 * MainWindow.cards into its own list, lets the user step through them, reveal each answer and
 * grade it correct or incorrect, and then saves the counts and percentages to the database.
 * Open_RTT_Control_Setup must run first, because it builds the test list and sets
 * MainWindow.Number_Of_Cards and MainWindow.MaxCardSub, which every navigation and grading method
 * reads. Each move goes through Set_Current_RT_Card and then RTMove_Common_Mechanics, which
 * redraws the question, buttons, position label and grading state from the current card's grade.
 * Three counters hold the totals of correct, incorrect and ungraded cards, and each grade change
 * moves one count from the old bucket to the new one.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AlneVia.common_code.classes;

namespace AlneVia
{
    public partial class Grid_RT_Test_Control : UserControl
    {

        /// <summary>
        /// Holds the cards of the running test, which are copies built from MainWindow.cards. Each
        /// copy keeps its own grade, so grading never touches the source cards.
        /// </summary>
        internal ObservableCollection<Ocard> _rtcards = new ObservableCollection<Ocard>();
        /// <summary>
        /// Zero-based index into _rtcards. It stays -1 until Set_Current_RT_Card runs on a
        /// non-empty list.
        /// </summary>
        internal Int32 Current_RT_Card = -1;

        // Grading Vars
        internal Int32 RT_Number_Correct;
        internal Int32 RT_Number_Incorrect;
        /// <summary>
        /// Set to the test size at setup and lowered as cards get graded.
        /// </summary>
        internal Int32 RT_Number_Not_Graded;
        /// <summary>
        /// Formatted results are built only in RT_Finished_Save_Results. "0.00" is just the value
        /// before that runs.
        /// </summary>
        private String RT_Pcnt_Correct_Total = "0.00";
        private String RT_Pcnt_Correct_Answered = "0.00";

        public Grid_RT_Test_Control()
        {
            this.InitializeComponent();
        }

        public void Open_RTT_Control_Setup(int RT_Number_Selected)
        {
            // Caret 1 starts fully visible and caret 2 fully transparent. The grading code later
            // compares these exact opacities (1.0 and 0.0) to decide which caret to animate.
            RT_Caret_1.Content = icon_const.Icon_Constants.icon_down_triangle.ToString();
            RT_Caret_1.Opacity = 1.0d;

            RT_Caret_2.Content = icon_const.Icon_Constants.icon_down_triangle.ToString();
            RT_Caret_2.Opacity = 0.0d;

            RTquestion.Clear();
            RTanswer.Clear();
            lblRTCardNumbers.Content = "0" + AlneVia.common_code.stringfiles.strings_ui.space_of_space + "0";

            // Creates the "R" study options record first when it is missing, so the read on the
            // next line has a record to return.
            RT_Check_For_Study_Options_Record();

            if (DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "R").ShowCardID == "false")
            {
                rt_lbl_card_id.Visibility = Visibility.Collapsed;
                rt_lbl_no_id.Visibility = Visibility.Visible;
            }
            else
            {
                rt_lbl_no_id.Visibility = Visibility.Collapsed;
                rt_lbl_card_id.Visibility = Visibility.Visible;
            }

            // A selection of 0 means the whole deck, so for a 20-card deck 0 becomes 20.
            int TotalCards = DB_Util.Get_Number_Of_Cards_In_This_Deck(MainWindow.deckid);

            if (RT_Number_Selected == 0)
            {
                RT_Number_Selected = TotalCards;
            }

            // Card content is loaded before shuffling because RT_shuffle_the_cards draws from
            // MainWindow.cards.
            Util_Load_Cards.Load_Card_Content_To_List();

            RT_shuffle_the_cards(RT_Number_Selected);
            // Navigation uses the real size of the drawn list, not the requested number. For 8
            // drawn cards, Number_Of_Cards is 8 and MaxCardSub is 7.
            MainWindow.Number_Of_Cards = _rtcards.Count;
            MainWindow.MaxCardSub = MainWindow.Number_Of_Cards - 1;
            // With an empty list Set_Current_RT_Card does nothing. RTMove_Common_Mechanics still
            // runs, but its parts check Number_Of_Cards before indexing.
            Set_Current_RT_Card(0);
            RTMove_Common_Mechanics();

            // Counters are reset after the first display. That display reads only card grades, not
            // these counters.
            RT_Number_Correct = 0;
            RT_Number_Incorrect = 0;
            RT_Number_Not_Graded = _rtcards.Count;

            RT_Set_Graded_Flash_Cards_Counts(RT_Number_Correct, RT_Number_Incorrect, RT_Number_Not_Graded);

        }

        /// <summary>
        /// Static because it touches only MainWindow.deckid and the database, never this control's
        /// state.
        /// </summary>
        static private void RT_Check_For_Study_Options_Record()
        {
            if (DB_Util.Do_Cardlist_Study_Options_Records_Exist(MainWindow.deckid, "R") == false)
            {
                Util_SM_Options.Add_Study_Mode_Options_Record(MainWindow.deckid, "R");
            }
        }
        
        /// <summary>
        /// Toggles only what is on screen. RT_Update_card_id_setting is what stores the choice.
        /// </summary>
        private void btn_rt_id_Click(object sender, RoutedEventArgs e)
        {
            if (rt_lbl_card_id.Visibility == Visibility.Visible)
            {
                rt_lbl_card_id.Visibility = Visibility.Collapsed;
                rt_lbl_no_id.Visibility = Visibility.Visible;
            }
            else
            {
                rt_lbl_no_id.Visibility = Visibility.Collapsed;
                rt_lbl_card_id.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Draws number_chosen cards without replacement. Each pick is removed from
        /// MainWindow.cards, so that list is consumed by the number drawn. number_chosen should not
        /// exceed the cards available. A value of zero or below draws nothing.
        /// </summary>
        public void RT_shuffle_the_cards(int number_chosen)
        {
            _rtcards.Clear();

            if (MainWindow.cards.Count > 0)
            {
                // int.MinValue is rejected because subtracting one from it would wrap to
                // Int32.MaxValue in unchecked arithmetic, and the loop would then try to run far
                // beyond the deck.
                if (number_chosen == int.MinValue) { throw new ArgumentOutOfRangeException("number_chosen"); }
                Int32 end = number_chosen - 1;
                Int32 index = 0;
                Int32 cards_left = MainWindow.cards.Count;
                Random rnd = new Random();

                // Example: 5 cards with number_chosen 3 gives end 2. Index runs 0, 1, 2,
                // cards_left goes 5→4→3→2, and 2 cards remain in MainWindow.cards.
                while (index <= end)
                {
                    // The upper bound is exclusive, so the index always falls within the cards
                    // still left after earlier removals.
                    Int32 random_index = rnd.Next(0, cards_left);
                    Ocard newcard = new Ocard();
                    newcard.id = MainWindow.cards[random_index].id;
                    newcard.qfragment = MainWindow.cards[random_index].question;
                    newcard.afragment = MainWindow.cards[random_index].answer;
                    newcard.pos = MainWindow.cards[random_index].pos;
                    newcard.manualshuffledpos = MainWindow.cards[random_index].manualshuffledpos;
                    // Every drawn card starts with the ungraded letter, and the grading code
                    // treats "U" as its ungraded case.
                    newcard.grade = AlneVia.common_code.stringfiles.strings_ui.letter_U;
                    newcard.deckcode = MainWindow.cards[random_index].deckcode;
                    _rtcards.Add(newcard);
                    MainWindow.cards.RemoveAt(random_index);
                    cards_left = cards_left - 1;
                    index = index + 1;
                }

            }
        }

        /// <summary>
        /// Shows the card's question, answer and deck code but does not change visibility. Callers
        /// follow it with RTMove_Common_Mechanics, which decides what is shown.
        /// </summary>
        public void Set_Current_RT_Card(int param_current_rt_card)
        {
            if (_rtcards.Count > 0)
            {
                Current_RT_Card = param_current_rt_card;
                RTquestion.Text = _rtcards[Current_RT_Card].qfragment;
                RTanswer.Text = _rtcards[Current_RT_Card].afragment;
                rt_lbl_card_id.Content = _rtcards[Current_RT_Card].deckcode;
            }
        }


        /// <summary>
        /// The order matters. The display step first hides the answer, and the grading step then
        /// shows it again for a card that is already graded.
        /// </summary>
        public void RTMove_Common_Mechanics()
        {
            Set_RT_Display_On_Move();
            Set_RT_Navigation_Buttons();
            Set_RT_Card_Navigation_Information();
            RT_Set_Grading_labels_and_radio_buttons();
        }


        public void Set_RT_Card_Navigation_Information()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                // Shows a one-based position: index 0 of 8 shows 1 and 8 joined by space_of_space.
                lblRTCardNumbers.Content = (Current_RT_Card + 1).ToString() + AlneVia.common_code.stringfiles.strings_ui.space_of_space + MainWindow.Number_Of_Cards.ToString();
            }
        }

        public void Set_RT_Navigation_Buttons()
        {
            // All four buttons are turned off first and then only the valid ones are turned on.
            // With 4 cards, index 0 enables only Next and Last, and index 3 enables only First and
            // Prev.
            Disable_RT_Navigation_Buttons();

            if (MainWindow.Number_Of_Cards > 0)
            {
                if (Current_RT_Card > 0)
                {
                    btnRTFirst.IsEnabled = true;
                    btnRTFirst.IsHitTestVisible = true;
                    btnRTPrev.IsEnabled = true;
                    btnRTPrev.IsHitTestVisible = true;
                }

                if (Current_RT_Card < MainWindow.MaxCardSub)
                {
                    btnRTNext.IsEnabled = true;
                    btnRTNext.IsHitTestVisible = true;
                    btnRTLast.IsEnabled = true;
                    btnRTLast.IsHitTestVisible = true;
                }
            }

        }

        public void RTMove_First()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                Set_Current_RT_Card(0);
                RTMove_Common_Mechanics();
            }
        }

        public void RTMove_Next()
        {
            // The upper bound keeps the index at or below MaxCardSub, so moving past the last card
            // does nothing.
            if (MainWindow.Number_Of_Cards > 0 && Current_RT_Card < MainWindow.MaxCardSub)
            {
                Set_Current_RT_Card(Current_RT_Card + 1);
                RTMove_Common_Mechanics();
            }
        }

        public void RTMove_Prev()
        {
            if (MainWindow.Number_Of_Cards > 0 && Current_RT_Card > 0)
            {
                Set_Current_RT_Card(Current_RT_Card - 1);
                RTMove_Common_Mechanics();
            }
        }

        public void RTMove_Last()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                Set_Current_RT_Card(MainWindow.MaxCardSub);
                RTMove_Common_Mechanics();
            }
        }

        private void Disable_RT_Navigation_Buttons()
        {
            btnRTFirst.IsEnabled = false;
            btnRTFirst.IsHitTestVisible = false;
            btnRTPrev.IsEnabled = false;
            btnRTPrev.IsHitTestVisible = false;
            btnRTNext.IsEnabled = false;
            btnRTNext.IsHitTestVisible = false;
            btnRTLast.IsEnabled = false;
            btnRTLast.IsHitTestVisible = false;
        }

        public void Set_RT_Display_On_Move()
        {
            Show_The_RT_Question();
            Hide_The_RT_Answer();
        }

        public void Show_The_RT_Question()
        {
            RTquestion.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Besides hiding the question, this also disables the grading group box.
        /// </summary>
        public void Hide_The_RT_Question()
        {
            RTquestion.Visibility = Visibility.Hidden;
            groupBoxGrading.IsEnabled = false;
        }

        /// <summary>
        /// Reveals the answer and opens grading. The carets swap, the grading group and radio
        /// buttons accept input, and false is passed to Util_Animation.Enable_Grid for the
        /// interaction grid until a grade is chosen.
        /// </summary>
        public void RT_Button_Show_Answer_Was_Clicked()
        {
            Util_SA_RT.Run_Caret_Animation("Hide", RT_Caret_1, 0.35d, RT_Caret_1);
            Util_SA_RT.Run_Caret_Animation("Show", RT_Caret_2, 0.35d, RT_Caret_2);

            groupBoxGrading.IsHitTestVisible = true;
            Enable_Grading_Radio_Buttons(true);
            Util_Animation.Enable_Grid(RT_interaction_grid, false);

            Show_The_RT_Answer();
        }

        /// <summary>
        /// Also disables btnRT_Show_Answer and _Answer, so the reveal cannot be clicked again while
        /// the answer is visible.
        /// </summary>
        public void Show_The_RT_Answer()
        {
            RTAInsideBorder.Background = Brushes.White;
            RTanswer.Visibility = Visibility.Visible;
            btnRT_Show_Answer.IsEnabled = false;
            _Answer.IsEnabled = false;
        }

        /// <summary>
        /// Covers the answer with MW_Const.CardCoverBrush and re-enables the reveal controls. It
        /// runs on every move before the grade state is applied.
        /// </summary>
        private void Hide_The_RT_Answer()
        {
            RTanswer.Visibility = Visibility.Hidden;
            RTAInsideBorder.Background = MW_Const.CardCoverBrush;
            btnRT_Show_Answer.IsEnabled = true;
            _Answer.IsEnabled = true;

            Util_Animation.Enable_Grid(RT_interaction_grid, false);
        }

        private void RT_Adjust_Grade_Numbers_Down()
        {
            if (_rtcards[Current_RT_Card].grade == "U")
            {
                RT_Number_Not_Graded = RT_Number_Not_Graded - 1;
                return;
            }

            if (_rtcards[Current_RT_Card].grade == "I")
            {
                RT_Number_Incorrect = RT_Number_Incorrect - 1;
                return;
            }

            if (_rtcards[Current_RT_Card].grade == "C")
            {
                RT_Number_Correct = RT_Number_Correct - 1;
                return;
            }
        }

        private void RT_Adjust_Grade_Numbers_Up()
        {
            if (_rtcards[Current_RT_Card].grade == "U")
            {
                RT_Number_Not_Graded = RT_Number_Not_Graded + 1;
                return;
            }

            if (_rtcards[Current_RT_Card].grade == "I")
            {
                RT_Number_Incorrect = RT_Number_Incorrect + 1;
                return;
            }

            if (_rtcards[Current_RT_Card].grade == "C")
            {
                RT_Number_Correct = RT_Number_Correct + 1;
                return;
            }
        }

        public void rb_RT_Correct_Was_Clicked()
        {
            if (_rtcards[Current_RT_Card].grade != "C")
            {
                RT_Adjust_Grade_Numbers_Down();
                _rtcards[Current_RT_Card].grade = "C";
                RT_Adjust_Grade_Numbers_Up();
                RT_Set_Graded_Flash_Cards_Counts(RT_Number_Correct, RT_Number_Incorrect, RT_Number_Not_Graded);
                RT_Set_Grading_labels_and_radio_buttons();
            }
        }

        public void rb_RT_Incorrect_Was_Clicked()
        {
            if (_rtcards[Current_RT_Card].grade != "I")
            {
                RT_Adjust_Grade_Numbers_Down();
                _rtcards[Current_RT_Card].grade = "I";
                RT_Adjust_Grade_Numbers_Up();
                RT_Set_Graded_Flash_Cards_Counts(RT_Number_Correct, RT_Number_Incorrect, RT_Number_Not_Graded);
                RT_Set_Grading_labels_and_radio_buttons();
            }
        }

        /// <summary>
        /// Takes the counts as parameters and only writes them to the labels. Callers pass the
        /// fields after each change.
        /// </summary>
        public void RT_Set_Graded_Flash_Cards_Counts(int param_Number_Correct, int param_Number_Incorrect, int param_Number_Not_Graded)
        {
            lbl_RT_Number_Correct.Content = param_Number_Correct.ToString();
            lbl_RT_Number_Incorrect.Content = param_Number_Incorrect.ToString();
            lbl_RT_Number_Not_Graded.Content = param_Number_Not_Graded.ToString();
        }

        /// <summary>
        /// Closes grading input again and passes true to Util_Animation.Enable_Grid for the
        /// interaction grid. An ungraded card gets the reveal caret back and cleared radios. A
        /// graded card keeps both carets hidden and shows its mark beside the matching radio
        /// button, using a top margin of 18 for correct and 42 for incorrect. It also shows the
        /// answer, which leaves the reveal controls disabled for that card.
        /// </summary>
        public void RT_Set_Grading_labels_and_radio_buttons()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                groupBoxGrading.IsHitTestVisible = false;
                Enable_Grading_Radio_Buttons(false);
                Util_Animation.Enable_Grid(RT_interaction_grid, true);

                if (_rtcards[Current_RT_Card].grade == "U")
                {
                    if (RT_Caret_1.Opacity == 0.0d)
                    {
                        Util_SA_RT.Run_Caret_Animation("Show", RT_Caret_1, 0.35d, RT_Caret_1);
                    }

                    if (RT_Caret_2.Opacity == 1.0d)
                    {
                        Util_SA_RT.Run_Caret_Animation("Hide", RT_Caret_2, 0.35d, RT_Caret_2);
                    }

                    RT_Result_Label.Content = string.Empty;
                    rb_RT_Correct.IsChecked = false;
                    rb_RT_Incorrect.IsChecked = false;
                }
                else if (_rtcards[Current_RT_Card].grade == "C")
                {
                    if (RT_Caret_1.Opacity == 1.0d)
                    {
                        Util_SA_RT.Run_Caret_Animation("Hide", RT_Caret_1, 0.35d, RT_Caret_1);
                    }

                    if (RT_Caret_2.Opacity == 1.0d)
                    {
                        Util_SA_RT.Run_Caret_Animation("Hide", RT_Caret_2, 0.35d, RT_Caret_2);
                    }

                    RT_Grade_Result_Grid.Margin = new Thickness(152.0d, 18.0d, 0.0d, 0.0d);
                    RT_Result_Label.Foreground = Brushes.Green;
                    RT_Result_Label.Content = icon_const.Icon_Constants.icon_thin_checkmark.ToString();
                    rb_RT_Correct.IsChecked = true;

                    Show_The_RT_Answer();
                }
                else
                {
                    if (RT_Caret_1.Opacity == 1.0d)
                    {
                        Util_SA_RT.Run_Caret_Animation("Hide", RT_Caret_1, 0.35d, RT_Caret_1);
                    }

                    if (RT_Caret_2.Opacity == 1.0d)
                    {
                        Util_SA_RT.Run_Caret_Animation("Hide", RT_Caret_2, 0.35d, RT_Caret_2);
                    }

                    RT_Grade_Result_Grid.Margin = new Thickness(152.0d, 42.0d, 0.0d, 0.0d);
                    RT_Result_Label.Foreground = Brushes.Red;
                    RT_Result_Label.Content = icon_const.Icon_Constants.icon_thin_x.ToString();
                    rb_RT_Incorrect.IsChecked = true;

                    Show_The_RT_Answer();
                }
            }

        }

        /// <summary>
        /// Computes two percentages. One is correct out of graded cards and the other is correct
        /// out of all test cards. Example: 10 cards with 6 correct, 2 incorrect and 2 not graded
        /// give 6/8 = 75.00 and 6/10 = 60.00.
        /// </summary>
        public void RT_Finished_Save_Results()
        {

            // The guard skips division by zero when nothing has been graded and records "0.00"
            // instead.
            if ((RT_Number_Correct + RT_Number_Incorrect) > 0)
            {
                // The count is placed in a Double before dividing, so the division is not integer
                // division, which would give 0 for 6/8.
                Double pcnt_answered = RT_Number_Correct;
                pcnt_answered = pcnt_answered / (RT_Number_Correct + RT_Number_Incorrect);
                pcnt_answered = pcnt_answered * 100.00d;
                RT_Pcnt_Correct_Answered = pcnt_answered.ToString("0.00");
                RT_Pcnt_Correct_Answered = RT_Pcnt_Correct_Answered + AlneVia.common_code.stringfiles.strings_ui.space_percent;
            }
            else
            {
                RT_Pcnt_Correct_Answered = "0.00" + AlneVia.common_code.stringfiles.strings_ui.space_percent;
            }

            if (MainWindow.Number_Of_Cards > 0)
            {
                Double pcnt_total = RT_Number_Correct;
                pcnt_total = pcnt_total / MainWindow.Number_Of_Cards;
                pcnt_total = pcnt_total * 100.00d;
                RT_Pcnt_Correct_Total = pcnt_total.ToString("0.00");
                RT_Pcnt_Correct_Total = RT_Pcnt_Correct_Total + AlneVia.common_code.stringfiles.strings_ui.space_percent;
            }
            else
            {
                RT_Pcnt_Correct_Total = "0.00" + AlneVia.common_code.stringfiles.strings_ui.space_percent;
            }

            // A new test number is taken from Set_Next_RandomTest_Number as part of each insert,
            // so every call saves a separate result row.
            DB_Util.Insert_New_RTest(DB_Util.Set_Next_RandomTest_Number(), MainWindow.deckid, MainWindow.Number_Of_Cards, RT_Number_Correct,
                    RT_Number_Incorrect, RT_Number_Not_Graded, RT_Pcnt_Correct_Answered, RT_Pcnt_Correct_Total);
        }


        /// <summary>
        /// Stores the current on-screen visibility of the card id under the "R" options. Setup
        /// reads this value back next time.
        /// </summary>
        public void RT_Update_card_id_setting()
        {
            if (rt_lbl_card_id.Visibility == Visibility.Visible)
            {
                DB_Util.Update_Cardlist_Show_Card_ID_Setting(MainWindow.deckid, AlneVia.common_code.stringfiles.strings_ui.letter_R, AlneVia.common_code.stringfiles.strings_other.value_true);
            }
            else
            {
                DB_Util.Update_Cardlist_Show_Card_ID_Setting(MainWindow.deckid, AlneVia.common_code.stringfiles.strings_ui.letter_R, AlneVia.common_code.stringfiles.strings_other.value_false);
            }

        }

        /// <summary>
        /// IsEnabled and IsHitTestVisible are set together, so the radios neither look active nor
        /// take mouse input while grading is closed.
        /// </summary>
        private void Enable_Grading_Radio_Buttons(Boolean EnabledSetting)
        {
            rb_RT_Correct.IsHitTestVisible = EnabledSetting;
            rb_RT_Correct.IsEnabled = EnabledSetting;
            rb_RT_Incorrect.IsHitTestVisible = EnabledSetting;
            rb_RT_Incorrect.IsEnabled = EnabledSetting;
        }


    }
}
