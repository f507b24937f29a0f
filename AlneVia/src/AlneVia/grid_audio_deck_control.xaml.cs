/*
 * Lets the user configure a spoken study audio file for the current deck and then builds it.
 * Settings panels read and write the stored study options for mode "I", and feedback labels
 * summarise those options. The create button ends up enabled only when the card, voice and iTunes
 * checks all pass. Create_Audio_File narrows the deck into the static ad_cards list, copies the
 * choices into a Sound_File_Args and wires a BackgroundWorker. That worker orders the cards into
 * ad_ocards, speaks an intro and every card into a memory stream, encodes the audio to MP3 through
 * Media Foundation, writes ID3 tags and can add the file to an iTunes playlist. Progress reports
 * drive the step display on the UI thread, and Current_Step records how far the worker got so the
 * completion handler can choose the outcome message, delete partial files or show the error panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Speech.Synthesis;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using iTunesLib;
using ID3;
using ID3.ID3v2_3Frames.BFrames;

using Microsoft.Win32;

using NAudio;
using NAudio.Wave;
using NAudio.MediaFoundation;

using AlneVia.common_code;
using AlneVia.common_code.classes;
using AlneVia.common_code.constants;
using AlneVia.common_code.stringfiles;
using icon_const;

namespace AlneVia
{
    public partial class Grid_Audio_Deck_Control : UserControl, IDisposable
    {
        /// <summary>
        /// Cards of the current deck, loaded by Load_Audio_Card_Content_To_List and then trimmed to
        /// the user's selection. The list is static, so every instance of this control shares it.
        /// Sort_Random removes each card it picks, so after a random ordering this list is empty;
        /// later steps therefore count with ad_number_of_cards rather than ad_cards.Count.
        /// </summary>
        internal static List<AlneVia.common_code.classes.Card> ad_cards = new List<AlneVia.common_code.classes.Card> { };
        /// <summary>
        /// Selected cards in the order they will be spoken, filled by one of the three Sort
        /// methods. The speaking loop in DoWork reads it by index from 0 through ad_maxcardsub.
        /// </summary>
        internal static List<Ocard> ad_ocards = new List<Ocard> { };
        /// <summary>
        /// Installed voices, in the same order as the items added to cb_AD_Voice, so a combobox
        /// index maps straight to an entry here. Save_Audio_Settings relies on that to read the
        /// voice Id.
        /// </summary>
        private List<VoiceInfo> AD_listOfVoices = new List<VoiceInfo> { };

        /// <summary>
        /// Runs the MP3 build off the UI thread. Set_up_mp3_bgWorker attaches its handlers, and
        /// Dispose disposes it and sets the field to null.
        /// </summary>
        internal BackgroundWorker mp3_bgWorker = new BackgroundWorker();
        /// <summary>
        /// Number of cards left after selection filtering. The spoken intro, the "of #" phrases and
        /// the progress denominator all use it.
        /// </summary>
        private int ad_number_of_cards;
        /// <summary>
        /// Highest valid index of the filtered card list, kept equal to ad_number_of_cards minus
        /// one. It is -1 when no cards are selected, which stops the speaking loop before its first
        /// pass.
        /// </summary>
        private int ad_maxcardsub;
        /// <summary>
        /// COM handle to iTunes. It is created only in the AD6 step of DoWork and released in that
        /// step's finally block.
        /// </summary>
        internal iTunesLib.iTunesApp mp3_iTunes;
        /// <summary>
        /// Guards Set_up_mp3_bgWorker so the three worker handlers are attached once, however many
        /// files are created in this control's lifetime.
        /// </summary>
        private bool MP3_Background_Worker_Has_Been_Set_Up;
        /// <summary>
        /// Seconds value read from cb_AD_QTime_First when its list is first built; current_AD_atime
        /// is the matching value read from cb_AD_ATime_Second.
        /// </summary>
        internal int current_AD_qtime = 1;
        internal int current_AD_atime = 1;
        /// <summary>
        /// Set once the question-time or answer-time comboboxes have their seconds lists. Later
        /// opens then only reselect the stored index instead of rebuilding the lists.
        /// </summary>
        internal bool AD_QTime_ComboBox_Loaded;
        internal bool AD_ATime_ComboBox_Loaded;
        /// <summary>
        /// Result of the voice check made in Open_GAD_Control_Setup. The other voice checks in this
        /// class ask Util_Voices again rather than read this field.
        /// </summary>
        internal bool are_voices_available;
        /// <summary>
        /// True while the current card selection yields no cards. Set_Card_Feedback_Message sets
        /// it, and cards_open reads it to decide whether to show a warning and leave the cards
        /// panel disabled.
        /// </summary>
        private bool ad_no_cards_selected = true;
        /// <summary>
        /// Set by the progress handler once the bar has passed 1 percent. The next report of 0 is
        /// then taken as the start of a new step and advances mp3phase.
        /// </summary>
        internal bool Allow_mp3_phase_change;
        /// <summary>
        /// Total number of steps named in the status line: 2 for preparing and creating, or 3 when
        /// the file is also added to iTunes. Set_Sound_File_Args resets it to 2 and adds one for
        /// iTunes. The field is static.
        /// </summary>
        internal static int Number_of_mp3_phases = 2;
        /// <summary>
        /// Current 1-based step shown in the status line. Create_Audio_File resets it to 1, and the
        /// progress handler advances it.
        /// </summary>
        internal int mp3phase = 1;
        /// <summary>
        /// Audio log record id copied from the Sound_File_Args. It keys the detail records, the
        /// elapsed-time update and the error log lines.
        /// </summary>
        private int ID;
        /// <summary>
        /// Count of logging detail records written for the current file. Create_Audio_File resets
        /// it to 0 with the text "Initialization", and the error panel shows it together with the
        /// last description stored in logging_detail_current_step_text.
        /// </summary>
        private int logging_detail_current_step;
        /// <summary>
        /// Set in DoWork when the arguments ask for iTunes. The completion handler uses it to word
        /// the cancel, error and success messages.
        /// </summary>
        private bool Wanted_To_Add_To_iTunes;
        /// <summary>
        /// Set when the iTunes step found iTunes unavailable or threw. The file is then reported as
        /// created, with a note that it was not added.
        /// </summary>
        private bool Failed_Add_To_iTunes;
        /// <summary>
        /// Full path of the final audio file. The ID3 tag is read from it, Open File Explorer
        /// selects it, and a cancelled build deletes it.
        /// </summary>
        internal string audiopathandfilename = String.Empty;
        /// <summary>
        /// Path of the temporary audio file taken from the arguments. A cancelled build deletes
        /// this path too.
        /// </summary>
        internal string temppathandfilename = String.Empty;
        /// <summary>
        /// File name without directory. It starts as the deck name given to Open_GAD_Control_Setup,
        /// can be replaced in the save dialog, is stored as AudioFile, and becomes the track name
        /// after trimming.
        /// </summary>
        internal string mp3_filename = String.Empty;
        /// <summary>
        /// Directory chosen in the save dialog. It is restored from the stored AudioDir and saved
        /// back by Save_Audio_Settings.
        /// </summary>
        internal string mp3_directory = String.Empty;
        /// <summary>
        /// Last step marker the worker reached, from "AD0" before any work up to "AD6" for the
        /// iTunes step. It is written on the worker thread and read on the UI thread after
        /// completion to label the error.
        /// </summary>
        internal string Current_Step = "AD0";
        private string logging_detail_current_step_text = String.Empty;

        private int AD_5C;
        private int AD_4C;
        private int AD_3C;
        private int AD_2C;
        private int AD_1C;
        private int AD_5I;
        private int AD_4I;
        private int AD_3I;
        private int AD_2I;
        private int AD_1I;
        /// <summary>
        /// Totals of correct, incorrect and unanswered cards. Their sum is the base for every
        /// percentage label and the "of N" count in the self-assessment summary.
        /// </summary>
        private int AD_Correct;
        private int AD_Incorrect;
        private int AD_Unanswered;

        /// <summary>
        /// Test switches passed to the voice and iTunes checks; when set, those checks receive the
        /// flag as their argument.
        /// </summary>
        internal static bool TEST_FOR_NO_VOICES_INSTALLED = false;
        internal static bool TEST_FOR_NO_ITUNES_INSTALLED = false;

        /// <summary>
        /// When set, test_show_elapsed_time shows the begin time, end time and total seconds in a
        /// message box.
        /// </summary>
        internal static bool SHOW_BEGIN_TO_END_TIME_MP3_CREATE = false;

        /// <summary>
        /// Each switch makes test_dowork_error throw when it is given the matching step name.
        /// </summary>
        internal static bool TEST_FOR_AD1 = false;
        internal static bool TEST_FOR_AD2 = false;
        internal static bool TEST_FOR_AD3 = false;
        internal static bool TEST_FOR_AD4 = false;
        internal static bool TEST_FOR_AD5 = false;
        internal static bool TEST_FOR_AD6 = false;

        /// <summary>
        /// Taken at the start of DoWork; the completion handler passes it to
        /// Update_Audio_Log_elapsed_time.
        /// </summary>
        private DateTime begin_mp3_time;

        /// <summary>
        /// Numerator and denominator for the progress of step 2. Each spoken card and each later
        /// milestone adds one to the numerator, and the bar shows numerator over denominator as a
        /// whole percent.
        /// </summary>
        private int sub_numerator;
        private int sub_denominator;

        /// <summary>
        /// Has the same signature as DependencyObject.SetValue, so the worker thread can ask the
        /// dispatcher to set a property of the cancel button.
        /// </summary>
        private delegate void CancelButtonDelegate(DependencyProperty dp, object value);
   
        /// <summary>
        /// Builds the XAML-defined elements only; the settings are loaded later by
        /// Open_GAD_Control_Setup.
        /// </summary>
        public Grid_Audio_Deck_Control()
        {
            InitializeComponent();
        }

        #region primary open/close subroutines
        /// <summary>
        /// Prepares the settings view for the current deck and fills every control from the stored
        /// study options, creating the options record first if needed. The card-range indexes are
        /// clamped to the current deck size. All five feedback summaries and the create button are
        /// recomputed from the filled controls. The deck name passed in becomes the default file
        /// name.
        /// </summary>
        public void Open_GAD_Control_Setup(string MW_Deck_Name_param)
        {
            // The status panel used during a build is hidden. The button and create panels start
            // at opacity 0 so the fade animation can bring them in.
            Grid_Status.Visibility = System.Windows.Visibility.Hidden;
            Util_Animation.Enable_Grid(Grid_Status, false);
            MP3_button_grid.Opacity = 0.0;
            MP3_button_grid.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", MP3_button_grid, 0.35, MP3_button_grid);
            Util_Animation.Enable_Grid(MP3_button_grid, true);

            MP3_create_grid.Opacity = 0.0;
            MP3_create_grid.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", MP3_create_grid, 0.35, MP3_create_grid);
            Util_Animation.Enable_Grid(MP3_create_grid, true);

            // The divider on the right is hidden and the feedback grid is pushed 310 to the right
            // for the settings layout. Create_Audio_File reverses both for the status layout.
            feedback_grid_line_right_side.Visibility = System.Windows.Visibility.Hidden;
            MP3_feedback_grid.Margin = new Thickness(310.0, 5.0, 0.0, 5.0);

            // The options record for mode "I" must exist before it is read. When it does not, one
            // is added so that Get_Cardlist_Study_Options has a record to return.
            if (!DB_Util.Do_Cardlist_Study_Options_Records_Exist(MainWindow.deckid, "I"))
            {
                Util_SM_Options.Add_Study_Mode_Options_Record(MainWindow.deckid, "I");
            }
            StudyOptionClass sopt = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "I");
            // Rebuilds both range comboboxes with card numbers 1 to the deck size. The returned
            // deck size then drives the button state and the clamping below.
            int deckcardcount = AD_Populate_Number_of_Questions_Comboboxes();
            // An empty deck leaves all five settings buttons disabled.
            if (deckcardcount > 0)
            {
                Enable_Audio_click_buttons(true);
            }
            else
            {
                Enable_Audio_click_buttons(false);
            }
            btnAD_Cancel_Audio_File.Visibility = Visibility.Hidden;
            // The counts are loaded first, because the count labels, the percent labels and the
            // self-assessment summary all read those fields.
            AD_Get_Deck_Assessment_Counts();
            ADSA_Set_Deck_Assessment_Counts_Display();
            ADSA_Set_Deck_Assessment_Percents_Display();

            // Setting IsChecked to true raises that button's Checked handler, which clears the
            // other two buttons and enables the matching sub-grid. Any other SelectCat value
            // leaves the radio buttons as they were.
            if (sopt.SelectCat == "A")
            {
                adrb_num.IsChecked = true;
            }
            else if (sopt.SelectCat == "R")
            {
                adrb_roc.IsChecked = true;
            }
            else if (sopt.SelectCat == "S")
            {
                adrb_sac.IsChecked = true;
            }

            // On the first visit the range spans the whole deck. The first-time flag is then
            // cleared in the store together with the chosen indexes.
            if (sopt.FirstTimeInMode == "true")
            {
                if (deckcardcount >= 0)
                {
                    cb_ad_beg_range.SelectedIndex = 0;
                }
                else
                {
                    cb_ad_beg_range.SelectedIndex = deckcardcount-1;
                }
                cb_ad_end_range.SelectedIndex = deckcardcount-1;
                DB_Util.Update_Cardlist_First_Time_In_Mode_Setting(MainWindow.deckid, "I", "false", cb_ad_beg_range.SelectedIndex, cb_ad_end_range.SelectedIndex);
            }
            else
            {
                // A stored index of -1 means nothing was saved. An index past the end of a deck
                // that has since lost cards is pulled back to the last card: a saved begin index
                // of 15 with a 12-card deck becomes index 11, which is card 12.
                if (sopt.BegRange == -1 && deckcardcount > 0)
                {
                    cb_ad_beg_range.SelectedIndex = 0;
                }
                else if (sopt.BegRange < deckcardcount)
                {
                    cb_ad_beg_range.SelectedIndex = sopt.BegRange;
                }
                else
                {
                    cb_ad_beg_range.SelectedIndex = deckcardcount - 1;
                }

                // The end index follows the same rule. Any saved value not below deckcardcount - 1
                // is set to the last card.
                if (sopt.EndRange == -1 && deckcardcount > 0)
                {
                    cb_ad_end_range.SelectedIndex = deckcardcount - 1;
                }
                else if (sopt.EndRange < deckcardcount - 1)
                {
                    cb_ad_end_range.SelectedIndex = sopt.EndRange;
                }
                else
                {
                    cb_ad_end_range.SelectedIndex = deckcardcount - 1;
                }
            }

            // The flags are stored as the strings "true" and "false". Any other text leaves the
            // box unchecked.
            ADSA_cb_Select.IsChecked = (sopt.SA == "true" ? true : false);
            ADSA_cb_L5_C.IsChecked = (sopt.EC == "true" ? true : false);
            ADSA_cb_L4_C.IsChecked = (sopt.VC == "true" ? true : false);
            ADSA_cb_L3_C.IsChecked = (sopt.MC == "true" ? true : false);
            ADSA_cb_L2_C.IsChecked = (sopt.SC == "true" ? true : false);
            ADSA_cb_L1_C.IsChecked = (sopt.NC == "true" ? true : false);
            ADSA_cb_L1_I.IsChecked = (sopt.NI == "true" ? true : false);
            ADSA_cb_L2_I.IsChecked = (sopt.SI == "true" ? true : false);
            ADSA_cb_L3_I.IsChecked = (sopt.MI == "true" ? true : false);
            ADSA_cb_L4_I.IsChecked = (sopt.VI == "true" ? true : false);
            ADSA_cb_L5_I.IsChecked = (sopt.EI == "true" ? true : false);
            ADSA_cb_U.IsChecked = (sopt.NA == "true" ? true : false);

            // When no order letter is stored and no order button is checked, ascending order is
            // chosen, so one order button is always set.
            if (sopt.CLOrder == "A")
            {
                rbad_Seq_order_asc.IsChecked = true;
            }
            else if (sopt.CLOrder == "D")
            {
                rbad_Seq_order_dsc.IsChecked = true;
            }
            else if (sopt.CLOrder == "R")
            {
                rbad_Seq_order_ran.IsChecked = true;
            }
            else if (rbad_Seq_order_asc.IsChecked == false && rbad_Seq_order_dsc.IsChecked == false && rbad_Seq_order_ran.IsChecked == false)
            {
                rbad_Seq_order_asc.IsChecked = true;
            }

            // Display "Q" speaks the question first and "A" the answer first. Question first is
            // the fallback when nothing is checked.
            if (sopt.Display == "Q")
            {
                rbAD_Q_A.IsChecked = true;
            } 
            else if (sopt.Display == "A")
            {
                rbAD_A_Q.IsChecked = true;
            }
            else if (rbAD_Q_A.IsChecked == false && rbAD_A_Q.IsChecked == false)
            {
                rbAD_Q_A.IsChecked = true;
            }

            // The seconds lists are built only on the first open. Later opens only select the
            // stored values, whose index is the number of seconds minus one. QTime and ATime
            // belong to the question-first boxes, and QTimeAQ and ATimeAQ to the answer-first
            // boxes.
            if (AD_QTime_ComboBox_Loaded == false)
            {
                Populate_cb_AD_Manual_QTime_ComboBoxes(ref AD_QTime_ComboBox_Loaded, ref current_AD_qtime, sopt.QTime, sopt.QTimeAQ);
            }
            else
            {
                cb_AD_QTime_First.SelectedIndex = sopt.QTime - 1;
                cb_AD_QTime_Second.SelectedIndex = sopt.QTimeAQ - 1;
            }

            if (AD_ATime_ComboBox_Loaded == false)
            {
                Populate_cb_AD_Manual_ATime_ComboBoxes(ref AD_ATime_ComboBox_Loaded, ref current_AD_atime, sopt.ATime, sopt.ATimeAQ);
            }
            else
            {
                cb_AD_ATime_Second.SelectedIndex = sopt.ATime - 1;
                cb_AD_ATime_First.SelectedIndex = sopt.ATimeAQ - 1;
            }

            // The stored phrase indexes select one of the four phrase choices; index 3 means no
            // phrase is spoken.
            Populate_cb_AD_Q_Phrase_ComboBox(sopt.Qphraseindex);
            Populate_cb_AD_A_Phrase_ComboBox(sopt.Aphraseindex);

            // Voice availability is recorded, then the installed voices are listed and the stored
            // voice is selected by name or by id.
            are_voices_available = Util_Voices.Util_Are_Voices_Available(TEST_FOR_NO_VOICES_INSTALLED);
            AD_Load_up_The_Voices_and_set_chosen_voice(sopt.Voice, sopt.VoiceID);
            ADsliderRate.Value = sopt.Rate;
            ADsliderVolume.Value = sopt.Volume;

            // The deck name is the default file name until the save dialog replaces it.
            mp3_filename = MW_Deck_Name_param;
            mp3_directory = sopt.AudioDir;

            // The playlist box can be used only while adding to iTunes is chosen; the click
            // handlers keep that rule afterwards.
            if (sopt.AddToItunes == "Y")
            {
                rbad_yes_itunes.IsChecked = true;
                iTunes_PlayList_Label.IsEnabled = true;
                iTunes_PlayList.IsEnabled = true;
            }
            else
            {
                rbad_no_itunes.IsChecked = true;
                iTunes_PlayList_Label.IsEnabled = false;
                iTunes_PlayList.IsEnabled = false;
            }
            iTunes_PlayList.Text = sopt.Playlist;

            // Once every control holds its value, the progress bar is reset and hidden, the create
            // button state is recomputed and all five feedback panels are rebuilt from the
            // controls.
            Initialize_progress_bar();
            Show_progress_bar(false);
            Set_AD_Create_Audio_button_and_Headphones();
            Set_Card_Feedback_Message();
            Set_Order_Feedback_Message();
            Set_Speak_Feedback_Message();
            Set_Voice_Feedback_Message();
            Set_iTunes_Feedback_Message();

            Show_Audio_Summary_Panel();
            lblFDinfo.Visibility = Visibility.Hidden;
            File_and_Dir_info.Visibility = Visibility.Hidden;
            File_and_Dir_info.Text = String.Empty;
            // Both iTunes labels get the registered-mark icon appended.
            lbl_itunes.Content = "iTunes" + Icon_Constants.icon_registered;
            btn_lbl_iTunes.Content = "iTunes" + Icon_Constants.icon_registered;
        }

        /// <summary>
        /// Switches from the settings layout to the status layout and builds the filtered card
        /// list. It then records the file paths and fills audioargs from the controls, and finally
        /// makes sure the worker's handlers are attached. Prepare_Data must run before
        /// Set_Sound_File_Args, because CardCount is read from the already trimmed ad_cards list.
        /// </summary>
        public void Create_Audio_File(ref Sound_File_Args audioargs)
        {
            // Result buttons and the blue status lines from any earlier run are hidden before the
            // new run starts.
            Show_FE_and_Create_Another_Buttons_etc(false);
            status_blue_line_1.Visibility = Visibility.Hidden;
            status_blue_line_2.Visibility = Visibility.Hidden;

            Util_Animation.Run_Grid_Fade_Animation("Hide", MP3_feedback_grid, 0.35, MP3_feedback_grid);
            Util_Animation.Enable_Grid(MP3_feedback_grid, false);
            Util_Animation.Run_Grid_Fade_Animation("Hide", MP3_create_grid, 0.35, MP3_create_grid);
            Util_Animation.Enable_Grid(MP3_create_grid, false);
            Util_Animation.Run_Grid_Fade_Animation("Hide", MP3_button_grid, 0.35, MP3_button_grid);
            Util_Animation.Enable_Grid(MP3_button_grid, false);

            // For the status layout the feedback grid moves to the left edge, with the divider on
            // its right.
            feedback_grid_line_right_side.Visibility = Visibility.Visible;
            MP3_feedback_grid.Margin = new Thickness(0.0, 5.0, 5.0, 5.0);
            MP3_feedback_grid.Opacity = 0.0;
            MP3_feedback_grid.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", MP3_feedback_grid, 0.35, MP3_feedback_grid);
            Util_Animation.Enable_Grid(MP3_feedback_grid, true);
            Grid_Status.Opacity = 0.0;
            Grid_Status.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", Grid_Status, 0.35, Grid_Status);
            Util_Animation.Enable_Grid(Grid_Status, true);

            // The bar is zeroed before the card list is prepared and is shown only after
            // preparation finishes.
            Initialize_progress_bar();
            Prepare_Data();
            Show_progress_bar(true);

            // Step display back to step 1, with no phase change pending and the iTunes outcome
            // flag cleared for this run.
            mp3phase = 1;
            Allow_mp3_phase_change = false;
            Wanted_To_Add_To_iTunes = false;
            audiopathandfilename = audioargs.FileName;
            temppathandfilename = audioargs.TempFileName;
            // audioargs is passed by reference, so the values Set_Sound_File_Args writes reach the
            // caller's object.
            Set_Sound_File_Args(ref audioargs);
            ID = audioargs.ID;
            
            // The detail counter restarts, so the first record added by
            // Add_Audio_Logging_Detail_Record gets step 1.
            logging_detail_current_step = 0;
            logging_detail_current_step_text = "Initialization";

            File_and_Dir_info.Text = audioargs.FileName;
            // The cancel button is shown and enabled only while a build is under way; the worker
            // disables it before the iTunes step, and the completion handler hides it.
            btnAD_Cancel_Audio_File.IsEnabled = true;
            btnAD_Cancel_Audio_File.Visibility = Visibility.Visible;
            Set_up_mp3_bgWorker();
        }

        /// <summary>
        /// First enables the create button and the headphones icon, then lets the card, voice and
        /// iTunes checks each turn them off again. The controls stay enabled only when all three
        /// checks pass, so this must be called again after any change to those settings.
        /// </summary>
        public void Set_AD_Create_Audio_button_and_Headphones()
        {
            btnAD_Create_Audio_File.IsEnabled = true;
            MP3_create_headphones.IsEnabled = true;
            Is_Cards_OK(Is_Audio_Card_Selection_Setting_Valid());
            Is_Voice_OK();
            Is_iTunes_OK();
        }

        /// <summary>
        /// Rewrites the card-selection summary and ad_no_cards_selected from whichever selection
        /// radio button is checked. A range counts the cards between the two card numbers in either
        /// direction, so begin 7 and end 3 give 7 - 3 + 1 = 5 cards. If either range box has no
        /// value, the flag stays true and the summary lines are left unchanged.
        /// </summary>
        public void Set_Card_Feedback_Message()
        {
            MP3_cards_feedback_attention.Visibility = Visibility.Hidden;
            ad_no_cards_selected = true;
            // The deck size is read fresh from the store on every call, not taken from a field.
            int deckcardcount = DB_Util.Get_Number_Of_Cards_In_This_Deck(MainWindow.deckid);
            if (adrb_num.IsChecked == true)
            {
                ad_no_cards_selected = false;
                MP3_cards_feedback_line_1.Content = "All cards";
                MP3_cards_feedback_line_2.Content = deckcardcount.ToString() + " of " + deckcardcount.ToString() + " cards selected";
                MP3_cards_feedback_line_1.Visibility = Visibility.Visible;
                MP3_cards_feedback_line_2.Visibility = Visibility.Visible;
                A_lbl_cards_selected.Content = deckcardcount.ToString() + " of " + deckcardcount.ToString() + " cards selected";
            }
            else if (adrb_roc.IsChecked == true)
            {
                if (cb_ad_beg_range.SelectedValue != null && cb_ad_end_range.SelectedValue != null)
                {
                    ad_no_cards_selected = false;
                    int begfrom1 = (int)cb_ad_beg_range.SelectedValue;
                    int endfrom1 = (int)cb_ad_end_range.SelectedValue;
                    int numofcards = 0;
                    if (endfrom1 >= begfrom1)
                    {
                        numofcards = endfrom1 - begfrom1 + 1;
                    }
                    else
                    {
                        numofcards = begfrom1 - endfrom1 + 1;
                    }
                    MP3_cards_feedback_line_1.Content = "Range of cards";
                    MP3_cards_feedback_line_2.Content = numofcards.ToString() + " of " + deckcardcount.ToString() + " cards selected";
                    MP3_cards_feedback_line_1.Visibility = Visibility.Visible;
                    MP3_cards_feedback_line_2.Visibility = Visibility.Visible;
                    A_lbl_cards_selected.Content = numofcards.ToString() + " of " + deckcardcount.ToString() + " cards selected";
                }
            }
            else if (adrb_sac.IsChecked == true)
            {
                // For self-assessment, the denominator is the number of assessed cards rather than
                // the deck size. With zero ticked cards, both summary lines are hidden and the
                // attention marker is shown.
                int num_of_sac_cards = ADSA_SAC_Count();
                int num_of_assessed_cards = AD_Correct + AD_Incorrect + AD_Unanswered;
                if (num_of_sac_cards > 0)
                {
                    ad_no_cards_selected = false;
                    MP3_cards_feedback_line_1.Content = "Self-assessment cards";
                    MP3_cards_feedback_line_2.Content = num_of_sac_cards.ToString() + " of " + num_of_assessed_cards.ToString() + " cards selected";
                    MP3_cards_feedback_line_1.Visibility = Visibility.Visible;
                    MP3_cards_feedback_line_2.Visibility = Visibility.Visible;
                }
                else
                {
                    ad_no_cards_selected = true;
                    MP3_cards_feedback_line_1.Visibility = Visibility.Hidden;
                    MP3_cards_feedback_line_2.Visibility = Visibility.Hidden;
                    MP3_cards_feedback_attention.Visibility = Visibility.Visible;
                }
                A_lbl_cards_selected.Content = num_of_sac_cards.ToString() + " of " + num_of_assessed_cards.ToString() + " cards selected";
            }
        }

        /// <summary>
        /// One-line summary of the chosen order. With no order button checked, the label keeps its
        /// old text.
        /// </summary>
        public void Set_Order_Feedback_Message()
        {
            if (rbad_Seq_order_asc.IsChecked == true)
            {
                MP3_order_feedback_line_1.Content = "Cards in order, from first to last";
            }
            else if (rbad_Seq_order_dsc.IsChecked == true)
            {
                MP3_order_feedback_line_1.Content = "Cards in reverse order, from last to first";
            }
            else if (rbad_Seq_order_ran.IsChecked == true)
            {
                MP3_order_feedback_line_1.Content = "Cards in random order";
            }
        }

        /// <summary>
        /// Builds two lines describing what is spoken and the pause after each, in the chosen
        /// order. Question first reads cb_AD_QTime_First and cb_AD_ATime_Second; answer first reads
        /// cb_AD_ATime_First and cb_AD_QTime_Second. A value of 1 reads "Pause 1 second" and 5
        /// reads "Pause 5 seconds". Phrase index 3 gives "Speak question" instead of "Speak phrase,
        /// then question".
        /// </summary>
        public void Set_Speak_Feedback_Message()
        {
            string sep = "  " + Icon_Constants.seperator;
            string pause = "  Pause ";
            string seconds_qstn = String.Empty;
            string seconds_answ = String.Empty;

            if (rbAD_Q_A.IsChecked == true)
            {
                // Both boxes of the chosen order need a value; otherwise both lines keep their old
                // text.
                if ((cb_AD_QTime_First.SelectedValue != null) && (cb_AD_ATime_Second.SelectedValue != null))
                {
                    if ((int)cb_AD_QTime_First.SelectedValue == 1)
                    {
                        seconds_qstn = " second";
                    }
                    else
                    {
                        seconds_qstn = " seconds";
                    }

                    if ((int)cb_AD_ATime_Second.SelectedValue == 1)
                    {
                        seconds_answ = " second";
                    }
                    else
                    {
                        seconds_answ = " seconds";
                    }

                    if (cb_AD_Q_Phrase.SelectedIndex == 3)
                    {
                        MP3_speak_feedback_line_1.Content = "Speak question" + sep + pause + cb_AD_QTime_First.SelectedValue + seconds_qstn;
                    }
                    else
                    {
                        MP3_speak_feedback_line_1.Content = "Speak phrase, then question" + sep + pause + cb_AD_QTime_First.SelectedValue + seconds_qstn;
                    }

                    if (cb_AD_A_Phrase.SelectedIndex == 3)
                    {
                        MP3_speak_feedback_line_2.Content = "Speak answer" + sep + pause + cb_AD_ATime_Second.SelectedValue + seconds_answ;
                    }
                    else
                    {
                        MP3_speak_feedback_line_2.Content = "Speak phrase, then answer" + sep + pause + cb_AD_ATime_Second.SelectedValue + seconds_answ;
                    }
                }
            }
            else if (rbAD_A_Q.IsChecked == true)
            {
                // Answer-first case: the same wording rules, with the answer line placed first.
                if ((cb_AD_ATime_First.SelectedValue != null) && (cb_AD_QTime_Second.SelectedValue != null))
                {
                    if ((int)cb_AD_ATime_First.SelectedValue == 1)
                    {
                        seconds_answ = " second";
                    }
                    else
                    {
                        seconds_answ = " seconds";
                    }

                    if ((int)cb_AD_QTime_Second.SelectedValue == 1)
                    {
                        seconds_qstn = " second";
                    }
                    else
                    {
                        seconds_qstn = " seconds";
                    }

                    if (cb_AD_A_Phrase.SelectedIndex == 3)
                    {
                        MP3_speak_feedback_line_1.Content = "Speak answer" + sep + pause + cb_AD_ATime_First.SelectedValue + seconds_answ;
                    }
                    else
                    {
                        MP3_speak_feedback_line_1.Content = "Speak phrase, then answer" + sep + pause + cb_AD_ATime_First.SelectedValue + seconds_answ;
                    }

                    if (cb_AD_Q_Phrase.SelectedIndex == 3)
                    {
                        MP3_speak_feedback_line_2.Content = "Speak question" + sep + pause + cb_AD_QTime_Second.SelectedValue + seconds_qstn;
                    }
                    else
                    {
                        MP3_speak_feedback_line_2.Content = "Speak phrase, then question" + sep + pause + cb_AD_QTime_Second.SelectedValue + seconds_qstn;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the selected voice together with the rate and the volume, or the attention marker
        /// when no voice is installed. The rate is cast to int, so a slider at 2.7 shows 2; the
        /// volume is rounded, so 62.6 shows 63.
        /// </summary>
        public void Set_Voice_Feedback_Message()
        {
            WAV_voice_feedback_attention.Visibility = Visibility.Hidden;
            if (Util_Voices.Util_Are_Voices_Available(TEST_FOR_NO_VOICES_INSTALLED))
            {
                // An empty voice list shows "No voice selected" instead of a name.
                if (cb_AD_Voice.Items.Count > 0)
                {
                    MP3_voice_feedback_line_1.Content = cb_AD_Voice.SelectedValue + " is speaking ";
                }
                else
                {
                    MP3_voice_feedback_line_1.Content = "No voice selected";
                }
                MP3_voice_feedback_line_2.Content = "Speaking rate is " + ((int)ADsliderRate.Value).ToString();
                MP3_voice_feedback_line_2.Content += "  " + Icon_Constants.seperator + "  ";
                MP3_voice_feedback_line_2.Content += "Speaking volume is " + (System.Math.Round(ADsliderVolume.Value).ToString());
                MP3_voice_feedback_line_1.Visibility = Visibility.Visible;
                MP3_voice_feedback_line_2.Visibility = Visibility.Visible;
            }
            else
            {
                MP3_voice_feedback_line_1.Visibility = Visibility.Hidden;
                MP3_voice_feedback_line_2.Visibility = Visibility.Hidden;
                WAV_voice_feedback_attention.Visibility = Visibility.Visible;
            }
        }

        public void Set_iTunes_Feedback_Message()
        {
            bool break_out_of_if = false;
            string playlist = this.iTunes_PlayList.Text.Trim();
            if (!Util_Itunes.Check_is_iTunes_installed(TEST_FOR_NO_ITUNES_INSTALLED) && this.rbad_yes_itunes.IsChecked == true)
            {
                break_out_of_if = true;
            }
            else if (this.rbad_yes_itunes.IsChecked == true && playlist.Length == 0)
            {
                break_out_of_if = true;
            }
            else if (this.rbad_yes_itunes.IsChecked == true)
            {
                this.MP3_itunes_feedback_line_1.Margin = new Thickness(5.0, 14.0, 0.0, 0.0);
                this.MP3_itunes_feedback_line_1.Content = strings_ad.add_file_to_itunes;
                this.MP3_itunes_feedback_line_2.Text = strings_ad.playlist + iTunes_PlayList.Text;
            }
            else if (rbad_no_itunes.IsChecked == true)
            {
                this.MP3_itunes_feedback_line_1.Margin = new Thickness(5.0, 25.0, 0.0, 0.0);
                this.MP3_itunes_feedback_line_1.Content = strings_ad.do_not_add_file_to_itunes;
                this.MP3_itunes_feedback_line_2.Text = String.Empty;
            }
            if (break_out_of_if == false)
            {
                this.MP3_itunes_feedback_line_1.Visibility = Visibility.Visible;
                if (this.rbad_yes_itunes.IsChecked == true)
                {
                    this.MP3_itunes_feedback_line_2.Visibility = Visibility.Visible;
                }
                else 
                {
                    this.MP3_itunes_feedback_line_2.Visibility = Visibility.Hidden;
                }
                this.WAV_itunes_feedback_attention.Visibility = Visibility.Hidden;
            }
            else
            {
                this.MP3_itunes_feedback_line_1.Visibility = Visibility.Hidden;
                this.MP3_itunes_feedback_line_2.Visibility = Visibility.Hidden;
                this.WAV_itunes_feedback_attention.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Singular or plural wording for the question-first pause label. The box must have a
        /// value, because SelectedValue is cast straight to int.
        /// </summary>
        public void Set_rbAD_Q_A_Qstn_Display()
        {
            if ((int)cb_AD_QTime_First.SelectedValue != 1)
            {
                lbl_ad_auto_question_time_first.Content = "seconds between question and answer";
            }
            else
            {
                lbl_ad_auto_question_time_first.Content = "second between question and answer";
            }
        }

        /// <summary>
        /// Singular or plural wording for the pause after the answer in question-first order; same
        /// cast rule as above.
        /// </summary>
        public void Set_rbAD_Q_A_Answer_Display()
        {
            if ((int)cb_AD_ATime_Second.SelectedValue != 1)
            {
                lbl_ad_auto_answer_time_second.Content = "seconds between answer and next card";
            }
            else
            {
                lbl_ad_auto_answer_time_second.Content = "second between answer and next card";
            }
        }

        /// <summary>
        /// Singular or plural wording for the pause after the answer in answer-first order.
        /// </summary>
        public void Set_rbAD_A_Q_Answer_Display()
        {
            if ((int)cb_AD_ATime_First.SelectedValue != 1)
            {
                lbl_ad_answer_time_first.Content = "seconds between answer and question";
            }
            else
            {
                lbl_ad_answer_time_first.Content = "second between answer and question";
            }
        }

        /// <summary>
        /// Singular or plural wording for the pause after the question in answer-first order.
        /// </summary>
        public void Set_rbAD_A_Q_Question_Display()
        {
            if ((int)cb_AD_QTime_Second.SelectedValue != 1)
            {
                lbl_ad_question_time_second.Content = "seconds between question and next card";
            }
            else
            {
                lbl_ad_question_time_second.Content = "second between question and next card";
            }
        }

        /// <summary>
        /// The five settings buttons are switched together. Each open method disables them so only
        /// one panel is open at a time, and each close method enables them again.
        /// </summary>
        public void Enable_Audio_click_buttons(bool enable)
        {
            btn_cards.IsEnabled = enable;
            btn_order.IsEnabled = enable;
            btn_voice.IsEnabled = enable;
            btn_speak.IsEnabled = enable;
            btn_itunes.IsEnabled = enable;
        }

        /// <summary>
        /// While a settings panel is open, the right end of the five button lines moves in by 10;
        /// Lengthen_button_lines sets it back to 0. The lines' top offsets step by 75 from 129.
        /// </summary>
        public void Shorten_button_lines()
        {
            cards_line.Margin =  new Thickness(0.0, 129.0, 10.0, 0.0);
            order_line.Margin =  new Thickness(0.0, 204.0, 10.0, 0.0);
            speak_line.Margin =  new Thickness(0.0, 279.0, 10.0, 0.0);
            voice_line.Margin =  new Thickness(0.0, 354.0, 10.0, 0.0);
            itunes_line.Margin = new Thickness(0.0, 429.0, 10.0, 0.0);
        }

        public void Lengthen_button_lines()
        {
            cards_line.Margin =  new Thickness(0.0, 129.0, 0.0, 0.0);
            order_line.Margin =  new Thickness(0.0, 204.0, 0.0, 0.0);
            speak_line.Margin =  new Thickness(0.0, 279.0, 0.0, 0.0);
            voice_line.Margin =  new Thickness(0.0, 354.0, 0.0, 0.0);
            itunes_line.Margin = new Thickness(0.0, 429.0, 0.0, 0.0);
        }

        /// <summary>
        /// Opens the cards panel: disables the settings buttons, hides this panel's button, fades
        /// out the feedback and create panels, then fades in the panel's background and grid. The
        /// other four open methods follow the same sequence for their own panel.
        /// </summary>
        public void cards_open()
        {
            Enable_Audio_click_buttons(false);
            this.btn_cards.Visibility = System.Windows.Visibility.Hidden;
            Util_Animation.Run_Grid_Fade_Animation("Hide", MP3_feedback_grid, 0.35, MP3_feedback_grid);
            Util_Animation.Enable_Grid(MP3_feedback_grid, false);
            Util_Animation.Run_Grid_Fade_Animation("Hide", MP3_create_grid, 0.35, MP3_create_grid);
            Util_Animation.Enable_Grid(MP3_create_grid, false);
            Shorten_button_lines();
            WAV_Cards_BG.Opacity = 0.0;
            WAV_Cards_BG.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", WAV_Cards_BG, 0.35, WAV_Cards_BG);
            // With no cards selected, a message is shown and the grid is left disabled. The
            // message's OK button re-enables the grid, so the user reads the message before
            // changing the selection.
            if (ad_no_cards_selected == false)
            {
                Grid_AD_Message.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                Set_Up_And_Display_Grid_AD_Message("Number of self-assessment cards selected is 0.", "Please select 1 or more cards.", "select");
            }
            Grid_Cards.Opacity = 0.0;
            Grid_Cards.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", Grid_Cards, 0.35, Grid_Cards);
            if (ad_no_cards_selected == false)
            {
                Util_Animation.Enable_Grid(Grid_Cards, true);
            }
        }

        /// <summary>
        /// Closes the cards panel by reversing cards_open. It then refreshes the card summary and
        /// the create button, shows the panel's button again and finally re-enables all settings
        /// buttons. The other close methods do the same with their own summary.
        /// </summary>
        public void cards_close()
        {
            Util_Animation.Run_Grid_Fade_Animation("Hide", Grid_Cards, 0.35, Grid_Cards);
            Util_Animation.Enable_Grid(Grid_Cards, false);
            Util_Animation.Run_Grid_Fade_Animation("Show", MP3_feedback_grid, 0.35, MP3_feedback_grid);
            Util_Animation.Enable_Grid(MP3_feedback_grid, true);
            Util_Animation.Run_Grid_Fade_Animation("Hide", WAV_Cards_BG, 0.35, WAV_Cards_BG);
            Lengthen_button_lines();
            Util_Animation.Run_Grid_Fade_Animation("Show", MP3_create_grid, 0.35, MP3_create_grid);
            Util_Animation.Enable_Grid(MP3_create_grid, true);
            Set_Card_Feedback_Message();
            Set_AD_Create_Audio_button_and_Headphones();
            this.btn_cards.Visibility = System.Windows.Visibility.Visible;
            Enable_Audio_click_buttons(true);
        }

        /// <summary>
        /// Opens the order panel in the same way as cards_open. This panel has no precondition, so
        /// its grid is always enabled.
        /// </summary>
        public void order_open()
        {
            Enable_Audio_click_buttons(false);
            this.btn_order.Visibility = System.Windows.Visibility.Hidden;
            Util_Animation.Run_Grid_Fade_Animation("Hide", MP3_feedback_grid, 0.35, MP3_feedback_grid);
            Util_Animation.Enable_Grid(MP3_feedback_grid, false);
            Util_Animation.Run_Grid_Fade_Animation("Hide", MP3_create_grid, 0.35, MP3_create_grid);
            Util_Animation.Enable_Grid(MP3_create_grid, false);
            Shorten_button_lines();
            WAV_Order_BG.Opacity = 0.0;
            WAV_Order_BG.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", WAV_Order_BG, 0.35, WAV_Order_BG);
            Grid_Order.Opacity = 0.0;
            Grid_Order.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", Grid_Order, 0.35, Grid_Order);
            Util_Animation.Enable_Grid(Grid_Order, true);
        }

        /// <summary>
        /// Closes the order panel, then refreshes the order summary and the create button.
        /// </summary>
        public void order_close()
        {
            Util_Animation.Run_Grid_Fade_Animation("Hide", Grid_Order, 0.35, Grid_Order);
            Util_Animation.Enable_Grid(Grid_Order, false);
            Util_Animation.Run_Grid_Fade_Animation("Show", MP3_feedback_grid, 0.35, MP3_feedback_grid);
            Util_Animation.Enable_Grid(MP3_feedback_grid, true);
            Util_Animation.Run_Grid_Fade_Animation("Hide", WAV_Order_BG, 0.35, WAV_Order_BG);
            Lengthen_button_lines();
            Util_Animation.Run_Grid_Fade_Animation("Show", MP3_create_grid, 0.35, MP3_create_grid);
            Util_Animation.Enable_Grid(MP3_create_grid, true);
            Set_Order_Feedback_Message();
            Set_AD_Create_Audio_button_and_Headphones();
            this.btn_order.Visibility = System.Windows.Visibility.Visible;
            Enable_Audio_click_buttons(true);
        }

        /// <summary>
        /// Opens the speak panel in the same way as cards_open; its grid is always enabled.
        /// </summary>
        public void speak_open()
        {
            Enable_Audio_click_buttons(false);
            this.btn_speak.Visibility = System.Windows.Visibility.Hidden;
            Util_Animation.Run_Grid_Fade_Animation("Hide", MP3_feedback_grid, 0.35, MP3_feedback_grid);
            Util_Animation.Enable_Grid(MP3_feedback_grid, false);
            Util_Animation.Run_Grid_Fade_Animation("Hide", MP3_create_grid, 0.35, MP3_create_grid);
            Util_Animation.Enable_Grid(MP3_create_grid, false);
            Shorten_button_lines();
            WAV_Speak_BG.Opacity = 0.0;
            WAV_Speak_BG.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", WAV_Speak_BG, 0.35, WAV_Speak_BG);
            Grid_Speak.Opacity = 0.0;
            Grid_Speak.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", Grid_Speak, 0.35, Grid_Speak);
            Util_Animation.Enable_Grid(Grid_Speak, true);
        }

        /// <summary>
        /// Closes the speak panel, then refreshes the speak summary and the create button.
        /// </summary>
        public void speak_close()
        {
            Util_Animation.Run_Grid_Fade_Animation("Hide", Grid_Speak, 0.35, Grid_Speak);
            Util_Animation.Enable_Grid(Grid_Speak, false);
            Util_Animation.Run_Grid_Fade_Animation("Show", MP3_feedback_grid, 0.35, MP3_feedback_grid);
            Util_Animation.Enable_Grid(MP3_feedback_grid, true);
            Util_Animation.Run_Grid_Fade_Animation("Hide", WAV_Speak_BG, 0.35, WAV_Speak_BG);
            Lengthen_button_lines();
            Util_Animation.Run_Grid_Fade_Animation("Show", MP3_create_grid, 0.35, MP3_create_grid);
            Util_Animation.Enable_Grid(MP3_create_grid, true);
            Set_Speak_Feedback_Message();
            Set_AD_Create_Audio_button_and_Headphones();
            this.btn_speak.Visibility = System.Windows.Visibility.Visible;
            Enable_Audio_click_buttons(true);
        }

        /// <summary>
        /// Opens the voice panel. When no voice is installed, a message is shown and the grid is
        /// left disabled; otherwise the grid is enabled.
        /// </summary>
        public void voice_open()
        {
            Enable_Audio_click_buttons(false);
            this.btn_voice.Visibility = System.Windows.Visibility.Hidden;
            Util_Animation.Run_Grid_Fade_Animation("Hide", MP3_feedback_grid, 0.35, MP3_feedback_grid);
            Util_Animation.Enable_Grid(MP3_feedback_grid, false);
            Util_Animation.Run_Grid_Fade_Animation("Hide", MP3_create_grid, 0.35, MP3_create_grid);
            Util_Animation.Enable_Grid(MP3_create_grid, false);
            Shorten_button_lines();
            WAV_Voice_BG.Opacity = 0.0;
            WAV_Voice_BG.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", WAV_Voice_BG, 0.35, WAV_Voice_BG);
            if (Util_Voices.Util_Are_Voices_Available(TEST_FOR_NO_VOICES_INSTALLED))
            {
                Grid_AD_Message.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                Set_Up_And_Display_Grid_AD_Message("Audio file cannot be created because there are no compatible voices", "installed on this computer.  Please refer to Help for additional information.", "voice");
            }
            Grid_Voice.Opacity = 0.0;
            Grid_Voice.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", Grid_Voice, 0.35, Grid_Voice);
            if (Util_Voices.Util_Are_Voices_Available(TEST_FOR_NO_VOICES_INSTALLED))
            {
                Util_Animation.Enable_Grid(Grid_Voice, true);
            }
        }

        /// <summary>
        /// Closes the voice panel, then refreshes the voice summary and the create button.
        /// </summary>
        public void voice_close()
        {
            Util_Animation.Run_Grid_Fade_Animation("Hide", Grid_Voice, 0.35, Grid_Voice);
            Util_Animation.Enable_Grid(Grid_Voice, false);
            Util_Animation.Run_Grid_Fade_Animation("Show", MP3_feedback_grid, 0.35, MP3_feedback_grid);
            Util_Animation.Enable_Grid(MP3_feedback_grid, true);
            Util_Animation.Run_Grid_Fade_Animation("Hide", WAV_Voice_BG, 0.35, WAV_Voice_BG);
            Lengthen_button_lines();
            Util_Animation.Run_Grid_Fade_Animation("Show", MP3_create_grid, 0.35, MP3_create_grid);
            Util_Animation.Enable_Grid(MP3_create_grid, true);
            Set_Voice_Feedback_Message();
            Set_AD_Create_Audio_button_and_Headphones();
            this.btn_voice.Visibility = System.Windows.Visibility.Visible;
            Enable_Audio_click_buttons(true);
        }

        /// <summary>
        /// Opens the iTunes panel. The panel stays disabled behind a message when iTunes is not
        /// installed, whether or not adding is chosen, or when adding is chosen with a blank
        /// playlist.
        /// </summary>
        public void itunes_open()
        {
            Enable_Audio_click_buttons(false);
            this.btn_itunes.Visibility = System.Windows.Visibility.Hidden;
            Util_Animation.Run_Grid_Fade_Animation("Hide", MP3_feedback_grid, 0.35, MP3_feedback_grid);
            Util_Animation.Enable_Grid(MP3_feedback_grid, false);
            Util_Animation.Run_Grid_Fade_Animation("Hide", MP3_create_grid, 0.35, MP3_create_grid);
            Util_Animation.Enable_Grid(MP3_create_grid, false);
            Shorten_button_lines();
            WAV_iTunes_BG.Opacity = 0.0;
            WAV_iTunes_BG.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", WAV_iTunes_BG, 0.35, WAV_iTunes_BG);
            bool break_out_of_if = false;
            string playlist = this.iTunes_PlayList.Text.Trim();
            if (!Util_Itunes.Check_is_iTunes_installed(TEST_FOR_NO_ITUNES_INSTALLED))
            {
                break_out_of_if = true;
                Set_Up_And_Display_Grid_AD_Message("Audio file cannot be added to iTunes because iTunes is not installed on this", "computer.  Please install iTunes or select “No, do not add audio file to iTunes”.", "no itunes");
            }
            else if (rbad_yes_itunes.IsChecked == true && playlist.Length == 0)
            {
                break_out_of_if = true;
                Set_Up_And_Display_Grid_AD_Message("When audio file is added to iTunes, playlist name cannot be blank.", "Please enter a playlist name or select “No, do not add audio file to iTunes”.", "blank playlist");
            }
            Grid_iTunes.Opacity = 0.0;
            Grid_iTunes.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", Grid_iTunes, 0.35, Grid_iTunes);
            if (break_out_of_if == false)
            {
                Util_Animation.Enable_Grid(Grid_iTunes, true);
            }
        }

        /// <summary>
        /// Closes the iTunes panel, then refreshes the iTunes summary and the create button.
        /// </summary>
        public void itunes_close()
        {
            Util_Animation.Run_Grid_Fade_Animation("Hide", Grid_iTunes, 0.35, Grid_iTunes);
            Util_Animation.Enable_Grid(Grid_iTunes, false);
            Util_Animation.Run_Grid_Fade_Animation("Show", MP3_feedback_grid, 0.35, MP3_feedback_grid);
            Util_Animation.Enable_Grid(MP3_feedback_grid, true);
            Util_Animation.Run_Grid_Fade_Animation("Hide", WAV_iTunes_BG, 0.35, WAV_iTunes_BG);
            Lengthen_button_lines();
            Util_Animation.Run_Grid_Fade_Animation("Show", MP3_create_grid, 0.35, MP3_create_grid);
            Util_Animation.Enable_Grid(MP3_create_grid, true);
            Set_iTunes_Feedback_Message();
            Set_AD_Create_Audio_button_and_Headphones();
            this.btn_itunes.Visibility = System.Windows.Visibility.Visible;
            Enable_Audio_click_buttons(true);
        }
        #endregion

        #region sub & closes
        /// <summary>
        /// Shows a two-line message over the open panel and disables that panel. OpType is kept in
        /// lbl_Setting_Type so btn_Msg_OK_Click can read it back and re-enable the same panel. The
        /// four known types also place the message box; an unknown type shows the message but
        /// disables nothing.
        /// </summary>
        private void Set_Up_And_Display_Grid_AD_Message(string param_msg1, string param_msg2, string OpType)
        {
            lbl_Msg_Line_1.Content = param_msg1;
            lbl_Msg_Line_2.Content = param_msg2;
            lbl_Setting_Type.Content = OpType;
            if ((string)lbl_Setting_Type.Content == "select")
            {
                Util_Animation.Enable_Grid(Grid_Cards, false);
            this.Grid_Message.Height = 110.0;
            this.Grid_Message.Margin = new Thickness(391.0, 281.0, 25.0, 0.0);
            }
            else if ((string)lbl_Setting_Type.Content == "voice")
            {
                Util_Animation.Enable_Grid(Grid_Voice, false);
                this.Grid_Message.Height = 110.0;
                this.Grid_Message.Margin = new Thickness(385.0, 166.0, 86.0, 0.0);
            }
            else if ((string)lbl_Setting_Type.Content == "no itunes")
            {
                Util_Animation.Enable_Grid(Grid_iTunes, false);
                this.Grid_Message.Height = 110.0;
                this.Grid_Message.Margin = new Thickness(385.0, 155.0, 67.0, 0.0);
            }
            else if ((string)lbl_Setting_Type.Content == "blank playlist")
            {
                Util_Animation.Enable_Grid(Grid_iTunes, false);
                this.Grid_Message.Height = 110.0;
                this.Grid_Message.Margin = new Thickness(385.0, 207.0, 68.0, 0.0);
            }
            Grid_AD_Message.Visibility = System.Windows.Visibility.Visible;
            btn_Msg_OK.Focus();
        }

        /// <summary>
        /// Re-enables the panel named by the stored type, then hides the message; "no itunes" and
        /// "blank playlist" both belong to the iTunes panel.
        /// </summary>
        private void btn_Msg_OK_Click(object sender, RoutedEventArgs e)
        {
            if ((string)lbl_Setting_Type.Content == "select")
            {
                Util_Animation.Enable_Grid(Grid_Cards, true);
            }
            else if ((string)lbl_Setting_Type.Content == "voice")
            {
                Util_Animation.Enable_Grid(Grid_Voice, true);
            }
            else if ((string)lbl_Setting_Type.Content == "no itunes")
            {
                Util_Animation.Enable_Grid(Grid_iTunes, true);
            }
            else if ((string)lbl_Setting_Type.Content == "blank playlist")
            {
                Util_Animation.Enable_Grid(Grid_iTunes, true);
            }
            Grid_AD_Message.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Reads the stored options for mode "I", overwrites them from the controls and writes them
        /// back, so fields this method does not set keep their stored values. Time values are saved
        /// as SelectedIndex + 1, which equals the seconds because the lists start at 1;
        /// Open_GAD_Control_Setup subtracts the 1 again. If no selection radio button is checked,
        /// SelectCat keeps its stored value.
        /// </summary>
        public void Save_Audio_Settings()
        {
            StudyOptionClass sopt = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "I");
            if (adrb_num.IsChecked == true)
            {
                sopt.SelectCat = "A";
            }
            else if (adrb_roc.IsChecked == true)
            {
                sopt.SelectCat = "R";
            }
            else if (adrb_sac.IsChecked == true)
            {
                sopt.SelectCat = "S";
            }
            sopt.BegRange = cb_ad_beg_range.SelectedIndex;
            sopt.EndRange = cb_ad_end_range.SelectedIndex;
            sopt.SA = (ADSA_cb_Select.IsChecked == true ? "true" : "false");
            sopt.EC = (ADSA_cb_L5_C.IsChecked == true ? "true" : "false");
            sopt.VC = (ADSA_cb_L4_C.IsChecked == true ? "true" : "false");
            sopt.MC = (ADSA_cb_L3_C.IsChecked == true ? "true" : "false");
            sopt.SC = (ADSA_cb_L2_C.IsChecked == true ? "true" : "false");
            sopt.NC = (ADSA_cb_L1_C.IsChecked == true ? "true" : "false");
            sopt.NI = (ADSA_cb_L1_I.IsChecked == true ? "true" : "false");
            sopt.SI = (ADSA_cb_L2_I.IsChecked == true ? "true" : "false");
            sopt.MI = (ADSA_cb_L3_I.IsChecked == true ? "true" : "false");
            sopt.VI = (ADSA_cb_L4_I.IsChecked == true ? "true" : "false");
            sopt.EI = (ADSA_cb_L5_I.IsChecked == true ? "true" : "false");
            sopt.NA = (ADSA_cb_U.IsChecked == true ? "true" : "false");
            // With no order checked, "A" (ascending) is saved. With no display order checked, "Q"
            // is saved.
            if (rbad_Seq_order_asc.IsChecked == true)
            {
                sopt.CLOrder = "A";
            }
            else if (rbad_Seq_order_dsc.IsChecked == true)
            {
                sopt.CLOrder = "D";
            }
            else if (rbad_Seq_order_ran.IsChecked == true)
            {
                sopt.CLOrder = "R";
            }
            else
            {
                sopt.CLOrder = "A";
            }
            if (rbAD_Q_A.IsChecked == true)
            {
                sopt.Display = "Q";
            }
            else if (rbAD_A_Q.IsChecked == true)
            {
                sopt.Display = "A";
            }
            else
            {
                sopt.Display = "Q";
            }
            sopt.QTime = cb_AD_QTime_First.SelectedIndex + 1;
            sopt.ATime = cb_AD_ATime_Second.SelectedIndex + 1;
            sopt.ATimeAQ = cb_AD_ATime_First.SelectedIndex + 1;
            sopt.QTimeAQ = cb_AD_QTime_Second.SelectedIndex + 1;
            sopt.Qphraseindex = cb_AD_Q_Phrase.SelectedIndex;
            // The phrase comboboxes use TextValue as their value path, so the stored phrase is the
            // displayed text. The phrase boxes must have a selection for ToString to be called on
            // their value.
            sopt.Qphrase = cb_AD_Q_Phrase.SelectedValue.ToString();
            sopt.Aphraseindex = cb_AD_A_Phrase.SelectedIndex;
            sopt.Aphrase = cb_AD_A_Phrase.SelectedValue.ToString();
            // Without a selected voice, the name "Not sure" and an empty id are stored.
            if (cb_AD_Voice.SelectedIndex > -1)
            {
                sopt.Voice = cb_AD_Voice.SelectedValue.ToString();
                // The combobox index picks the matching VoiceInfo, because both lists were filled
                // in the same order.
                sopt.VoiceID = AD_listOfVoices[cb_AD_Voice.SelectedIndex].Id;
            }
            else
            {
                sopt.Voice = "Not sure";
                sopt.VoiceID = String.Empty;
            }
            sopt.Rate = ADsliderRate.Value;
            // Volume is stored rounded to a whole number, while the rate is stored as the slider
            // gives it.
            sopt.Volume = System.Math.Round(ADsliderVolume.Value);
            sopt.AudioType = "mp3";
            sopt.AudioFile = mp3_filename;
            sopt.AudioDir = mp3_directory;
            sopt.Playlist = iTunes_PlayList.Text;
            if (rbad_yes_itunes.IsChecked == true)
            {
                sopt.AddToItunes = "Y";
            }
            else
            {
                sopt.AddToItunes = "N";
            }
            DB_Util.Update_Cardlist_Study_Options(MainWindow.deckid, "I", sopt);
        }

        /// <summary>
        /// True when the current settings would select at least one card.
        /// </summary>
        private bool Is_Audio_Card_Selection_Setting_Valid()
        {
            if (Return_Number_Of_Cards_Selected() == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Counts the cards the current selection would produce, without loading any. It returns
        /// the deck size for all cards, the span of a range in either direction, or the sum of the
        /// ticked self-assessment counts. An empty deck gives 0 whatever is selected, as does a
        /// range with an unset box or no selection button checked.
        /// </summary>
        private int Return_Number_Of_Cards_Selected()
        {
            int deckcardcount = DB_Util.Get_Number_Of_Cards_In_This_Deck(MainWindow.deckid);
            if (deckcardcount == 0)
            {
                return 0;
            }
            if (adrb_num.IsChecked == true)
            {
                return deckcardcount;
            }
            else if (adrb_roc.IsChecked == true)
            {
                if (cb_ad_beg_range.SelectedValue != null && cb_ad_end_range.SelectedValue != null)
                {
                    int begfrom1 = (int)cb_ad_beg_range.SelectedValue;
                    int endfrom1 = (int)cb_ad_end_range.SelectedValue;
                    int numofcards = 0;
                    if (endfrom1 >= begfrom1)
                    {
                        numofcards = endfrom1 - begfrom1 + 1;
                    }
                    else
                    {
                        numofcards = begfrom1 - endfrom1 + 1;
                    }
                    return numofcards;
                }
                return 0;
            }
            else if (adrb_sac.IsChecked == true)
            {
                return ADSA_SAC_Count();
            }
            return 0;
        }

        /// <summary>
        /// Can only disable; Set_AD_Create_Audio_button_and_Headphones enables the controls before
        /// calling this and the other checks.
        /// </summary>
        private void Is_Cards_OK(bool IsValid)
        {
            if (IsValid == false)
            {
                btnAD_Create_Audio_File.IsEnabled = false;
                MP3_create_headphones.IsEnabled = false;
                return;
            }
        }

        /// <summary>
        /// Disables the create controls when no voice is installed; it never enables them.
        /// </summary>
        private void Is_Voice_OK()
        {
            if (Util_Voices.Util_Are_Voices_Available(TEST_FOR_NO_VOICES_INSTALLED) == false)
            {
                btnAD_Create_Audio_File.IsEnabled = false;
                MP3_create_headphones.IsEnabled = false;
                return;
            }
        }

        /// <summary>
        /// Checks the two iTunes conditions separately: iTunes missing while adding is chosen, and
        /// a blank trimmed playlist while adding is chosen. Either one disables the create
        /// controls.
        /// </summary>
        public void Is_iTunes_OK()
        {
            if (!Util_Itunes.Check_is_iTunes_installed(TEST_FOR_NO_ITUNES_INSTALLED) && this.rbad_yes_itunes.IsChecked == true)
            {
                btnAD_Create_Audio_File.IsEnabled = false;
                MP3_create_headphones.IsEnabled = false;
            }
            string playlist = this.iTunes_PlayList.Text.Trim();
            if (this.rbad_yes_itunes.IsChecked == true && playlist.Length == 0)
            {
                btnAD_Create_Audio_File.IsEnabled = false;
                MP3_create_headphones.IsEnabled = false;
            }
        }

        /// <summary>
        /// Fades the summary panel in from opacity 0.
        /// </summary>
        public void Show_Audio_Summary_Panel()
        {
            Grid_Summary.Opacity = 0.0;
            Grid_Summary.Visibility = System.Windows.Visibility.Visible;
            Util_Animation.Run_Grid_Fade_Animation("Show", Grid_Summary, 0.35, Grid_Summary);
        }

        /// <summary>
        /// true shows the bar, its status line and the percent text, clearing the status line
        /// first. false hides all three and clears the status line.
        /// </summary>
        public void Show_progress_bar(bool show_pbar_and_qnum)
        {
            if (show_pbar_and_qnum)
            {
                PBar_Status_line.Content = String.Empty;
                pBar.Visibility = Visibility.Visible;
                PBar_Status_line.Visibility = Visibility.Visible;
                QNum.Visibility = Visibility.Visible;
            }
            else
            {
                pBar.Visibility = Visibility.Hidden;
                PBar_Status_line.Visibility = Visibility.Hidden;
                QNum.Visibility = Visibility.Hidden;
                PBar_Status_line.Content = String.Empty;
            }
        }

        /// <summary>
        /// Zeroes the bar and sets its maximum to 100, which matches the whole-percent values the
        /// worker reports.
        /// </summary>
        public void Initialize_progress_bar()
        {
            Status_line.Content = String.Empty;
            pBar.Value = 0;
            pBar.Maximum = 100;
            QNum.Text = strings_ad.zero_percent;
        }

        /// <summary>
        /// Builds card numbers 1 to N as items whose ListValue is the number. Both range comboboxes
        /// share this list as their DataContext, and the range code casts SelectedValue to int.
        /// With 12 cards, index 0 shows card 1 and the end box selects index 11, card 12. With no
        /// cards, the list is empty and the end box gets index -1, meaning no selection.
        /// </summary>
        public int AD_Populate_Number_of_Questions_Comboboxes()
        {
            int total_number_of_cards_in_this_deck = DB_Util.Get_Number_Of_Cards_In_This_Deck(MainWindow.deckid);
            ArrayList autoqacardList = new ArrayList { };
            for (int i = 1; i <= total_number_of_cards_in_this_deck; i++)
            {
                autoqacardList.Add(new New_Q_A_Time(i.ToString(), i));
            }
            this.cb_ad_beg_range.DataContext = autoqacardList;
            this.cb_ad_beg_range.DisplayMemberPath = "TextValue";
            this.cb_ad_beg_range.SelectedValuePath = "ListValue";
            this.cb_ad_beg_range.SelectedIndex = 0;
            this.cb_ad_end_range.DataContext = autoqacardList;
            this.cb_ad_end_range.DisplayMemberPath = "TextValue";
            this.cb_ad_end_range.SelectedValuePath = "ListValue";
            this.cb_ad_end_range.SelectedIndex = total_number_of_cards_in_this_deck - 1;

            return total_number_of_cards_in_this_deck;
        }

        /// <summary>
        /// All counters are zeroed, then the store fills them through ref parameters.
        /// </summary>
        public void AD_Get_Deck_Assessment_Counts()
        {
            AD_Correct = 0;
            AD_Incorrect = 0;
            AD_Unanswered = 0;
            AD_5C = 0;
            AD_4C = 0;
            AD_3C = 0;
            AD_2C = 0;
            AD_1C = 0;
            AD_5I = 0;
            AD_4I = 0;
            AD_3I = 0;
            AD_2I = 0;
            AD_1I = 0;
            DB_Util.Get_SA_Assessment_Counts_For_This_Deck(MainWindow.deckid, ref AD_Correct, ref AD_Incorrect, ref AD_Unanswered, ref AD_5C, ref AD_4C, ref AD_3C, ref AD_2C, ref AD_1C, ref AD_5I, ref AD_4I, ref AD_3I, ref AD_2I, ref AD_1I);
        }

        /// <summary>
        /// Writes each category count into its label.
        /// </summary>
        public void ADSA_Set_Deck_Assessment_Counts_Display()
        {
            ADSA_L5C_Count.Content = AD_5C.ToString();
            ADSA_L4C_Count.Content = AD_4C.ToString();
            ADSA_L3C_Count.Content = AD_3C.ToString();
            ADSA_L2C_Count.Content = AD_2C.ToString();
            ADSA_L1C_Count.Content = AD_1C.ToString();
            ADSA_L5I_Count.Content = AD_5I.ToString();
            ADSA_L4I_Count.Content = AD_4I.ToString();
            ADSA_L3I_Count.Content = AD_3I.ToString();
            ADSA_L2I_Count.Content = AD_2I.ToString();
            ADSA_L1I_Count.Content = AD_1I.ToString();
            ADSA_LU_Count.Content = AD_Unanswered.ToString();
        }

        /// <summary>
        /// Each category is shown as a percentage of all assessed cards, formatted with two
        /// decimals.
        /// </summary>
        public void ADSA_Set_Deck_Assessment_Percents_Display()
        {
            int total_counts = AD_Correct + AD_Incorrect + AD_Unanswered;
            ADSA_L5C_Percent.Content = Util.Calculate_Percentage(AD_5C, total_counts).ToString("0.00") + strings_ui.space_percent;
            ADSA_L4C_Percent.Content = Util.Calculate_Percentage(AD_4C, total_counts).ToString("0.00") + strings_ui.space_percent;
            ADSA_L3C_Percent.Content = Util.Calculate_Percentage(AD_3C, total_counts).ToString("0.00") + strings_ui.space_percent;
            ADSA_L2C_Percent.Content = Util.Calculate_Percentage(AD_2C, total_counts).ToString("0.00") + strings_ui.space_percent;
            ADSA_L1C_Percent.Content = Util.Calculate_Percentage(AD_1C, total_counts).ToString("0.00") + strings_ui.space_percent;
            ADSA_L1I_Percent.Content = Util.Calculate_Percentage(AD_1I, total_counts).ToString("0.00") + strings_ui.space_percent;
            ADSA_L2I_Percent.Content = Util.Calculate_Percentage(AD_2I, total_counts).ToString("0.00") + strings_ui.space_percent;
            ADSA_L3I_Percent.Content = Util.Calculate_Percentage(AD_3I, total_counts).ToString("0.00") + strings_ui.space_percent;
            ADSA_L4I_Percent.Content = Util.Calculate_Percentage(AD_4I, total_counts).ToString("0.00") + strings_ui.space_percent;
            ADSA_L5I_Percent.Content = Util.Calculate_Percentage(AD_5I, total_counts).ToString("0.00") + strings_ui.space_percent;
            ADSA_LU_Percent.Content = Util.Calculate_Percentage(AD_Unanswered, total_counts).ToString("0.00") + strings_ui.space_percent;
        }
        #endregion

        #region radiobuttons / checkboxes
        /// <summary>
        /// "All cards" clears the other two selection buttons by hand, disables both sub-grids and
        /// refreshes the card summary.
        /// </summary>
        private void adrb_num_Checked(object sender, RoutedEventArgs e)
        {
            adrb_roc.IsChecked = false;
            adrb_sac.IsChecked = false;
            ad_roc_grid.IsEnabled = false;
            ad_sac_grid.IsEnabled = false;
            Set_Card_Feedback_Message();
        }

        /// <summary>
        /// "Range of cards" enables only the range grid, then refreshes the summary.
        /// </summary>
        private void adrb_roc_Checked(object sender, RoutedEventArgs e)
        {
            adrb_num.IsChecked = false;
            adrb_sac.IsChecked = false;
            ad_roc_grid.IsEnabled = true;
            ad_sac_grid.IsEnabled = false;
            Set_Card_Feedback_Message();
        }

        /// <summary>
        /// "Self-assessment cards" enables only the assessment grid, then refreshes the summary.
        /// </summary>
        private void adrb_sac_Checked( object sender, RoutedEventArgs e)
        {
            adrb_num.IsChecked = false;
            adrb_roc.IsChecked = false;
            ad_roc_grid.IsEnabled = false;
            ad_sac_grid.IsEnabled = true;
            Set_Card_Feedback_Message();
        }

        /// <summary>
        /// The select-all box ticks or clears all eleven category boxes, then refreshes the card
        /// summary.
        /// </summary>
        private void ADSA_cb_Select_Click(object sender, RoutedEventArgs e)
        {
            if (ADSA_cb_Select.IsChecked == true)
            {
                ADSA_Set_All_Checkboxes(true);
            }
            else
            {
                ADSA_Set_All_Checkboxes(false);
            }
            Set_Card_Feedback_Message();
        }

        /// <summary>
        /// Sets all eleven category boxes; the select-all box itself is not touched.
        /// </summary>
        private void ADSA_Set_All_Checkboxes(bool check_true_or_false)
        {
            this.ADSA_cb_L5_C.IsChecked = check_true_or_false;
            this.ADSA_cb_L4_C.IsChecked = check_true_or_false;
            this.ADSA_cb_L3_C.IsChecked = check_true_or_false;
            this.ADSA_cb_L2_C.IsChecked = check_true_or_false;
            this.ADSA_cb_L1_C.IsChecked = check_true_or_false;
            this.ADSA_cb_L1_I.IsChecked = check_true_or_false;
            this.ADSA_cb_L2_I.IsChecked = check_true_or_false;
            this.ADSA_cb_L3_I.IsChecked = check_true_or_false;
            this.ADSA_cb_L4_I.IsChecked = check_true_or_false;
            this.ADSA_cb_L5_I.IsChecked = check_true_or_false;
            this.ADSA_cb_U.IsChecked = check_true_or_false;
        }

        /// <summary>
        /// After any single category click, select-all is checked only if all eleven categories are
        /// now checked.
        /// </summary>
        private void ADSA_cb_Click (object sender, RoutedEventArgs e)
        {
            if (ADSA_All_Checkboxes_Are_Checked() == true)
            {
                ADSA_cb_Select.IsChecked = true;
            }
            else
            {
                ADSA_cb_Select.IsChecked = false;
            }
            Set_Card_Feedback_Message();
        }

        /// <summary>
        /// True only when every one of the eleven category boxes is checked.
        /// </summary>
        private bool ADSA_All_Checkboxes_Are_Checked ()
        {
            if (ADSA_cb_L5_C.IsChecked == true &&
                ADSA_cb_L4_C.IsChecked == true &&
                ADSA_cb_L3_C.IsChecked == true &&
                ADSA_cb_L2_C.IsChecked == true &&
                ADSA_cb_L1_C.IsChecked == true &&
                ADSA_cb_L1_I.IsChecked == true &&
                ADSA_cb_L2_I.IsChecked == true &&
                ADSA_cb_L3_I.IsChecked == true &&
                ADSA_cb_L4_I.IsChecked == true &&
                ADSA_cb_L5_I.IsChecked == true &&
                ADSA_cb_U.IsChecked == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the stored count of each ticked category. For example, 5C ticked with 4 cards and U
        /// ticked with 6 cards gives 10.
        /// </summary>
        private int ADSA_SAC_Count()
        {
            int sac_count = 0;
            if (ADSA_cb_L5_C.IsChecked == true) sac_count += AD_5C;
            if (ADSA_cb_L4_C.IsChecked == true) sac_count += AD_4C;
            if (ADSA_cb_L3_C.IsChecked == true) sac_count += AD_3C;
            if (ADSA_cb_L2_C.IsChecked == true) sac_count += AD_2C;
            if (ADSA_cb_L1_C.IsChecked == true) sac_count += AD_1C;
            if (ADSA_cb_L1_I.IsChecked == true) sac_count += AD_1I;
            if (ADSA_cb_L2_I.IsChecked == true) sac_count += AD_2I;
            if (ADSA_cb_L3_I.IsChecked == true) sac_count += AD_3I;
            if (ADSA_cb_L4_I.IsChecked == true) sac_count += AD_4I;
            if (ADSA_cb_L5_I.IsChecked == true) sac_count += AD_5I;
            if (ADSA_cb_U.IsChecked == true) sac_count += AD_Unanswered;
            return sac_count;
        }

        /// <summary>
        /// Question first enables the first-question and second-answer boxes and labels, and
        /// disables the answer-first pair.
        /// </summary>
        private void rbAD_Q_A_Checked(object sender, RoutedEventArgs e)
        {
            cb_AD_QTime_First.IsEnabled = true;
            cb_AD_ATime_Second.IsEnabled = true;
            lbl_ad_qa_pause.IsEnabled = true;
            lbl_ad_auto_question_time_first.IsEnabled = true;
            lbl_ad_auto_answer_time_second.IsEnabled = true;
            cb_AD_ATime_First.IsEnabled = false;
            cb_AD_QTime_Second.IsEnabled = false;
            lbl_ad_aq_pause.IsEnabled = false;
            lbl_ad_answer_time_first.IsEnabled = false;
            lbl_ad_question_time_second.IsEnabled = false;
        }

        /// <summary>
        /// Answer first enables the first-answer and second-question boxes and labels, and disables
        /// the question-first pair.
        /// </summary>
        private void rbAD_A_Q_Checked(object sender, RoutedEventArgs e)
        {
            cb_AD_ATime_First.IsEnabled = true;
            cb_AD_QTime_Second.IsEnabled = true;
            lbl_ad_aq_pause.IsEnabled = true;
            lbl_ad_answer_time_first.IsEnabled = true;
            lbl_ad_question_time_second.IsEnabled = true;
            cb_AD_QTime_First.IsEnabled = false;
            cb_AD_ATime_Second.IsEnabled = false;
            lbl_ad_qa_pause.IsEnabled = false;
            lbl_ad_auto_question_time_first.IsEnabled = false;
            lbl_ad_auto_answer_time_second.IsEnabled = false;
        }
        #endregion
     
        #region time comboboxes

        /// <summary>
        /// Builds the four question phrase choices. SelectedValue is the displayed text, and index
        /// 3, "Do not speak a phrase", is the value Set_Speak_Feedback_Message and DoWork test for.
        /// </summary>
        public void Populate_cb_AD_Q_Phrase_ComboBox(int Qindex)
        {
            ArrayList manualQ_list = new ArrayList { };
            manualQ_list.Add(new New_Q_A_Time("Question", 0));
            manualQ_list.Add(new New_Q_A_Time("Question 1, Question 2, ...", 1));
            manualQ_list.Add(new New_Q_A_Time("Question 1 of #, Question 2 of #, ...", 2));
            manualQ_list.Add(new New_Q_A_Time("Do not speak a phrase", 3));
            cb_AD_Q_Phrase.DataContext = manualQ_list;
            cb_AD_Q_Phrase.DisplayMemberPath = "TextValue";
            cb_AD_Q_Phrase.SelectedValuePath = "TextValue";
            cb_AD_Q_Phrase.SelectedIndex = Qindex;
        }

        /// <summary>
        /// Builds the four answer phrase choices, with the same index meanings as the question
        /// list.
        /// </summary>
        public void Populate_cb_AD_A_Phrase_ComboBox(int Aindex)
        {
            ArrayList manualA_list = new ArrayList { };
            manualA_list.Add(new New_Q_A_Time("Answer", 0));
            manualA_list.Add(new New_Q_A_Time("Answer 1, Answer 2, ...", 1));
            manualA_list.Add(new New_Q_A_Time("Answer 1 of #, Answer 2 of #, ...", 2));
            manualA_list.Add(new New_Q_A_Time("Do not speak a phrase", 3));
            cb_AD_A_Phrase.DataContext = manualA_list;
            cb_AD_A_Phrase.DisplayMemberPath = "TextValue";
            cb_AD_A_Phrase.SelectedValuePath = "TextValue";
            cb_AD_A_Phrase.SelectedIndex = Aindex;
        }

        /// <summary>
        /// When not yet loaded, builds the seconds list from 1 to AD_Const.Max_QTime and shares it
        /// between both question-time boxes. It selects the stored values (a QTime of 4 gives index
        /// 3, which is 4 seconds), copies the first box's value into cur_qtime and sets Loaded
        /// through ref. When already loaded, it does nothing.
        /// </summary>
        public void Populate_cb_AD_Manual_QTime_ComboBoxes(ref bool Loaded, ref int cur_qtime, int QTime, int QTimeAQ)
        {
            if (Loaded == false)
            {
                ArrayList seconds_list = new ArrayList { };
                for (int i = 1; i <= AD_Const.Max_QTime; i++)
                {
                    seconds_list.Add(new New_Q_A_Time(i.ToString(), i));
                }
                this.cb_AD_QTime_First.DataContext = seconds_list;
                this.cb_AD_QTime_First.DisplayMemberPath = "TextValue";
                this.cb_AD_QTime_First.SelectedValuePath = "ListValue";
                this.cb_AD_QTime_First.SelectedIndex = QTime - 1;
                cur_qtime = (int)this.cb_AD_QTime_First.SelectedValue;

                this.cb_AD_QTime_Second.DataContext = seconds_list;
                this.cb_AD_QTime_Second.DisplayMemberPath = "TextValue";
                this.cb_AD_QTime_Second.SelectedValuePath = "ListValue";
                this.cb_AD_QTime_Second.SelectedIndex = QTimeAQ - 1;
                Loaded = true;
            }
        }

        /// <summary>
        /// Does the same for the two answer-time boxes with AD_Const.Max_ATime: ATime selects in
        /// cb_AD_ATime_Second and ATimeAQ in cb_AD_ATime_First.
        /// </summary>
        public void Populate_cb_AD_Manual_ATime_ComboBoxes(ref bool Loaded, ref int cur_atime, int ATime, int ATimeAQ)
        {
            if (Loaded == false)
            {
                ArrayList seconds_list = new ArrayList { };
                for (int i = 1; i <= AD_Const.Max_ATime; i++)
                {
                    seconds_list.Add(new New_Q_A_Time(i.ToString(), i));
                }
                this.cb_AD_ATime_Second.DataContext = seconds_list;
                this.cb_AD_ATime_Second.DisplayMemberPath = "TextValue";
                this.cb_AD_ATime_Second.SelectedValuePath = "ListValue";
                this.cb_AD_ATime_Second.SelectedIndex = ATime - 1;
                cur_atime = (int)this.cb_AD_ATime_Second.SelectedValue;

                this.cb_AD_ATime_First.DataContext = seconds_list;
                this.cb_AD_ATime_First.DisplayMemberPath = "TextValue";
                this.cb_AD_ATime_First.SelectedValuePath = "ListValue";
                this.cb_AD_ATime_First.SelectedIndex = ATimeAQ - 1;
                Loaded = true;
            }
        }
        #endregion

        #region voice combobox
        /// <summary>
        /// Replaces the voice list with the installed voices and adds each name to the combobox.
        /// When several voices match by name or by id, the last match is selected; with no match,
        /// the first voice is selected. With no voices installed, the combobox stays empty and
        /// nothing is selected.
        /// </summary>
        public void AD_Load_up_The_Voices_and_set_chosen_voice(string VoiceName, string VoiceID)
        {
            AD_listOfVoices.Clear();
            this.cb_AD_Voice.Items.Clear();
            AD_listOfVoices = Util_Voices.Util_GetInstalledVoices();
            if (AD_listOfVoices.Count > 0)
            {
                int v = 0;
                int select_voice = 0;
                for (v = 0; v < AD_listOfVoices.Count; v++)
                {
                    this.cb_AD_Voice.Items.Add(AD_listOfVoices[v].Name);
                    if (AD_listOfVoices[v].Name == VoiceName || AD_listOfVoices[v].Id == VoiceID)
                    {
                        select_voice = v;
                    }
                }
                this.cb_AD_Voice.SelectedIndex = select_voice;
            }
        }
        #endregion

        #region playlist
        /// <summary>
        /// Hovering the info label shows the playlist hint: the 40-character limit and what the
        /// playlist is for.
        /// </summary>
        private void lbl_itunes_playlist_info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            GM_Text_1.Content = "40 character maximum.";
            GM_Text_2.Content = "Audio file will be added to this iTunes playlist.";
            itunes_playlist_Info_Message.Visibility = Visibility.Visible;
        }

        private void lbl_itunes_playlist_info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            itunes_playlist_Info_Message.Visibility = Visibility.Hidden;
        }
        #endregion

        #region do not use itunes radiobuttons
        /// <summary>
        /// Choosing not to add to iTunes disables the playlist label and box; the stored text is
        /// kept.
        /// </summary>
        private void rbad_no_itunes_Click(object sender, RoutedEventArgs e)
        {
            iTunes_PlayList_Label.IsEnabled = false;
            iTunes_PlayList.IsEnabled = false;
        }

        /// <summary>
        /// Choosing to add to iTunes enables the playlist label and box.
        /// </summary>
        private void rbad_yes_itunes_Click(object sender, RoutedEventArgs e)
        {
            iTunes_PlayList_Label.IsEnabled = true;
            iTunes_PlayList.IsEnabled = true;
        }
        #endregion

        #region   save wav file selecton stuff
        /// <summary>
        /// Asks for an .mp3 path, starting from the stored file name. On OK, the path is split into
        /// mp3_directory and mp3_filename and the method returns true. On cancel, both fields are
        /// left unchanged and it returns false.
        /// </summary>
        public bool Get_WAV_Filename_and_Directory()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Select directory location and file name for saving audio file";
            saveFileDialog.ValidateNames = true;
            saveFileDialog.DefaultExt = ".mp3";
            saveFileDialog.Filter = "MP3 Audio File |*.mp3";
            saveFileDialog.CheckPathExists = true;
            // The dialog opens in the directory Util.Settings_Get_MP3_Directory returns for the last
            // saved directory.
            saveFileDialog.InitialDirectory = Util.Settings_Get_MP3_Directory(mp3_directory);
            saveFileDialog.FileName = mp3_filename;
            if (saveFileDialog.ShowDialog() == true)
{
                // The name and the directory are stored separately; Save_Audio_Settings persists
                // both, and the name later becomes the track name.
                mp3_directory = Path.GetDirectoryName(saveFileDialog.FileName);
                mp3_filename = Path.GetFileName(saveFileDialog.FileName);
                return true;   
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region background worker methods

        /// <summary>
        /// CancelAsync only sets CancellationPending. DoWork checks that flag between steps, so the
        /// Speak call or buffer in progress finishes first. The button is disabled so the request
        /// is made only once.
        /// </summary>
        private void btnAD_Cancel_Audio_File_Click(object sender, RoutedEventArgs e)
        {
            mp3_bgWorker.CancelAsync();
            btnAD_Cancel_Audio_File.IsEnabled = false;
        }

        /// <summary>
        /// Copies the chosen settings into the arguments for the worker. CardOrder receives the
        /// spoken sentence itself; DoWork compares it to choose the sort and also speaks it in the
        /// intro. TAQ is the pause after the question and TAA the pause after the answer, each read
        /// from the boxes that belong to the chosen order.
        /// </summary>
        public void Set_Sound_File_Args(ref Sound_File_Args ssf)
        {
            // The count comes from the filtered ad_cards list, so Prepare_Data has to have run
            // before this method.
            ssf.CardCount = ad_cards.Count;
            Number_of_mp3_phases = 2;
            ssf.ShuffleCards = false;

            if (rbad_Seq_order_asc.IsChecked == true)
            {
                ssf.CardOrder = "In order, from first to last";
            }
            else if (rbad_Seq_order_dsc.IsChecked == true)
            {
                ssf.CardOrder = "In reverse order, from last to first";
            }
            else if (rbad_Seq_order_ran.IsChecked == true)
            {
                ssf.CardOrder = "In random order";
                ssf.ShuffleCards = true;
            }

            if (rbAD_Q_A.IsChecked == true)
            {
                ssf.QADO_indicator = "QtA";
                ssf.TAQ = (int)cb_AD_QTime_First.SelectedValue;
                ssf.TAA = (int)cb_AD_ATime_Second.SelectedValue;
            }
            else if (rbAD_A_Q.IsChecked == true)
            {
                ssf.QADO_indicator = "AtQ";
                ssf.TAQ = (int)cb_AD_QTime_Second.SelectedValue;
                ssf.TAA = (int)cb_AD_ATime_First.SelectedValue;
            }

            ssf.Qphraseindex = cb_AD_Q_Phrase.SelectedIndex;
            ssf.Qphrase = cb_AD_Q_Phrase.SelectedValue.ToString();
            ssf.Aphraseindex = cb_AD_A_Phrase.SelectedIndex;
            ssf.Aphrase = cb_AD_A_Phrase.SelectedValue.ToString();
            ssf.SVolume = Math.Round(ADsliderVolume.Value);
            ssf.SRate = ADsliderRate.Value;
            // The voice combobox holds name strings, so SelectedItem is the voice name that DoWork
            // passes to SelectVoice.
            ssf.SVoice = cb_AD_Voice.SelectedItem.ToString();
 
            ssf.Trackname = mp3_filename.Trim();
            ssf.Playlist = iTunes_PlayList.Text.Trim();
            // Adding to iTunes adds a third step to the status display.
            if (rbad_yes_itunes.IsChecked == true)
            {
                adrb_add_to_itunes.IsEnabled = true;
                ssf.AddToiTunes = true;
                Number_of_mp3_phases++;
            }
            else
            {
                ssf.AddToiTunes = false;
            }
        }
#region load the cardlist objects into the card data

        /// <summary>
        /// Loads the whole deck, then filters it to the selection; the filter works on the list the
        /// load produced.
        /// </summary>
        public void Prepare_Data()
        {
            Load_Audio_Card_Content_To_List();
            Audio_Populate_Card_List();
        }

        /// <summary>
        /// Replaces ad_cards with every card of the deck and sets the counts to match, before any
        /// filtering.
        /// </summary>
        private void Load_Audio_Card_Content_To_List()
        {
            ad_cards.Clear();
            ad_cards = DB_Util.Get_List_Of_Cards_For_This_Deck(MainWindow.deckid);
            ad_number_of_cards = ad_cards.Count;
            ad_maxcardsub = ad_number_of_cards - 1;
        }

        /// <summary>
        /// Trims ad_cards to the selection in place. A range keeps the cards between the two card
        /// numbers, in either direction. Self-assessment keeps only the cards whose certainty and
        /// grade pair has its box ticked. "All cards" leaves the list unchanged.
        /// </summary>
        private void Audio_Populate_Card_List()
        {
            
            if (this.adrb_num.IsChecked == true)   // all cards are processed
            {
                // nothing is needed in this case since they are all to be spoken
            }
            else if (this.adrb_roc.IsChecked == true)  // minimize the range of cards
            {
                // The range values are 1-based card numbers. They are swapped if reversed, then
                // begfrom1 becomes the number of leading cards to drop and endfrom1 the last card
                // to keep. With 10 cards and a range from 3 to 7, three cards are cut from the
                // tail and two from the front, leaving cards 3 to 7.
                int begfrom1 = (int)this.cb_ad_beg_range.SelectedValue;
                int endfrom1 = (int)cb_ad_end_range.SelectedValue;
                if (begfrom1 > endfrom1)
                {
                    begfrom1 = (int)this.cb_ad_end_range.SelectedValue - 1;
                    endfrom1 = (int)this.cb_ad_beg_range.SelectedValue;
                }
                else
                {
                    begfrom1 = (int)this.cb_ad_beg_range.SelectedValue - 1;
                    endfrom1 = (int)this.cb_ad_end_range.SelectedValue;
                }
                int remove_index = 0;
                // The tail is trimmed first, so the following removals at index 0 take cards from
                // the front only.
                while (endfrom1 < ad_cards.Count)
                {
                    remove_index = ad_cards.Count - 1;
                    ad_cards.RemoveAt(remove_index);
                }
                remove_index = 0;
                while (begfrom1 > 0)
                {
                    ad_cards.RemoveAt(remove_index);     // remove card at this location
                    begfrom1--;
                }
            }
            else if (this.adrb_sac.IsChecked == true) // minimize to only the selected self-assessed cards
            {
                // i advances only when a card is kept, because RemoveAt shifts the next card into
                // position i.
                for (int i = 0; i < ad_cards.Count; )
                {
                    bool answer_4_this_card = false;
                    if (ad_cards[i].sacertain == "5" && ad_cards[i].saanswer == "C" && this.ADSA_cb_L5_C.IsChecked == true)
                    {
                        answer_4_this_card = true;
                    }
                    else if (ad_cards[i].sacertain == "4" && ad_cards[i].saanswer == "C" && this.ADSA_cb_L4_C.IsChecked == true)
                    {
                        answer_4_this_card = true;
                    }
                    else if (ad_cards[i].sacertain == "3" && ad_cards[i].saanswer == "C" && this.ADSA_cb_L3_C.IsChecked == true)
                    {
                        answer_4_this_card = true;
                    }
                    else if (ad_cards[i].sacertain == "2" && ad_cards[i].saanswer == "C" && this.ADSA_cb_L2_C.IsChecked == true)
                    {
                        answer_4_this_card = true;
                    }
                    else if (ad_cards[i].sacertain == "1" && ad_cards[i].saanswer == "C" && this.ADSA_cb_L1_C.IsChecked == true)
                    {
                        answer_4_this_card = true;
                    }
                    else if (ad_cards[i].sacertain == "1" && ad_cards[i].saanswer == "I" && this.ADSA_cb_L1_I.IsChecked == true)
                    {
                        answer_4_this_card = true;
                    }
                    else if (ad_cards[i].sacertain == "2" && ad_cards[i].saanswer == "I" && this.ADSA_cb_L2_I.IsChecked == true)
                    {
                        answer_4_this_card = true;
                    }
                    else if (ad_cards[i].sacertain == "3" && ad_cards[i].saanswer == "I" && this.ADSA_cb_L3_I.IsChecked == true)
                    {
                        answer_4_this_card = true;
                    }
                    else if (ad_cards[i].sacertain == "4" && ad_cards[i].saanswer == "I" && this.ADSA_cb_L4_I.IsChecked == true)
                    {
                        answer_4_this_card = true;
                    }
                    else if (ad_cards[i].sacertain == "5" && ad_cards[i].saanswer == "I" && this.ADSA_cb_L5_I.IsChecked == true)
                    {
                        answer_4_this_card = true;
                    }
                    else if (ad_cards[i].sacertain == "0" && ad_cards[i].saanswer == "U" && this.ADSA_cb_U.IsChecked == true)
                    {
                        answer_4_this_card = true;
                    }
                    if (answer_4_this_card == false)
                    {
                        ad_cards.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            // The counts are recomputed after filtering; an empty result gives 0 cards and a
            // maximum index of -1.
            ad_number_of_cards = ad_cards.Count;
            ad_maxcardsub = ad_cards.Count - 1;
        }
#endregion

        /// <summary>
        /// Turns on progress reports and cancellation and attaches the DoWork, progress and
        /// completion handlers. The flag ensures this happens only once, because attaching again
        /// would make each event run its handler twice.
        /// </summary>
        public void Set_up_mp3_bgWorker()
        {
            if (this.MP3_Background_Worker_Has_Been_Set_Up == false)
            {
                mp3_bgWorker.WorkerReportsProgress = true;
                mp3_bgWorker.WorkerSupportsCancellation = true;
                mp3_bgWorker.DoWork += new DoWorkEventHandler(mp3_bgWorker_DoWork);
                mp3_bgWorker.ProgressChanged += new ProgressChangedEventHandler(wav_bgWorker_ProgressChanged);
                mp3_bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(wav_bgWorker_RunWorkerCompleted);
                this.MP3_Background_Worker_Has_Been_Set_Up = true;
            }
        }

#region  code that actually fires off the creation of the mp3 file

        /// <summary>
        /// Returns the pause in milliseconds between progress reports; more cards give a shorter
        /// pause. Above 45 cards it is 5 ms, each lower band of five adds 5 ms, and 5 or fewer
        /// cards get 50 ms. For example, 30 cards fall in the band above 25 and get 25 ms, while 3
        /// cards get 50 ms.
        /// </summary>
        private static int Calculate_sleep_time(int maxsub)
        {
            int sleep_time = 50;
            if (maxsub > 45)
            {
                sleep_time = 5;
            }
            else if (maxsub > 40)
            {
                sleep_time = 10;
            }
            else if (maxsub > 35)
            {
                sleep_time = 15;
            }
            else if (maxsub > 30)
            {
                sleep_time = 20;
            }
            else if (maxsub > 25)
            {
                sleep_time = 25;
            }
            else if (maxsub > 20)
            {
                sleep_time = 30;
            }
            else if (maxsub > 15)
            {
                sleep_time = 35;
            }
            else if (maxsub > 10)
            {
                sleep_time = 40;
            }
            else if (maxsub > 5)
            {
                sleep_time = 45;
            }
            return sleep_time;
        }

        /// <summary>
        /// Copies every card into a new Ocard in list order, reporting a percentage and pausing
        /// after each. The leading report of 0 marks the start of a step for the progress handler.
        /// With 5 cards, Max is 4 and the reports are 25, 50, 75, 100 and 100. A cancel stops the
        /// copying early and leaves ad_ocards partial; an empty list reports nothing.
        /// </summary>
        public void Sort_Ascending(int sleep_time)
        {
            int percent = 0;
            ad_ocards.Clear();
            if (ad_cards.Count > 0)
            {
                int L = 0;
                int Max = ad_cards.Count -1;
                mp3_bgWorker.ReportProgress(0);
                Thread.Sleep(sleep_time);
                while ((L <= Max) && (mp3_bgWorker.CancellationPending == false))
                {
                    Ocard oc = new Ocard { };
                    oc.id = ad_cards[L].id;
                    oc.qfragment = ad_cards[L].question;
                    oc.afragment = ad_cards[L].answer;
                    oc.pos = ad_cards[L].pos;
                    oc.manualshuffledpos = ad_cards[L].manualshuffledpos;
                    oc.autoshuffledpos = ad_cards[L].autoshuffledpos;
                    oc.grade = ad_cards[L].saanswer;
                    oc.certainty = ad_cards[L].sacertain;
                    oc.codealpha = ad_cards[L].codealpha;
                    oc.codenum = ad_cards[L].codenum;
                    oc.deckcode = ad_cards[L].deckcode;
                    ad_ocards.Add(oc);

                    L++;
                    if ((L) > Max)
                    {
                        percent = 100;
                    }
                    else
                    {
                        percent = (int)(((float)(L) / (float)(Max)) * 100.00F);
                    }
                    mp3_bgWorker.ReportProgress(percent);
                    Thread.Sleep(sleep_time);
                }
            }
        }

        /// <summary>
        /// Copies the cards from the last index down to the first. IDX counts the copies for the
        /// percentage, which follows the same pattern as Sort_Ascending.
        /// </summary>
        public void Sort_Descending(int sleep_time)
        {
            int percent = 0;
            ad_ocards.Clear();
            if (ad_cards.Count > 0)
            {
                int HL = 0;
                int HMax = ad_cards.Count - 1;
                int IDX = 0;
                int IDXMax = ad_cards.Count - 1;
                mp3_bgWorker.ReportProgress(0);
                Thread.Sleep(sleep_time);
                while ((HMax >= HL) && (mp3_bgWorker.CancellationPending == false))
                {
                    Ocard oc = new Ocard { };
                    oc.id = ad_cards[HMax].id;
                    oc.qfragment = ad_cards[HMax].question;
                    oc.afragment = ad_cards[HMax].answer;
                    oc.pos = ad_cards[HMax].pos;
                    oc.manualshuffledpos = ad_cards[HMax].manualshuffledpos;
                    oc.autoshuffledpos = ad_cards[HMax].autoshuffledpos;
                    oc.grade = ad_cards[HMax].saanswer;
                    oc.certainty = ad_cards[HMax].sacertain;
                    oc.codealpha = ad_cards[HMax].codealpha;
                    oc.codenum = ad_cards[HMax].codenum;
                    oc.deckcode = ad_cards[HMax].deckcode;
                    ad_ocards.Add(oc);

                    HMax--;
                    IDX++;

                    if ((IDX) > IDXMax)
                    {
                        percent = 100;
                    }
                    else
                    {
                        percent = (int)(((float)(IDX) / (float)(IDXMax)) * 100.00F);
                    }
                    mp3_bgWorker.ReportProgress(percent);
                    Thread.Sleep(sleep_time);
                }
            }
        }

        /// <summary>
        /// Builds a shuffled order by picking a random remaining card, copying it and removing it
        /// from ad_cards, so each card appears exactly once and ad_cards ends up empty. With 4
        /// cards, R is 3 and the reports are 33, 66, 100 and 100.
        /// </summary>
        public void Sort_Random(int sleep_time)
        {
            int percent = 0;
            ad_ocards.Clear();
            if (ad_cards.Count > 0)
            {
                int R = ad_cards.Count - 1;
                int i = 0;
                int RMax = ad_cards.Count;
                int IDX = 0;
                mp3_bgWorker.ReportProgress(0);
                Thread.Sleep(sleep_time);
                Random rand = new Random();
                while ((i <= R) && (mp3_bgWorker.CancellationPending == false))
                {
                    // rand.Next excludes its upper bound, and RMax drops by one with each removal,
                    // so the pick is always a valid index into the shrinking list.
                    int subtorand = rand.Next(0, RMax);
                    Ocard oc = new Ocard { };
                    oc.id = ad_cards[subtorand].id;
                    oc.qfragment = ad_cards[subtorand].question;
                    oc.afragment = ad_cards[subtorand].answer;
                    oc.pos = ad_cards[subtorand].pos;
                    oc.manualshuffledpos = ad_cards[subtorand].manualshuffledpos;
                    oc.autoshuffledpos = ad_cards[subtorand].autoshuffledpos;
                    oc.grade = ad_cards[subtorand].saanswer;
                    oc.certainty = ad_cards[subtorand].sacertain;
                    oc.codealpha = ad_cards[subtorand].codealpha;
                    oc.codenum = ad_cards[subtorand].codenum;
                    oc.deckcode = ad_cards[subtorand].deckcode;
                    ad_ocards.Add(oc);
                    ad_cards.RemoveAt(subtorand);

                    RMax--;
                    i++;
                    IDX++;
                    if (IDX > R)
                    {
                        percent = 100;
                    }
                    else
                    {
                        percent = (int)(((float)(IDX) / (float)(R)) * 100.00F);
                    }
                    mp3_bgWorker.ReportProgress(percent);
                    Thread.Sleep(sleep_time);
                }
            }
        }

        /// <summary>
        /// Builds the audio file on the worker thread in marked steps: AD1 and AD2 read the
        /// arguments, AD3 orders and speaks the cards, AD4 encodes to MP3, AD5 writes the ID3 tag
        /// and AD6 adds the file to iTunes. Every action first checks CancellationPending. A cancel
        /// ends with e.Cancel set, and an exception reaches the completion handler as e.Error while
        /// Current_Step still names the step that failed.
        /// </summary>
        private void mp3_bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Current_Step = "AD1";
            begin_mp3_time = DateTime.Now;
            // The arguments arrive through e.Argument and are the Sound_File_Args object the
            // worker was started with.
            Sound_File_Args SFA = (Sound_File_Args)e.Argument;

            Current_Step = "AD2";
            if (SFA.AddToiTunes)
            {
                Wanted_To_Add_To_iTunes = true;
            }

            int i;
            // Pauses: half a second between sections, TAQ seconds after each question and TAA
            // seconds after each answer.
            TimeSpan short_break = new TimeSpan(0, 0, 0, 0, 500);
            TimeSpan question_break = new TimeSpan(0, 0, SFA.TAQ);
            TimeSpan answer_break = new TimeSpan(0, 0, SFA.TAA);
            // The pause is chosen from ad_cards.Count before sorting, because Sort_Random empties
            // that list.
            int sleep_time = Calculate_sleep_time(ad_cards.Count);
            // Any order text other than the two exact strings gives a random order.
            if (SFA.CardOrder == "In order, from first to last")
            {
                Sort_Ascending(sleep_time);
            }
            else if (SFA.CardOrder == "In reverse order, from last to first")
            {
                Sort_Descending(sleep_time);
            }
            else
            {
                Sort_Random(sleep_time);
            }

            String question_phrase = String.Empty;
            String answer_phrase = String.Empty;
            String intro_text = String.Empty;
            // Phrase index 3 means only the card text is spoken, without "Question" or "Answer"
            // before it.
            Boolean speakQ = (SFA.Qphraseindex != 3);
            Boolean speakA = (SFA.Aphraseindex != 3);
            String fin = " Well done!";
            int card_number = 0;
            // The card total used in "of #" phrases is fixed before the loop.
            int ocards_count = ad_number_of_cards;
            sub_numerator = 0;
            // One progress step per card plus 15 for the milestones after the cards. With 10 cards
            // the denominator is 35, and after the loop the bar shows 10 / 35, which is 28
            // percent.
            sub_denominator = ad_number_of_cards * 2 + 15; 
            var Spt_synth = new System.Speech.Synthesis.SpeechSynthesizer();
            var Spt_stream = new MemoryStream();
            var Spt_builder = new System.Speech.Synthesis.PromptBuilder();

            Current_Step = "AD3";

            if (mp3_bgWorker.CancellationPending == false)
            {
                // Speech goes into the memory stream as wave data, which the encoding step reads
                // later.
                Spt_synth.SetOutputToWaveStream(Spt_stream);

                if (mp3_bgWorker.CancellationPending == false)
                {
                    // The synthesizer takes whole numbers: volume on a 0 to 100 scale and rate on
                    // a -10 to 10 scale. Convert.ToInt32 rounds the slider values.
                    Spt_synth.Volume = System.Convert.ToInt32(SFA.SVolume);
                }

                if (mp3_bgWorker.CancellationPending == false)
                {
                    Spt_synth.Rate = System.Convert.ToInt32(SFA.SRate);
                }

                if (mp3_bgWorker.CancellationPending == false)
                {
                    // The voice is selected by the name taken from the combobox.
                    Spt_synth.SelectVoice(SFA.SVoice);
                }

                // Three reusable silence prompts: the short break, the pause after a question and
                // the pause after an answer.
                Spt_builder.ClearContent();
                Spt_builder.AppendBreak(short_break);
                var Spt_builder_qpb = new System.Speech.Synthesis.PromptBuilder();
                Spt_builder_qpb.ClearContent();
                Spt_builder_qpb.AppendBreak(question_break);
                var Spt_builder_apb = new System.Speech.Synthesis.PromptBuilder();
                Spt_builder_apb.ClearContent();
                Spt_builder_apb.AppendBreak(answer_break);

                // The spoken date uses the full month name, a two-digit day and a four-digit year.
                string workingdate = DateTime.Now.ToString("MMMM dd yyyy");

                if (mp3_bgWorker.CancellationPending == false)
                {
                    Spt_synth.Speak(Spt_builder);
                }
                if (mp3_bgWorker.CancellationPending == false)
                {
                    Spt_synth.Speak(" Welcome to your study-on-the-go audio file, created " + workingdate + ".");
                }
                if (mp3_bgWorker.CancellationPending == false)
                {
                    Spt_synth.Speak(Spt_builder);
                }
                // The intro uses "card" for exactly one card and "cards" otherwise, then names the
                // deck and the course from the arguments.
                intro_text = "Your file has " + ad_number_of_cards.ToString();
                if (ad_number_of_cards == 1)
                {
                    intro_text += " card ";
                }
                else
                {
                    intro_text += " cards ";
                }
                intro_text += "from the deck, " + SFA.DeckName + ", ";
                intro_text += "from the course, " + SFA.CourseName + ".";
                if (mp3_bgWorker.CancellationPending == false)
                {
                    Spt_synth.Speak(intro_text);
                }
                // The order sentence chosen in Set_Sound_File_Args is spoken as part of the intro.
                if (ad_number_of_cards == 1)
                {
                    intro_text = "The card will be spoken " + SFA.CardOrder + " ,";
                }
                else
                {
                    intro_text = "The cards will be spoken " + SFA.CardOrder + " ,";
                }
                if (SFA.QADO_indicator == "QtA")
                {
                    intro_text += " question first then answer.";
                }
                else if (SFA.QADO_indicator == "AtQ")
                {
                    intro_text += " answer first then question.";
                }
                if (mp3_bgWorker.CancellationPending == false)
                {
                    Spt_synth.Speak(intro_text);
                }
                if (mp3_bgWorker.CancellationPending == false)
                {
                    Spt_synth.Speak("Let's begin.");
                }
                if (mp3_bgWorker.CancellationPending == false)
                {
                    Spt_synth.Speak(Spt_builder);
                }

                // This report of 0 comes after the sort has reported higher values, so the
                // progress handler moves the status to step 2. With an empty list the sort reports
                // nothing, and the status stays at step 1.
                i = 0;
                mp3_bgWorker.ReportProgress(i);
                    
                if (ad_number_of_cards > 0)
                {
                    while ((i <= (ad_maxcardsub)) && (mp3_bgWorker.CancellationPending == false))
                    {
                        if (speakQ)
                        {
                            // Phrase index 0 speaks "Question", 1 adds the card number and 2 adds
                            // the number and the total. The third card of ten with index 2 speaks
                            // "Question 3 of 10".
                            if (SFA.Qphraseindex == 0)
                            {
                                question_phrase = "Question ";
                            }
                            else if (SFA.Qphraseindex == 1)
                            {
                                card_number = (i + 1);
                                question_phrase = "Question " + card_number.ToString();
                            }
                            else if (SFA.Qphraseindex == 2)
                            {
                                card_number = (i + 1);
                                question_phrase = "Question " + card_number.ToString() + " of " + ocards_count.ToString();
                            }
                        }

                        if (speakA)
                        {
                            if (SFA.Aphraseindex == 0)
                            {
                                answer_phrase = "Answer ";
                            }
                            else if (SFA.Aphraseindex == 1)
                            {
                                card_number = (i + 1);
                                answer_phrase = "Answer " + card_number.ToString();
                            }
                            else if (SFA.Aphraseindex == 2)
                            {
                                card_number = (i + 1);
                                answer_phrase = "Answer " + card_number.ToString() + " of " + ocards_count.ToString();
                            }
                        }

                        // Question first speaks the phrase, the question, the question pause, the
                        // phrase, the answer and the answer pause. Answer first speaks the same
                        // items with answer and question swapped. Any other indicator speaks
                        // nothing for the card, but the loop still advances.
                        if (SFA.QADO_indicator == "QtA")
                        {
                            if (speakQ && mp3_bgWorker.CancellationPending == false)
                            {
                                Spt_synth.Speak(question_phrase);
                            }
                            if (mp3_bgWorker.CancellationPending == false)
                            {
                                Spt_synth.Speak(ad_ocards[i].qfragment);
                            }
                            if (mp3_bgWorker.CancellationPending == false)
                            {
                                Spt_synth.Speak(Spt_builder_qpb);
                            }
                            if (speakA && mp3_bgWorker.CancellationPending == false)
                            {
                                Spt_synth.Speak(answer_phrase);
                            }
                            if (mp3_bgWorker.CancellationPending == false)
                            {
                                Spt_synth.Speak(ad_ocards[i].afragment);
                            }
                            if (mp3_bgWorker.CancellationPending == false)
                            {
                                Spt_synth.Speak(Spt_builder_apb);
                            }
                        }
                        else if (SFA.QADO_indicator == "AtQ")
                        {
                            if (speakA && mp3_bgWorker.CancellationPending == false)
                            {
                                Spt_synth.Speak(answer_phrase);
                            }
                            if (mp3_bgWorker.CancellationPending == false)
                            {
                                Spt_synth.Speak(ad_ocards[i].afragment);
                            }
                            if (mp3_bgWorker.CancellationPending == false)
                            {
                                Spt_synth.Speak(Spt_builder_apb);
                            }
                            if (speakQ && mp3_bgWorker.CancellationPending == false)
                            {
                                Spt_synth.Speak(question_phrase);
                            }
                            if (mp3_bgWorker.CancellationPending == false)
                            {
                                Spt_synth.Speak(ad_ocards[i].qfragment);
                            }
                            if (mp3_bgWorker.CancellationPending == false)
                            {
                                Spt_synth.Speak(Spt_builder_qpb);
                            }
                        }
                        i++;
                        // Each card adds one progress step, never past the denominator.
                        if (sub_numerator < sub_denominator)
                        {
                            sub_numerator++;
                            mp3_bgWorker.ReportProgress((int)(((float)(sub_numerator) / (float)(sub_denominator)) * 100.00F));
                        }
                    }
                }
            }
            // The closing line and a short break are spoken only if no cancel is pending.
            // SetOutputToNull then detaches the synthesizer from Spt_stream before the encoding
            // step reads it.
            if (mp3_bgWorker.CancellationPending == false)
            {
                if (mp3_bgWorker.CancellationPending == false)
                {
                    Spt_synth.Speak("That was the last card in your study-on-the-go audio file." + fin);
                }
                if (mp3_bgWorker.CancellationPending == false)
                {
                    Spt_synth.Speak(Spt_builder);
                }
                if (mp3_bgWorker.CancellationPending == false)
                {
                    Spt_synth.SetOutputToNull();
                }
            }

            Current_Step = "AD4";

            // AD4 encodes the spoken audio to MP3. Two milestone steps are counted around opening
            // the reader.
            if (mp3_bgWorker.CancellationPending == false)
            {
                if (sub_numerator < sub_denominator)
                {
                    if (mp3_bgWorker.CancellationPending == false)
                    {
                        sub_numerator++;
                        mp3_bgWorker.ReportProgress((int)(((float)(sub_numerator) / (float)(sub_denominator)) * 100.00F));
                    }
                }
                // The reader is built from SFA.TempFileName and the spoken stream. The sink writer
                // below writes to SFA.TempFileName, and the using blocks dispose the reader and
                // encoder when done.
                using (var reader = new MediaFoundationReader(SFA.TempFileName, Spt_stream))
                {
                    if (sub_numerator < sub_denominator)
                    {
                        if (mp3_bgWorker.CancellationPending == false)
                        {
                            sub_numerator++;
                            mp3_bgWorker.ReportProgress((int)(((float)(sub_numerator) / (float)(sub_denominator)) * 100.00F));
                        }
                    }
                    if (mp3_bgWorker.CancellationPending == false)
                    {
                        // The MP3 output type is chosen at 192000 bits per second to match the
                        // reader's wave format.
                        using (var encoder = new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(AudioSubtypes.MFAudioFormat_MP3, reader.WaveFormat, 192000)))
                        {
                            // Only PCM or IEEE float input is accepted. Anything else throws,
                            // which ends the worker and shows the error panel for step AD4.
                            if (reader.WaveFormat.Encoding != WaveFormatEncoding.Pcm && reader.WaveFormat.Encoding != WaveFormatEncoding.IeeeFloat)
                                throw new ArgumentException("Encode input format must be PCM or IEEE float");
                            var input_type = new MediaType(reader.WaveFormat);
                            var sink_writer = MediaFoundationEncoder.CreateSinkWriter(SFA.TempFileName);
                            try
                            {
                                // AddStream returns the new stream index in i, reusing the card
                                // counter. The input type is set on that same stream index.
                                sink_writer.AddStream(encoder.outputMediaType.MediaFoundationObject, out i);
                                sink_writer.SetInputMediaType(i, input_type.MediaFoundationObject, null);
                                // The buffer holds four seconds of input; at 44,100 bytes per
                                // second that is 176,400 bytes.
                                byte[] buffer = new byte[reader.WaveFormat.AverageBytesPerSecond * 4];
                                sink_writer.BeginWriting();
                                int buffer_count = 0;

                                long curpos = 0;
                                long duration = 0;
                                do
                                {
                                    // ConvertOneBuffer returns the time it wrote in 100-ns units,
                                    // and 0 ends the loop. curpos advances by that amount so the
                                    // next call continues where this one stopped.
                                    duration = MediaFoundationEncoder.ConvertOneBuffer(sink_writer, i, reader, curpos, buffer);
                                    curpos += duration;
                                    buffer_count++;
                                    // Every 15th buffer adds a progress step, but never above
                                    // denominator - 5. That leaves room for the milestone steps
                                    // that follow encoding.
                                    if (((buffer_count % 15) == 0) && (sub_numerator < sub_denominator-5))
                                    {
                                        sub_numerator++;
                                        mp3_bgWorker.ReportProgress((int)(((float)(sub_numerator) / (float)(sub_denominator)) * 100.00F));
                                    }
                                } while ((duration > 0) && (mp3_bgWorker.CancellationPending == false));
                                // DoFinalize completes the output. The finally block releases the
                                // sink writer and the input media type whether or not writing
                                // succeeded.
                                sink_writer.DoFinalize();
                            }
                            finally
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(sink_writer);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(input_type.MediaFoundationObject);
                            }
                        }
                    }
                }
            }

            // AD5 writes the tag. The tag is read from audiopathandfilename, set to ID3v2.3 (minor
            // version 3), given title, artist, album, genre and year text frames, and saved with
            // SFA.TempFileName as the target argument.
            if (mp3_bgWorker.CancellationPending == false)
            {
                Current_Step = "AD5";

                if (sub_numerator < sub_denominator)
                {
                    sub_numerator++;
                    mp3_bgWorker.ReportProgress((int)(((float)(sub_numerator) / (float)(sub_denominator)) * 100.00F));
                }

                /*************************************************************************
                * ID3 tagging section
                *************************************************************************/
                ID3Info WorkingID3Tag = new ID3Info(audiopathandfilename, false);
                // Minor version 3 selects ID3v2.3, which uses the four-letter frame ids set below.
                int WorkingID3MinorVersion = 3;
                WorkingID3Tag.ID3v2Info.SetMinorVersion(WorkingID3MinorVersion);
                // TIT2 holds the track name, TPE1 the deck name, TALB the course name, TCON the
                // genre text and TYER the current year.
                WorkingID3Tag.ID3v2Info.SetTextFrame("TIT2", SFA.Trackname);
                WorkingID3Tag.ID3v2Info.SetTextFrame("TPE1", SFA.DeckName);
                WorkingID3Tag.ID3v2Info.SetTextFrame("TALB", SFA.CourseName);
                WorkingID3Tag.ID3v2Info.SetTextFrame("TCON", strings_ad.genre_tag);
                WorkingID3Tag.ID3v2Info.SetTextFrame("TYER", DateTime.Today.Year.ToString());
                
                if (sub_numerator < sub_denominator)
                {
                    sub_numerator++;
                    mp3_bgWorker.ReportProgress((int)(((float)(sub_numerator) / (float)(sub_denominator)) * 100.00F));
                }

                if (mp3_bgWorker.CancellationPending == false)
                {
                    // The picture comes from a resource embedded in this assembly; if it is
                    // missing, no picture frame is added.
                    Stream resourceobj = this.GetType().Assembly.GetManifestResourceStream("AlneVia.pngs.Owl_mp3.png");
                    if (resourceobj != null)
                    {
                        string mimetype = null;
                        // The PNG content type is read from the ".png" key under
                        // HKEY_CLASSES_ROOT. With no such key the type is empty, and the image
                        // check below then skips the picture.
                        RegistryKey pngkey = Registry.ClassesRoot.OpenSubKey(".png");
                        if (pngkey == null)
                            mimetype = String.Empty;
                        else
                        {
                            mimetype = pngkey.GetValue("Content Type").ToString();
                            pngkey.Close();
                        }
                        if (sub_numerator < sub_denominator)
                        {
                            sub_numerator++;
                            mp3_bgWorker.ReportProgress((int)(((float)(sub_numerator) / (float)(sub_denominator)) * 100.00F));
                        }

                        if (mp3_bgWorker.CancellationPending == false)
                        {
                            // A picture frame is added only when the content type starts with
                            // "image".
                            if (mimetype.StartsWith("image"))
                            {
                                // The resource bytes are copied into a memory stream, which the
                                // picture frame takes as its data.
                                MemoryStream picimgtostream = new MemoryStream();
                                byte[] buffer = new byte[resourceobj.Length];
                                resourceobj.Read(buffer, 0, buffer.Length);
                                picimgtostream.Write(buffer, 0, buffer.Length);

                                // The frame has no flags, an empty description, ASCII text
                                // encoding, the registry content type and the picture type Other.
                                AttachedPictureFrame picture_frame = new AttachedPictureFrame(
                                                        FrameFlags.None,
                                                        String.Empty,
                                                        TextEncodings.Ascii,
                                                        mimetype,
                                                        AttachedPictureFrame.PictureTypes.Other,
                                                        picimgtostream);

                                WorkingID3Tag.ID3v2Info.AttachedPictureFrames.Add(picture_frame);
                            }
                        }
                        // The picture's bytes are copied by now, so the resource stream is done.
                        resourceobj.Dispose();
                    }
                }

                if (mp3_bgWorker.CancellationPending == false && sub_numerator < sub_denominator)
                {
                    sub_numerator++;
                    mp3_bgWorker.ReportProgress((int)(((float)(sub_numerator) / (float)(sub_denominator)) * 100.00F));
                }

                // Marks the v2 tag as present before the save.
                WorkingID3Tag.ID3v2Info.HaveTag = true;
                WorkingID3Tag.Save(WorkingID3Tag.ID3v2Info.VersionInfo.Minor, SFA.TempFileName);
                // end of ID3 tag process
            }

            // Fills the remaining progress steps up to 100 percent, pausing between them, unless a
            // cancel is pending.
            while (sub_numerator < sub_denominator && mp3_bgWorker.CancellationPending == false)
            {
                sub_numerator++;
                mp3_bgWorker.ReportProgress((int)(((float)(sub_numerator) / (float)(sub_denominator)) * 100.00F));
                Thread.Sleep(sleep_time);
            }

            // The failure flag is reset here, so only the iTunes step below can set it for this
            // run.
            Failed_Add_To_iTunes = false;

            // The cancel button belongs to the UI thread, so the worker uses a synchronous
            // dispatcher call at Send priority to disable it. From here on, the iTunes step cannot
            // be cancelled from the button.
            CancelButtonDelegate cbd = new CancelButtonDelegate(btnAD_Cancel_Audio_File.SetValue);
            this.Dispatcher.Invoke(cbd, System.Windows.Threading.DispatcherPriority.Send, new object[] { Button.IsEnabledProperty, false });

            // AD6 adds the file to iTunes. The report of 0 moves the status to step 3, and the
            // rest of this step paces the bar through fixed bands: 16, 26, 36, 46 and 56, up to 80
            // while the add runs, then 100.
            if (mp3_bgWorker.CancellationPending == false && SFA.AddToiTunes == true)
            {
                Current_Step = "AD6";
                i = 0;
                mp3_bgWorker.ReportProgress(i);

                while ( i <= 15)
                {
                    i++;
                    mp3_bgWorker.ReportProgress(i);
                    Thread.Sleep(sleep_time);
                }
                // Installation is checked again here with the test flag turned off.
                if (Util_Itunes.Check_is_iTunes_installed(false))
                {
                    Failed_Add_To_iTunes = false;
                    while (i <= 25)
                    {
                        i++;
                        mp3_bgWorker.ReportProgress(i);
                        Thread.Sleep(sleep_time);
                    }
                    try
                    {
                        // Starts or attaches to iTunes through COM, then reads the playlists of
                        // its library.
                        mp3_iTunes = new iTunesApp();
                        while (i <= 35)
                        {
                            i++;
                            mp3_bgWorker.ReportProgress(i);
                            Thread.Sleep(sleep_time);
                        }

                        IITPlaylistCollection playlists = mp3_iTunes.LibrarySource.Playlists;
                        while (i <= 45)
                        {
                            i++;
                            mp3_bgWorker.ReportProgress(i);
                            Thread.Sleep(sleep_time);
                        }
                        // The playlist is looked up by name and created when no playlist of that
                        // name exists.
                        IITUserPlaylist user_playlist = (IITUserPlaylist)playlists[SFA.Playlist];
                        if (user_playlist == null)
                        {
                            user_playlist = (IITUserPlaylist)mp3_iTunes.CreatePlaylist(SFA.Playlist);
                        }
                        while (i <= 55)
                        {
                            i++;
                            mp3_bgWorker.ReportProgress(i);
                            Thread.Sleep(sleep_time);
                        }
                        IITOperationStatus add_status = null;
                        if (user_playlist != null)
                        {
                            // The final file path is added, and the operation status is polled
                            // until it reports that the add is finished.
                            add_status = user_playlist.AddFile(SFA.FileName);
                            while (add_status.InProgress)
                            {
                                if (i < 80)
                                {
                                    i++;
                                }
                                mp3_bgWorker.ReportProgress(i);
                                Thread.Sleep(sleep_time);
                            }
                            // Once the add has finished, the bar is walked on to 100 and held
                            // there with a last report.
                            while (i < 100)
                            {
                                i++;
                                mp3_bgWorker.ReportProgress(i);
                                Thread.Sleep(sleep_time);
                            }
                            i = 100;
                            mp3_bgWorker.ReportProgress(i);
                            Thread.Sleep(sleep_time);
                        }
                        // Local COM references are dropped so the garbage collection in the
                        // finally block can release them.
                        playlists = null;
                        user_playlist = null;
                        add_status = null;
                    }
                    catch
                    {
                        // Any exception in the iTunes step sets the failure flag instead of
                        // failing the worker, so the file still counts as created.
                        Failed_Add_To_iTunes = true;
                    }
                    finally
                    {
                        // FinalReleaseComObject drops all references to the iTunes object. The
                        // collect, wait, collect sequence lets finalizers release any other COM
                        // wrappers left from this step.
                        if (mp3_iTunes != null && System.Runtime.InteropServices.Marshal.IsComObject(mp3_iTunes))
                        {
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(mp3_iTunes);
                        }
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    }
                }
                else
                {
                    Failed_Add_To_iTunes = true;
                }
            }
            // The synthesizer is detached and disposed in both branches; only a pending cancel
            // also marks the result as cancelled, which the completion handler reads from
            // e.Cancelled.
            if (mp3_bgWorker.CancellationPending == true)
            {
                if (Spt_synth != null)
                {
                    Spt_synth.SetOutputToNull();
                    Spt_synth.Dispose();
                }
                e.Cancel = true;
            }
            else if (Spt_synth != null)
            {
                Spt_synth.SetOutputToNull();
                Spt_synth.Dispose();
            }
        }

        /// <summary>
        /// Runs on the UI thread for each worker report. Steps are told apart by a report of 0 that
        /// follows a bar above 1 percent: the sort's leading 0 shows step 1, the 0 before speaking
        /// advances to step 2, and the 0 at AD6 advances to step 3. A phase above
        /// Number_of_mp3_phases keeps the old text, and every report updates the percent text and
        /// the bar.
        /// </summary>
        private void wav_bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 0)
            {
                if (Allow_mp3_phase_change == true)
                {
                    mp3phase++;
                    Allow_mp3_phase_change = false;
                }
                if (mp3phase <= Number_of_mp3_phases)
                {
                    if (mp3phase == 1)
                    {
                        Status_line.Content = "Step 1 of " + Number_of_mp3_phases.ToString() + " is being performed";
                        PBar_Status_line.Content = "Preparing audio file";
                    }
                    else if (mp3phase == 2)
                    {
                        Status_line.Content = "Step 2 of " + Number_of_mp3_phases.ToString() + " is being performed";
                        PBar_Status_line.Content = "Creating audio file";
                    }
                    else if (mp3phase == 3)
                    {
                        Status_line.Content = "Step 3 of " + Number_of_mp3_phases.ToString() + " is being performed";
                        PBar_Status_line.Content = "Adding audio file to iTunes";
                    }
                }
            }
            QNum.Text = e.ProgressPercentage.ToString() + strings_ui.space_percent;
            pBar.Value = e.ProgressPercentage;
            // Any value above 1 arms the next 0 as a step change, so a run of repeated 0 reports
            // does not skip steps.
            if (pBar.Value > 1)
            {
                Allow_mp3_phase_change = true;
            }
        }

        /// <summary>
        /// Runs on the UI thread when the worker ends and picks one of three outcomes: cancelled,
        /// failed or completed. Every outcome hides the progress bar and the cancel button and
        /// records the elapsed time in the audio log.
        /// </summary>
        private void wav_bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Show_progress_bar(false);
            if (e.Cancelled)
            {
                if (Wanted_To_Add_To_iTunes)
                {
                    Status_line.Content = "The audio file was not created and not added to iTunes because the process was cancelled.";
                }
                else
                {
                    Status_line.Content = "The audio file was not created because the process was cancelled.";
                }
                status_blue_line_1.Visibility = Visibility.Visible;
                Show_Just_Create_Another_Button();
                MainWindow.Current_Help_Topic = "MP3_creation.htm";
                // On a cancel, the partial final file and then the temporary file are deleted. If
                // access is denied, delete access is granted and the delete is tried once more; a
                // second denial is shown in a message box.
                if (File.Exists(audiopathandfilename))
                {
                    try
                    {
                        File.Delete(audiopathandfilename);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        try
                        {
                            Util.GrantDeleteAccess(audiopathandfilename);
                            File.Delete(audiopathandfilename);  // this should give no exception since we have added delete access
                        }
                        catch (UnauthorizedAccessException e1)
                        {
                            MessageBox.Show("There was an issue deleting the incomplete audio file being created. \n\n" + e1.Message);
                        }
                    }
                }
                if (File.Exists(temppathandfilename))
                {
                    try
                    {
                        File.Delete(temppathandfilename);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        try
                        {
                            Util.GrantDeleteAccess(temppathandfilename);
                            File.Delete(temppathandfilename);
                        }
                        catch (UnauthorizedAccessException e1)
                        {
                            MessageBox.Show("There was an issue deleting the incomplete temporary audio file being created. \n\n" + e1.Message);
                        }
                    }
                }
            }
            else if (e.Error != null)
            {
                string error_body = String.Empty;
                if (Wanted_To_Add_To_iTunes)
                {
                    // Step AD6 means the error happened while adding to iTunes, after the file was
                    // written, so the file details and result buttons are still shown.
                    if (Current_Step == "AD6")
                    {
                        Status_line.Content = "The audio file was created but not added to iTunes because an unexpected error was encountered.";
                        error_body = "The audio file was created but not added to iTunes because an unexpected error was encountered.";
                        lblFDinfo.Visibility = Visibility.Visible;
                        File_and_Dir_info.Visibility = Visibility.Visible;
                        status_blue_line_2.Visibility = Visibility.Visible;
                        Show_FE_and_Create_Another_Buttons_etc(true);
                    }
                    else
                    {
                        Status_line.Content = "The audio file was not created and not added to iTunes because an unexpected error was encountered.";
                        error_body = "The audio file was not created and not added to iTunes because an unexpected error was encountered.";
                        Show_Just_Create_Another_Button();
                    }
                }
                else
                {
                    Status_line.Content = "The audio file was not created because an unexpected error was encountered.";
                    error_body = "The audio file was not created because an unexpected error was encountered.";
                    Show_Just_Create_Another_Button();
                }
                status_blue_line_1.Visibility = Visibility.Visible;
                // The error panel shows the step code and the exception message, and writes both
                // to the log.
                Set_Up_And_Display_Grid_Create_Error(error_body, e.Error.Message);
            }
            else
            {
                // On success, the file details are shown and help points at the outcome topic. The
                // wording depends on whether iTunes was wanted and whether that step failed.
                lblFDinfo.Visibility = Visibility.Visible;
                File_and_Dir_info.Visibility = Visibility.Visible;
                MainWindow.Current_Help_Topic = "MP3_outcome.htm";
                if (Wanted_To_Add_To_iTunes && Failed_Add_To_iTunes)
                {
                    Status_line.Content = "The audio file was successfully created.";
                    PBar_Status_line.Content = "Unable to add study audio file - iTunes not installed.";
                    // The bar's status line was hidden above; it shows this message, and the file's
                    // buttons are offered as on the other successful outcomes.
                    PBar_Status_line.Visibility = Visibility.Visible;
                    Show_FE_and_Create_Another_Buttons_etc(true);
                }
                else if (Wanted_To_Add_To_iTunes)
                {
                    Status_line.Content = "The audio file was successfully created and added to iTunes.  You are good to go!";
                    lblFDinfo.Visibility = Visibility.Visible;
                    File_and_Dir_info.Visibility = Visibility.Visible;
                    status_blue_line_1.Visibility = Visibility.Visible;
                    status_blue_line_2.Visibility = Visibility.Visible;
                    Show_FE_and_Create_Another_Buttons_etc(true);
                }
                else
                {
                    Status_line.Content = "The audio file was successfully created.  You are good to go!";
                    lblFDinfo.Visibility = Visibility.Visible;
                    File_and_Dir_info.Visibility = Visibility.Visible;
                    status_blue_line_1.Visibility = Visibility.Visible;
                    status_blue_line_2.Visibility = Visibility.Visible;
                    Show_FE_and_Create_Another_Buttons_etc(true);
                }
            }
            // Runs for every outcome, including errors, so the log gets an end time for each run.
            btnAD_Cancel_Audio_File.Visibility = Visibility.Hidden;
            Update_Audio_Log_elapsed_time(begin_mp3_time);
        }
        #endregion

        /// <summary>
        /// Returns the static timing switch.
        /// </summary>
        public bool Get_SHOW_BEGIN_TO_END_TIME_MP3_CREATE() 
        {
            return SHOW_BEGIN_TO_END_TIME_MP3_CREATE;
        }

        /// <summary>
        /// Shows a timing message box only for the "MP3" code while the timing switch is set, with
        /// begin, end and total seconds. It returns true either way.
        /// </summary>
        public static bool test_show_elapsed_time(string from_code, string from_description, DateTime begin_start_time)
        {
            if (from_code == "MP3" && SHOW_BEGIN_TO_END_TIME_MP3_CREATE)
            {
                DateTime end_of_mp3_time = DateTime.Now;
                TimeSpan ts = end_of_mp3_time - begin_start_time;
                MessageBox.Show(from_description + "\r" + "\r" + "begin time = " + begin_start_time.TimeOfDay.ToString() + "\r" + "   end time = " + end_of_mp3_time.TimeOfDay.ToString() + "\r" + "\r" + "total seconds:  " + ts.TotalSeconds.ToString());
            }
            return true;
        }

        /// <summary>
        /// Throws a test exception when a step's switch is set and the matching step name is
        /// passed; otherwise it returns true.
        /// </summary>
        private static bool test_dowork_error(string param_test)
        {
            if (TEST_FOR_AD1 && param_test == "AD1")
            {
                throw new Exception("AD1 test error");
            }
            if (TEST_FOR_AD2 && param_test == "AD2")
            {
                throw new Exception("AD2 test error");
            }
            if (TEST_FOR_AD3 && param_test == "AD3")
            {
                throw new Exception("AD3 test error");
            }
            if (TEST_FOR_AD4 && param_test == "AD4")
            {
                throw new Exception("AD4 test error");
            }
            if (TEST_FOR_AD5 && param_test == "AD5")
            {
                throw new Exception("AD5 test error");
            }
            if (TEST_FOR_AD6 && param_test == "AD6")
            {
                throw new Exception("AD6 test error");
            }
            return true;
        }
        #endregion

        #region create error subs
        /// <summary>
        /// Fills and shows the error panel for the step in Current_Step and points help at the
        /// error topic. An unrecognised step leaves the header text unchanged. It logs a blank
        /// line, the program version, the audio id, the step, the header, the first message line
        /// and the exception message. The status panel is then disabled behind the error panel.
        /// </summary>
        private void Set_Up_And_Display_Grid_Create_Error(string param_error_header, string param_error)
        {
            ErrorCode.Content = "Error Code:  " + Current_Step;
            MainWindow.Current_Help_Topic = "EM_mp3.htm";
            if (this.Current_Step == "AD0")
            {
                this.ErrorHeader.Content = "An mp3 audio file error was reported during step AD0.";
            }
            else if (this.Current_Step == "AD1")
            {
                this.ErrorHeader.Content = "An mp3 audio file error was reported during step AD1.";
            }
            else if (this.Current_Step == "AD2")
            {
                this.ErrorHeader.Content = "An mp3 audio file error was reported during step AD2.";
            }
            else if (this.Current_Step == "AD3")
            {
                this.ErrorHeader.Content = "An mp3 audio file error was reported during step AD3.";
            }
            else if (this.Current_Step == "AD4")
            {
                this.ErrorHeader.Content = "An mp3 audio file error was reported during step AD4.";
            }
            else if (this.Current_Step == "AD5")
            {
                this.ErrorHeader.Content = "An mp3 audio file error was reported during step AD5.";
            }
            else if (this.Current_Step == "AD6")
            {
                this.ErrorHeader.Content = "An mp3 audio file error was reported while adding the mp3 file to iTunes.";
            }
            this.Error_Msg_Line_1.Content = param_error_header;
            this.Error_Msg_Line_2.Content = "Please refer to help using the above error code for additional information regarding this issue.";
            this.Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
            this.Msg_Line_OK_Button.Content = "Click on the OK button to close this error message.";
            Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, String.Empty);
            Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "version: " + MainWindow.get_program_version());
            Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "audio id:  " + ID.ToString());
            Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "current step:  " + Current_Step);
            Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, ErrorHeader.Content.ToString());
            Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Error_Msg_Line_1.Content.ToString());
            Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + param_error);
            lbl_logged_step.Content = "Logged step:  " + logging_detail_current_step.ToString();
            textblock_last_line_logged.Text = strings_ad.logged_text + logging_detail_current_step_text;
            textblock_e_error.Text = param_error;

            Util_Animation.Enable_Grid(this.Grid_Status, false);
            this.Grid_Error_Message.Height = 279.0;
            this.Grid_Error_Message.Margin = new Thickness(330.0, 156.0, 0.0, 0.0);
            Grid_Create_Error.Visibility = System.Windows.Visibility.Visible;
            btn_Error_Msg_OK.Focus();
        }

        /// <summary>
        /// Opens help at whatever topic the completion handler or the error panel last set.
        /// </summary>
        private void btn_Msg_Help_Click(object sender, RoutedEventArgs e)
        {
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }
        #endregion

        #region Shows/hides the create another wav and the open file explorer and the create another wav buttons etc
        /// <summary>
        /// Places and shows, or hides, the Open File Explorer and Create Another controls side by
        /// side. Hiding leaves their positions unchanged.
        /// </summary>
        private void Show_FE_and_Create_Another_Buttons_etc(bool show_them)
        {
            if (show_them)
            {
                Open_File_Explorer_Folder.Margin = new Thickness(85, 250, 0, 0);
                btnAD_Open_File_Explorer.Margin = new Thickness(85, 300, 0, 0);
                Create_Another_WAV_headphones.Margin = new Thickness(340, 250, 0, 0);
                btnAD_Create_Another_WAV.Margin = new Thickness(340, 300, 0, 0);

                Open_File_Explorer_Folder.Visibility = System.Windows.Visibility.Visible;
                btnAD_Open_File_Explorer.Visibility = System.Windows.Visibility.Visible;
                Create_Another_WAV_headphones.Visibility = System.Windows.Visibility.Visible;
                btnAD_Create_Another_WAV.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                Open_File_Explorer_Folder.Visibility = System.Windows.Visibility.Hidden;
                btnAD_Open_File_Explorer.Visibility = System.Windows.Visibility.Hidden;
                Create_Another_WAV_headphones.Visibility = System.Windows.Visibility.Hidden;
                btnAD_Create_Another_WAV.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Shows only the Create Another controls, centred, for outcomes where no file exists to
        /// open.
        /// </summary>
        private void Show_Just_Create_Another_Button()
        {
            Create_Another_WAV_headphones.Margin = new Thickness(212, 175, 0, 0);
            btnAD_Create_Another_WAV.Margin = new Thickness(212, 225, 0, 0);
            Create_Another_WAV_headphones.Visibility = System.Windows.Visibility.Visible;
            btnAD_Create_Another_WAV.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion

        #region Open file explorer routines
        /// <summary>
        /// Opens Explorer on the finished file, with the file selected.
        /// </summary>
        private void btnAD_Open_File_Explorer_Click(object sender, RoutedEventArgs e)
        {
            if (audiopathandfilename != null)
            {
                OpenFolderAndSelectFile(audiopathandfilename);
            }
        }

        /// <summary>
        /// Converts the path to a shell item ID list and opens its folder with that item selected.
        /// When the item count is 0, SHOpenFolderAndSelectItems takes the list as the single item
        /// to select. ILFree then releases the list.
        /// </summary>
        public static void OpenFolderAndSelectFile(string filePath)
        {
            if (filePath == null)
                throw new ArgumentNullException("filePath");

            IntPtr nativeFolder = NativeMethods.ILCreateFromPathW(filePath);

            NativeMethods.SHOpenFolderAndSelectItems(nativeFolder, 0, IntPtr.Zero, 0);

            NativeMethods.ILFree(nativeFolder);
            
        }
        #endregion

        #region logging
        /// <summary>
        /// Inserts a new audio log record from the arguments.
        /// </summary>
        public void Create_Audio_Log_Entry(Sound_File_Args ssf)
        {
            DB_Util.Insert_New_Audio(ssf);
        }

        /// <summary>
        /// Stores the start and end times of day and the total seconds against the log record for
        /// ID.
        /// </summary>
        public void Update_Audio_Log_elapsed_time(DateTime begin_start_time)
        {
            DateTime end_of_mp3_time = DateTime.Now;
            TimeSpan ts = end_of_mp3_time - begin_start_time;
            DB_Util.Update_Audio_with_elapsed_time(ID, begin_start_time.TimeOfDay.ToString(), end_of_mp3_time.TimeOfDay.ToString(), ts.TotalSeconds.ToString());
        }

        /***************************************************
         * STEP: Adds an audio logging detail record for the next step.
         * **************************************************/

        public bool Add_Audio_Logging_Detail_Record(string description)
        {
            // The step counter is advanced before the record is written, so the first record after
            // Create_Audio_File gets step 1 and the error panel can show the latest step and text.
            logging_detail_current_step++;
            logging_detail_current_step_text = description;
            DB_Util.Add_Audio_Detail_Record(this.ID, this.logging_detail_current_step, description);
            return true;
        }
        #endregion

        #region changed gui event subs
        /// <summary>
        /// Keeps the singular or plural wording next to each time box in step with its selection.
        /// </summary>
        private void cb_AD_QTime_First_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Set_rbAD_Q_A_Qstn_Display();
        }

        private void cb_AD_ATime_Second_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Set_rbAD_Q_A_Answer_Display();
        }

        private void cb_AD_ATime_First_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Set_rbAD_A_Q_Answer_Display();
        }

        private void cb_AD_QTime_Second_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Set_rbAD_A_Q_Question_Display();
        }

        /// <summary>
        /// A change in either range box recounts the selection in the card summary.
        /// </summary>
        private void cb_ad_beg_range_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Set_Card_Feedback_Message();
        }

        private void cb_ad_end_range_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Set_Card_Feedback_Message();
        }
        #endregion

        /// <summary>
        /// Disposes the worker and suppresses finalization for this control.
        /// </summary>
        public void Dispose()  // from IDisposable
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only a call with disposing true releases the worker, and setting the field to null makes
        /// a second call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && mp3_bgWorker != null)
            {
                mp3_bgWorker.Dispose();
                mp3_bgWorker = null;
            }
        }
    }
}
