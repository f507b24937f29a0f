using System.ComponentModel;
using System.IO;
using System.Windows;
using AlneVia.common_code.classes;
using AlneVia.common_code.stringfiles;

namespace AlneVia
{
    /// <summary>
    /// The Create audio tile opens the audio screen (GAD_Control) in the form of the other
    /// full-screen modes. The control handles its own Cancel, Open folder and message OK buttons;
    /// the main window hooks the section buttons, Create, Create another and the error OK.
    /// </summary>
    public partial class MainWindow : Window
    {
        private void Button_Create_WAV_Click(object sender, RoutedEventArgs e) { Create_Audio_Method(); }

        private void Create_Audio_Method()
        {
            if (CTAS("Create Audio") == false)
            {
                Close();
                return;
            }

            Enable_Grid_Left_And_Show_Deck_Options(false);
            Animate_Tree_And_Homepage("Hide");

            Setup_FS_Header(strings_mw.create_audio_header);
            Setup_FS_TCD_Names_And_Colors();

            Current_Help_Topic = "MP3_setup.htm";

            GAD_Control.Open_GAD_Control_Setup(Deck_Name);

            Run_Control_Learning_Mode_Animation("Show", GAD_Control.Grid_Audio_Deck.Name, GAD_Control);
            Run_Control_Learning_Mode_Animation("Show", Grid_Full_Screen_Header.Name, this);
            Run_TCD_Animation("Show", Grid_Full_Screen_TCD);

            Util_Animation.Enable_Grid(GAD_Control.Grid_Audio_Deck, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_TCD, true);

            Control_FS_Close_Button(Visibility.Visible, btnAD_Close_Click, true);
            Program_Close_Button_Disable();
            Set_mnu_items_about__options_and_updates_isenabled(false);

            // Hooked on every open and unhooked in btnAD_Close_Click, so each visit subscribes
            // them once.
            Hook_Audio_Buttons(true);
        }

        private void Hook_Audio_Buttons(bool hook)
        {
            if (hook)
            {
                GAD_Control.btn_cards.Click += btnAD_Cards_Click;
                GAD_Control.btn_order.Click += btnAD_Order_Click;
                GAD_Control.btn_speak.Click += btnAD_Speak_Click;
                GAD_Control.btn_voice.Click += btnAD_Voice_Click;
                GAD_Control.btn_itunes.Click += btnAD_iTunes_Click;
                GAD_Control.btn_cards_close.Click += btnAD_Cards_Close_Click;
                GAD_Control.btn_order_close.Click += btnAD_Order_Close_Click;
                GAD_Control.btn_speak_close.Click += btnAD_Speak_Close_Click;
                GAD_Control.btn_voice_close.Click += btnAD_Voice_Close_Click;
                GAD_Control.btn_itunes_close.Click += btnAD_iTunes_Close_Click;
                GAD_Control.btnAD_Create_Audio_File.Click += btnAD_Create_Audio_File_Click;
                GAD_Control.btnAD_Create_Another_WAV.Click += btnAD_Create_Another_WAV_Click;
                GAD_Control.btn_Error_Msg_OK.Click += btnAD_Error_Msg_OK_Click;
                GAD_Control.mp3_bgWorker.RunWorkerCompleted += mp3_bgWorker_Completed;
            }
            else
            {
                GAD_Control.btn_cards.Click -= btnAD_Cards_Click;
                GAD_Control.btn_order.Click -= btnAD_Order_Click;
                GAD_Control.btn_speak.Click -= btnAD_Speak_Click;
                GAD_Control.btn_voice.Click -= btnAD_Voice_Click;
                GAD_Control.btn_itunes.Click -= btnAD_iTunes_Click;
                GAD_Control.btn_cards_close.Click -= btnAD_Cards_Close_Click;
                GAD_Control.btn_order_close.Click -= btnAD_Order_Close_Click;
                GAD_Control.btn_speak_close.Click -= btnAD_Speak_Close_Click;
                GAD_Control.btn_voice_close.Click -= btnAD_Voice_Close_Click;
                GAD_Control.btn_itunes_close.Click -= btnAD_iTunes_Close_Click;
                GAD_Control.btnAD_Create_Audio_File.Click -= btnAD_Create_Audio_File_Click;
                GAD_Control.btnAD_Create_Another_WAV.Click -= btnAD_Create_Another_WAV_Click;
                GAD_Control.btn_Error_Msg_OK.Click -= btnAD_Error_Msg_OK_Click;
                GAD_Control.mp3_bgWorker.RunWorkerCompleted -= mp3_bgWorker_Completed;
            }
        }

        private void btnAD_Cards_Click(object sender, RoutedEventArgs e) { GAD_Control.cards_open(); AD_Section_Opened("MP3_setup_cards.htm"); }
        private void btnAD_Order_Click(object sender, RoutedEventArgs e) { GAD_Control.order_open(); AD_Section_Opened("MP3_setup_order.htm"); }
        private void btnAD_Speak_Click(object sender, RoutedEventArgs e) { GAD_Control.speak_open(); AD_Section_Opened("MP3_setup_speak.htm"); }
        private void btnAD_Voice_Click(object sender, RoutedEventArgs e) { GAD_Control.voice_open(); AD_Section_Opened("MP3_setup_voice.htm"); }
        private void btnAD_iTunes_Click(object sender, RoutedEventArgs e) { GAD_Control.itunes_open(); AD_Section_Opened("MP3_setup_itunes.htm"); }
        private void btnAD_Cards_Close_Click(object sender, RoutedEventArgs e) { GAD_Control.cards_close(); AD_Section_Closed(); }
        private void btnAD_Order_Close_Click(object sender, RoutedEventArgs e) { GAD_Control.order_close(); AD_Section_Closed(); }
        private void btnAD_Speak_Close_Click(object sender, RoutedEventArgs e) { GAD_Control.speak_close(); AD_Section_Closed(); }
        private void btnAD_Voice_Close_Click(object sender, RoutedEventArgs e) { GAD_Control.voice_close(); AD_Section_Closed(); }
        private void btnAD_iTunes_Close_Click(object sender, RoutedEventArgs e) { GAD_Control.itunes_close(); AD_Section_Closed(); }

        /// <summary>
        /// As in the study modes, the close button stays disabled while a section panel is open;
        /// the section's own close button enables it again.
        /// </summary>
        private void AD_Section_Opened(string help_topic)
        {
            Disable_FS_Close_Button();
            Current_Help_Topic = help_topic;
        }

        private void AD_Section_Closed()
        {
            Enable_FS_Close_Button();
            Current_Help_Topic = "MP3_setup.htm";
        }

        private void btnAD_Create_Audio_File_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling the save dialog leaves the settings panel as it is.
            if (GAD_Control.Get_WAV_Filename_and_Directory() == false)
            {
                return;
            }

            // The chosen file name and folder are saved with the other settings for the next run.
            GAD_Control.Save_Audio_Settings();

            Sound_File_Args audioargs = new Sound_File_Args();
            audioargs.ID = DB_Util.Set_Next_Audio_Number();
            audioargs.SoundFileType = "mp3";
            audioargs.DeckName = Deck_Name;
            audioargs.CourseName = Course_Name;
            audioargs.FileName = Path.Combine(GAD_Control.mp3_directory, GAD_Control.mp3_filename);
            // The MP3 is encoded and tagged under this name, and the tag step moves it to FileName.
            // Media Foundation picks the container from the extension, so it ends in .mp3.
            audioargs.TempFileName = Path.Combine(Path.GetTempPath(), "AlneVia_audio_" + audioargs.ID.ToString() + ".mp3");

            // The close button stays disabled while the file is made; mp3_bgWorker_Completed
            // enables it again.
            Disable_FS_Close_Button();
            Current_Help_Topic = "MP3_creation.htm";

            // Create_Audio_File loads and filters the cards and fills the rest of the args, so the
            // log entry is written after it.
            GAD_Control.Create_Audio_File(ref audioargs);
            GAD_Control.Create_Audio_Log_Entry(audioargs);

            GAD_Control.mp3_bgWorker.RunWorkerAsync(audioargs);
        }

        private void mp3_bgWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // After an error the control's error message stays up; its OK enables the button.
            if (e.Error == null)
            {
                Enable_FS_Close_Button();
            }
        }

        private void btnAD_Error_Msg_OK_Click(object sender, RoutedEventArgs e)
        {
            GAD_Control.Grid_Create_Error.Visibility = Visibility.Hidden;
            Util_Animation.Enable_Grid(GAD_Control.Grid_Status, true);
            Enable_FS_Close_Button();
        }

        private void btnAD_Create_Another_WAV_Click(object sender, RoutedEventArgs e)
        {
            // Back to the settings panel, with this deck's saved settings loaded again.
            Current_Help_Topic = "MP3_setup.htm";
            GAD_Control.Open_GAD_Control_Setup(Deck_Name);
        }

        private void btnAD_Close_Click(object sender, RoutedEventArgs e)
        {
            GAD_Control.Save_Audio_Settings();

            Hook_Audio_Buttons(false);

            Help_Screen_Close(GAD_Control.Grid_Audio_Deck, GAD_Control, btnAD_Close_Click);
        }
    }
}
