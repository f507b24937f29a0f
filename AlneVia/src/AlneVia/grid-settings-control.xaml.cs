/*
 * Shows and edits the audio study options stored under the key "I" in a WPF settings panel,
 * covering spoken phrases, voice, volume, rate, the iTunes playlist and the audio folder.
 * Open_GSET_Control_Setup loads the options from DB_Util into UM_Options, copies them into the
 * controls and enables the setting groups. Save_User_Options reads the controls back into
 * UM_Options and writes them with DB_Util. The reset prompt disables every group and shows a
 * message. Choosing Yes loads the program defaults into the controls without saving them, and
 * choosing No simply closes the message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.IO;
using AlneVia.common_code.stringfiles;
using AlneVia.common_code.classes;
using System.Windows.Input;
using AlneVia.common_code.constants;
using System.Collections.Generic;
using icon_const;
using System.Speech.Synthesis;

namespace AlneVia
{
    public partial class Grid_Settings_Control : UserControl
    {
        /// <summary>
        /// Holds the options between loading and saving, and is replaced as a whole on open and on
        /// a confirmed reset.
        /// </summary>
        internal StudyOptionClass UM_Options = new StudyOptionClass();
        /// <summary>
        /// Must stay in the same order as the items in cb_Options_Voice, because Save_User_Options
        /// looks up a voice Id by the combo's SelectedIndex.
        /// </summary>
        private List<VoiceInfo> listOfVoices = new List<VoiceInfo>();

        public Grid_Settings_Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here: the options must be loaded before the controls are filled, and the
        /// groups are enabled last.
        /// </summary>
        public void Open_GSET_Control_Setup()
        {
            Retrieve_Global_User_Audio_Settings();
            Set_controls_on_screen();
            Settings_State_Available(true);
        }

        // Retrieve User Options
        private void Retrieve_Global_User_Audio_Settings()
        {
            // get the user modified global options
            UM_Options = DB_Util.Get_User_Modified_Options("I");
        }

        /// <summary>
        /// Used both on open and after a confirmed reset, so it only reads UM_Options and never
        /// touches the database.
        /// </summary>
        private void Set_controls_on_screen()
        {
            // Phrases Combo Box
            Populate_cb_AD_Q_Phrase_ComboBox(UM_Options.Qphraseindex);
            Populate_cb_AD_A_Phrase_ComboBox(UM_Options.Aphraseindex);

            // Set voices. Check to see if any voices are installed.
            Options_Load_up_The_Voices_and_set_chosen_voice(UM_Options.Voice, UM_Options.VoiceID);

            // set Volume and Speaking Rate controls
            Options_sliderVolume.Value = UM_Options.Volume;
            Options_sliderRate.Value = UM_Options.Rate;

            // lbl_itunes Content
            lbl_itunes.Content = "iTunes" + Icon_Constants.icon_registered;

            // iTunes playlist text
            tb_Options_iTunes_PlayList.Text = UM_Options.Playlist;

            // Audio Directory Location
            tb_wav_folder.Text = Util.Settings_Get_MP3_Directory(UM_Options.AudioDir);
        }

        /// <summary>
        /// The stored option is the list position, not the text, because Save_User_Options writes
        /// SelectedIndex back. Reordering these entries would change what saved values mean; for
        /// example, 3 currently means no phrase.
        /// </summary>
        public void Populate_cb_AD_Q_Phrase_ComboBox(int Qindex)
        {
            ArrayList PhraseQ_list = new ArrayList();
            PhraseQ_list.Add(new New_Q_A_Time("Question", 0));
            PhraseQ_list.Add(new New_Q_A_Time("Question 1, Question 2, ...", 1));
            PhraseQ_list.Add(new New_Q_A_Time("Question 1 of #, Question 2 of #, ...", 2));
            PhraseQ_list.Add(new New_Q_A_Time("Do not speak a phrase", 3));

            this.cb_AD_Q_Phrase.DataContext = PhraseQ_list;
            // Both paths name the TextValue member of New_Q_A_Time, so the combo shows and reports
            // the phrase text while the index carries the stored setting.
            this.cb_AD_Q_Phrase.DisplayMemberPath = "TextValue";
            this.cb_AD_Q_Phrase.SelectedValuePath = "TextValue";

            this.cb_AD_Q_Phrase.SelectedIndex = Qindex;
        }

        /// <summary>
        /// Mirrors the question combo: a saved Aphraseindex of 2 selects "Answer 1 of #, Answer 2
        /// of #, ...".
        /// </summary>
        public void Populate_cb_AD_A_Phrase_ComboBox(int Aindex)
        {
            ArrayList PhraseA_list = new ArrayList();
            PhraseA_list.Add(new New_Q_A_Time("Answer", 0));
            PhraseA_list.Add(new New_Q_A_Time("Answer 1, Answer 2, ...", 1));
            PhraseA_list.Add(new New_Q_A_Time("Answer 1 of #, Answer 2 of #, ...", 2));
            PhraseA_list.Add(new New_Q_A_Time("Do not speak a phrase", 3));

            this.cb_AD_A_Phrase.DataContext = PhraseA_list;
            this.cb_AD_A_Phrase.DisplayMemberPath = "TextValue";
            this.cb_AD_A_Phrase.SelectedValuePath = "TextValue";

            this.cb_AD_A_Phrase.SelectedIndex = Aindex;
        }

        public void Options_Load_up_The_Voices_and_set_chosen_voice(string VoiceName, string VoiceID)
        {
            // The no-voices panel starts hidden and is shown only in the else branch below.
            grid_no_voices_installed.Visibility = Visibility.Collapsed;
            lbl_NO_Voices_1.Content = "Not available.";
            lbl_NO_Voices_2.Content = "No compatible voices are installed on this computer.";
            lbl_NO_Voices_3.Content = "Please refer to Help for additional information.";

            // Clearing the combo first keeps repeated calls, such as the one after a reset, from
            // adding the voices twice.
            listOfVoices.Clear();
            cb_Options_Voice.Items.Clear();
            listOfVoices = Util_Voices.Util_GetInstalledVoices();
            
            // this should trap whether or not voices are installed, but if OleAut.dll is disabled, voices (by default) can't be loaded, so we need to tell the user
            if ((listOfVoices.Count > 0) && (!MainWindow.PREFERENCES_NO_VOICES_INSTALLED))
            {
                // A voice matches on either its name or its Id. Each match overwrites index, so
                // the last match wins, and with no match the first voice (index 0) is selected.
                // For example, with voices A, B and C and a saved name of "B", found ends at 1.
                int found = 0;
                int index = 0;
                for (int i = 0; i < listOfVoices.Count; i++)
                {
                    cb_Options_Voice.Items.Add(listOfVoices[i].Name);

                    if (listOfVoices[i].Name == VoiceName ||
                        listOfVoices[i].Id == VoiceID)
                    {
                        index = i;
                    }

                    found = index;
                }
                cb_Options_Voice.SelectedIndex = found;
            }
            else
            {
                // Reached when the list is empty or the MainWindow flag is set. The combo is then
                // left empty, so Save_User_Options stores empty voice strings.
                grid_no_voices_installed.Visibility = Visibility.Visible;
            }          
        }

        /// <summary>
        /// Requires the control to have been opened first, so that listOfVoices matches the combo
        /// items used for the Id lookup.
        /// </summary>
        public void Save_User_Options ()
        {
            UM_Options.Qphraseindex = cb_AD_Q_Phrase.SelectedIndex;
            UM_Options.Aphraseindex = cb_AD_A_Phrase.SelectedIndex;
            if ( cb_Options_Voice.SelectedItem == null)
            {
                UM_Options.Voice = string.Empty;
                UM_Options.VoiceID = string.Empty;
            }
            else
            {
                UM_Options.Voice = cb_Options_Voice.SelectedItem.ToString();
                UM_Options.VoiceID = listOfVoices[cb_Options_Voice.SelectedIndex].Id;
            }
            // The cast truncates the rate while the volume is rounded. For example, slider values
            // of 3.7 and 72.6 save as 3 and 73.
            UM_Options.Rate = (int)Options_sliderRate.Value;
            UM_Options.Volume = Math.Round(Options_sliderVolume.Value);
            // Both text fields are trimmed before saving, so leading and trailing spaces are never
            // stored.
            UM_Options.AudioDir = tb_wav_folder.Text.Trim();
            UM_Options.Playlist = tb_Options_iTunes_PlayList.Text.Trim();
            DB_Util.Update_User_Modified_Study_Options("I", UM_Options);
        }

        /// <summary>
        /// The dialog starts from the folder derived from the current text box and changes the text
        /// only on OK. The new folder is persisted only when Save_User_Options runs.
        /// </summary>
        private void btnOptionsSetMP3Dir_Click(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog1.Description = strings_ad.select_directory_location;
            folderBrowserDialog1.SelectedPath = Util.Settings_Get_MP3_Directory(tb_wav_folder.Text);
            if (FolderBrowserLauncher.ShowFolderBrowser(folderBrowserDialog1, null) == System.Windows.Forms.DialogResult.OK)
            {
                tb_wav_folder.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        ////////////////////////////////////////////////////////////////////////
        //                       iTunes Messages                              //
        ////////////////////////////////////////////////////////////////////////
        private void lbl_itunes_playlist_info_MouseEnter(object sender, MouseEventArgs e)
        {
            // The limit message appears only while the pointer is over the info label and is
            // hidden again in MouseLeave.
            GM_Text_1.Content = "40 character maximum.";
            itunes_playlist_Info_Message.Visibility = Visibility.Visible;
        }

        private void lbl_itunes_playlist_info_MouseLeave(object sender, MouseEventArgs e)
        {
            itunes_playlist_Info_Message.Visibility = Visibility.Collapsed;
        }

        ////////////////////////////////////////////////////////////////////////
        //             Manual Reset Messages Display Preferences              //
        ////////////////////////////////////////////////////////////////////////
        public void reset_preferences_prompt_open ()
        {
            Settings_State_Available(false);
            Set_Up_And_Display_Grid_Message_Reset();
        }
        private void btn_reset_manual_Click(object sender, RoutedEventArgs e)
        {
            Settings_State_Available(false);
            Set_Up_And_Display_Grid_Message_Reset();
        }
        private void Set_Up_And_Display_Grid_Message_Reset()
        {
            lbl_Reset_Msg_Line_1.Content = "All of your preferences will be reset to their default settings.";
            lbl_Reset_Msg_Line_2.Content = "Are you sure you want to reset all preferences?";

            // The message background is taken from MW_Const.DeckColorBrush each time the prompt is
            // shown.
            Grid_Reset_Message.Background = MW_Const.DeckColorBrush;

            Grid_Message_Reset.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Sets both IsEnabled and IsHitTestVisible on each group. The reset button is included, so
        /// the prompt cannot be reopened while it is already showing.
        /// </summary>
        private void Settings_State_Available(bool available)
        {
            //////////////////////////////////////////////////////////////////
            // Audio Phrases
            Grid_Audio_Phrase_Choices.IsEnabled = available;
            Grid_Audio_Phrase_Choices.IsHitTestVisible = available;

            //////////////////////////////////////////////////////////////////
            // Voices
            Grid_Voices_Choices.IsEnabled = available;
            Grid_Voices_Choices.IsHitTestVisible = available;

            //////////////////////////////////////////////////////////////////
            // iTunes
            Grid_iTunes_Choices.IsEnabled = available;
            Grid_iTunes_Choices.IsHitTestVisible = available;
            
            //////////////////////////////////////////////////////////////////
            // Directory
            Grid_Audio_File_Choices.IsEnabled = available;
            Grid_Audio_File_Choices.IsHitTestVisible = available;

            //////////////////////////////////////////////////////////////////
            // Reset Button
            btn_reset_manual.IsEnabled = available;
            btn_reset_manual.IsHitTestVisible = available;
        }
        public void Reset_Msg_Yes_Click()
        {
            // The defaults replace UM_Options and the controls but are not written to the database
            // here. They persist only if Save_User_Options is called later.
            UM_Options = DB_Util.Get_Program_Default_Options("I");
            Set_controls_on_screen();

            Grid_Message_Reset.Visibility = Visibility.Collapsed;
            Settings_State_Available(true);
        }
        /// <summary>
        /// Closes the prompt and re-enables the groups, leaving the current values in the controls
        /// untouched.
        /// </summary>
        public void Reset_Msg_No_Click ()
        {
            Grid_Message_Reset.Visibility = Visibility.Collapsed;
            Settings_State_Available(true);
        }
    }
}
