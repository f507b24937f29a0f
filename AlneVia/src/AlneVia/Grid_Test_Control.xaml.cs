using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using wyDay.TurboActivate;

namespace AlneVia
{
    public partial class Grid_Test_Control : UserControl
    {
        // Declare value to be visible outside of this thread
        public static byte[] encrypted_bytes;

        // Constructor 
        public Grid_Test_Control()
        {
            InitializeComponent();
        }

        // Routine to deactivate this product
        private void btn_deactivate_product_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The licence object is built from the product-version value and the path that
                // Util_Misc.Get_tafilepath returns. Both must match the ones used at activation,
                // or this deactivation acts on a different licence record.
                TurboActivate ta = new TurboActivate("YOUR_TURBOACTIVATE_VERSION_GUID", Util_Misc.Get_tafilepath());
                ta.Deactivate(true);
                // This runs only if Deactivate returned without throwing. On any exception the
                // catch below leaves has_flashcards as it was, so the program still treats itself
                // as activated for the rest of the session.
                MainWindow.has_flashcards = false;
                MessageBox.Show("Program Deactivated");
            }
            catch (Exception e4)
            {
                MessageBox.Show("Error trying to deactivate: " + e4.Message);
            }
        }

        // Routine to test the os voices
        private static void Test_Load_up_The_Voices()
        {
            // This synthesizer is used only to enumerate voices and is disposed at the end.
            SpeechSynthesizer synth = new SpeechSynthesizer();

            // Obtain the installed voices list
            List<VoiceInfo> voices_list = Util_Voices.Util_GetInstalledVoices();

            string msg = "";

            // The first loop only overwrites msg, and that value is replaced before any message is
            // shown. Only the loop over synth.GetInstalledVoices produces output. With an empty
            // voices_list no dialog appears at all, even if the synthesizer reports voices.
            if (voices_list.Count() > 0) // If the voices list has items
            {
                for (int i = 0; i < voices_list.Count(); i++)
                {
                    msg = "Name:  " + voices_list[i].Name;
                }

                // Voices list installed voices - show some information
                foreach (InstalledVoice voice in synth.GetInstalledVoices())
                {
                    VoiceInfo info = voice.VoiceInfo;
                    string AudioFormats = "";
                    foreach (System.Speech.AudioFormat.SpeechAudioFormatInfo fmt in info.SupportedAudioFormats)
                    {
                        AudioFormats += String.Format("{0}\n",
                            fmt.EncodingFormat.ToString());
                    }

                    msg = " Name:          " + info.Name + "\n";
                    msg += (" Culture:       " + info.Culture + "\n");
                    msg += (" Age:           " + info.Age + "\n");
                    msg += (" Gender:        " + info.Gender + "\n");
                    msg += (" ID:            " + info.Id + "\n");
                    msg += (" Age:           " + info.Age + "\n");
                    msg += (" Enabled:       " + voice.Enabled.ToString() + "\n");
                    // Voices with no reported formats get their own line, so an empty AudioFormats
                    // string is never printed as a blank field.
                    if (info.SupportedAudioFormats.Count != 0)
                    {
                        msg += (" Audio formats: " + AudioFormats + "\n");
                    }
                    else
                    {
                        msg += " No supported audio formats found\n";
                    }

                    string AdditionalInfo = "";
                    // AdditionalInfo holds vendor-specific key/value pairs, so the number and
                    // names of the keys differ from voice to voice.
                    foreach (string key in info.AdditionalInfo.Keys)
                    {
                        AdditionalInfo += String.Format("  {0}: {1}\n", key, info.AdditionalInfo[key]);
                    }

                    msg += " Additional Info - " + AdditionalInfo + "\n";

                    // One modal dialog is shown per installed voice, so testers must close each
                    // one before the next voice is listed.
                    MessageBox.Show(msg);
                }
            }
            synth.Dispose();
        }

        // Routine to test the voices button
        private void Button_Click_Test_Voices(object sender, RoutedEventArgs e)
        {
            Test_Load_up_The_Voices();
        }

        // Checkbox Click event routine -  Hide the multiple answer Exam and Review Checkboxes?
        private void cb_ma_hide_cb_s_Click(object sender, RoutedEventArgs e)
        {
            // Comparing with true maps both false and null (the indeterminate state) to false, so
            // this form does not throw.
            if (cb_ma_hide_cb_s.IsChecked == true)
            {
                MainWindow.HIDE_MA_TEST_CHECKBOXES = true;
            }
            else
            {
                MainWindow.HIDE_MA_TEST_CHECKBOXES = false;
            }
        }

        // Checkbox Click event routine - Dont try to load voice selection
        private void cb_preferences_no_voices_Click(object sender, RoutedEventArgs e)
        {
            if (cb_preferences_no_voices.IsChecked == true)
            {
                MainWindow.PREFERENCES_NO_VOICES_INSTALLED = true;
            }
            else
            {
                MainWindow.PREFERENCES_NO_VOICES_INSTALLED = false;
            }
        }

        // Checkbox Click event routine - Show elapsed time for tree settings saves
        private void cb_show_tree_settings_save_time_shutdown_Click(object sender, RoutedEventArgs e)
        {
            // The cast from bool? throws if IsChecked is null. That can happen only if the
            // checkbox is made three-state, so these handlers rely on IsThreeState staying false.
            MainWindow.SHOW_TREE_SETTINGS_SAVE_TIME_ON_SHUTDOWN = (bool)cb_show_tree_settings_save_time_shutdown.IsChecked;
        }

        // Checkbox Click event routine - Show elapsed time for db integrity checks
        private void cb_show_db_integrity_time_shutdown_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.SHOW_DB_INTEGRITY_CHECK_TIME_ON_SHUTDOWN = (bool)cb_show_db_integrity_time_shutdown.IsChecked;
        }

        // Checkbox Click event routine - Show elapsed time for db backups
        private void cb_show_db_backup_time_shutdown_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.SHOW_DB_BACKUP_TIME_ON_SHUTDOWN = (bool)cb_show_db_backup_time_shutdown.IsChecked;
        }

        // Checkbox Click event routine - Show elapsed time for db backup integrity checks
        private void cb_show_backup_db_integrity_time_shutdown_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.SHOW_DB_BACKUP_INTEGRITY_CHECK_TIME_ON_SHUTDOWN = (bool)cb_show_backup_db_integrity_time_shutdown.IsChecked;
        }

        // Checkbox Click event routine - Show begin-to-end time for shutdown
        private void cb_show_begin_to_end_time_for_shutdown_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.SHOW_BEGIN_TO_END_TIME_ON_SHUTDOWN = (bool)cb_show_begin_to_end_time_for_shutdown.IsChecked;
        }


        // Button routine to run test suite for integrity check
        private void Button_Click_DB_Integrity_Check(object sender, RoutedEventArgs e)
        {
            // The start time is recorded but no elapsed time is shown. Only the check result
            // appears in the dialog.
            DateTime startTime_old;

            // Start the time variables
            startTime_old = System.DateTime.Now;

            // Run the integrity check routine
            common_code.classes.SqliteResults ires = DB_Util.Run_Integrity_Check();

            // The ErrorCode and Message come straight from DB_Util, so their meaning is set there.
            MessageBox.Show("Sqlite Integrity Check Results\r\n\r\nError Code = " + ires.ErrorCode + "\r\nMessage = " + ires.Message);
        }

        // Button routine to run test suite for quick check
        private void Button_Click_DB_Quick_Check(object sender, RoutedEventArgs e)
        {
            DateTime startTime_old;

            // Start the time variables
            startTime_old = System.DateTime.Now;

            // Run the quick check routine
            common_code.classes.SqliteResults ires = DB_Util.Run_Quick_Check();

            // Quick check reports through the same SqliteResults shape as the full integrity
            // check, so the dialog title is the same for both.
            MessageBox.Show("Sqlite Integrity Check Results\r\n\r\nError Code = " + ires.ErrorCode + "\r\nMessage = " + ires.Message);
        }

        // Button routine to run test suite for db backup
        private void Button_Click_DB_Backup(object sender, RoutedEventArgs e)
        {
            DateTime startTime_old;

            // Start the time variables
            startTime_old = System.DateTime.Now;

            // Run the backup routine
            int result_old = DB_Util.Run_DB_Backup();

            // The backup result is shown as a raw integer. What each value means is defined in
            // DB_Util.Run_DB_Backup.
            MessageBox.Show("Ran db backup  result value = " + result_old);
        }

        // Routine to compute the sha256 hash result
        public static void compute_and_store_SHA256_hash_value()
        {
            // --------------------- This is the actual SHA256 hash we are computing for turboactivate.dll ------------------
            SHA256 crypt = System.Security.Cryptography.SHA256.Create();
            string final_hash = string.Empty;

            FileInfo _fileInfo = new FileInfo(@"c:\app_signing\turboactivate\TurboActivate.dll");
            // FileMode.Open throws if the file is absent, and nothing here catches it, so the
            // exception reaches the button handler. The path is fixed, so this only works on a
            // machine that has the file in that folder.
            FileStream _fileStream = _fileInfo.Open(FileMode.Open);
            _fileStream.Position = 0;
            // final_hash starts empty and is passed by ref, so ConvertByteArray appends to it. If
            // it were not empty first, the old text would stay at the front of the result.
            ConvertByteArray(crypt.ComputeHash(_fileStream), ref final_hash);
            _fileStream.Close();
            // --------------------------------------------------------------------------------------------------------------

            MessageBox.Show("final_hash = " + final_hash);

        }

        // Routine to convert the container bytes into string chunks
        public static void ConvertByteArray(byte[] array, ref string thehash)
        {
            for (int i = 0; i < array.Length; i++)
            {
                // Each byte is added as its decimal text with no padding or separator. For
                // example, the bytes 1, 23 give "123", and so do 12, 3. A 32-byte SHA256 result
                // therefore yields a string of 32 to 96 digits. That string matches only another
                // string built the same way, not a hex digest.
                thehash = thehash + array[i].ToString();
            }
        }

        // Set tree settings step  1 error flag
        private void cb_shutdown_force_tree_settings_error_step_1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_STEP_1_TREE_SETTINGS_ON_SHUTDOWN = (bool)cb_shutdown_force_tree_settings_error_step_1.IsChecked;
        }

        // Set tree settings step 2 error flag
        private void cb_shutdown_force_tree_settings_error_step_2_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_STEP_2_TREE_SETTINGS_ON_SHUTDOWN = (bool)cb_shutdown_force_tree_settings_error_step_2.IsChecked;
        }

        // Set tree settings step 3 error flag
        private void cb_shutdown_force_tree_settings_error_step_3_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_STEP_3_TREE_SETTINGS_ON_SHUTDOWN = (bool)cb_shutdown_force_tree_settings_error_step_3.IsChecked;
        }

        // Set tree settings step 4 error flag
        private void cb_shutdown_force_tree_settings_error_step_4_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_STEP_4_TREE_SETTINGS_ON_SHUTDOWN = (bool)cb_shutdown_force_tree_settings_error_step_4.IsChecked;
        }

        // Set force com error flag
        private void cb_shutdown_force_com_cleanup_error_step_5_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_STEP_5_COM_ERROR_ON_SHUTDOWN = (bool)cb_shutdown_force_com_cleanup_error_step_5.IsChecked;
        }

        // Set force db integrity flag
        private void cb_shutdown_force_db_integrity_error_step_6_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_STEP_6_DB_INTEGRITY_ERROR_ON_SHUTDOWN = (bool)cb_shutdown_force_db_integrity_error_step_6.IsChecked;
        }

        // Set force db backup flag
        private void cb_shutdown_force_db_backup_error_step_7_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_STEP_7_DB_BACKUP_ERROR_ON_SHUTDOWN = (bool)cb_shutdown_force_db_backup_error_step_7.IsChecked;
        }

        // Set force db backup integrity error flag
        private void cb_shutdown_force_db_backup_integrity_error_step_8_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_STEP_8_DB_BACKUP_INTEGRITY_ERROR_ON_SHUTDOWN = (bool)cb_shutdown_force_db_backup_integrity_error_step_8.IsChecked;
        }

        // Set force initialization error flag
        private void cb_startup_force_initialization_error_step_1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_INITIALIZATION_ON_STARTUP = (bool)cb_startup_force_initialization_error_step_1.IsChecked;

            // The static flag covers the running session. The same state is also written to the
            // database as the text "true" or "false", so that code reading the stored value sees
            // it as well.
            if (MainWindow.FORCE_ERROR_INITIALIZATION_ON_STARTUP == true)
            {
                DB_Util.Update_test_bu_initialization_error("true");
            }
            else
            {
                DB_Util.Update_test_bu_initialization_error("false");
            }
        }

        // Set force db setup error flag
        private void cb_startup_force_db_setup_error_step_2_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_DB_SETUP_ON_STARTUP = (bool)cb_startup_force_db_setup_error_step_2.IsChecked;

            if (MainWindow.FORCE_ERROR_DB_SETUP_ON_STARTUP == true)
            {
                DB_Util.Update_test_bu_db_setup_error("true");
            }
            else
            {
                DB_Util.Update_test_bu_db_setup_error("false");
            }
        }

        // Set force db connection error flag
        private void cb_startup_force_db_connection_error_step_3_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_DB_OPEN_ON_STARTUP = (bool)cb_startup_force_db_connection_error_step_3.IsChecked;

            if (MainWindow.FORCE_ERROR_DB_OPEN_ON_STARTUP == true)
            {
                DB_Util.Update_test_db_connection_error("true");
            }
            else
            {
                DB_Util.Update_test_db_connection_error("false");
            }
        }

        // Set force db integrity error flag
        private void cb_startup_force_db_integrity_error_step_4_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_DB_INTEGRITY_ON_STARTUP = (bool)cb_startup_force_db_integrity_error_step_4.IsChecked;

            if (MainWindow.FORCE_ERROR_DB_INTEGRITY_ON_STARTUP == true)
            {
                DB_Util.Update_test_db_integrity_error("true");
            }
            else
            {
                DB_Util.Update_test_db_integrity_error("false");
            }
        }

        // Set force general error flag
        private void cb_startup_force_general_error_step_5_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_GENERAL_ON_STARTUP = (bool)cb_startup_force_general_error_step_5.IsChecked;

            if (MainWindow.FORCE_ERROR_GENERAL_ON_STARTUP == true)
            {
                DB_Util.Update_test_bu_general_error("true");
            }
            else
            {
                DB_Util.Update_test_bu_general_error("false");
            }
        }

        // Force activation error flag
        private void cb_startup_force_activation_error_step_6_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_ACTIVATION_ON_STARTUP = (bool)cb_startup_force_activation_error_step_6.IsChecked;

            if (MainWindow.FORCE_ERROR_ACTIVATION_ON_STARTUP == true)
            {
                DB_Util.Update_test_bu_activation_error("true");
            }
            else
            {
                DB_Util.Update_test_bu_activation_error("false");
            }
        }

        // Force activation key ... maxused flag
        private void cb_startup_force_act_keymaxused_error_step_6A_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_ACT_KEYMAXUSED_ON_STARTUP = (bool)cb_startup_force_act_keymaxused_error_step_6A.IsChecked;

            if (MainWindow.FORCE_ERROR_ACT_KEYMAXUSED_ON_STARTUP == true)
            {
                DB_Util.Update_test_bu_act_keymaxused_error("true");
            }
            else
            {
                DB_Util.Update_test_bu_act_keymaxused_error("false");
            }
        }

        // Force activation key ... datetime flag
        private void cb_startup_force_act_datetime_error_step_6B_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_ACT_DATETIME_ON_STARTUP = (bool)cb_startup_force_act_datetime_error_step_6B.IsChecked;

            if (MainWindow.FORCE_ERROR_ACT_DATETIME_ON_STARTUP == true)
            {
                DB_Util.Update_test_bu_act_datetime_error("true");
            }
            else
            {
                DB_Util.Update_test_bu_act_datetime_error("false");
            }
        }

        // Force activation key ... virtual flag
        private void cb_startup_force_act_virtualmachine_error_step_6C_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_ACT_VIRTUALMACHINE_ON_STARTUP = (bool)cb_startup_force_act_virtualmachine_error_step_6C.IsChecked;

            if (MainWindow.FORCE_ERROR_ACT_VIRTUALMACHINE_ON_STARTUP == true)
            {
                DB_Util.Update_test_bu_act_virtualmachine_error("true");
            }
            else
            {
                DB_Util.Update_test_bu_act_virtualmachine_error("false");
            }
        }

        // Force display of startup time flag
        private void cb_show_begin_to_end_time_for_startup_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.SHOW_BEGIN_TO_END_TIME_ON_STARTUP = (bool)cb_show_begin_to_end_time_for_startup.IsChecked;

            if (MainWindow.SHOW_BEGIN_TO_END_TIME_ON_STARTUP == true)
            {
                DB_Util.Update_test_bu_total_startup_time("true");
            }
            else
            {
                DB_Util.Update_test_bu_total_startup_time("false");
            }
        }

        // Force ta integrity checkbox flag
        private void cb_startup_force_ta_integrity_error_step_TA256_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.FORCE_ERROR_TA_INTEGRITY_ON_STARTUP = (bool)cb_startup_force_ta_integrity_error_step_TA256.IsChecked;

            if (MainWindow.FORCE_ERROR_TA_INTEGRITY_ON_STARTUP == true)
            {
                DB_Util.Update_test_ta_integrity_error("true");
            }
            else
            {
                DB_Util.Update_test_ta_integrity_error("false");
            }
        }

        // Force no voices installed for audio
        private void cb_audio_test_for_no_voices_Click(object sender, RoutedEventArgs e)
        {
            if (cb_audio_test_for_no_voices.IsChecked == true)
            {
                // This static field is read by Grid_Audio_Deck_Control, so the setting affects
                // every instance of that control until it is cleared.
                Grid_Audio_Deck_Control.TEST_FOR_NO_VOICES_INSTALLED = true;
            }
            else
            {
                Grid_Audio_Deck_Control.TEST_FOR_NO_VOICES_INSTALLED = false;
            }
        }

        // Force no itunes installed for audio
        private void cb_audio_test_for_no_itunes_Click(object sender, RoutedEventArgs e)
        {
            if (cb_audio_test_for_no_itunes.IsChecked == true)
            {
                Grid_Audio_Deck_Control.TEST_FOR_NO_ITUNES_INSTALLED = true;
            }
            else
            {
                Grid_Audio_Deck_Control.TEST_FOR_NO_ITUNES_INSTALLED = false;
            }
        }

        // Show elapsed time for mp3 create event
        private void cb_audio_show_elapsed_time_Click(object sender, RoutedEventArgs e)
        {
            if (cb_audio_show_elapsed_time.IsChecked == true)
            {
                Grid_Audio_Deck_Control.SHOW_BEGIN_TO_END_TIME_MP3_CREATE = true;
            }
            else
            {
                Grid_Audio_Deck_Control.SHOW_BEGIN_TO_END_TIME_MP3_CREATE = false;
            }
        }

        // Force AD1 error test for throwing ACT_ACTIVATION_ERROR
        private void cb_audio_test_for_AD1_Click(object sender, RoutedEventArgs e)
        {
            if (cb_audio_test_for_AD1.IsChecked == true)
            {
                // Like the other ADn flags, this stays set only for the current session. Nothing
                // here writes it to the database.
                Grid_Audio_Deck_Control.TEST_FOR_AD1 = true;
            }
            else
            {
                Grid_Audio_Deck_Control.TEST_FOR_AD1 = false;
            }
        }

        // Force AD2 error test for throwing ACT_ACTIVATION_ERROR
        private void cb_audio_test_for_AD2_Click(object sender, RoutedEventArgs e)
        {
            if (cb_audio_test_for_AD2.IsChecked == true)
            {
                Grid_Audio_Deck_Control.TEST_FOR_AD2 = true;
            }
            else
            {
                Grid_Audio_Deck_Control.TEST_FOR_AD2 = false;
            }
        }

        // Force AD3 error test for throwing ACT_ACTIVATION_ERROR
        private void cb_audio_test_for_AD3_Click(object sender, RoutedEventArgs e)
        {
            if (cb_audio_test_for_AD3.IsChecked == true)
            {
                Grid_Audio_Deck_Control.TEST_FOR_AD3 = true;
            }
            else
            {
                Grid_Audio_Deck_Control.TEST_FOR_AD3 = false;
            }
        }

        // Force AD4 error test for throwing ACT_ACTIVATION_ERROR
        private void cb_audio_test_for_AD4_Click(object sender, RoutedEventArgs e)
        {
            if (cb_audio_test_for_AD4.IsChecked == true)
            {
                Grid_Audio_Deck_Control.TEST_FOR_AD4 = true;
            }
            else
            {
                Grid_Audio_Deck_Control.TEST_FOR_AD4 = false;
            }
        }

        // Force AD5 error test for throwing ACT_ACTIVATION_ERROR
        private void cb_audio_test_for_AD5_Click(object sender, RoutedEventArgs e)
        {
            if (cb_audio_test_for_AD5.IsChecked == true)
            {
                Grid_Audio_Deck_Control.TEST_FOR_AD5 = true;
            }
            else
            {
                Grid_Audio_Deck_Control.TEST_FOR_AD5 = false;
            }
        }

        // Force AD6 error test for throwing ACT_ACTIVATION_ERROR
        private void cb_audio_test_for_AD6_Click(object sender, RoutedEventArgs e)
        {
            if (cb_audio_test_for_AD6.IsChecked == true)
            {
                Grid_Audio_Deck_Control.TEST_FOR_AD6 = true;
            }
            else
            {
                Grid_Audio_Deck_Control.TEST_FOR_AD6 = false;
            }
        }

        // Button routine to create a new hash value
        private void btn_Set_SHA256_Hash_Click(object sender, RoutedEventArgs e)
        {
            // Compute and store the sha256 hash value
            compute_and_store_SHA256_hash_value();
        }

        /// <summary>
        /// The XAML binds this handler, so it must keep this exact name and signature even though
        /// it does nothing.
        /// </summary>
        private void btn_Retrieve_SHA256_Hash_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The XAML binds this handler, so it must keep this exact name and signature even though
        /// it does nothing.
        /// </summary>
        private void btn_Retrieve_Test_Click(object sender, RoutedEventArgs e)
        {
        }

        // Set window width to 1500px
        private void btn_Set_Window_Width_1500px_Click(object sender, RoutedEventArgs e)
        {
            // Setting to 1500 x 1104 gives us the "magic " screenshot size of 1280x943
            Application.Current.MainWindow.Width = 1500;
            Application.Current.MainWindow.Height = 1104;
        }

        // Set window width to 1400px
        private void btn_Set_Window_Width_1400px_Click(object sender, RoutedEventArgs e)
        {
            // Setting to 1400 x 1032 gives us the "magic screenshot size of 1194 x 880
            Application.Current.MainWindow.Width = 1400;
            Application.Current.MainWindow.Height = 1032;
        }

        // Set window width to 977px
        private void btn_Set_Window_sizes_for_laptop_Click(object sender, RoutedEventArgs e)
        {
            // Setting to 977 x 611 fix the Surface breakdown.
            Application.Current.MainWindow.Width = 977;
            Application.Current.MainWindow.Height = 611;
        }

        // Set window width to 800px
        private void btn_Set_Window_Width_800px_Click(object sender, RoutedEventArgs e)
        {
            // Setting to 800 x 600 gives us the "magic " screenshot size of 760 x 510
            Application.Current.MainWindow.Width = 800;
            Application.Current.MainWindow.Height = 600;
        }

        // Set window width to 1280px
        private void btn_Set_Window_Width_1280_Click(object sender, RoutedEventArgs e)
        {
            // Setting to 1294 x 956 gives us the "magic " screenshot size of 1194 x 850
            Application.Current.MainWindow.Width = 1294;
            Application.Current.MainWindow.Height = 956;
        }

        // Set window width to 762px (half of 1500px) for the Surface
        private void btn_Set_Window_Width_Half_1500_for_Surface_Click(object sender, RoutedEventArgs e)
        {
            // This size sets the main window directly. The values are not checked against the
            // screen, so part of the window can fall outside a small display.
            Application.Current.MainWindow.Width = 762;
            Application.Current.MainWindow.Height = 572;
        }

        // button routine to encrypt a value we plan to store in the db
        private void btn_Encrypt_Click(object sender, RoutedEventArgs e)
        {
            // The text to encrypt is read from the label's Content, so whatever the label holds at
            // click time is the input.
            string original = unencrypted.Content.ToString();

            using (System.Security.Cryptography.Aes myAes = System.Security.Cryptography.Aes.Create())
            {
                byte[] Key_bytes;
                byte[] Key_IV;
                string roundtrip;

                // Create a new Aes object
                // with the specified key and IV.

                Key_bytes = DB_Util.Get_Key_Value();
                Key_IV = DB_Util.Get_IV_Value();

                // Aes accepts only keys of 16, 24 or 32 bytes and an IV of 16 bytes. Other lengths
                // from the database throw here, before anything is encrypted.
                myAes.Key = Key_bytes;
                myAes.IV = Key_IV;

                // Encrypt the string to an array of bytes.
                encrypted_bytes = Util_Misc.EncryptStringToBytes_Aes(original, myAes.Key, myAes.IV);

                // Convert the encrypted bytes to a string for display
                string result = Util_Misc.CreateEncryptedStringFromBytes(encrypted_bytes);

                // Put the encrypted string value into the label
                encrypted.Content = result;
            }
        }

        // button routine to decrypt a value we planned to store in the db
        private void btn_Decrypt_Click(object sender, RoutedEventArgs e)
        {
            using (System.Security.Cryptography.Aes myAes = System.Security.Cryptography.Aes.Create())
            {
                byte[] Key_bytes;
                byte[] Key_IV;
                string roundtrip;

                // Create a new Aes object
                // with the specified key and IV.

                Key_bytes = DB_Util.Get_Key_Value();
                Key_IV = DB_Util.Get_IV_Value();

                myAes.Key = Key_bytes;
                myAes.IV = Key_IV;

                // encrypted_bytes is a static variable set in the encrypt routine
                // Decrypt the bytes to a string.
                roundtrip = Util_Misc.DecryptStringFromBytes_Aes(encrypted_bytes, myAes.Key, myAes.IV);

                // Put the decrypted string value into the label
                And_back.Content = roundtrip;
            }
        }
    }
}
