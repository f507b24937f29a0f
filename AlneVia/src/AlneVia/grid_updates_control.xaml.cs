/*
 * Runs an external updater in quick-check mode on a background worker and shows the outcome on
 * this update screen. Prepare_Update_Screen must run before Check is clicked: it clears the
 * labels, attaches the worker handlers once and reads the installed version that the results later
 * display. Clicking Check starts a spinner and a one-second timer. DoWork then launches the
 * updater, waits for it, stores its exit code in the shared result field and pads the wait so the
 * spinner stays visible. RunWorkerCompleted, raised back on the UI thread, maps that code to a
 * message, reads the status file the updater wrote into the Updates folder and copies its lines to
 * the updater log.
 */
using System;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Threading;
using AlneVia.common_code;

namespace AlneVia
{
    /// <summary>
    /// Interaction logic for grid_updates_control.xaml
    /// </summary>
    public partial class Grid_Update_Options_Control : UserControl
    {
        #region Setup

        // This class handles checking for program updates

        internal BackgroundWorker updates_bgWorker = new BackgroundWorker();
        /// <summary>
        /// Guards Set_up_updates_bgWorker so the DoWork and completed handlers are attached once;
        /// attaching them twice would run each check and its result display twice.
        /// </summary>
        bool updates_Background_Worker_Has_Been_Set_Up = false;
        /// <summary>
        /// Exit code of the last updater run, written on the worker thread and read by the
        /// completed handler; 0 means no update, 1 means error and 2 means an update is available.
        /// </summary>
        int result = 1;
        DispatcherTimer Min_Spin_Timer = new DispatcherTimer();
        /// <summary>
        /// Whole seconds counted by Min_Spin_Timer since Check was clicked; DoWork reads it to
        /// decide how long to keep the spinner going.
        /// </summary>
        int time_passed = 0;
        /// <summary>
        /// Major.Minor.Build text filled by get_program_version and shown when an update is found.
        /// </summary>
        string installed_version = string.Empty;
        char lf = '\n';

        public Grid_Update_Options_Control()
        {
            InitializeComponent();
        }
        public void Prepare_Update_Screen()
        {
            lbl_updates_available.Content = string.Empty;
            lbl_installed_version_current.Content = string.Empty;
            lbl_installed_version.Content = string.Empty;
            lbl_new_version_available.Content = string.Empty;
            lbl_new_version.Content = string.Empty;
            lbl_update_info.Content = string.Empty;
            update_info.Text = string.Empty;
            update_info.Visibility = Visibility.Hidden;
            lbl_not_licensed_user.Content = string.Empty;
            lbl_not_licensed_user.Visibility = Visibility.Collapsed;

            // A check still running from an earlier opening keeps Check disabled until it ends.
            btn_Check.IsEnabled = !updates_bgWorker.IsBusy;
            // Download stays off until a completed check reports an update and the user passes the
            // licence test.
            btn_Download.IsEnabled = false;

            // Safe to call on every opening because the setup flag stops a second set of handlers.
            Set_up_updates_bgWorker();
            get_program_version();

        }
        public void Set_up_updates_bgWorker()
        {
            // BackgroundWorker throws if RunWorkerAsync is called while it is busy, so Check is
            // kept disabled elsewhere rather than relying on this guard.
            if (updates_Background_Worker_Has_Been_Set_Up == false)
            {
                updates_bgWorker.WorkerSupportsCancellation = true;

                updates_bgWorker.DoWork += new DoWorkEventHandler(updates_bgWorker_DoWork);
                updates_bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(updates_bgWorker_RunWorkerCompleted);

                updates_Background_Worker_Has_Been_Set_Up = true;
            }
        }
        #endregion

        private void btn_Check_Click(object sender, RoutedEventArgs e)
        {
            // Check stays disabled while the worker runs; the completed handler decides when it is
            // enabled again.
            btn_Check.IsEnabled = false;
            start_spinner();

            time_passed = 0;

            // setup timer, with the handler attached once however often Check is clicked
            Min_Spin_Timer.Tick -= new EventHandler(Min_Spin_Timer_Tick);
            Min_Spin_Timer.Tick += new EventHandler(Min_Spin_Timer_Tick);
            // One-second ticks make time_passed a count of elapsed seconds.
            Min_Spin_Timer.Interval = new TimeSpan(0, 0, 1);
            Min_Spin_Timer.Start();

            // start program to check for updates
            updates_bgWorker.RunWorkerAsync();

        }
        private void Min_Spin_Timer_Tick(object sender, EventArgs e)
        {
            time_passed = time_passed + 1;
        }
        private void updates_bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Reset first so that if Process.Start or WaitForExit throws, result stays 1 and the
            // completed handler shows the error panel.
            result = 1;
            //----------------------------------------------------------------
            // setup task for checking for updates

            // where:
            // -quickcheck    Do a fast check for an update to see if one exists, and quit.
            // -outputinfo=<filename>  output the results to this file
            // -noerr           do not display any errors
            //----------------------------------------------------------------

            string updater_program_task = System.IO.Path.Combine(Util_Misc.Get_exec_path().LocalPath, "stymUpdate.exe");
            // get_updates_directory creates the folder if needed, so the updater always has a
            // place to write this file.
            string output_file = System.IO.Path.Combine(get_updates_directory(), "Update_Status.txt");
            // The output path is wrapped in quotes so a Documents path containing spaces stays one
            // argument, giving for example
            // /outputinfo="C:\Users\x\Documents\...\Updates\Update_Status.txt".
            string update_command_line = "/quickcheck /justcheck " + "/noerr " + "/outputinfo=" + '"' + output_file + '"';

            //------------------------------
            // setup and begin process
            //------------------------------
            Process stym_program = Process.Start(updater_program_task, update_command_line);
            // Blocks only the worker thread; the UI keeps animating the spinner meanwhile.
            stym_program.WaitForExit(); // wait for the check to complete

            //------------------------------
            // check exit code for errors
            //------------------------------
            result = stym_program.ExitCode;
            stym_program.Dispose();

            //------------------------------
            // cause a mini delay
            //------------------------------
            // this allows time for the program to update the status text file
            // if the thread does not sleep then the file might not have been updated and saved
            if (time_passed < 1)
            {
                // Example: a check that returns after 0.4 seconds leaves time_passed at 0, so this
                // adds 1.2 seconds and the spinner shows for about 1.6 seconds; after two or more
                // ticks no delay is added.
                Thread.Sleep(1200);
            }
            else if (time_passed < 2)
            {
                Thread.Sleep(500);
            }
        }
        private void updates_bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Stopping the timer freezes time_passed until the next click resets it to 0.
            Min_Spin_Timer.Stop();
            stop_spinner();
            // Enabled by default; the error and update-available branches below turn it off again,
            // and any exit code other than 0, 1 or 2 leaves the screen blank with Check enabled.
            btn_Check.IsEnabled = true;

            string output_file = System.IO.Path.Combine(get_updates_directory(), "Update_Status.txt");

            if (result == 0) // no updates available
            {
                lbl_updates_available.Content = "No updates available. Your program is up to date with the latest version.";

                Log.Write2LogFile(MainWindow.isUpdaterLoggingAvailable, MainWindow.updaterlogfile, "No updates available. Your program is up to date with the latest version.");

            }
            else if (result == 1) // errors
            {
                // Re-enabled only by the error panel's OK button.
                btn_Check.IsEnabled = false;
                Show_Error_Panel();

                // The status file may hold the updater's own error text, so it is copied line by
                // line after this header.
                Log.Write2LogFile(MainWindow.isUpdaterLoggingAvailable, MainWindow.updaterlogfile, "Update error: result 1  error code: UD1");
                Log.Write2LogFile(MainWindow.isUpdaterLoggingAvailable, MainWindow.updaterlogfile, "Error details:");

                if (File.Exists(output_file))
                {
                    string line;
                    System.IO.StreamReader file = new System.IO.StreamReader(output_file);

                    while ((line = file.ReadLine()) != null)
                    {
                        Log.Write2LogFile(MainWindow.isUpdaterLoggingAvailable, MainWindow.updaterlogfile, line);
                    }
                    file.Close();
                }

            }
            else if (result == 2)  // update available
            {
                lbl_updates_available.Content = "An update is available";
                // Stays off until Prepare_Update_Screen runs again with the worker idle.
                btn_Check.IsEnabled = false;

                Log.Write2LogFile(MainWindow.isUpdaterLoggingAvailable, MainWindow.updaterlogfile, "An update is available.");

                // if licensed user then allow updates
                if (MainWindow.has_flashcards == true)
                {
                    btn_Download.IsEnabled = true;
                }
                else
                {
                    btn_Download.IsEnabled = false;
                    lbl_not_licensed_user.Content = "You must be a licensed user to download program updates.";
                    lbl_not_licensed_user.Visibility = Visibility.Visible;

                    Log.Write2LogFile(MainWindow.isUpdaterLoggingAvailable, MainWindow.updaterlogfile, "You must be a licensed user to download program updates.");
                }

                if (File.Exists(output_file))
                {
                    string line;
                    System.IO.StreamReader file = new System.IO.StreamReader(output_file);

                    lbl_installed_version_current.Content = "Installed version:";
                    lbl_installed_version.Content = installed_version.Trim();

                    Log.Write2LogFile(MainWindow.isUpdaterLoggingAvailable, MainWindow.updaterlogfile, "Installed version: " + installed_version.Trim());

                    // Expected file layout: the first line is the new version number and every
                    // following line is a change note.
                    // An empty file gives an empty version.
                    line = file.ReadLine() ?? string.Empty;
                    lbl_new_version_available.Content = "New version available:";
                    lbl_new_version.Content = line.Trim();
                    // Uses the untrimmed line, while the label and log use the trimmed one.
                    lbl_update_info.Content = "Changes in version " + line;

                    Log.Write2LogFile(MainWindow.isUpdaterLoggingAvailable, MainWindow.updaterlogfile, "New version available: " + line.Trim());
                    Log.Write2LogFile(MainWindow.isUpdaterLoggingAvailable, MainWindow.updaterlogfile, "Changes in version " + line.Trim());

                    // Starts with a newline so the change notes begin one line below the box's top
                    // edge; each note is then appended with its own trailing newline.
                    update_info.Text = string.Empty + lf;

                    while ((line = file.ReadLine()) != null)
                    {
                        update_info.Text = update_info.Text + line + lf;

                        Log.Write2LogFile(MainWindow.isUpdaterLoggingAvailable, MainWindow.updaterlogfile, line.Trim());
                    }

                    update_info.Visibility = Visibility.Visible;
                    file.Close();
                }
            }
        }

        public void Show_Error_Panel()
        {
            ErrorHeader.Content = "The program was unable to successfully complete the check for updates.";
            ErrorCode.Content = "Error Code:  UD1";
            Msg_Line_1.Content = "You may want to check that you have an active internet connection and try again.";
            Msg_Line_2.Content = "Please refer to help using the above error code for additional information regarding this issue.";

            Msg_Line_OK_Button.Content = "Click on the OK button to close this message.";
            Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";

            // Points the help button at the error topic; btn_Msg_OK_Click sets it back to the
            // updates topic.
            MainWindow.Current_Help_Topic = "EM_program.htm";

            Grid_Error_Message.Visibility = System.Windows.Visibility.Visible;

            // The fade takes 0.3 seconds, matching the 300 ms wait in btn_Msg_OK_Click before the
            // panel is hidden.
            Util_Animation.Run_Grid_Fade_Animation("Show", Grid_Error_Message, 0.3, Grid_Error_Message);
            Util_Animation.Enable_Grid(Grid_Error_Message, true);
        }
        public static string get_updates_directory()
        {
            // Static, and called from both the worker thread and the UI thread; the folder sits
            // under the user's Documents folder.
            string mydocs_path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Speak To Your Mind");
            mydocs_path = System.IO.Path.Combine(mydocs_path, "Updates");

            if (Directory.Exists(mydocs_path) != true)
            {
                // CreateDirectory also makes the parent folder when it is missing.
                Directory.CreateDirectory(mydocs_path);
            }
            return mydocs_path;
        }
        public void get_program_version()
        {
            installed_version = string.Empty;
            installed_version = installed_version + Assembly.GetExecutingAssembly().GetName().Version.Major;
            installed_version = installed_version + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor;
            installed_version = installed_version + "." + Assembly.GetExecutingAssembly().GetName().Version.Build;
            Update_Options_Header.Content = "Current Program Version:  " + installed_version;
        }

        private void btn_Msg_OK_Click(object sender, RoutedEventArgs e)
        {
            // hide panel
            Util_Animation.Run_Grid_Fade_Animation("Hide", Grid_Error_Message, 0.3, Grid_Error_Message);
            // Disables the panel at once so it takes no clicks while it fades out.
            Util_Animation.Enable_Grid(Grid_Error_Message, false);
            // Blocks the UI thread for the length of the fade before the grid is hidden.
            Thread.Sleep(300);
            Grid_Error_Message.Visibility = System.Windows.Visibility.Hidden;

            MainWindow.Current_Help_Topic = "Main_dropdown_updates.htm";
            // Ends the lockout set by the error branch of the completed handler.
            btn_Check.IsEnabled = true;
        }
        private void start_spinner()
        {
            // The storyboard is begun as controllable (the true argument) so that stop_spinner can
            // stop it later on the same ucSpin.
            lbl_checking.Visibility = System.Windows.Visibility.Visible;
            ((Storyboard)ucSpin.FindResource("spinner")).Begin(ucSpin, true);
        }
        private void stop_spinner()
        {
            ((Storyboard)ucSpin.FindResource("spinner")).Stop(ucSpin);
            lbl_checking.Visibility = System.Windows.Visibility.Hidden; // hide it
        }

        private void btn_Msg_Help_Click(object sender, RoutedEventArgs e)
        {
            // Shows whichever topic is current, which is the error topic while the error panel is
            // open.
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }
    }
}
