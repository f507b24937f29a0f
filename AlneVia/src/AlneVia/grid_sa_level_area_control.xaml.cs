/*
 * Lets the user choose which self-assessment categories of the current deck to study: certainty
 * "1" to "5" crossed with answer "C" or "I", plus unanswered. It also shows how many cards fall in
 * each category. Open_SAL_Control_Setup makes sure a mode "S" options record exists for
 * MainWindow.deckid, loads it into the checkboxes, then fills the thirteen count fields from the
 * database and renders them. The count fields are shared state read by both display methods and by
 * SA_Count_Selected_Categories, so SA_Get_Deck_Assessment_Counts must run before any of them.
 * SA_Filter_Question_List then copies matching cards into SACardsF, SA_Shuffle_the_cards moves
 * those into MainWindow._ocards in random order, and Save_Self_Assessment_Settings writes the
 * checkbox states back.
 */
using AlneVia.common_code.classes;
using AlneVia.common_code.stringfiles;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneVia {

    public partial class Grid_SA_Level_Area_Control : UserControl {
        public Grid_SA_Level_Area_Control() {
            this.InitializeComponent();
        }

        #region Methods

        /// <summary>
        /// The order of calls matters: the options record must exist before it is read, and the
        /// counts must be loaded before the count, percent and selection displays use them.
        /// </summary>
        public void Open_SAL_Control_Setup() {


            // Creates the mode "S" record when none exists, so the read on the next step finds
            // one.
            SA_Check_For_Study_Options_Record();

            StudyOptionClass SA_SOC = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "S");

            // Setting IsChecked in code does not raise the WPF Click event, so the click handlers
            // do not run here; that is why the selected count label is set explicitly at the end.
            SA_Set_Checkboxes(SA_SOC);

            SA_Get_Deck_Assessment_Counts();

            SA_Set_Deck_Assessment_Counts_Display();

            SA_Set_Deck_Assessment_Percents_Display();

            // Runs after the checkboxes are filled, so loaded values stay checked even when the
            // boxes end up disabled.
            SA_Set_Checkboxes_enabled_or_disabled();

            lbl_Cards_Selected_Count.Content = SA_Count_Selected_Categories();


        }
        /// <summary>
        /// Info_Message and GM_Text are one panel shared by both hover handlers, so each MouseEnter
        /// sets its own margin, size and two-line text before showing it.
        /// </summary>
        private void SA_Cert_Info_MouseEnter(object sender, MouseEventArgs e) {
            Info_Message.Margin = new Thickness(380, 25, 0, 0);
            Info_Message.Height = 48;
            Info_Message.Width = 255;
            GM_Text.Text = strings_sa.before_seeing_answer;
            GM_Text.Text += "\r\n";
            GM_Text.Text += strings_sa.how_certain_were_you;
            Info_Message.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the shared panel and empties its text so the next MouseEnter starts from a blank
        /// panel.
        /// </summary>
        private void SA_Cert_Info_MouseLeave(object sender, MouseEventArgs e) {
            Info_Message.Visibility = Visibility.Collapsed;
            GM_Text.Text = string.Empty;
        }

        /// <summary>
        /// Same panel as the certainty hint, placed further right and narrower, with the accuracy
        /// text.
        /// </summary>
        private void SA_Acc_Info_MouseEnter(object sender, MouseEventArgs e) {
            Info_Message.Margin = new Thickness(470, 25, 0, 0);
            Info_Message.Height = 48;
            Info_Message.Width = 220;
            GM_Text.Text = strings_sa.after_seeing_answer;
            GM_Text.Text += "\r\n";
            GM_Text.Text += strings_sa.was_your_answer_correct;
            Info_Message.Visibility = Visibility.Visible;
        }

        private void SA_Acc_Info_MouseLeave(object sender, MouseEventArgs e) {
            Info_Message.Visibility = Visibility.Collapsed;
            GM_Text.Text = string.Empty;
        }


        /// <summary>
        /// Static because it touches only the database, not any control of this instance.
        /// </summary>
        private static void SA_Check_For_Study_Options_Record() {
            if (!DB_Util.Do_Cardlist_Study_Options_Records_Exist(MainWindow.deckid, "S")) {
                Util_SM_Options.Add_Study_Mode_Options_Record(MainWindow.deckid, "S");
            }
        }
        /// <summary>
        /// Only the exact lowercase string "true" checks a box; "false", other casing, empty or
        /// null all uncheck it. These are the strings Save_Self_Assessment_Settings writes, field
        /// for field.
        /// </summary>
        private void SA_Set_Checkboxes(StudyOptionClass SA_SOC) {
            SA_cb_Select.IsChecked = SA_SOC.SA == "true" ? true : false;

            SA_cb_L5_C.IsChecked = SA_SOC.EC == "true" ? true : false;
            SA_cb_L4_C.IsChecked = SA_SOC.VC == "true" ? true : false;
            SA_cb_L3_C.IsChecked = SA_SOC.MC == "true" ? true : false;
            SA_cb_L2_C.IsChecked = SA_SOC.SC == "true" ? true : false;
            SA_cb_L1_C.IsChecked = SA_SOC.NC == "true" ? true : false;
            SA_cb_L1_I.IsChecked = SA_SOC.NI == "true" ? true : false;
            SA_cb_L2_I.IsChecked = SA_SOC.SI == "true" ? true : false;
            SA_cb_L3_I.IsChecked = SA_SOC.MI == "true" ? true : false;
            SA_cb_L4_I.IsChecked = SA_SOC.VI == "true" ? true : false;
            SA_cb_L5_I.IsChecked = SA_SOC.EI == "true" ? true : false;
            SA_cb_U.IsChecked = SA_SOC.NA == "true" ? true : false;
        }

        /// <summary>
        /// A deck with zero cards (or a negative result) disables every checkbox, the master one
        /// included; any positive count enables them all.
        /// </summary>
        private void SA_Set_Checkboxes_enabled_or_disabled() {
            bool enabled = DB_Util.Get_Number_Of_Cards_In_This_Deck(MainWindow.deckid) <= 0 ? false : true;

            SA_cb_Select.IsEnabled = enabled;
            SA_cb_L5_C.IsEnabled = enabled;
            SA_cb_L4_C.IsEnabled = enabled;
            SA_cb_L3_C.IsEnabled = enabled;
            SA_cb_L2_C.IsEnabled = enabled;
            SA_cb_L1_C.IsEnabled = enabled;
            SA_cb_L1_I.IsEnabled = enabled;
            SA_cb_L2_I.IsEnabled = enabled;
            SA_cb_L3_I.IsEnabled = enabled;
            SA_cb_L4_I.IsEnabled = enabled;
            SA_cb_L5_I.IsEnabled = enabled;
            SA_cb_U.IsEnabled = enabled;
        }

        /// <summary>
        /// Refreshes counts, labels and the selection summary without re-reading the saved options
        /// or changing which checkboxes are enabled.
        /// </summary>
        public void Reset_Counts_Percents_etc() {
            SA_Get_Deck_Assessment_Counts();

            SA_Set_Deck_Assessment_Counts_Display();

            SA_Set_Deck_Assessment_Percents_Display();

            lbl_Cards_Selected_Count.Content = SA_Count_Selected_Categories();
        }

        /// <summary>
        /// Total is the sum of correct, incorrect and unanswered. Each summary row uses "Card" only
        /// when its count is exactly 1, so 0 gives "0 Cards". Percentages use the "0.00" format, so
        /// two decimals always appear, for example 1 of 3 shows as 33.33.
        /// </summary>
        public void SA_Set_Deck_Assessment_Counts_Display() {

            int Total = this.SA_Correct+ this.SA_Incorrect+ this.SA_Unanswered;

            double Correct_Percentage = Util.Calculate_Percentage(this.SA_Correct, Total);
            double Incorrect_Percentage = Util.Calculate_Percentage(this.SA_Incorrect, Total);
            double Unanswered_Percentage = Util.Calculate_Percentage(this.SA_Unanswered, Total);

            if (this.SA_Correct == 1) {
                SA_Num_Correct.Content = this.SA_Correct.ToString() + " Card      " + Correct_Percentage.ToString("0.00") + strings_ui.space_percent;
            }
            else {
                SA_Num_Correct.Content = this.SA_Correct.ToString() + " Cards      " + Correct_Percentage.ToString("0.00") + strings_ui.space_percent;
            }
            if (this.SA_Incorrect == 1) {
                SA_Num_Incorrect.Content = this.SA_Incorrect.ToString() + " Card      " + Incorrect_Percentage.ToString("0.00") + strings_ui.space_percent;
            }
            else {
                SA_Num_Incorrect.Content = this.SA_Incorrect.ToString() + " Cards      " + Incorrect_Percentage.ToString("0.00") + strings_ui.space_percent;
            }
            if (this.SA_Unanswered == 1) {
                SA_Num_NoAnswer.Content = this.SA_Unanswered.ToString() + " Card      " + Unanswered_Percentage.ToString("0.00") + strings_ui.space_percent;
            }
            else {
                SA_Num_NoAnswer.Content = this.SA_Unanswered.ToString() + " Cards      " + Unanswered_Percentage.ToString("0.00") + strings_ui.space_percent;
            }

            // The total row shows only the number, with no percentage.
            SA_Num_Total.Content = Total.ToString();



            // The per-level count labels show the raw field values. The unanswered row reuses
            // SA_Unanswered, so it always equals the unanswered figure in the summary.
            SA_L5C_Count.Content = this.SA_5C.ToString();
            SA_L4C_Count.Content = this.SA_4C.ToString();
            SA_L3C_Count.Content = this.SA_3C.ToString();
            SA_L2C_Count.Content = this.SA_2C.ToString();
            SA_L1C_Count.Content = this.SA_1C.ToString();

            SA_L5I_Count.Content = this.SA_5I.ToString();
            SA_L4I_Count.Content = this.SA_4I.ToString();
            SA_L3I_Count.Content = this.SA_3I.ToString();
            SA_L2I_Count.Content = this.SA_2I.ToString();
            SA_L1I_Count.Content = this.SA_1I.ToString();

            SA_LU_Count.Content = this.SA_Unanswered.ToString();
        }

        /// <summary>
        /// Every level's percentage is taken against the whole deck Total, not against its correct
        /// or incorrect subtotal. With Total 8 and SA_5C of 2, the L5C label shows
        /// Calculate_Percentage(2, 8).
        /// </summary>
        public void SA_Set_Deck_Assessment_Percents_Display() {

            int Total = this.SA_Correct+ this.SA_Incorrect+ this.SA_Unanswered;

            SA_L5C_Percent.Content = Util.Calculate_Percentage(this.SA_5C, Total).ToString("0.00") + strings_ui.space_percent;
            SA_L4C_Percent.Content = Util.Calculate_Percentage(this.SA_4C, Total).ToString("0.00") + strings_ui.space_percent;
            SA_L3C_Percent.Content = Util.Calculate_Percentage(this.SA_3C, Total).ToString("0.00") + strings_ui.space_percent;
            SA_L2C_Percent.Content = Util.Calculate_Percentage(this.SA_2C, Total).ToString("0.00") + strings_ui.space_percent;
            SA_L1C_Percent.Content = Util.Calculate_Percentage(this.SA_1C, Total).ToString("0.00") + strings_ui.space_percent;

            SA_L1I_Percent.Content = Util.Calculate_Percentage(this.SA_1I, Total).ToString("0.00") + strings_ui.space_percent;
            SA_L2I_Percent.Content = Util.Calculate_Percentage(this.SA_2I, Total).ToString("0.00") + strings_ui.space_percent;
            SA_L3I_Percent.Content = Util.Calculate_Percentage(this.SA_3I, Total).ToString("0.00") + strings_ui.space_percent;
            SA_L4I_Percent.Content = Util.Calculate_Percentage(this.SA_4I, Total).ToString("0.00") + strings_ui.space_percent;
            SA_L5I_Percent.Content = Util.Calculate_Percentage(this.SA_5I, Total).ToString("0.00") + strings_ui.space_percent;

            SA_LU_Percent.Content = Util.Calculate_Percentage(this.SA_Unanswered, Total).ToString("0.00") + strings_ui.space_percent;
        }

        /// <summary>
        /// All thirteen fields are zeroed first and then passed by ref, so DB_Util writes the
        /// counts straight into them. The ref arguments must stay in the same order as that
        /// method's parameters.
        /// </summary>
        public void SA_Get_Deck_Assessment_Counts() {
            this.SA_Correct = 0;
            this.SA_Incorrect = 0;
            this.SA_Unanswered = 0;
            this.SA_5C = 0;
            this.SA_4C = 0;
            this.SA_3C = 0;
            this.SA_2C = 0;
            this.SA_1C = 0;
            this.SA_5I = 0;
            this.SA_4I = 0;
            this.SA_3I = 0;
            this.SA_2I = 0;
            this.SA_1I = 0;

            DB_Util.Get_SA_Assessment_Counts_For_This_Deck(MainWindow.deckid,
                ref this.SA_Correct, ref this.SA_Incorrect, ref this.SA_Unanswered,
                ref this.SA_5C, ref this.SA_4C, ref this.SA_3C, ref this.SA_2C, ref this.SA_1C, ref this.SA_5I, ref this.SA_4I, ref this.SA_3I, ref this.SA_2I, ref this.SA_1I);
        }

        /// <summary>
        /// Reads the live checkbox states, so the checkboxes must already show the wanted
        /// selection. When MainWindow.cards is empty the method returns without clearing SACardsF,
        /// so that list keeps whatever it held before.
        /// </summary>
        public void SA_Filter_Question_List() {

            if (MainWindow.cards.Count > 0) {
                SACardsF.Clear();
                for (int sub = 0; sub <= MainWindow.cards.Count - 1; sub++) {

                    // Each card matches at most one certainty/answer pair. After an add, continue
                    // skips the remaining tests. When the box is unchecked, the later tests cannot
                    // match the same card, so it is simply not added.
                    if (MainWindow.cards[sub].sacertain == "5" && MainWindow.cards[sub].saanswer == "C") {
                        if (SA_cb_L5_C.IsChecked == true) {
                            SACardsF.Add(MainWindow.cards[sub]);
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "4" && MainWindow.cards[sub].saanswer == "C") {
                        if (SA_cb_L4_C.IsChecked == true) {
                            SACardsF.Add(MainWindow.cards[sub]);
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "3" && MainWindow.cards[sub].saanswer == "C") {
                        if (SA_cb_L3_C.IsChecked == true) {
                            SACardsF.Add(MainWindow.cards[sub]);
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "2" && MainWindow.cards[sub].saanswer == "C") {
                        if (SA_cb_L2_C.IsChecked == true) {
                            SACardsF.Add(MainWindow.cards[sub]);
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "1" && MainWindow.cards[sub].saanswer == "C") {
                        if (SA_cb_L1_C.IsChecked == true) {
                            SACardsF.Add(MainWindow.cards[sub]);
                            continue;
                        }
                    }

                    if (MainWindow.cards[sub].sacertain == "1" && MainWindow.cards[sub].saanswer == "I") {
                        if (SA_cb_L1_I.IsChecked == true) {
                            SACardsF.Add(MainWindow.cards[sub]);
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "2" && MainWindow.cards[sub].saanswer == "I") {
                        if (SA_cb_L2_I.IsChecked == true) {
                            SACardsF.Add(MainWindow.cards[sub]);
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "3" && MainWindow.cards[sub].saanswer == "I") {
                        if (SA_cb_L3_I.IsChecked == true) {
                            SACardsF.Add(MainWindow.cards[sub]);
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "4" && MainWindow.cards[sub].saanswer == "I") {
                        if (SA_cb_L4_I.IsChecked == true) {
                            SACardsF.Add(MainWindow.cards[sub]);
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "5" && MainWindow.cards[sub].saanswer == "I") {
                        if (SA_cb_L5_I.IsChecked == true) {
                            SACardsF.Add(MainWindow.cards[sub]);
                            continue;
                        }
                    }
                    // Unanswered cards must hold both "0" and "U". Other pairings, such as "0"
                    // with "C", match no test and are never added.
                    if (MainWindow.cards[sub].sacertain == "0" && MainWindow.cards[sub].saanswer == "U") {
                        if (SA_cb_U.IsChecked == true) {
                            SACardsF.Add(MainWindow.cards[sub]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces MainWindow.cards with the filtered cards, then drains it at random into
        /// MainWindow._ocards. When it returns, MainWindow.cards is empty, while Number_Of_Cards
        /// and MaxCardSub still hold the filtered count.
        /// </summary>
        public void SA_Shuffle_the_cards() {
            // With an empty SACardsF the method stops after this block, leaving Number_Of_Cards at
            // 0, MaxCardSub at -1 and both lists empty.
            MainWindow.cards.Clear();
            MainWindow.Number_Of_Cards = MainWindow.cards.Count;
            MainWindow.MaxCardSub = MainWindow.Number_Of_Cards - 1;
            MainWindow._ocards.Clear();

            if (SACardsF.Count > 0) {
                for (int sub = 0; sub <= SACardsF.Count - 1; sub++) {
                    // The assignment goes through the list indexer, so the Card objects shared
                    // with SACardsF are changed in place.
                    SACardsF[sub].orderedpos = 99;
                    MainWindow.cards.Add(SACardsF[sub]);
                }

                MainWindow.Number_Of_Cards = MainWindow.cards.Count;
                MainWindow.MaxCardSub = MainWindow.Number_Of_Cards - 1;

                Random RandClass = new Random();

                int k;
                int i;
                int last = MainWindow.cards.Count - 1;
                int qty = MainWindow.cards.Count;
                // Draws without replacement. Each pass picks k in [0, qty), copies that card into
                // a new Ocard and removes it, so qty shrinks by one. With 3 cards the calls are
                // Next(0,3), Next(0,2) and Next(0,1), the last always 0, which gives one of the 3!
                // orderings.
                for (i = 0; i <= last; i++) {
                    k = RandClass.Next(0, qty);
                    // Ocard stores the question and answer as qfragment and afragment, saanswer as
                    // grade and sacertain as certainty. The other fields are copied under the same
                    // names.
                    Ocard tempOcard = new Ocard();
                    tempOcard.id = MainWindow.cards[k].id;
                    tempOcard.qfragment = MainWindow.cards[k].question;
                    tempOcard.afragment = MainWindow.cards[k].answer;
                    tempOcard.pos = MainWindow.cards[k].pos;
                    tempOcard.manualshuffledpos = MainWindow.cards[k].manualshuffledpos;
                    tempOcard.autoshuffledpos = MainWindow.cards[k].autoshuffledpos;
                    tempOcard.grade = MainWindow.cards[k].saanswer;
                    tempOcard.certainty = MainWindow.cards[k].sacertain;
                    tempOcard.codealpha = MainWindow.cards[k].codealpha;
                    tempOcard.codenum = MainWindow.cards[k].codenum;
                    tempOcard.deckcode = MainWindow.cards[k].deckcode;
                    MainWindow._ocards.Add(tempOcard);
                    // Removing the chosen card keeps the next k within the shrunken list and stops
                    // it from being drawn twice.
                    MainWindow.cards.RemoveAt(k);
                    qty = qty - 1;
                }
            }
        }

        /// <summary>
        /// Reloads the card list first and uses MaxCardSub as the last index. Each card in a
        /// checked category gets certainty "0" and answer "U" written to the database, the same
        /// pair the filter treats as unanswered. The unanswered checkbox is not tested, because
        /// those cards already hold that pair.
        /// </summary>
        private void btn_SA_Reset_History_Click(object sender, RoutedEventArgs e) {
            Util_Load_Cards.Load_Card_Content_To_List();
            if (MainWindow.MaxCardSub > -1) {
                for (int sub = 0; sub <= MainWindow.MaxCardSub; sub++) {

                    if (MainWindow.cards[sub].sacertain == "5" && MainWindow.cards[sub].saanswer == "C") {
                        if (SA_cb_L5_C.IsChecked == true) {
                            DB_Util.Update_SA_Values_For_Card(MainWindow.cards[sub].id, "0","U");
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "4" && MainWindow.cards[sub].saanswer == "C") {
                        if (SA_cb_L4_C.IsChecked == true) {
                            DB_Util.Update_SA_Values_For_Card(MainWindow.cards[sub].id, "0","U");
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "3" && MainWindow.cards[sub].saanswer == "C") {
                        if (SA_cb_L3_C.IsChecked == true) {
                            DB_Util.Update_SA_Values_For_Card(MainWindow.cards[sub].id, "0","U");
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "2" && MainWindow.cards[sub].saanswer == "C") {
                        if (SA_cb_L2_C.IsChecked == true) {
                            DB_Util.Update_SA_Values_For_Card(MainWindow.cards[sub].id, "0","U");
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "1" && MainWindow.cards[sub].saanswer == "C") {
                        if (SA_cb_L1_C.IsChecked == true) {
                            DB_Util.Update_SA_Values_For_Card(MainWindow.cards[sub].id, "0","U");
                            continue;
                        }
                    }

                    if (MainWindow.cards[sub].sacertain == "1" && MainWindow.cards[sub].saanswer == "I") {
                        if (SA_cb_L1_I.IsChecked == true) {
                            DB_Util.Update_SA_Values_For_Card(MainWindow.cards[sub].id, "0","U");
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "2" && MainWindow.cards[sub].saanswer == "I") {
                        if (SA_cb_L2_I.IsChecked == true) {
                            DB_Util.Update_SA_Values_For_Card(MainWindow.cards[sub].id, "0","U");
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "3" && MainWindow.cards[sub].saanswer == "I") {
                        if (SA_cb_L3_I.IsChecked == true) {
                            DB_Util.Update_SA_Values_For_Card(MainWindow.cards[sub].id, "0","U");
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "4" && MainWindow.cards[sub].saanswer == "I") {
                        if (SA_cb_L4_I.IsChecked == true) {
                            DB_Util.Update_SA_Values_For_Card(MainWindow.cards[sub].id, "0","U");
                            continue;
                        }
                    }
                    if (MainWindow.cards[sub].sacertain == "5" && MainWindow.cards[sub].saanswer == "I") {
                        if (SA_cb_L5_I.IsChecked == true) {
                            DB_Util.Update_SA_Values_For_Card(MainWindow.cards[sub].id, "0","U");
                        }
                    }
                }
            }
            // Only the database is updated above, so the counts are re-read and every label
            // redrawn to show the reset.
            SA_Get_Deck_Assessment_Counts();

            SA_Set_Deck_Assessment_Counts_Display();

            SA_Set_Deck_Assessment_Percents_Display();

            lbl_Cards_Selected_Count.Content = SA_Count_Selected_Categories();
        }

        /// <summary>
        /// Leaves SA_cb_Select alone. Because setting IsChecked raises no Click, SA_cb_Click does
        /// not run for these changes.
        /// </summary>
        private void SA_Set_All_Checkboxes(bool check_true_or_false) {
            SA_cb_L5_C.IsChecked = check_true_or_false;
            SA_cb_L4_C.IsChecked = check_true_or_false;
            SA_cb_L3_C.IsChecked = check_true_or_false;
            SA_cb_L2_C.IsChecked = check_true_or_false;
            SA_cb_L1_C.IsChecked = check_true_or_false;

            SA_cb_L1_I.IsChecked = check_true_or_false;
            SA_cb_L2_I.IsChecked = check_true_or_false;
            SA_cb_L3_I.IsChecked = check_true_or_false;
            SA_cb_L4_I.IsChecked = check_true_or_false;
            SA_cb_L5_I.IsChecked = check_true_or_false;

            SA_cb_U.IsChecked = check_true_or_false;
        }

        /// <summary>
        /// A null IsChecked (indeterminate) counts as not checked and unchecks every category.
        /// </summary>
        private void SA_cb_Select_Click(object sender, RoutedEventArgs e) {
            if (SA_cb_Select.IsChecked == true) {
                SA_Set_All_Checkboxes(true);
            }
            else {
                SA_Set_All_Checkboxes(false);
            }

            lbl_Cards_Selected_Count.Content = SA_Count_Selected_Categories();
        }

        /// <summary>
        /// The nested tests amount to requiring all eleven category boxes to be true; any false or
        /// null box returns false.
        /// </summary>
        private bool SA_All_Checkboxes_Are_Checked() {
            // ignore the master select checkbox, and see if the rest are checked.
            if (SA_cb_L5_C.IsChecked == true) {
                if (SA_cb_L4_C.IsChecked == true) {
                    if (SA_cb_L3_C.IsChecked == true) {
                        if (SA_cb_L2_C.IsChecked == true) {
                            if (SA_cb_L1_C.IsChecked == true) {

                                if (SA_cb_L1_I.IsChecked == true) {
                                    if (SA_cb_L2_I.IsChecked == true) {
                                        if (SA_cb_L3_I.IsChecked == true) {
                                            if (SA_cb_L4_I.IsChecked == true) {
                                                if (SA_cb_L5_I.IsChecked == true) {
                                                    if (SA_cb_U.IsChecked == true) {
                                                        return true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the master box in step with the categories: checked only while all eleven are
        /// checked, unchecked as soon as any is cleared.
        /// </summary>
        private void SA_cb_Click(object sender, RoutedEventArgs e) {
            if (SA_All_Checkboxes_Are_Checked()) {
                SA_cb_Select.IsChecked = true;
            }
            else {
                SA_cb_Select.IsChecked = false;
            }

            lbl_Cards_Selected_Count.Content = SA_Count_Selected_Categories();
        }

        /// <summary>
        /// Adds up the counts of the checked categories and returns a summary such as "5 of 12
        /// cards selected". As a side effect it sets whether the start and reset buttons are
        /// enabled, so it must run after the counts are loaded.
        /// </summary>
        public string SA_Count_Selected_Categories() {
            int SelectedCards = 0;
            int Total = 0;

            if (SA_cb_L5_C.IsChecked == true) {
                SelectedCards = SelectedCards + this.SA_5C;
            }
            if (SA_cb_L4_C.IsChecked == true) {
                SelectedCards = SelectedCards + this.SA_4C;
            }
            if (SA_cb_L3_C.IsChecked == true) {
                SelectedCards = SelectedCards + this.SA_3C;
            }
            if (SA_cb_L2_C.IsChecked == true) {
                SelectedCards = SelectedCards + this.SA_2C;
            }
            if (SA_cb_L1_C.IsChecked == true) {
                SelectedCards = SelectedCards + this.SA_1C;
            }

            if (SA_cb_L1_I.IsChecked == true) {
                SelectedCards = SelectedCards + this.SA_1I;
            }
            if (SA_cb_L2_I.IsChecked == true) {
                SelectedCards = SelectedCards + this.SA_2I;
            }
            if (SA_cb_L3_I.IsChecked == true) {
                SelectedCards = SelectedCards + this.SA_3I;
            }
            if (SA_cb_L4_I.IsChecked == true) {
                SelectedCards = SelectedCards + this.SA_4I;
            }
            if (SA_cb_L5_I.IsChecked == true) {
                SelectedCards = SelectedCards + this.SA_5I;
            }

            if (SA_cb_U.IsChecked == true) {
                SelectedCards = SelectedCards + this.SA_Unanswered;
            }

            Total = this.SA_Correct+ this.SA_Incorrect+ this.SA_Unanswered;

            // Studying needs at least one selected card.
            if (SelectedCards > 0) {
                btn_Start_SA.IsEnabled = true;
            }
            else {
                btn_Start_SA.IsEnabled = false;
            }

            // Reset is enabled only when the selection holds a card outside the unanswered group.
            // With U checked, 4 unanswered and no other checked cards, 4 - 4 = 0, so reset is
            // disabled while start stays enabled.
            if (SA_cb_U.IsChecked == true) {
                if ((SelectedCards - this.SA_Unanswered) > 0) {
                    btn_SA_Reset_History.IsEnabled = true;
                }
                else {
                    btn_SA_Reset_History.IsEnabled = false;
                }
            }
            else if (SelectedCards > 0) {
                btn_SA_Reset_History.IsEnabled = true;
            }
            else {
                btn_SA_Reset_History.IsEnabled = false;
            }

            return (SelectedCards.ToString() + " of " + Total.ToString() + " cards selected");
        }

        /// <summary>
        /// Re-reads the stored record, overwrites only the twelve checkbox fields with lowercase
        /// "true" or "false", and writes it back, so any other fields keep their stored values.
        /// </summary>
        public void Save_Self_Assessment_Settings() {
            StudyOptionClass SA_SOC = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "S");

            if (SA_cb_Select.IsChecked == true) {
                SA_SOC.SA = "true";
            }
            else {
                SA_SOC.SA = "false";
            }

            if (SA_cb_L5_C.IsChecked == true) {
                SA_SOC.EC = "true";
            }
            else {
                SA_SOC.EC = "false";
            }

            if (SA_cb_L4_C.IsChecked == true) {
                SA_SOC.VC = "true";
            }
            else {
                SA_SOC.VC = "false";
            }

            if (SA_cb_L3_C.IsChecked == true) {
                SA_SOC.MC = "true";
            }
            else {
                SA_SOC.MC = "false";
            }

            if (SA_cb_L2_C.IsChecked == true) {
                SA_SOC.SC = "true";
            }
            else {
                SA_SOC.SC = "false";
            }

            if (SA_cb_L1_C.IsChecked == true) {
                SA_SOC.NC = "true";
            }
            else {
                SA_SOC.NC = "false";
            }

            if (SA_cb_L1_I.IsChecked == true) {
                SA_SOC.NI = "true";
            }
            else {
                SA_SOC.NI = "false";
            }

            if (SA_cb_L2_I.IsChecked == true) {
                SA_SOC.SI = "true";
            }
            else {
                SA_SOC.SI = "false";
            }

            if (SA_cb_L3_I.IsChecked == true) {
                SA_SOC.MI = "true";
            }
            else {
                SA_SOC.MI = "false";
            }

            if (SA_cb_L4_I.IsChecked == true) {
                SA_SOC.VI = "true";
            }
            else {
                SA_SOC.VI = "false";
            }

            if (SA_cb_L5_I.IsChecked == true) {
                SA_SOC.EI = "true";
            }
            else {
                SA_SOC.EI = "false";
            }

            if (SA_cb_U.IsChecked == true) {
                SA_SOC.NA = "true";
            }
            else {
                SA_SOC.NA = "false";
            }

            // Uses the same deck id and mode "S" key as the read, so the record loaded at setup is
            // the one updated.
            DB_Util.Update_Cardlist_Study_Options(MainWindow.deckid, "S", SA_SOC);
        }
        #endregion Methods

        #region Data
        /// <summary>
        /// Whole-deck totals by answer, filled only by SA_Get_Deck_Assessment_Counts. Their sum is
        /// the Total used by every percentage.
        /// </summary>
        private int SA_Correct;
        private int SA_Incorrect;
        private int SA_Unanswered;
        /// <summary>
        /// Per-level counts for correct and incorrect answers, shown in the level labels and summed
        /// by SA_Count_Selected_Categories for each checked box.
        /// </summary>
        private int SA_5C;
        private int SA_4C;
        private int SA_3C;
        private int SA_2C;
        private int SA_1C;
        private int SA_5I;
        private int SA_4I;
        private int SA_3I;
        private int SA_2I;
        private int SA_1I;

        /// <summary>
        /// Filled by SA_Filter_Question_List and read by SA_Shuffle_the_cards. It holds the same
        /// Card objects that were in MainWindow.cards when it was filtered.
        /// </summary>
        internal List<Card> SACardsF = new List<Card>();

        #endregion Data

    }
}
