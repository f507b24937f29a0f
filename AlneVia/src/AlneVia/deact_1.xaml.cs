/*
 * Backs a window that deactivates this computer's license through the licensing library. After the
 * user answers Yes to a confirmation box, the deactivate handler calls the library and clears the
 * shared MainWindow.has_flashcards flag once that call returns. On any exception it logs the
 * failure, fills a message panel with an error code and text, and disables the bottom grid until
 * the message's OK handler re-enables it. The success panel appears only when has_flashcards is
 * false after the try block. Every help handler opens the topic held in
 * MainWindow.Current_Help_Topic, which the menu opener, the error branches and the OK handler each
 * overwrite.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using AlneVia.common_code;
using wyDay.TurboActivate;

namespace AlneVia {
    /// <summary>
    /// Interaction logic for DeAct_1.xaml
    /// </summary>
    public partial class DeAct_1 {
        /// <summary>
        /// Holds a line feed. In the confirmation text it is always followed by cr, so each break
        /// in that message is "\n\r".
        /// </summary>
        private readonly Char lf = '\n';

        /// <summary>
        /// Holds a carriage return and is always used right after lf in the confirmation text.
        /// </summary>
        private readonly Char cr = '\r';

        /// <summary>
        /// InitializeComponent has to run before populate_applicationdeployment_currentversion,
        /// because that method writes to act_file_version, a XAML element that InitializeComponent
        /// sets up; swapping the two calls would touch an unset field.
        /// </summary>
        public DeAct_1() {
            InitializeComponent();
            populate_applicationdeployment_currentversion();
        }

        /// <summary>
        /// Both visibility and opacity are set because a grid that is Visible but at opacity 0
        /// still draws nothing.
        /// </summary>
        public void Open_Deactivate_From_Menu_System() {
            Grid_Act.Visibility = Visibility.Visible;
            Grid_Act.Opacity = 1;

            // User Control off
            Util_Animation.Enable_Grid(Grid_Act, true);
            // Sets help to the main deactivation topic. The error branches swap in their own
            // topic, and btn_Error_Msg_OK_Click restores this one.
            MainWindow.Current_Help_Topic = "Main_dropdown_deactivate.htm";
        }

        /// <summary>
        /// Runs deactivation only when the answer is Yes; answering No leaves the license, the flag
        /// and every control untouched.
        /// </summary>
        private void btn_deactivate_product_Click(object sender, RoutedEventArgs e) {
            // No is passed as the default result, so pressing Enter in the box declines instead of
            // deactivating.
            if (MessageBox.Show("  Are you sure you want to deactivate" + lf + cr + "  the software on this computer?" + lf +
                    cr + lf + cr + "  If you have any questions, contact" + lf + cr + "  us at www.vendor.example",
                "Are you sure?",
                MessageBoxButton.YesNo,
                MessageBoxImage.Hand,
                MessageBoxResult.No) == MessageBoxResult.Yes) {
                try {
                    // A new library object is built on each click from the fixed identifier string
                    // and the data file path returned by Util_Misc.Get_tafilepath.
                    var ta = new TurboActivate("YOUR-TURBOACTIVATE-VERSION-GUID", Util_Misc.Get_tafilepath());
                    ta.Deactivate(true);
                    // Reached only if Deactivate returns without throwing. The check after the
                    // catch blocks reads this flag to choose between showing the success panel and
                    // leaving the error message up.
                    MainWindow.has_flashcards = false;
                }
                catch (InternetException exception) {
                    // Connection failures are handled apart from the rest: the help button is
                    // hidden, the help topic is left unchanged, and only the three message lines
                    // are logged, not the header and code.
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, String.Empty);
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        MainWindow.get_program_version());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        "InternetException");
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        "Message:  " + exception.Message);
                    // Clearing first matters here because this branch never sets
                    // Msg_Line_Help_Button, so text left from an earlier failed attempt would
                    // otherwise stay on screen.
                    Clear_Msg_Text_Contents();
                    Hide_Disable_btn_Error_Msg_Help();
                    // Disabling the bottom grid blocks its controls while the message is shown;
                    // btn_Error_Msg_OK_Click is the handler in this class that turns it back on.
                    Grid_Bottom_Act.IsEnabled = false;
                    ErrorHeader.Content = "The program deactivation did not complete successfully.";
                    ErrorCode.Content = "Error Code:  DNIC";
                    Msg_Line_1.Content =
                        "A problem occurred when Speak To Your Mind tried to deactivate.";
                    Msg_Line_2.Content =
                        "The deactivation program failed to connect to the deactivation servers.";
                    Msg_Line_OK_Button.Content =
                        "Check that you are connected to the internet and try again.";
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_1.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_2.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_OK_Button.Content.ToString());

                    Show_Grid_Body_Act_Message();
                }
                catch (InvalidProductKeyException exception) {
                    // This branch and the next four differ only in the exception name written to
                    // the log and in the error code shown: DIPK here, then DPNA, DPDL, DCOM and
                    // DEEX for the general case. That code is what tells the failures apart on
                    // screen and in the log.
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, String.Empty);
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        MainWindow.get_program_version());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        "InvalidProductKeyException");
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        "Message:  " + exception.Message);
                    // Set before the message appears, so the message's help button and every other
                    // help handler in this class open the deactivation error topic.
                    MainWindow.Current_Help_Topic = "EM_deactivation.htm";
                    Clear_Msg_Text_Contents();
                    Show_Enable_btn_Error_Msg_Help();
                    Grid_Bottom_Act.IsEnabled = false;
                    ErrorHeader.Content = "The program deactivation did not complete successfully.";
                    ErrorCode.Content = "Error Code:  DIPK";
                    Msg_Line_1.Content =
                        "An unexpected error occurred.";
                    Msg_Line_2.Content =
                        "Please refer to help using the above error code for additional information " +
                        "regarding this issue.";
                    Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
                    Msg_Line_OK_Button.Content = "Click on the OK button to close this screen.";
                    // The header and code are read back from the labels just set, so the log
                    // records exactly the text the user sees.
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        ErrorHeader.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        ErrorCode.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_1.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_2.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_OK_Button.Content.ToString());

                    Show_Grid_Body_Act_Message();
                }
                catch (NotActivatedException exception) {
                    // Same handling as the product key branch, except that the code shown and
                    // logged is DPNA.
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, String.Empty);
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        MainWindow.get_program_version());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        "NotActivatedException");
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        "Message:  " + exception.Message);
                    MainWindow.Current_Help_Topic = "EM_deactivation.htm";
                    Clear_Msg_Text_Contents();
                    Show_Enable_btn_Error_Msg_Help();
                    Grid_Bottom_Act.IsEnabled = false;
                    ErrorHeader.Content = "The program deactivation did not complete successfully.";
                    ErrorCode.Content = "Error Code:  DPNA";
                    Msg_Line_1.Content =
                        "An unexpected error occurred.";
                    Msg_Line_2.Content =
                        "Please refer to help using the above error code for additional information " +
                        "regarding this issue.";
                    Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
                    Msg_Line_OK_Button.Content = "Click on the OK button to close this screen.";
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        ErrorHeader.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        ErrorCode.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_1.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_2.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_OK_Button.Content.ToString());

                    Show_Grid_Body_Act_Message();
                }
                catch (ProductDetailsException exception) {
                    // Same handling as the product key branch, except that the code shown and
                    // logged is DPDL.
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, String.Empty);
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        MainWindow.get_program_version());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        "ProductDetailsException");
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        "Message:  " + exception.Message);
                    MainWindow.Current_Help_Topic = "EM_deactivation.htm";
                    Clear_Msg_Text_Contents();
                    Show_Enable_btn_Error_Msg_Help();
                    Grid_Bottom_Act.IsEnabled = false;
                    ErrorHeader.Content = "The program deactivation did not complete successfully.";
                    ErrorCode.Content = "Error Code:  DPDL";
                    Msg_Line_1.Content =
                        "An unexpected error occurred.";
                    Msg_Line_2.Content =
                        "Please refer to help using the above error code for additional information " +
                        "regarding this issue.";
                    Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
                    Msg_Line_OK_Button.Content = "Click on the OK button to close this screen.";
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        ErrorHeader.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        ErrorCode.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_1.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_2.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_OK_Button.Content.ToString());

                    Show_Grid_Body_Act_Message();
                }
                catch (wyDay.TurboActivate.COMException exception) {
                    // Catches the library's own COMException type, named in full, and reports it
                    // with code DCOM.
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, String.Empty);
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        MainWindow.get_program_version());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        "COMException");
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        "Message:  " + exception.Message);
                    MainWindow.Current_Help_Topic = "EM_deactivation.htm";
                    Clear_Msg_Text_Contents();
                    Show_Enable_btn_Error_Msg_Help();
                    Grid_Bottom_Act.IsEnabled = false;
                    ErrorHeader.Content = "The program deactivation did not complete successfully.";
                    ErrorCode.Content = "Error Code:  DCOM";
                    Msg_Line_1.Content =
                        "An unexpected error occurred.";
                    Msg_Line_2.Content =
                        "Please refer to help using the above error code for additional information " +
                        "regarding this issue.";
                    Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
                    Msg_Line_OK_Button.Content = "Click on the OK button to close this screen.";
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        ErrorHeader.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        ErrorCode.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_1.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_2.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_OK_Button.Content.ToString());

                    Show_Grid_Body_Act_Message();
                }
                catch (Exception exception) {
                    // General Exception comes last because C# requires the more specific catch
                    // clauses before it. It takes anything the library branches miss and reports
                    // code DEEX.
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, String.Empty);
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        MainWindow.get_program_version());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        "Exception");
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        "Message:  " + exception.Message);
                    MainWindow.Current_Help_Topic = "EM_deactivation.htm";
                    Clear_Msg_Text_Contents();
                    Show_Enable_btn_Error_Msg_Help();
                    Grid_Bottom_Act.IsEnabled = false;
                    ErrorHeader.Content = "The program deactivation did not complete successfully.";
                    ErrorCode.Content = "Error Code:  DEEX";
                    Msg_Line_1.Content =
                        "An unexpected error occurred.";
                    Msg_Line_2.Content =
                        "Please refer to help using the above error code for additional information " +
                        "regarding this issue.";
                    Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
                    Msg_Line_OK_Button.Content = "Click on the OK button to close this screen.";
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        ErrorHeader.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        ErrorCode.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_1.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_2.Content.ToString());
                    Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                        Msg_Line_OK_Button.Content.ToString());

                    Show_Grid_Body_Act_Message();
                }

                // A failure leaves has_flashcards at whatever value it had before the click, so a
                // true value returns here and the error message stays the only visible result. A
                // successful Deactivate has already cleared the flag, so control falls through to
                // the success view.
                if (MainWindow.has_flashcards) {
                    return;
                }
                // The success view hides and disables the activation help button and the main
                // body, relabels the close button as Close, and shows the success grid at full
                // opacity.
                btn_Activate_help.Visibility = Visibility.Hidden;
                btn_Activate_help.IsEnabled = false;
                btn_Deactivate_close.Content = "Close";
                Grid_Body_Act.Visibility = Visibility.Hidden;
                Grid_Body_Act.IsEnabled = false;
                Grid_Body_Act_Success.Visibility = Visibility.Visible;
                Grid_Body_Act_Success.Opacity = 1;

                // A blank line and the program version come first in each log record, as in the
                // failure branches, so every attempt forms its own group in the log.
                Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, String.Empty);
                Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                    MainWindow.get_program_version());
                Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile,
                    "Program deactivated Successfully!");
            }
        }

        /// <summary>
        /// Blanks every message label, so each failure branch starts from an empty panel and sets
        /// only the lines it needs.
        /// </summary>
        private void Clear_Msg_Text_Contents() {
            ErrorHeader.Content = String.Empty;
            ErrorCode.Content = String.Empty;
            Msg_Line_1.Content = String.Empty;
            Msg_Line_2.Content = String.Empty;
            Msg_Line_Help_Button.Content = String.Empty;
            Msg_Line_OK_Button.Content = String.Empty;
            Hidden_error_value.Content = String.Empty;
        }

        /// <summary>
        /// Opacity is set along with visibility because btn_Error_Msg_OK_Click hides the panel at
        /// opacity 0, and a later failure must draw it again.
        /// </summary>
        private void Show_Grid_Body_Act_Message() {
            Grid_Body_Act_Message.Opacity = 1;
            Grid_Body_Act_Message.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Dismisses an error by undoing what the failure branches set: it re-enables the bottom
        /// grid, hides the message panel at opacity 0 and puts help back on the main deactivation
        /// topic.
        /// </summary>
        private void btn_Error_Msg_OK_Click(object sender, RoutedEventArgs e) {
            Grid_Bottom_Act.IsEnabled = true;
            Grid_Body_Act_Message.Visibility = Visibility.Hidden;
            Grid_Body_Act_Message.Opacity = 0;
            MainWindow.Current_Help_Topic = "Main_dropdown_deactivate.htm";
        }

        /// <summary>
        /// Opens the current topic, which is the deactivation error topic after every branch except
        /// the connection one; that branch hides this button.
        /// </summary>
        private void btn_Error_Msg_Help_Click(object sender, RoutedEventArgs e) {
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }

        private void Hide_Disable_btn_Error_Msg_Help() {
            // Collapsed rather than Hidden, so the button takes no layout space in the connection
            // error message.
            btn_Error_Msg_Help.Visibility = Visibility.Collapsed;
            btn_Error_Msg_Help.IsEnabled = false;
        }

        private void Show_Enable_btn_Error_Msg_Help() {
            // Restores the button that the connection branch may have collapsed on an earlier
            // attempt.
            btn_Error_Msg_Help.Visibility = Visibility.Visible;
            btn_Error_Msg_Help.IsEnabled = true;
        }

        /// <summary>
        /// Routes to the same shared topic as the other help handlers, so what opens depends only
        /// on the last assignment to MainWindow.Current_Help_Topic.
        /// </summary>
        private void btn_Msg_Help_Click(object sender, RoutedEventArgs e) {
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }

        private void HelpCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Keeps the help command always enabled; the page it opens follows
            // MainWindow.Current_Help_Topic in the same way as the help buttons.
            e.CanExecute = true;
        }

        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e) {
            // Handles the help command with the same shared topic as the help buttons.
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }

        private void btn_Activate_help_Click(object sender, RoutedEventArgs e) {
            // Before any failure this opens the main deactivation topic set by
            // Open_Deactivate_From_Menu_System. The success view hides this button.
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }

        private void btn_Deactivate_close_Click(object sender, RoutedEventArgs e) {
            // Closes the window on both the main view and the success view, where the button text
            // reads Close.
            Close();
        }

        public void populate_applicationdeployment_currentversion() {
            // Joins "version: " with the file version. When the assembly has no such attribute the
            // label reads just "version: ", because AssemblyFileVersion returns an empty string.
            var theversion = "version: " + AssemblyFileVersion();
            act_file_version.Content = theversion;
        }

        public static string AssemblyFileVersion() {
            // Reads the attribute from the assembly this class is compiled into, without
            // inheritance. AssemblyFileVersionAttribute allows at most one instance, so the first
            // entry is the only one.
            var attributes =
                Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);

            // Returns an empty string rather than null when the attribute is absent, so the caller
            // can concatenate the result directly.
            if (attributes.Length == 0) {
                return String.Empty;
            }

            return ((AssemblyFileVersionAttribute)attributes[0]).Version;
        }
    }
}
