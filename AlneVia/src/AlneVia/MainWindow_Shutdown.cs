/*
 * Runs the main window's shutdown sequence and the trial, menu and navigation-tree code around it.
 * Closing the window is first cancelled: the current tree selection, sort choice and expanded
 * nodes are captured on the UI thread, and then a BackgroundWorker writes them to the database,
 * releases media controls, checks the database and backs it up. Each step sets Current_Step first,
 * so a failure can be reported under its step code. On success the completion handler sets
 * CLOSE_THE_PROGRAM and closes again. On failure it shows an error panel, whose OK button closes
 * the window. At startup the same tree settings are read back to rebuild the tree's selection,
 * expansion and sort order.
 */
namespace AlneVia {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Windows.Threading;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Security.Principal;
    using Tornevan.Tree.Levels;
    using System.Threading;
    public partial class MainWindow : Window {
    #region "Flashcard Trial Message Routines"
        /// <summary>
        /// Switches the trial UI between two states on has_flashcards. When true, the label, buy
        /// button and floating panel are hidden and made non-interactive. When false, they are
        /// shown, with the remaining-days count from tunbridge. The panel's Height is set to 0 as
        /// well as Hidden, because Hidden alone still reserves its layout space; 55 restores it.
        /// </summary>
        private void Set_Trial_Message_Label() {
            if(has_flashcards) {
                TDR_Left.Visibility = Visibility.Hidden;
                lblTrialMessage_Left.Content = string.Empty;
                lblTrialMessage_Left.Visibility = Visibility.Hidden;
                btnBuyNow_Right.Visibility = Visibility.Hidden;
                btnBuyNow_Right.IsEnabled = false;
                btnBuyNow_Right.IsHitTestVisible = false;
                Trial_Floating_Panel.Visibility = Visibility.Hidden;
                Trial_Floating_Panel.Height = 0;
                Trial_Floating_Panel.IsHitTestVisible = false;
            }
            else {
                TDR_Left.Visibility = Visibility.Visible;
                // tunbridge is turned into text with ToString, so any value it holds is shown as
                // it stands, for example "FREE Trial Days Remaining:  12".
                lblTrialMessage_Left.Content = "FREE Trial Days Remaining:  " + tunbridge.ToString();
                lblTrialMessage_Left.Visibility = Visibility.Visible;
                btnBuyNow_Right.Visibility = Visibility.Visible;
                btnBuyNow_Right.IsEnabled = true;
                btnBuyNow_Right.IsHitTestVisible = true;
                Trial_Floating_Panel.Visibility = Visibility.Visible;
                Trial_Floating_Panel.Height = 55;
                Trial_Floating_Panel.IsHitTestVisible = true;
            }
        }

        /// <summary>
        /// Sets which licensing menu entries can be used. In the false branch mnu_purchase is left
        /// in whatever state it already had, so its visibility is only ever changed here in the
        /// true branch.
        /// </summary>
        private void Set_Activate_Menu_State() {
            if(has_flashcards) {
                mnu_purchase.IsEnabled = false;
                mnu_purchase.Visibility = Visibility.Hidden;
                mnu_activate.IsEnabled = false;
                mnu_deactivate.IsEnabled = true;
            }
            else {
                mnu_activate.IsEnabled = true;
                mnu_deactivate.IsEnabled = false;
            }
        }

        private void btnBuyNow_Click(object sender, RoutedEventArgs e) {
            // Process.Start with a URL string hands it to the shell, which opens the default
            // browser. mnu_purchase_Click does the same.
            System.Diagnostics.Process.Start("https://www.flashcard-vendor.example/purchase/");
        }
    #endregion "Flashcard Trial Message Routines"
    #region "Menu and Program Close Button Control"
        /// <summary>
        /// Sets CanClose, which HPWindow_Closing checks before allowing any close, and greys the
        /// title-bar close button to match. GetSystemMenu with false returns the window's current
        /// system menu rather than resetting it. If no handle or menu is returned (IntPtr.Zero),
        /// only the flag changes.
        /// </summary>
        private void Program_Close_Button_Enable() {
            CanClose = true;
            WindowInteropHelper wh1 = new WindowInteropHelper(this);
            IntPtr hMenu1 = NativeMethods.GetSystemMenu(wh1.Handle, false); // not resetting
            if(hMenu1 != IntPtr.Zero) {
                // close button will be enabled (SC_CLOSE, MF_ENABLED).
                NativeMethods.EnableMenuItem(hMenu1, 61536u, 0u);
            }
        }//Program_Close_Button_Enable()-------------->>>>>>>>>

        /// <summary>
        /// Counterpart of Program_Close_Button_Enable. With CanClose false, HPWindow_Closing
        /// cancels every close, including the Close call made after a successful shutdown, so the
        /// program cannot exit until the button is enabled again.
        /// </summary>
        public void Program_Close_Button_Disable() {
            CanClose = false;
            WindowInteropHelper wh1 = new WindowInteropHelper(this);
            IntPtr hMenu1 = NativeMethods.GetSystemMenu(wh1.Handle, false);
            if(hMenu1 != IntPtr.Zero) {
                // close button will be disabled (SC_CLOSE, MF_GRAYED).
                NativeMethods.EnableMenuItem(hMenu1, 61536u, 1u);
            }
        }//Program_Close_Button_Disable()------------->>>>>>>>
    #endregion "Menu and Program Close Button Control"
    #region "Shutdown Prep"
        /// <summary>
        /// Copies everything the shutdown worker needs out of WPF controls while still on the UI
        /// thread, because the worker thread cannot read those controls. With no tree selection it
        /// records the library itself (type "N", MW_Const.LibraryID), so Update_IsSelected_Settings
        /// still has a row to mark.
        /// </summary>
        private void set_up_shutdown_args() {
            if(Nav_Tree.SelectedItem != null) {
                this.shutdownargs.SelectedItem = true;
                this.shutdownargs.ID = Nav_Tree.SelectedItem.ID;
                this.shutdownargs.TVI_Type = Nav_Tree.SelectedItem.TVI_Type;
            }//if------------------------------------>>>>>
            else {
                this.shutdownargs.SelectedItem = false;
                this.shutdownargs.ID = MW_Const.LibraryID;
                this.shutdownargs.TVI_Type = "N";
            }//else------------------------------------>>>>
            // Sort codes: "A" ascending, "D" descending, and "I" when neither of those radio
            // buttons is checked. RetrieveAndApplyTreeSortSetting reads back the same three codes.
            if(rbAscending.IsChecked == true) {
                this.shutdownargs.Sort_Setting = "A";
            }//if--------------------------------------->>>>>
            else if(rbDescending.IsChecked == true) {
                this.shutdownargs.Sort_Setting = "D";
            }//else if---------------------------------->>>>>
            else {
                this.shutdownargs.Sort_Setting = "I";
            }//else------------------------------------->>>>>
            // The eight FORCE_ERROR flags are passed along with the other shutdown values.
            this.shutdownargs.TEST_STEP_1 = FORCE_ERROR_STEP_1_TREE_SETTINGS_ON_SHUTDOWN;
            this.shutdownargs.TEST_STEP_2 = FORCE_ERROR_STEP_2_TREE_SETTINGS_ON_SHUTDOWN;
            this.shutdownargs.TEST_STEP_3 = FORCE_ERROR_STEP_3_TREE_SETTINGS_ON_SHUTDOWN;
            this.shutdownargs.TEST_STEP_4 = FORCE_ERROR_STEP_4_TREE_SETTINGS_ON_SHUTDOWN;
            this.shutdownargs.TEST_STEP_5 = FORCE_ERROR_STEP_5_COM_ERROR_ON_SHUTDOWN;
            this.shutdownargs.TEST_STEP_6 = FORCE_ERROR_STEP_6_DB_INTEGRITY_ERROR_ON_SHUTDOWN;
            this.shutdownargs.TEST_STEP_7 = FORCE_ERROR_STEP_7_DB_BACKUP_ERROR_ON_SHUTDOWN;
            this.shutdownargs.TEST_STEP_8 = FORCE_ERROR_STEP_8_DB_BACKUP_INTEGRITY_ERROR_ON_SHUTDOWN;
            // Clear empties the existing list object before the field is pointed at a new layout
            // list from MyGetTreeLayout. The new list is what the DoWork lambda reads at run time.
            expanded_nodes.Clear();
            expanded_nodes = Nav_Tree.MyGetTreeLayout();
        }//set_up_shutdown_args()-->>>>>
        /// <summary>
        /// Fixed delay in milliseconds between progress steps. DoWork sleeps 11 times, so a full
        /// shutdown takes at least 11 × 150 = 1650 ms on top of the database work.
        /// </summary>
        private int Calculate_Sleep_Interval() {
            return 150;
        }//Calculate_Sleep_Interval()-------------->>>>>>>>>>
        /// <summary>
        /// Disables the About, options, updates and licensing menu entries, and removes the trial
        /// panel from layout, while the shutdown worker runs.
        /// </summary>
        private void Disable_menu_items_during_shutdown() {
            Set_mnu_items_about__options_and_updates_isenabled(false);
            Trial_Floating_Panel.Visibility = Visibility.Hidden;
            Trial_Floating_Panel.Height = 0;
            Trial_Floating_Panel.IsHitTestVisible = false;
        }//Disable_menu_items_during_shutdown()---->>>>>

    #endregion "Shutdown Prep"
    #region "Shutdown_Background_Worker"
        // Gets values for shutdown procedures and then calls the 
        // shutdown_bgworker to set them along with performing extensive
        // error control procedures during the process.
        private void shutdown_bgWorker_DoWork(AlneVia.common_code.classes.Shutdown_Args SA, System.Collections.Generic.List<AlneVia.common_code.classes.Expanded> expanded_nodes) {
        #region "Credential Shutdown Steps Check"
            // These guards return without doing any work. The worker then completes with no error,
            // so shutdown_bgWorker_RunWorkerCompleted takes its success path and closes the
            // program without saving tree settings or backing up.
            if(!CanClose) {
                return;
            }//if(!CanClose)
            if(!FirstInstance) {
                return;
            }//if(!FirstInstance)
            if(!HealthyDB) {
                return;
            }//if(!HealthyDB)
        #endregion "Credential Shutdown Steps Check"
            // DB_Backup sets backupflag through ref. Its negative values -1 to -4 pick the
            // sub-codes SD7A to SD7D below.
            int backupflag = 0;
            try {
                // Current_Step is set before the work it names. Any exception therefore reports
                // the most recent code: a failure in Update_All_TCD_Tree_Settings_To_False shows
                // as SD1, and a failure releasing or disposing the media controls shows as SD5.
                Current_Step = "SD1";
                int milliseconds_interval = Calculate_Sleep_Interval();
                this.shutdown_bgWorker.ReportProgress(0);
                System.Threading.Thread.Sleep(milliseconds_interval);

                // Every term, course and deck flag is reset to false first, so that SD2 and SD3
                // only need to set true on the currently selected and expanded nodes. Without this
                // reset, nodes that are no longer selected or expanded would keep stale true
                // flags.
                Update_All_TCD_Tree_Settings_To_False();
                this.shutdown_bgWorker.ReportProgress(10);
                System.Threading.Thread.Sleep(milliseconds_interval);
                Current_Step = "SD2";
                Update_IsSelected_Settings(SA.TVI_Type, SA.ID);
                this.shutdown_bgWorker.ReportProgress(20);
                System.Threading.Thread.Sleep(milliseconds_interval);
                Current_Step = "SD3";
                Update_IsExpanded_Settings(expanded_nodes);
                this.shutdown_bgWorker.ReportProgress(30);
                System.Threading.Thread.Sleep(milliseconds_interval);
                Current_Step = "SD4";
                DB_Util.Update_Tree_Sort_Setting(SA.Sort_Setting);
                this.shutdown_bgWorker.ReportProgress(40);
                System.Threading.Thread.Sleep(milliseconds_interval);
                Current_Step = "SD5";
                this.shutdown_bgWorker.ReportProgress(50);
                System.Threading.Thread.Sleep(milliseconds_interval);
                // Releases every reference the runtime callable wrapper holds on the COM object,
                // then drops the field. The two collections around WaitForPendingFinalizers let
                // wrappers waiting on finalizers be cleaned up before the controls are disposed.
                if(this.GAD_Control.mp3_iTunes != null && System.Runtime.InteropServices.Marshal.IsComObject(this.GAD_Control.mp3_iTunes)) {
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(this.GAD_Control.mp3_iTunes);
                    this.GAD_Control.mp3_iTunes = null;
                }//if------------------------------------>>>>>
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                this.GAD_Control.Dispose();
                this.GMA_Control.Dispose();
                this.shutdown_bgWorker.ReportProgress(60);
                System.Threading.Thread.Sleep(milliseconds_interval);
                Current_Step = "SD6";
                // Integrity and backup failures are turned into exceptions with an empty message.
                // The worker then ends with e.Error set, and the completion handler reports the
                // code held in Current_Step.
                if(!DB_Integrity_is_ok()) {
                    throw new Exception(string.Empty);
                }//if-------------------------------------->>>>>
                this.shutdown_bgWorker.ReportProgress(70);
                System.Threading.Thread.Sleep(milliseconds_interval);
                Current_Step = "SD7";
                // If DB_Backup fails with a backupflag value other than -1 to -4, Current_Step
                // stays "SD7".
                if(!DB_Backup(ref backupflag)) {
                    if(backupflag == -1) {
                        Current_Step = "SD7A";
                    }//if-------------------------------->>>>>
                    else if(backupflag == -2) {
                        Current_Step = "SD7B";
                    }//else if------------------------->>>>>
                    else if(backupflag == -3) {
                        Current_Step = "SD7C";
                    }//else if------------------------->>>>>
                    else if(backupflag == -4) {
                        Current_Step = "SD7D";
                    }//else if------------------------->>>>>
                    throw new Exception(string.Empty);
                }//if-------------------------------------->>>>>
                this.shutdown_bgWorker.ReportProgress(80);
                System.Threading.Thread.Sleep(milliseconds_interval);
                Current_Step = "SD8";
                if(!DB_Backup_Integrity_is_ok()) {
                    throw new Exception(string.Empty);
                }//if-------------------------------------->>>>>
                this.shutdown_bgWorker.ReportProgress(90);
                System.Threading.Thread.Sleep(milliseconds_interval);
                this.shutdown_bgWorker.ReportProgress(100);
                System.Threading.Thread.Sleep(milliseconds_interval);
            }//try
            catch {
                throw;
            }//catch
        }//shutdown_bgWorker_DoWork()------------>>>>>>>>>

        /// <summary>
        /// Stores DateTime.Now in dtime only when SHOW_TREE_SETTINGS_SAVE_TIME_ON_SHUTDOWN is true;
        /// otherwise dtime keeps its value. It returns true in either case.
        /// </summary>
        private bool test_set_shutdown_save_tree_settings_start_time(ref DateTime dtime) {
            if(true == SHOW_TREE_SETTINGS_SAVE_TIME_ON_SHUTDOWN) {
                dtime = DateTime.Now;
            }//if(true == SHOW_TREE_SETTINGS_SAVE_TIME_ON_SHUTDOWN)
            return true;
        }//test_set_shutdown_save_tree_settings_start_time()----->>>

        /// <summary>
        /// Throws when TEST_STEP is true and returns true otherwise.
        /// </summary>
        private static bool test_step(bool TEST_STEP) {
            if(TEST_STEP) {
                throw (new Exception("Assert testing error exception"));
            }
            else {
                return true;
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends. With no error it sets CLOSE_THE_PROGRAM and
        /// closes; HPWindow_Closing then lets the close through. With an error it logs the version,
        /// step code, header and exception message, then fills and animates in the error panel.
        /// </summary>
        private void shutdown_bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if(e.Error != null) {
                AlneVia.common_code.Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, string.Empty);
                AlneVia.common_code.Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, get_program_version());
                AlneVia.common_code.Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, "current step:  " + Current_Step);
                // The step code is kept in Hidden_error_value so the Help and OK buttons can act
                // on it later. If Current_Step matches none of the codes below, ErrorHeader keeps
                // whatever content it already had.
                this.Hidden_error_value.Content = Current_Step.Trim();
                this.Msg_Line_1.Content = "An unexpected error has occurred during program shutdown.";
                if(Current_Step == "SD1") {
                    this.ErrorHeader.Content = "A shutdown error was reported in step SD1.";
                }//if-------------------------------------->>>>>
                else if(Current_Step == "SD2") {
                    this.ErrorHeader.Content = "A shutdown error was reported in step SD2.";
                }//else if--------------------------------->>>>>
                else if(Current_Step == "SD3") {
                    this.ErrorHeader.Content = "A shutdown error was reported in step SD3.";
                }//else if--------------------------------->>>>>
                else if(Current_Step == "SD4") {
                    this.ErrorHeader.Content = "A shutdown error was reported in step SD4.";
                }//else if--------------------------------->>>>>
                else if(Current_Step == "SD5") {
                    this.ErrorHeader.Content = "A shutdown error was reported in step SD5.";
                }//else if--------------------------------->>>>>
                else if(Current_Step == "SD6") {
                    this.ErrorHeader.Content = "A shutdown error was reported in step SD6.";
                }//else if--------------------------------->>>>>
                else if(Current_Step == "SD7") {
                    this.ErrorHeader.Content = "A shutdown error was reported in step SD7.";
                }//else if--------------------------------->>>>>
                else if(Current_Step == "SD7A") {
                    // The four SD7 sub-codes come from DB_Backup's backupflag values -1 to -4, for
                    // example -2 gives SD7B and the "E2" header.
                    this.ErrorHeader.Content = "An S1 shutdown error was reported in step SD7A.";
                }//else if--------------------------------->>>>>
                else if(Current_Step == "SD7B") {
                    this.ErrorHeader.Content = "An E2 shutdown error was reported in step SD7B.";
                }//else if--------------------------------->>>>>
                else if(Current_Step == "SD7C") {
                    this.ErrorHeader.Content = "An S3 shutdown error was reported in step SD7C.";
                }//else if--------------------------------->>>>>
                else if(Current_Step == "SD7D") {
                    this.ErrorHeader.Content = "An E4 shutdown error was reported in step SD7D.";
                }//else if--------------------------------->>>>>
                else if(Current_Step == "SD8") {
                    this.ErrorHeader.Content = "A shutdown error was reported in step SD8.";
                }//else if--------------------------------->>>>>
                // Write exception to the log
                AlneVia.common_code.Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, this.ErrorHeader.Content.ToString());
                AlneVia.common_code.Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, this.Msg_Line_1.Content.ToString());
                AlneVia.common_code.Log.Write2LogFile(isMainLoggingAvailable, mainlogfile, "Message:  " + e.Error.Message.ToString());
                this.ErrorCode.Content = "Error Code:  " + Current_Step;
                this.Msg_Line_2.Content = "Please refer to help using the above error code for additional information regarding this issue.";
                this.Msg_Line_OK_Button.Content = "Click on the OK button to finish closing the program.";
                this.Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
                this.Grid_Error_Message.Visibility = Visibility.Visible;
                Run_Closing_Animation("Show", this.Grid_Error_Message.Name, this, 0.2);
            }//if (e.Error != null)
            else {
                CLOSE_THE_PROGRAM = true;
                Close();
            }//
        }//shutdown_bgWorker_RunWorkerCompleted()------>>>>>

        /// <summary>
        /// Maps the stored error code to a help topic. BU1–BU6 and TA256 go to the startup topic,
        /// BU6A–BU6C each have their own topic, and all SD codes go to the shutdown topic. Any
        /// other code leaves Current_Help_Topic unchanged, so the last topic set is shown.
        /// </summary>
        private void btn_Shutdown_Msg_Help_Click(object sender, RoutedEventArgs e) {
            if((Hidden_error_value.Content.ToString() == "BU1") ||
                (Hidden_error_value.Content.ToString() == "BU2") ||
                (Hidden_error_value.Content.ToString() == "BU3") ||
                (Hidden_error_value.Content.ToString() == "TA256") ||
                (Hidden_error_value.Content.ToString() == "BU4") ||
                (Hidden_error_value.Content.ToString() == "BU5") ||
                (Hidden_error_value.Content.ToString() == "BU6")) {
                AlneVia.MainWindow.Current_Help_Topic = "EM_startup.htm";
            }//if if((Hidden_error_value.Value.ToString() == "BU1") ||---->>>>>>>>>>
            else if(Hidden_error_value.Content.ToString() == "BU6A") {
                AlneVia.MainWindow.Current_Help_Topic = "EM_activation_bu6a.htm";
            }//else if if(Hidden_error_value.Value.ToString() == "BU6A"----->>>>>>>>>>
            else if(Hidden_error_value.Content.ToString() == "BU6B") {
                AlneVia.MainWindow.Current_Help_Topic = "EM_activation_bu6b.htm";
            }//else if if(Hidden_error_value.Value.ToString() == "BU6B"----->>>>>>>>>>
            else if(Hidden_error_value.Content.ToString() == "BU6C") {
                AlneVia.MainWindow.Current_Help_Topic = "EM_activation_bu6c.htm";
            }//else if if(Hidden_error_value.Value.ToString() == "BU6C"----->>>>>>>>>>
            else if((Hidden_error_value.Content.ToString() == "SD1") ||
                (Hidden_error_value.Content.ToString() == "SD2") ||
                (Hidden_error_value.Content.ToString() == "SD3") ||
                (Hidden_error_value.Content.ToString() == "SD4") ||
                (Hidden_error_value.Content.ToString() == "SD5") ||
                (Hidden_error_value.Content.ToString() == "SD6") ||
                (Hidden_error_value.Content.ToString() == "SD7") ||
                (Hidden_error_value.Content.ToString() == "SD7A") ||
                (Hidden_error_value.Content.ToString() == "SD7B") ||
                (Hidden_error_value.Content.ToString() == "SD7C") ||
                (Hidden_error_value.Content.ToString() == "SD7D") ||
                (Hidden_error_value.Content.ToString() == "SD8")) {
                AlneVia.MainWindow.Current_Help_Topic = "EM_shutdown.htm";
            }//else if if((Hidden_error_value.Value.ToString() == "SD1") ||---->>>>>
            Util_Misc.Display_Help_File(Current_Help_Topic);
        }//btn_Shutdown_Msg_Help_Click()------->>>>>>>>>>
        /// <summary>
        /// For the BU and TA256 codes, CLOSE_THE_PROGRAM becomes false. The Close call then goes
        /// back through HPWindow_Closing, which cancels it and starts the shutdown worker if the
        /// window is loaded, or lets it proceed if not. For SD and other codes the close completes.
        /// </summary>
        private void btn_Shutdown_Msg_OK_Click(object sender, RoutedEventArgs e) {
            if((Hidden_error_value.Content.ToString() == "BU1") ||
                (Hidden_error_value.Content.ToString() == "BU2") ||
                (Hidden_error_value.Content.ToString() == "BU3") ||
                (Hidden_error_value.Content.ToString() == "TA256") ||
                (Hidden_error_value.Content.ToString() == "BU4") ||
                (Hidden_error_value.Content.ToString() == "BU5") ||
                (Hidden_error_value.Content.ToString() == "BU6") ||
                (Hidden_error_value.Content.ToString() == "BU6A") ||
                (Hidden_error_value.Content.ToString() == "BU6B") ||
                (Hidden_error_value.Content.ToString() == "BU6C")) {
                CLOSE_THE_PROGRAM = false;
            }//if(Hidden_error_value.Value.ToString() == "BU1" ||--->>>>>
            else {
                CLOSE_THE_PROGRAM = true;
            }//else if(Hidden_error_value.Value.ToString() == "BU1" || ---->>>>>
            Close();
        }//btn_Shutdown_Msg_OK_Click()--------->>>>>>
        // SHUTDOWN HELPER METHODS
        #region "Shutdown Helper Methods"
        public void Initialize_shutdown_progress_bar() {
            // Resets the bar to 0 of 100, matching the 0–100 percentages that DoWork reports.
            Status_line.Content = string.Empty;
            Close_ProgressBar.Value = 0;
            Close_ProgressBar.Maximum = 100;
            QNum.Text = AlneVia.common_code.stringfiles.strings_ad.zero_percent;
        }//Initialize_shutdown_progress_bar()-------------->>>>>
        /// <summary>
        /// Progress 0 is the first report DoWork makes. It resets the bar and fades in the closing
        /// grid from opacity 0. Every report, including 0, then updates the percent text and bar
        /// value.
        /// </summary>
        private void shutdown_bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            if(e.ProgressPercentage == 0) {
                Initialize_shutdown_progress_bar();
                Status_line.Content = "Speak To Your Mind is closing.";
                PBar_Status_line.Content = "Saving the current program setup.";
                Grid_For_Closing.Opacity = 0;
                Grid_For_Closing.Visibility = Visibility.Visible;
                Run_Control_Learning_Mode_Animation("Show", Grid_For_Closing.Name, this);
            }//if(e.ProgressPercentage == 0)-------------->>>>>
            QNum.Text = e.ProgressPercentage.ToString() + AlneVia.common_code.stringfiles.strings_ui.space_percent;
            Close_ProgressBar.Value = e.ProgressPercentage;
        }//shutdown_bgWorker_ProgressChanged()----->>>>>>>>>>>
        /// <summary>
        /// The flag makes sure the handlers are attached only once. A later shutdown, such as one
        /// started again from the error OK button, would otherwise subscribe twice and run DoWork
        /// twice. WorkerReportsProgress must be true, or ReportProgress throws
        /// InvalidOperationException.
        /// </summary>
        public void Set_up_shutdown_bgWorker() {
            if(!shutdown_Background_Worker_Has_Been_Set_Up)
            {
                this.shutdown_bgWorker.WorkerReportsProgress = true;
                this.shutdown_bgWorker.WorkerSupportsCancellation = true;
                // The lambda reads this.shutdownargs and this.expanded_nodes at run time, not at
                // subscription time.
                this.shutdown_bgWorker.DoWork += (object obj, DoWorkEventArgs args) => {
                    this.shutdown_bgWorker_DoWork(this.shutdownargs, this.expanded_nodes);
                };
                this.shutdown_bgWorker.ProgressChanged += this.shutdown_bgWorker_ProgressChanged;
                this.shutdown_bgWorker.RunWorkerCompleted += this.shutdown_bgWorker_RunWorkerCompleted;
                this.shutdown_Background_Worker_Has_Been_Set_Up = true;
            }//if(!shutdown_Background_Worker_Has_Been_Set_Up)
        }//Set_up_shutdown_bgWorker()------------->>>>>>>>>
        #endregion "Shutdown Helper Methods"
    #endregion "Shutdown_Background_Worker"
    #region "Checking for program updates"
        /// <summary>
        /// Reads updater switches from args. args[1] is the flag, and args[0] is not examined. For
        /// example {x, "-fv", "X", "-tv", "Y"} shows "updated from version X to version Y". With
        /// "-tv" at args[3] but only four items, nothing is shown, and "-ue" shows the update error
        /// box. The method always returns true.
        /// </summary>
        public static bool check_for_updates(string[] args) {
            if(args.Length > 1) {
                if((args[1] == "-fv") && (args.Length > 3) && (args[3] == "-tv")) {
                    if(args.Length >= 5) {
                        MessageBox.Show("Program successfully updated from version " + args[2].ToString() + " to version " + args[4].ToString());
                    }
                }//if------------------------------>>>>>
                else if(args[1] == "-ue") {
                    MessageBox.Show("  Error Code: UE2" + "\r\n" + "  The update was unsuccessful." + "\r\n" + "\r\n" + "  Please try checking and downloading updates again. " + "\r\n" + "\r\n" + "  Click OK and the program will restart." + "\r\n", "Speak To Your Mind - Update Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }//else if----------------------------->>>>>
            }//if(args.Length > 1)------------------>>>>>
            return true;
        }//check_for_updates()--------->>>>>
    #endregion "Checking for program updates"
    #region "Initialization and Closure"
        #region "Initialization"
        private void HPWindow_Initialized(object sender, EventArgs e) {
            Set_Global_Values_On_Initilization();
        }//HPWindow_Initialized()---------------------->>>>>
    #endregion "Initialization"
    #region "Closure"
        /// <summary>
        /// Every close request passes through here, including the Close calls made after shutdown.
        /// If CanClose is false, every close is cancelled.
        /// </summary>
        private void HPWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            if(CanClose) { // Controls closing of the program by user click.
                // The first close of a shown window is cancelled and handed to the shutdown
                // worker; its completion sets CLOSE_THE_PROGRAM and closes again. A close from the
                // constructor, before the window is loaded, goes through at once.
                if(!CLOSE_THE_PROGRAM && IsLoaded) {
                    e.Cancel = true;
                    // A second close request while the worker is still running is cancelled
                    // without starting another run.
                    if(!shutdown_bgWorker.IsBusy) {
                        set_up_shutdown_args();
                        Disable_menu_items_during_shutdown();
                        Set_up_shutdown_bgWorker();
                        shutdown_bgWorker.RunWorkerAsync();
                    }
                    return;
                }
                if(FirstInstance) {
                    // The mutex is released only when this instance owns it (FirstInstance) and
                    // the close is actually going ahead.
                    stymutex.ReleaseMutex();
                }//if------------------------------------->>>>>
            }//if(CanClose)-------------------------->>>>>
            else {
                e.Cancel = true; // Cancels closing of the program by user click.
            }//else if(!CanClose)-------------------->>>>>
        }//HPWindow_Closing()----------->>>>>
        private void HPWindow_Closed(object sender, System.EventArgs e) {
            // The database is closed only after the window has closed, once the shutdown worker
            // has finished its database work.
            Close_DB();
        }//HPWindow_Closed()----------->>>>>
        private void Set_Global_Values_On_Initilization() {
            HPWindow.Title = " Speak To Your Mind";
        }//Set_Global_Values_On_Initilization()------------->>>>>
    #endregion "Closure"
    #endregion "Initialization and Closure"
    #region "Nav_Tree Sort Setting Functions"
        /// <summary>
        /// The three Fresh methods replace the static lists with new database reads. Clear empties
        /// the old list object before the field is reassigned.
        /// </summary>
        private static void Fresh_Terms_List()
        {
            terms.Clear();
            terms = DB_Util.Get_List_Of_Terms(string.Empty);
        }//Fresh_Terms_List()------------------------------>>>>>>
        private static void Fresh_Courses_List()
        {
            courses.Clear();
            courses = DB_Util.Get_List_Of_Courses();
        }//Fresh_Courses_List()------------------------------>>>>>>
        private static void Fresh_Decks_List()
        {
            decks.Clear();
            decks = DB_Util.Get_List_Of_Decks();
        }//Fresh_Decks_List()------------------------------>>>>>>

        /// <summary>
        /// Builds the navigation model under a single Library root: terms, each term's courses
        /// matched by TermID, and each course's decks matched by CourseID. Every term scans all
        /// courses and every course scans all decks. With 2 terms, 3 courses and 10 decks, each of
        /// the 3 matched courses checks all 10 decks. Courses or decks whose parent ID matches
        /// nothing are not added.
        /// </summary>
        private void Load_decks_from_db_into_decks_list() {
            Libraries = DB_Util.Get_List_Of_Libraries();

            NavCategory myLib = new NavCategory("Library", MW_Const.LibraryID.ToString(), null,
                "N", MW_Const.LibraryID, null);
            GetNav().Categories.Add(myLib);

            Fresh_Terms_List();
            Fresh_Courses_List();
            Fresh_Decks_List();

            if(terms.Count > 0) {
                for(int i = 0; i < terms.Count; i++) {
                    NavCategory oldterm = new NavCategory(terms[i].Name, terms[i].ID.ToString(), myLib, "T", terms[i].ID, null);
                    myLib.SubCategories.Add(oldterm);
                    if(courses.Count > 0) {
                        for(int j = 0; j < courses.Count; j++) {
                            if(courses[j].TermID == terms[i].ID) {
                                NavCategory oldcourse = new NavCategory(courses[j].Name, courses[j].ID.ToString(), oldterm, "C", courses[j].ID, null);
                                oldterm.SubCategories.Add(oldcourse);
                                if(decks.Count > 0) {
                                    for(int k = 0; k < decks.Count; k++) {
                                        if(decks[k].CourseID == courses[j].ID) {
                                            // Only deck nodes carry CodeAlpha and CardCount. Term
                                            // and course nodes pass null for the last argument.
                                            NavCategory olddeck = new NavCategory(decks[k].Name, decks[k].ID.ToString(), oldcourse, "D", decks[k].ID, decks[k].CodeAlpha, decks[k].CardCount);
                                            oldcourse.SubCategories.Add(olddeck);
                                        }//if---------------------------------->>>>>
                                    }//for-------------------------------------->>>>>
                                }//if---------------------------------------->>>>>
                            }//if-------------------------------------->>>>>
                        }//for--------------------------------------->>>>>
                    }//if----------------------------------------->>>>>
                }//for---------------------------------------->>>>>
            }//if-------------------------------------------->>>>>
            Nav_Tree.ObserveChildItems = true;
        }//Load_decks_from_db_into_decks_list()--->>>>>>>>>>
        /// <summary>
        /// Reapplies the saved IsSelected and IsExpanded flags to tree nodes, found by their ID
        /// keys. Terms and courses are looked up when either flag is saved as true. Decks are
        /// looked up only when selected and are always left collapsed. If no node ends up selected,
        /// the Library node is selected so the tree always has a selection.
        /// </summary>
        private void ApplySavedExpandCollapseSelectedSettings() {
            bool ItemIsSelected = false;
            TreeViewItem tvi;
            // The root's saved state is read from Libraries[0], so at least one library row is
            // expected.
            tvi = this.Nav_Tree.TryFindNodeByKey(MW_Const.LibraryID.ToString(), true);
            if(tvi != null) {
                // The flags are compared as the text "true" after ToString, so only values whose
                // text is exactly "true" count as set.
                if(Libraries[0].IsSelected.ToString() == "true") {
                    tvi.IsSelected = true;
                    ItemIsSelected = true;
                }//if------------------------------------>>>>>
                else {
                    tvi.IsSelected = false;
                }//else----------------------------------->>>>>
                if(Libraries[0].IsExpanded.ToString() == "true") { tvi.IsExpanded = true; }
                else { tvi.IsExpanded = false; }
            }//if------------------------------------->>>>>
            if(terms.Count > 0) {
                for(int i = 0; i < terms.Count; i++) {
                    if((terms[i].IsSelected.ToString() == "true")
                        || (terms[i].IsExpanded.ToString() == "true")) {
                        tvi = this.Nav_Tree.TryFindNodeByKey(terms[i].ID.ToString(), true);
                        if(tvi != null) {
                            if(terms[i].IsSelected.ToString() == "true") {
                            tvi.IsSelected = true;
                            ItemIsSelected = true;
                        }//if------------------------------------>>>>>
                            else {
                                tvi.IsSelected = false;
                            }//else----------------------------------->>>>>
                            if(terms[i].IsExpanded.ToString() == "true") {
                                tvi.IsExpanded = true;
                            }
                            else {
                                tvi.IsExpanded = false;
                            }
                        }//if--------------------------------->>>>>
                    }//if------------------------------>>>>>
                }//for------------------------------->>>>>
            }//if------------------------------------>>>>>
            if(courses.Count > 0) {
                for(int i = 0; i < courses.Count; i++) {
                    if((courses[i].IsSelected.ToString() == "true")
                        || (courses[i].IsExpanded.ToString() == "true")) {
                        tvi = this.Nav_Tree.TryFindNodeByKey(courses[i].ID.ToString(), true);
                        if(tvi != null) {
                            if(courses[i].IsSelected.ToString() == "true") {
                                tvi.IsSelected = true;
                                ItemIsSelected = true;
                            }//if------------------------------------>>>>>
                            else {
                                tvi.IsSelected = false;
                            }//else----------------------------------->>>>>
                            if(courses[i].IsExpanded.ToString() == "true") {
                                tvi.IsExpanded = true;
                            }
                            else {
                                tvi.IsExpanded = false;
                            }
                        }//if--------------------------------->>>>>
                    }//if------------------------------>>>>>
                }//for------------------------------->>>>>
            }//if------------------------------------>>>>>
            if(decks.Count > 0) {
                for(int i = 0; i < decks.Count; i++) {
                    if(decks[i].IsSelected.ToString() == "true") {
                        // Deck lookups call TryFindNodeByKey without the second argument that the
                        // library, term and course lookups pass.
                        tvi = this.Nav_Tree.TryFindNodeByKey(decks[i].ID.ToString());
                        if(tvi != null) {
                            if(decks[i].IsSelected.ToString() == "true") {
                                tvi.IsSelected = true;
                                ItemIsSelected = true;
                            }//if------------------------------------>>>>>
                            else {
                                tvi.IsSelected = false;
                            }//else----------------------------------->>>>>
                            tvi.IsExpanded = false;
                        }//if--------------------------------->>>>>
                    }//if------------------------------>>>>>
                }//for------------------------------->>>>>
            }//if------------------------------------>>>>>
            // The library node is looked up through the model category, unlike the key lookups
            // above. TryFindNode is called again to set IsSelected.
            if(ItemIsSelected == false) {
                NavCategory library_category = GetNav().TryFindCategoryByID(MW_Const.LibraryID);
                if(Nav_Tree.TryFindNode(library_category) != null) {
                    Nav_Tree.TryFindNode(library_category).IsSelected = true;
                }//f(Nav_Tree.TryFindNode(library_category) != null)--->>>>
            }//if------------------------------------>>>>>
        }//ApplySavedExpandCollapseSelectedSettings()------>>>>>>>>>>
        /// <summary>
        /// Runs as shutdown step SD1, before the selected and expanded flags are written, so that
        /// only current nodes end up true.
        /// </summary>
        private void Update_All_TCD_Tree_Settings_To_False() {
            DB_Util.Update_All_Terms_Tree_Settings_To_False();
            DB_Util.Update_All_Course_Tree_Settings_To_False();
            DB_Util.Update_All_Deck_Tree_Settings_To_False();
        }//Update_All_TCD_Tree_Settings_To_False()---->>>>>>>>>>
        /// <summary>
        /// Type codes match those set in set_up_shutdown_args and the tree: "D" deck, "C" course,
        /// "T" term, "N" library. For "N" the constant LibraryID is written rather than item_id.
        /// Any other code writes nothing.
        /// </summary>
        private void Update_IsSelected_Settings(string tvi_type, int item_id) {
            if(tvi_type == "D") {
                DB_Util.Update_Deck_Tree_IsSelected_Settings(item_id);
            }
            else if(tvi_type == "C") {
                DB_Util.Update_Course_Tree_IsSelected_Settings(item_id);
            }
            else if(tvi_type == "T") {
                DB_Util.Update_Terms_Tree_IsSelected_Settings(item_id);
            }
            else if(tvi_type == "N") {
                DB_Util.Update_Library_Tree_IsSelected_Settings(MW_Const.LibraryID);
            }
        }//Update_IsSelected_Settings()--------->>>>>>>>>
        /// <summary>
        /// Writes expanded flags for courses, terms and the library only. Entries with any other
        /// TVI code, including decks, are skipped, which matches decks always being restored
        /// collapsed. An empty list writes nothing.
        /// </summary>
        private void Update_IsExpanded_Settings(List<AlneVia.common_code.classes.Expanded> expanded_nodes) {
            if(expanded_nodes.Count() > 0) {
                for(int i = 0; i < expanded_nodes.Count; i++) {
                    if(expanded_nodes[i].TVI == "C") {
                        DB_Util.Update_Course_Tree_IsExpanded_Settings(expanded_nodes[i].ID);
                    }
                    else if(expanded_nodes[i].TVI == "T") {
                        DB_Util.Update_Terms_Tree_IsExpanded_Settings(expanded_nodes[i].ID);
                    }
                    else if(expanded_nodes[i].TVI == "N") {
                        DB_Util.Update_Library_Tree_IsExpanded_Settings(MW_Const.LibraryID);
                    }
                }//for------------------------------->>>>>
            }//if------------------------------------>>>>>
        }//Update_IsExpanded_Settings()--------->>>>>>>>
        /// <summary>
        /// A stored value other than "A", "D" or "I" leaves all three radio buttons as they were.
        /// </summary>
        private void RetrieveAndApplyTreeSortSetting() {
            string sort_setting = DB_Util.Get_Tree_Sort_Setting();
            if(sort_setting == "A") {
                this.rbAscending.IsChecked = true;
            }//if-------------------------------------->>>>>
            else if(sort_setting == "D") {
                this.rbDescending.IsChecked = true;
            }//else if-------------------------------->>>>>
            else if(sort_setting == "I") {
                this.rbNoSort.IsChecked = true;
            }//else if-------------------------------->>>>>
        }//RetrieveAndApplyTreeSortSetting()-------->>>>>>>>>
    #endregion "Nav_Tree Sort Setting Functions"
    #region "Commands and Events"
        private Tornevan.Tree.Tree.ViewModel.NavModel GetNav() {
            // FindResource throws if no resource with the "Nav" key can be found, and the cast
            // throws if the resource is not a NavModel.
            return (Tornevan.Tree.Tree.ViewModel.NavModel)this.FindResource("Nav");
        }//GetNav()--------->>>>>>
        private void HelpCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {
            // Help is always available, so the command is never disabled.
            e.CanExecute = true;
        }//HelpCanExecute()--------->>>>>>
        private void HelpExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            Util_Misc.Display_Help_File(Current_Help_Topic);
        }//HelpExecuted()----->>>>>>
        //--------------------------------------------------------//
        private void btn_getting_started_Click(object sender, RoutedEventArgs e) {
            Util_Misc.Display_Help_File("Getting_started.htm");
        }//btn_getting_started_Click()------------->>>>>>>>>
        private void btn_About_Click(object sender, RoutedEventArgs e) {
            Show_About_Screen();
        }//btn_About_Click()------------->>>>>>>>>
        private void btn_Program_Options_Click(object sender, RoutedEventArgs e) {
            Open_Settings();
        }//btn_Program_Options_Click()------------->>>>>>>>>

        private void mnu_purchase_Click(object sender, RoutedEventArgs e) {
            System.Diagnostics.Process.Start("https://www.flashcard-vendor.example/purchase/");
        }//mnu_purchase_Click()---------------->>>>>
        private void mnu_activate_Click(object sender, RoutedEventArgs e) {
            Start_Activation_Wizard("menu");
        }//mnu_activate_Click()---------------->>>>>
        private void mnu_deactivate_Click(object sender, RoutedEventArgs e) {
            Start_Deactivation_Wizard();
        }//mnu_deactivate_Click()------------->>>>>
        /// <summary>
        /// Turns the About, options, updates and licensing menu entries on or off together.
        /// Trial-related controls (purchase, activate, buy button and trial labels) are changed
        /// only without flashcards, and deactivate only with them. Enabling shows the trial labels
        /// and button again but does not restore the floating panel's height.
        /// </summary>
        private void Set_mnu_items_about__options_and_updates_isenabled(bool bool_enabled) {
            this.mnu_getting_started.IsEnabled = bool_enabled;
            this.mnu_about.IsEnabled = bool_enabled;
            if(has_flashcards == false) {
                this.mnu_purchase.IsEnabled = bool_enabled;
                this.mnu_activate.IsEnabled = bool_enabled;
                this.btnBuyNow_Right.IsEnabled = bool_enabled;
                if(bool_enabled) {
                    this.btnBuyNow_Right.Visibility = Visibility.Visible;
                    this.TDR_Left.Visibility = Visibility.Visible;
                    this.lblTrialMessage_Left.Visibility = Visibility.Visible;
                }//if------------------------------------>>>>>
                else {
                    this.btnBuyNow_Right.Visibility = Visibility.Hidden;
                    this.TDR_Left.Visibility = Visibility.Hidden;
                    this.lblTrialMessage_Left.Visibility = Visibility.Hidden;
                }//else if------------------------------------>>>>>
            }//if------------------------------------>>>>>
            else {
                this.mnu_deactivate.IsEnabled = bool_enabled;
            }//else if------------------------------------>>>>>
            this.mnu_program_options.IsEnabled = bool_enabled;
            this.mnu_program_updates.IsEnabled = bool_enabled;
        }//Set_mnu_items_about__options_and_updates_isenabled()----->>>>>>
        private void mnuNewCheckForUpdates_Click(object sender, RoutedEventArgs e) {
            Show_Update_Screen();
        }//mnuNewCheckForUpdates_Click()-------->>>>>>>>>
    #region "From Nav Tree Right-Click Context Menu"
        private void rb_change_Nav_Tree_bringintoview_Click(object sender, RoutedEventArgs e) {
            // Needs a selected item, because SelectedItem.ID is read without a null check.
            // BringIntoView scrolls the tree so the node found by that ID is visible.
            TreeViewItem tvi = this.Nav_Tree.TryFindNodeByKey(this.Nav_Tree.SelectedItem.ID.ToString());
            if(tvi != null) {
                tvi.BringIntoView();
            }//if(tvi != null)---->>>>>

        }//rb_change_Nav_Tree_bringintoview_Click()-------->>>>>>>>>
    #endregion "From Nav Tree Right-Click Context Menu"
    #endregion "Commands and Events"
    }
}
