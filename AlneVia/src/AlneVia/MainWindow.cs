/*
 * Builds the main window and runs startup as a series of labelled steps: it checks for a single
 * running instance, sets up and opens the database, runs the authorization checks, and loads the
 * flashcard state and trial state. If flashcards are present or trial days remain, it checks
 * database integrity and loads the decks into the tree. Current_Step is updated before each stage
 * so that the catch block can show and log which stage failed. Along the way, the trial check in
 * Retrieve_and_Set_Trial_Status records each run's date and time in the database and sets
 * tunbridge. Set_PMs then picks the term, course and deck limits based on has_flashcards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using AlneVia.common_code;
using AlneVia.common_code.classes;
using Tornevan.Numbers;

namespace AlneVia
{
    public partial class MainWindow : Window
    {
        private int existing_course_term_id;
        private int existing_deck_course_id;
        private Storyboard myStoryboard;
        private bool Close_Screen_After_Message;
        private bool pasting_handlers_added;
        public static HwndSource hwndSource;
        private DateTime begin_start_time;
        /// <summary>
        /// Static, so the named mutex stays referenced for the lifetime of the process and this
        /// instance keeps holding it.
        /// </summary>
        private static Mutex stymutex;
        /// <summary>
        /// True only when this process won the mutex check in the constructor; a second instance
        /// sets it false before closing.
        /// </summary>
        private bool FirstInstance;
        internal static SqliteResults sqlresult;
        private bool shutdown_Background_Worker_Has_Been_Set_Up;

        private string Term_Name = string.Empty;
        private string Course_Name = string.Empty;
        private string Deck_Name = string.Empty;
        /// <summary>
        /// Filled at step BU5, after the database integrity check has passed.
        /// </summary>
        private NumberBookCode NumberBookCode = new NumberBookCode();
        internal BackgroundWorker shutdown_bgWorker = new BackgroundWorker();
        private Shutdown_Args shutdownargs = new Shutdown_Args();
        private List<Expanded> expanded_nodes = new List<Expanded>();
        private bool Reset_Search = true;

        public MainWindow()
        {
            // With initiallyOwned true, a newly created mutex is owned by this thread and the
            // zero-timeout WaitOne re-enters it and returns true. If another process already owns
            // it, WaitOne returns false straight away.
            stymutex = new Mutex(true, "{F02502F5-8BD2-42C9-9A73-8A8727604D32}STYM 32 1MutexIssue");
            if (stymutex.WaitOne(TimeSpan.Zero, true))
            {
                // The log file is created before the try block, so the catch block can write to it
                // even when the first step fails.
                isMainLoggingAvailable = Log.Create_Log_File(ref mainlogfile);
                check_for_updates(Environment.GetCommandLineArgs());
                Current_Step = "BU1";
                begin_start_time = DateTime.Now;
                try
                {
                    FirstInstance = true;
                    InitializeComponent();
                    SourceInitialized += new EventHandler(InitializeWindowSource);
                    Freeze_ColorBrushes();
                    Program_Close_Button_Enable();
                    Set_mnu_items_about__options_and_updates_isenabled(true);
                    mnu_help.Command = ApplicationCommands.Help;
                    Current_Help_Topic = "Home_screen.htm";

                    Current_Step = "BU2";
                    DB_Util.Set_up_db();

                    Current_Step = "BU3";
                    Open_DB();

                    // The authorize.db connection is opened first and closed last; the three file
                    // checks run between these two calls. An exception from any of them reaches
                    // the catch block with step TA256.
                    Current_Step = "TA256";
                    Tornevan.XS.xstartup.Authorize_DB_Connect("Speak To Your Mind", "Data", "authorize.db");
                    Tornevan.XS.xstartup.check_shata("STYM_TA.dll");
                    Tornevan.XS.xstartup.check_shastymexe("Speak To Your Mind.exe");
                    Tornevan.XS.xstartup.check_shaxs("STYM_XS.dll");
                    Tornevan.XS.xstartup.Authorize_DB_Close_Connection();

                    Current_Step = "BU6";
                    // The flashcard cache must be loaded first, because the trial status returns
                    // early when has_flashcards is true and the branch below also reads it.
                    Allocate_and_Retrieve_Flashcard_Cache();
                    Retrieve_and_Set_Trial_Status("Startup");
                    if (!has_flashcards)
                    {
                        Start_Activation_Wizard("startup");
                    }
                    else
                    {
                        Set_Activate_Menu_State();
                        Set_Trial_Message_Label();
                        Set_PMs();
                    }

                    // Startup continues when flashcards exist or when tunbridge is above
                    // rock_bottom; otherwise the window closes without loading any decks.
                    if (has_flashcards || tunbridge > icon_const.Icon_Constants.rock_bottom)
                    {
                        Current_Step = "BU4";
                        if (DB_Integrity_is_ok())
                        {
                            Current_Step = "BU5";
                            NumberBookCode.Populate_Number_Book();
                            Load_decks_from_db_into_decks_list();
                            ApplySavedExpandCollapseSelectedSettings();
                            RetrieveAndApplyTreeSortSetting();
                            Nav_Tree.Tree.Focus();
                        }
                        else
                        {
                            // A failed integrity check is turned into an exception so that it
                            // takes the same error-screen path as any other startup failure,
                            // reported as step BU4.
                            throw new Exception(string.Empty);
                        }
                    }
                    else
                    {
                        Close();
                    }
                }
                catch (Exception ex)
                {
                    // The catch block disables the left grid, search and menus first, so that the
                    // user can only respond to the error screen.
                    HealthyDB = false;
                    Grid_Left_State_Available(false);
                    Enable_Grid_Left(false);
                    Hide_Search_Option();
                    Disable_menu_items_during_shutdown();

                    Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, string.Empty);
                    Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, get_program_version());
                    Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, "current step:  " + Current_Step);

                    Msg_Line_1.Content = "An unexpected error occurred during program startup. The program will now close.";
                    Hidden_error_value.Content = Current_Step.Trim();

                    if (Current_Step == "BU1") { ErrorHeader.Content = "A startup error was reported in step BU1."; }
                    else if (Current_Step == "BU2") { ErrorHeader.Content = "A startup error was reported in step BU2."; }
                    else if (Current_Step == "BU3") { ErrorHeader.Content = "A startup error was reported in step BU3."; }
                    else if (Current_Step == "TA256") { ErrorHeader.Content = "A startup error was reported in step TA256."; }
                    else if (Current_Step == "BU4") { ErrorHeader.Content = "A startup error was reported in step BU4."; }
                    else if (Current_Step == "BU5") { ErrorHeader.Content = "A startup error was reported in step BU5."; }
                    else if (Current_Step == "BU6") { ErrorHeader.Content = "A startup error was reported in step BU6."; }
                    else if (Current_Step == "BU6A") { ErrorHeader.Content = "An activation error was reported in step BU6A."; }
                    else if (Current_Step == "BU6B") { ErrorHeader.Content = "The program detected that your system date and time settings may be incorrect."; }
                    else if (Current_Step == "BU6C") { ErrorHeader.Content = "An activation error was reported in step BU6C."; }

                    Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, ErrorHeader.Content.ToString());
                    Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, Msg_Line_1.Content.ToString());
                    Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, "Message:  " + ex.Message);

                    ErrorCode.Content = "Error Code:  " + Current_Step;
                    Msg_Line_2.Content = "Please refer to help using the above error code for additional information regarding this issue.";
                    Msg_Line_OK_Button.Content = "Click on the OK button to finish closing the program.";
                    Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
                    Grid_Close_Message.Visibility = Visibility.Collapsed;
                    Grid_For_Closing.Visibility = Visibility.Visible;
                    Grid_Error_Message.Visibility = Visibility.Visible;
                    // The window stays open with the error grid shown; closing is left to the OK
                    // button that the message refers to.
                    Run_Closing_Animation("Show", Grid_Error_Message.Name, this, 0.3);
                }
            }
            else
            {
                // The second instance posts WM_SHOWME to the window handle 0xFFFF and then closes
                // itself.
                NativeMethods.PostMessage(new IntPtr(0xFFFF), NativeMethods.WM_SHOWME, IntPtr.Zero, IntPtr.Zero);
                FirstInstance = false;
                Close();
            }
        }

        public static string get_program_version()
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            return "version: " + version.Major + "." + version.Minor + "." + version.Build;
        }

        /// <summary>
        /// Each test_ helper reads a database flag and throws when it equals "true", and returns
        /// true otherwise. The first two also set the caller's step code first, so the error screen
        /// reports BU1 or BU2.
        /// </summary>
        private static bool test_initialization_error(ref string The_Current_Step)
        {
            if (DB_Util.Get_test_force_bu_initialization_error() == "true")
            {
                The_Current_Step = "BU1";
                throw new Exception(string.Empty);
            }
            return true;
        }

        private static bool test_db_setup_error(ref string The_Current_Step)
        {
            if (DB_Util.Get_test_force_bu_db_setup_error() == "true")
            {
                The_Current_Step = "BU2";
                throw new Exception(string.Empty);
            }
            return true;
        }

        private static bool test_db_connection_error()
        {
            if (DB_Util.Get_test_force_db_connection_error() == "true")
            {
                throw new Exception(string.Empty);
            }
            return true;
        }

        private static bool test_db_integrity_error()
        {
            if (DB_Util.Get_test_force_db_integrity_error() == "true")
            {
                throw new Exception("Database failed integrity check in test method");
            }
            return true;
        }

        private static bool test_ta_integrity_error()
        {
            if (DB_Util.Get_test_force_ta_integrity_error() == "true")
            {
                throw new Exception("TurboActivate.dll failed integrity check in test method");
            }
            return true;
        }

        private static bool test_general_error()
        {
            if (DB_Util.Get_test_force_bu_general_error() == "true")
            {
                throw new Exception(string.Empty);
            }
            return true;
        }

        private static bool test_activation_error()
        {
            if (DB_Util.Get_test_force_bu_activation_error() == "true")
            {
                throw new Exception(string.Empty);
            }
            return true;
        }

        /// <summary>
        /// Shows the elapsed time since begin_start_time when from_code is enabled by its matching
        /// flag. The three _TEST_GRID codes show it unconditionally. The result is always true.
        /// </summary>
        public static bool test_show_elapsed_time(string from_code, string from_description, DateTime begin_start_time)
        {
            if ((from_code == "BU" && DB_Util.Get_test_bu_total_startup_time() == "true")
                || (from_code == "SD" && SHOW_BEGIN_TO_END_TIME_ON_SHUTDOWN)
                || (from_code == "TS" && SHOW_TREE_SETTINGS_SAVE_TIME_ON_SHUTDOWN)
                || (from_code == "DBI" && SHOW_DB_INTEGRITY_CHECK_TIME_ON_SHUTDOWN)
                || (from_code == "DBBUI" && SHOW_DB_BACKUP_INTEGRITY_CHECK_TIME_ON_SHUTDOWN)
                || (from_code == "DBBU" && SHOW_DB_BACKUP_TIME_ON_SHUTDOWN)
                || from_code == "DBI_TEST_GRID"
                || from_code == "DBIQC_TEST_GRID"
                || from_code == "DBBACKUP_TEST_GRID")
            {
                DateTime end_time = DateTime.Now;
                TimeSpan elapsed = end_time - begin_start_time;
                // The message uses "\r" as its line break. For example, a begin time of 10:00:00
                // and an end time of 10:00:02.5 give "total seconds:  2.5".
                MessageBox.Show(from_description + "\r\rbegin time = " + begin_start_time.TimeOfDay.ToString() +
                    "\r   end time = " + end_time.TimeOfDay.ToString() +
                    "\r\rtotal seconds:  " + elapsed.TotalSeconds.ToString());
                if (from_code == "BU")
                {
                    // The BU flag is reset to "false" after it is shown, so the startup timing
                    // appears for one run only.
                    DB_Util.Update_test_bu_total_startup_time("false");
                }
            }
            return true;
        }

        private static void Allocate_and_Retrieve_Flashcard_Cache()
        {
            // has_flashcards takes the value returned by Load_Flashcard_Cache, which is passed the
            // current activation state.
            wyDay.TurboActivate.TurboActivate activator = new wyDay.TurboActivate.TurboActivate("YOUR_TURBOACTIVATE_VERSION_GUID", Util_Misc.Get_tafilepath());
            has_flashcards = Tornevan.XS.xstartup.Load_Flashcard_Cache(activator.IsActivated());
        }

        private static void Retrieve_and_Set_Trial_Status(string called_from)
        {
            // With flashcards present, tunbridge is set to 0 and no trial data is read or written.
            if (has_flashcards)
            {
                tunbridge = 0;
                return;
            }

            wyDay.TurboActivate.TurboActivate activator = new wyDay.TurboActivate.TurboActivate("YOUR_TURBOACTIVATE_VERSION_GUID", Util_Misc.Get_tafilepath());
            activator.UseTrial(wyDay.TurboActivate.TA_Flags.TA_USER | wyDay.TurboActivate.TA_Flags.TA_UNVERIFIED_TRIAL, null);
            tunbridge = (int)activator.TrialDaysRemaining(wyDay.TurboActivate.TA_Flags.TA_USER | wyDay.TurboActivate.TA_Flags.TA_UNVERIFIED_TRIAL);
            // A value of 15 returned by TrialDaysRemaining is stored as 14; all other values are
            // kept as they are.
            if (tunbridge == 15)
            {
                tunbridge = 14;
            }
            Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, called_from + " tunbridge: " + tunbridge.ToString());

            int tdts_recordcount = DB_Util.Get_recordcount_tdts();
            Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, called_from + " tdts_recordcount: " + tdts_recordcount.ToString());

            // While fewer than 7 rows exist, a row numbered 7 is added with the current time and
            // the flag "true". This means the entry number read just below is at least 7.
            if (tdts_recordcount < 7)
            {
                DateTime first_current_date_time = DateTime.Now;
                Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, called_from + " FirstCurrentDateTime: " + first_current_date_time.ToString());
                string first_is_later = "true";
                DB_Util.Insert_trial_datetime(7, first_current_date_time.ToString(), first_is_later, called_from);
            }

            int max_entry = DB_Util.Get_max_entry();
            string last_max_date_time = DB_Util.Get_maxentry_datetime(max_entry);
            Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, called_from + " last_max_date_time: " + last_max_date_time);

            // The stored time was written with ToString and is read back with Convert.ToDateTime,
            // and both use the current culture.
            DateTime last_date_time = Convert.ToDateTime(last_max_date_time);
            DateTime current_date_time = DateTime.Now;
            string is_later = string.Empty;
            int compare_result = DateTime.Compare(last_date_time, current_date_time);
            string burlington_time = DB_Util.Get_burlington();

            // The new row gets "true" only when the last stored time is earlier than now. An equal
            // or later stored time gives "false". For example, a last stored time of 10:00 and a
            // current time of 09:00 give a compare result above 0, so the row is flagged "false".
            if (compare_result < 0)
            {
                is_later = "true";
            }
            else if (compare_result == 0)
            {
                is_later = "false";
            }
            else
            {
                is_later = "false";
            }

            // Every call adds one row numbered max_entry + 1, so the counts below include the row
            // just written.
            DB_Util.Insert_trial_datetime(max_entry + 1, current_date_time.ToString(), is_later, called_from);

            int true_count = DB_Util.Get_number_Of_trial_compares("true");
            int false_count = DB_Util.Get_number_Of_trial_compares("false");
            // Three or more "false" rows, counted over all rows and not only consecutive ones,
            // force tunbridge down to rock_bottom.
            if (false_count >= 3)
            {
                tunbridge = icon_const.Icon_Constants.rock_bottom;
            }
            // A burlington value of "oneanddone" also forces rock_bottom, whatever the trial days
            // returned above. Start_Deactivation_Wizard calls DB_Util.burlingtons_done() before
            // closing.
            if (burlington_time == "oneanddone")
            {
                tunbridge = icon_const.Icon_Constants.rock_bottom;
            }

            Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, called_from + " Trial days remaining: " + tunbridge.ToString());
            Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, called_from + " True: " + true_count.ToString() + " False: " + false_count.ToString());
            Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, called_from + " burlingtontime: " + burlington_time.ToString());
            Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, " ###");
        }

        private void Start_Activation_Wizard(string called_from)
        {
            // The help topic is switched for as long as the wizard is shown, and is set back to
            // the home screen topic after the modal dialog returns.
            Current_Help_Topic = "Welcome_to_STYM.htm";
            Viviact activation_wizard = new Viviact(called_from);
            if (called_from == "startup")
            {
                activation_wizard.ShowInTaskbar = true;
            }
            else
            {
                activation_wizard.ShowInTaskbar = true;
                // Any call that is not from "startup" opens the wizard through its menu entry
                // before the dialog is shown.
                activation_wizard.Open_Activate_From_Menu_System();
            }

            if (called_from == "startup")
            {
                activation_wizard.ShowDialog();
                // The menu state, trial label and limits are refreshed after the modal wizard
                // closes, so that they reflect any activation made in it.
                Set_Activate_Menu_State();
                Set_Trial_Message_Label();
                Set_PMs();
            }
            else
            {
                activation_wizard.ShowDialog();
                Set_Activate_Menu_State();
                Set_Trial_Message_Label();
                Set_PMs();
            }
            Current_Help_Topic = "Home_screen.htm";
        }

        private void Start_Deactivation_Wizard()
        {
            DeAct_1 deactivation_wizard = new DeAct_1() { ShowInTaskbar = true };
            deactivation_wizard.Open_Deactivate_From_Menu_System();
            deactivation_wizard.ShowDialog();
            // If no flashcards remain after deactivation, burlingtons_done is recorded and the
            // window closes. The return skips resetting the help topic.
            if (!has_flashcards)
            {
                DB_Util.burlingtons_done();
                Close();
                return;
            }
            Current_Help_Topic = "Home_screen.htm";
        }

        /// <summary>
        /// MW_Const.Max_Ts, Max_Cs and Max_Ds are filled from one of two sets of database values,
        /// chosen by has_flashcards. They need to be set again whenever has_flashcards changes,
        /// which is why both wizard paths call this method afterwards.
        /// </summary>
        private void Set_PMs()
        {
            if (has_flashcards)
            {
                MW_Const.Max_Ts = DB_Util.Get_mxatrm();
                MW_Const.Max_Cs = DB_Util.Get_mxacrs();
                MW_Const.Max_Ds = DB_Util.Get_mxadck();
                return;
            }
            MW_Const.Max_Ts = DB_Util.Get_mxttrm();
            MW_Const.Max_Cs = DB_Util.Get_mxtcrs();
            MW_Const.Max_Ds = DB_Util.Get_mxtdck();
        }
    }
}
