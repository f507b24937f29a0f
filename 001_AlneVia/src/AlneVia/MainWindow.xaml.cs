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
        private DateTime begin_sd_time;
        private static Mutex stymutex;
        private bool FirstInstance;
        internal static SqliteResults sqlresult;
        private bool shutdown_Background_Worker_Has_Been_Set_Up;

        internal MainWindow HPWindow;
        internal Grid GlobalLayout;
        internal Border GlobalLayoutBorder;
        internal Grid FloatingHeader;
        internal Grid Window_Size;
        internal Label HPWindow_Width_Label;
        internal Label HPWindow_Width;
        internal Label HPWindow_Height_Label;
        internal Label HPWindow_Height;
        internal Border TDR_Left;
        internal Label lblTrialMessage_Left;
        internal Button Trial_test;
        internal Button btnBuyNow_Right;
        internal Menu MW_menu;
        internal MenuItem mnu_help;
        internal MenuItem mnu_getting_started;
        internal Separator mnu_sep_db_recovery;
        internal MenuItem mnu_db_recovery;
        internal Separator mnu_sep_program_options;
        internal MenuItem mnu_program_options;
        internal Separator mnu_sep_program_updates;
        internal MenuItem mnu_program_updates;
        internal Separator mnu_sep_activate;
        internal MenuItem mnu_purchase;
        internal MenuItem mnu_activate;
        internal MenuItem mnu_deactivate;
        internal Separator mnu_sep_about;
        internal MenuItem mnu_about;
        internal Separator mnu_sep_video_overview;
        internal MenuItem mnu_video_overview;
        internal Separator mnu_sep_video_library_overview;
        internal MenuItem mnu_video_library_overview;
        internal Separator mnu_sep_video_add_term;
        internal MenuItem mnu_video_add_term;
        internal Separator mnu_sep_test_page;
        internal MenuItem mnu_test_page;
        internal TextBox focusedcontrol;
        internal Grid LayoutRoot;
        internal Grid Grid_Left_Header;
        internal Border Grid_Border_Left;
        internal Label GLH_Navigate;
        internal Grid Grid_Left;
        internal Border Border_Left;
        internal Tornevan.Tree.Tree.NavigatorTree Nav_Tree;
        internal Rectangle Grid_Left_rectangle;
        internal Label lbl_Sort_Navigator;
        internal StackPanel CSO;
        internal RadioButton rbNoSort;
        internal RadioButton rbAscending;
        internal RadioButton rbDescending;
        internal Button button;
        internal Label lblSearchfor;
        internal TextBox SearchBox;
        internal Button btnFindDeck;
        internal Label Label_Search_Feedback;
        internal Grid Grid_HomePage_Display_Header;
        internal Grid Menu_Header_Grid;
        internal Border HPFirst_Label_Border;
        internal Label HPFirst_Label;
        internal Border HPSecond_Label_Border;
        internal Label HPSecond_Label;
        internal Border HPThird_Label_Border;
        internal Label HPThird_Label;
        internal Grid Grid_HomePage;
        internal Grid Grid_HomePage_Header;
        internal Border Border_Homepage_Header;
        internal Label GHH_Options;
        internal Border Homepage_Border;
        internal ScrollViewer Homepage_Menu_Options;
        internal Grid Options_Grid;
        internal Grid Library_Options_Grid;
        internal Button _Add_Term;
        internal Border Metro_Border_Add_Term;
        internal Grid Metro_Border_Add_Term_Grid;
        internal Image Metro_Border_Add_Term_Image;
        internal Label Metro_Border_Add_Term_Label;
        internal Grid Term_Options_Grid;
        internal Button _Edit_Term;
        internal Border Metro_Border_Edit_Term;
        internal Grid Metro_Border_Edit_Term_Grid;
        internal Image Metro_Border_Edit_Term_Image;
        internal Label Metro_Border_Edit_Term_Label;
        internal Button _Delete_Term;
        internal Border Metro_Border_Delete_Term;
        internal Grid Metro_Border_Delete_Term_Grid;
        internal Image Metro_Border_Delete_Term_Image;
        internal Label Metro_Border_Delete_Term_Label;
        internal Button _Add_Course;
        internal Border Metro_Border_Add_Course;
        internal Grid Metro_Border_Add_Course_Grid;
        internal Image Metro_Border_Add_Course_Image;
        internal Label Metro_Border_Add_Course_Label;
        internal Grid Course_Options_Grid;
        internal Button _Edit_Course;
        internal Border Metro_Border_Edit_Course;
        internal Grid Metro_Border_Edit_Course_Grid;
        internal Image Metro_Border_Edit_Course_Image;
        internal Label Metro_Border_Edit_Course_Label;
        internal Button _Delete_Course;
        internal Border Metro_Border_Delete_Course;
        internal Grid Metro_Border_Delete_Course_Grid;
        internal Image Metro_Border_Delete_Course_Image;
        internal Label Metro_Border_Delete_Course_Label;
        internal Button _Add_Deck;
        internal Border Metro_Border_Add_Deck;
        internal Grid Metro_Border_Add_Deck_Grid;
        internal Image Metro_Border_Add_Deck_Image;
        internal Label Metro_Border_Add_Deck_Label;
        internal Grid Deck_Options_Grid;
        internal Button _Edit_Deck;
        internal Border Metro_Border_Edit_Deck;
        internal Grid Metro_Border_Edit_Deck_Grid;
        internal Image Metro_Border_Edit_Deck_Image;
        internal Label Metro_Border_Edit_Deck_Label;
        internal Button _Delete_Deck;
        internal Border Metro_Border_Delete_Deck;
        internal Grid Metro_Border_Delete_Deck_Grid;
        internal Image Metro_Border_Delete_Deck_Image;
        internal Label Metro_Border_Delete_Deck_Label;
        internal Button _AED_Cards;
        internal Border Metro_Border_AED_Cards;
        internal Grid Metro_Border_AED_Cards_Grid;
        internal Image Metro_Border_AED_Cards_Image;
        internal Label Metro_Border_AED_Cards_Label;
        internal Button _Manual_Mode;
        internal Border Metro_Border_Manual_Mode;
        internal Grid Metro_Border_Manual_Mode_Grid;
        internal Label Metro_Border_Manual_Mode_Label;
        internal Button _Auto_Mode;
        internal Border Metro_Border_Auto_Mode;
        internal Grid Metro_Border_Auto_Mode_Grid;
        internal Label Metro_Border_Auto_Mode_Label;
        internal Button _SA_Test;
        internal Border Metro_Border_SA_Test;
        internal Grid Metro_Border_SA_Test_Grid;
        internal Label Metro_Border_SA_Test_Label;
        internal Button _Random_Test;
        internal Border Metro_Border_Random_Test;
        internal Grid Metro_Border_Random_Test_Grid;
        internal Label Metro_Border_Random_Test_Label;
        internal Button _Create_WAV;
        internal Border Metro_Border_Create_WAV;
        internal Grid Metro_Border_Create_WAV_Grid;
        internal Label Metro_Border_Create_WAV_Label;
        internal Grid Add_TCD;
        internal Label lblAddDirections_1;
        internal TextBox tbAddTCDName;
        internal Label Add_Entry_Info;
        internal Button btnAddSave;
        internal Button btnAddCancel;
        internal Grid Edit_TCD;
        internal Label lblEditDirections_1;
        internal Label lblEditDirections_2;
        internal ComboBox comboBoxEdit;
        internal Line Edit_TCD_Line_1;
        internal Label lblEditDirections_3;
        internal TextBox tbEditTCDName;
        internal Label Edit_Entry_Info;
        internal Line Edit_TCD_Line_2;
        internal Button btnEditSave;
        internal Button btnEditCancel;
        internal Grid Delete_TCD;
        internal Label lblDeleteDirections_1;
        internal Label lblDeleteDirections_2;
        internal Label lblDeleteDirections_3;
        internal Label lblDeleteDirections_4;
        internal Button btnDeleteDelete;
        internal Button btnDeleteCancel;
        internal Grid Grid_Message_TCD;
        internal Grid Grid_STCD_Message;
        internal Label lbl_OpType;
        internal Label lbl_TCD_Msg_Line_1;
        internal Label lbl_TCD_Msg_Line_2;
        internal Button btn_TCD_Msg_OK;
        internal Grid Add_Edit_TCD_Info_Message;
        internal Border Add_Edit_TCD_Info_Border;
        internal TextBox Add_Edit_TCD_Info_1;
        internal TextBox Add_Edit_TCD_Info_2;
        internal TextBox Add_Edit_TCD_Info_3;
        internal Grid Grid_Full_Screen_Header;
        internal Border Border_FS_Header;
        internal Label Label_FS_Header;
        internal Button Metro_Close_FS_Button;
        internal Grid Grid_Full_Screen_TCD;
        internal Border Border_FS_LCD;
        internal Grid Grid_LCD_Top;
        internal Border Border_Cards_Course;
        internal Grid Grid_Cards_LCD_Labels;
        internal Border Left_TCD_Border;
        internal Label lblTheLibrary;
        internal Border Middle_TCD_Border;
        internal Label lblTheCourse;
        internal Border Right_TCD_Border;
        internal Label lblTheDeck;
        internal Grid_Master_Cardlist_Control GAED_Control;
        internal Grid_Manual_Mode_Control GMA_Control;
        internal Grid Grid_SA_Level;
        internal Border Border_Grid_SA_Method;
        internal Grid_SA_Level_Area_Control SAL_Control;
        internal Grid_SA_Work_Area_Control SAW_Control;
        internal Grid Grid_Random_Method;
        internal Border Border_Grid_RT_Method;
        internal Grid_RT_Options_Control RTO_Control;
        internal Grid_RT_Test_Control RTT_Control;
        internal Grid_Audio_Deck_Control GAD_Control;
        internal Grid_Settings_Control GSET_Control;
        internal Grid_About_Control GAB_Control;
        internal Grid_Update_Options_Control GUP_Control;
        internal Grid_Test_Control Grid_Test_Control;
        internal Grid_Video_Control Grid_Video_Control;
        internal Grid Grid_For_Closing;
        internal Grid Grid_Close_Message;
        internal Image About_Image;
        internal Label Status_line;
        internal Label PBar_Status_line;
        internal TextBlock QNum;
        internal ProgressBar Close_ProgressBar;
        internal Grid Grid_Error_Message;
        internal Label ErrorHeader;
        internal Label ErrorCode;
        internal Label Msg_Line_1;
        internal Label Msg_Line_2;
        internal Label Msg_Line_Help_Button;
        internal Label Hidden_error_value;
        internal Button btn_Msg_Help;
        internal Label Msg_Line_OK_Button;
        internal Button btn_Msg_OK;
        internal Grid Trial_Floating_Panel;
        internal Label TopUpArrow;
        internal Grid Top_Floating_Panel;
        internal Border TGS_Border;

        private string Term_Name = string.Empty;
        private string Course_Name = string.Empty;
        private string Deck_Name = string.Empty;
        private NumberBookCode NumberBookCode = new NumberBookCode();
        internal BackgroundWorker shutdown_bgWorker = new BackgroundWorker();
        private Shutdown_Args shutdownargs = new Shutdown_Args();
        private List<Expanded> el = new List<Expanded>();
        private bool Reset_Search = true;

        public MainWindow()
        {
            // The mutex is created already owned, but if another copy created it first that
            // ownership is not granted, so the zero-timeout WaitOne below returns false only in a
            // second copy. It is kept in a static field so it lives as long as the program and the
            // lock stays held.
            stymutex = new Mutex(true, "{F02502F5-8BD2-42C9-9A73-8A8727604D32}STYM 32 1MutexIssue");
            if (stymutex.WaitOne(TimeSpan.Zero, true))
            {
                isMainLoggingAvailable = Log.Create_Log_File(ref mainlogfile);
                check_for_updates(Environment.GetCommandLineArgs());
                // Current_Step is set before each stage so the catch block can report which stage
                // failed. A new stage needs its own code here and a matching branch in the
                // error-header chain below.
                Current_Step = "BU1";
                begin_start_time = DateTime.Now;
                try
                {
                    FirstInstance = true;
                    InitializeComponent();
                    // Hooked in the constructor because SourceInitialized fires once the window
                    // handle exists, which is after this point.
                    SourceInitialized += new EventHandler(InitializeWindowSource);
                    Freeze_ColorBrushes();
                    Program_Close_Button_Enable();
                    Set_mnu_items_about__options_and_updates_isenabled(true);
                    mnu_help.Command = ApplicationCommands.Help;
                    Current_Help_Topic = "Home_screen.htm";

                    Current_Step = "BU2";
                    // The database must be set up before it is opened, and opened before any later
                    // stage, because the activation and trial checks read and write it through
                    // DB_Util.
                    DB_Util.Set_up_db();

                    Current_Step = "BU3";
                    Open_DB();

                    // TA256 covers the whole file check, from opening the authorize database to
                    // closing it. Any hash mismatch that throws is reported under this code.
                    Current_Step = "TA256";
                    Tornevan.XS.xstartup.Authorize_DB_Connect("Speak To Your Mind", "Data", "authorize.db");
                    Tornevan.XS.xstartup.check_shata("STYM_TA.dll");
                    Tornevan.XS.xstartup.check_shastymexe("Speak To Your Mind.exe");
                    Tornevan.XS.xstartup.check_shaxs("STYM_XS.dll");
                    Tornevan.XS.xstartup.Authorize_DB_Close_Connection();

                    Current_Step = "BU6";
                    // The cache load sets has_flashcards, which the trial status call reads first.
                    // Reversing these two calls would count down the trial on an activated copy.
                    Allocate_and_Retrieve_Flashcard_Cache();
                    Retrieve_and_Set_Trial_Status("Startup");
                    // Without flashcards the activation wizard runs as a modal dialog. It
                    // refreshes the menu, the trial label and the limits itself, so the else
                    // branch repeats those steps only for the activated path.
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

                    // has_flashcards and tunbridge are read again after the wizard, so anything
                    // the wizard changed decides whether startup continues. Otherwise the window
                    // closes with no error message.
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
                            // An empty-message exception sends a failed integrity check into the
                            // catch block, which reports it under step BU4.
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
                    // The UI is disabled first so nothing can be used behind the error panel while
                    // the program closes.
                    HealthyDB = false;
                    Grid_Left_State_Available(false);
                    Enable_Grid_Left(false);
                    Hide_Search_Option();
                    Disable_menu_items_during_shutdown();

                    // An empty line is written first to separate this entry from earlier ones in
                    // the log.
                    Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, string.Empty);
                    Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, get_program_version());
                    Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, "current step:  " + Current_Step);

                    Msg_Line_1.Content = "An unexpected error occurred during program startup. The program will now close.";
                    // The bare step code is kept in a hidden label, apart from the displayed text,
                    // so it can be read back later.
                    Hidden_error_value.Content = Current_Step.Trim();

                    // A step with no branch here leaves ErrorHeader as it was, and ErrorCode still
                    // shows the raw step.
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
                    // The error grid fades in over 0.3 seconds. Closing then waits for the OK or
                    // Help button.
                    Run_Closing_Animation("Show", Grid_Error_Message.Name, this, 0.3);
                }
            }
            else
            {
                // 0xFFFF is HWND_BROADCAST, so every top-level window receives WM_SHOWME and the
                // running copy can bring itself forward. This copy then closes without loading
                // anything.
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
        /// Test hooks: each one throws only when its database flag is exactly the string "true",
        /// and otherwise returns true so it can sit inside a condition. This one also sets the
        /// caller's step through ref so the error is reported as BU1.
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
        /// Shows elapsed time for a named stage when that stage's flag is on. The three *_TEST_GRID
        /// codes always show it. For example, begin 10:00:00 and end 10:00:02.5 give total seconds
        /// 2.5.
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
                MessageBox.Show(from_description + "\r\rbegin time = " + begin_start_time.TimeOfDay.ToString() +
                    "\r   end time = " + end_time.TimeOfDay.ToString() +
                    "\r\rtotal seconds:  " + elapsed.TotalSeconds.ToString());
                // The startup timing flag is reset after one display, so it reports only on a
                // single startup.
                if (from_code == "BU")
                {
                    DB_Util.Update_test_bu_total_startup_time("false");
                }
            }
            return true;
        }

        private static void Allocate_and_Retrieve_Flashcard_Cache()
        {
            // Activation state is passed into the cache load, which sets has_flashcards.
            wyDay.TurboActivate.TurboActivate activator = new wyDay.TurboActivate.TurboActivate("YOUR_TURBOACTIVATE_VERSION_GUID", Util_Misc.Get_tafilepath());
            has_flashcards = Tornevan.XS.xstartup.Load_Flashcard_Cache(activator.IsActivated());
        }

        private static void Retrieve_and_Set_Trial_Status(string called_from)
        {
            // An activated copy skips all trial bookkeeping and has tunbridge set to 0.
            if (has_flashcards)
            {
                tunbridge = 0;
                return;
            }

            wyDay.TurboActivate.TurboActivate activator = new wyDay.TurboActivate.TurboActivate("YOUR_TURBOACTIVATE_VERSION_GUID", Util_Misc.Get_tafilepath());
            // The trial is started or continued before the remaining days are read, using the same
            // flags for both calls.
            activator.UseTrial(wyDay.TurboActivate.TA_Flags.TA_USER | wyDay.TurboActivate.TA_Flags.TA_UNVERIFIED_TRIAL, null);
            tunbridge = (int)activator.TrialDaysRemaining(wyDay.TurboActivate.TA_Flags.TA_USER | wyDay.TurboActivate.TA_Flags.TA_UNVERIFIED_TRIAL);
            // A reading of 15 is reported as 14, so the largest value ever used here is 14.
            if (tunbridge == 15)
            {
                tunbridge = 14;
            }
            Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, called_from + " tunbridge: " + tunbridge.ToString());

            int tdts_recordcount = DB_Util.Get_recordcount_tdts();
            Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, called_from + " tdts_recordcount: " + tdts_recordcount.ToString());

            // With fewer than 7 trial rows, one row numbered 7 is added with "true" and the
            // current time. This gives the comparison below a previous time to read.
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

            // The stored time was written with the current culture's DateTime.ToString. If it no
            // longer parses, for example after a culture change, Convert throws and startup fails
            // as BU6.
            DateTime last_date_time = Convert.ToDateTime(last_max_date_time);
            DateTime current_date_time = DateTime.Now;
            string is_later = string.Empty;
            // Only a stored time strictly earlier than now counts as "true". An equal time, or a
            // stored time later than now (for example, the clock set back), is recorded as
            // "false".
            int compare_result = DateTime.Compare(last_date_time, current_date_time);
            string burlington_time = DB_Util.Get_burlington();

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

            // Every call adds one row after the highest entry, so the comparison history grows by
            // one row per check.
            DB_Util.Insert_trial_datetime(max_entry + 1, current_date_time.ToString(), is_later, called_from);

            int true_count = DB_Util.Get_number_Of_trial_compares("true");
            int false_count = DB_Util.Get_number_Of_trial_compares("false");
            // Three or more "false" rows in total, across all runs, drop tunbridge to rock_bottom.
            // Startup then closes unless the copy is activated.
            if (false_count >= 3)
            {
                tunbridge = icon_const.Icon_Constants.rock_bottom;
            }
            // The "oneanddone" marker also forces rock_bottom, whatever the trial reports.
            if (burlington_time == "oneanddone")
            {
                tunbridge = icon_const.Icon_Constants.rock_bottom;
            }

            Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, called_from + " Trial days remaining: " + tunbridge.ToString());
            Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, called_from + " True: " + true_count.ToString() + " False: " + false_count.ToString());
            Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, called_from + " burlingtontime: " + burlington_time.ToString());
            Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, " ###");
        }

        /// <summary>
        /// The help topic is switched to the welcome page while the wizard is open and restored
        /// afterwards. ShowInTaskbar is true on both paths.
        /// </summary>
        private void Start_Activation_Wizard(string called_from)
        {
            Current_Help_Topic = "Welcome_to_STYM.htm";
            // Only the menu path calls Open_Activate_From_Menu_System before the dialog is shown.
            Viviact activation_wizard = new Viviact(called_from);
            if (called_from == "startup")
            {
                activation_wizard.ShowInTaskbar = true;
            }
            else
            {
                activation_wizard.ShowInTaskbar = true;
                activation_wizard.Open_Activate_From_Menu_System();
            }

            if (called_from == "startup")
            {
                // The dialog is modal, so the menu state, trial label and limits below are
                // refreshed from whatever it left behind.
                activation_wizard.ShowDialog();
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
            // If the copy no longer has flashcards after deactivation, burlingtons_done is called
            // and the window closes straight away, so the help topic is not reset.
            if (!has_flashcards)
            {
                DB_Util.burlingtons_done();
                Close();
                return;
            }
            Current_Help_Topic = "Home_screen.htm";
        }

        /// <summary>
        /// Sets the maximum counts of terms, courses and decks. Activated values are used when
        /// has_flashcards is true, and trial values otherwise. Call it again whenever
        /// has_flashcards may have changed.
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
