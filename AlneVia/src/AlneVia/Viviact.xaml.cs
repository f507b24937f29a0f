/*
 * Drives a trial and activation dialog. On construction it compares MainWindow.tunbridge with
 * Icon_Constants.rock_bottom and fills either the trial layout or the expired layout with labels,
 * colours and hyperlinks. A product key typed into tbProductKey is filtered one keystroke at a
 * time. btn_Activate_Click then checks and saves the key through TurboActivate, activates, reloads
 * flashcards and stores the key through DB_Util. The constructor's came_from value chooses how
 * failures end: "startup" closes the window and rethrows most errors, and any other value shows
 * them in the dialog. The static MainWindow fields Current_Step, Current_Help_Topic and
 * has_flashcards are read and written throughout.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Windows;
using wyDay.TurboActivate;
using AlneVia.common_code;

namespace AlneVia {
    public partial class Viviact : Window {
        /// <summary>
        /// Holds the constructor's came_from value. Only the exact string "startup" is tested, in
        /// btn_Activate_Click and btn_Activate_close_Click; every other value, including empty,
        /// takes the non-startup branches.
        /// </summary>
        private string called_from = string.Empty;
        /// <summary>
        /// InitializeComponent must run first because every later step writes to named XAML
        /// controls. Several steps set the same control, so the order decides the result:
        /// populate_header_label makes Header_Website_Link visible in both states, and
        /// set_up_panels_and_grids runs later and collapses it again in the expired state.
        /// </summary>
        public Viviact(string came_from) {
            InitializeComponent();
            // Stored before the window can raise any event, since the activation and close
            // handlers branch on called_from.
            called_from = came_from;
            populate_applicationdeployment_currentversion();
            populate_days_remaining();
            populate_header_label();
            show_correct_countdown_box();
            set_continue_close_button();
            set_up_panels_and_grids();
            set_trial_message();
            set_enter_key_message();
        }
        /// <summary>
        /// The same two-line prompt is shown in the trial state and in the expired state.
        /// </summary>
        public void set_enter_key_message() {
            lbl_enter_key_message_bottom_line_1.Content = "Already purchased a product key?";
            lbl_enter_key_message_bottom_line_2.Content = "Click the Enter Product Key button to activate the software.";
        }
        public void set_up_panels_and_grids() {
            // The trial state applies only when tunbridge is strictly greater than rock_bottom.
            // Equality counts as expired, which matches the <= test in show_correct_countdown_box
            // and the > tests in the other setup methods.
            if (MainWindow.tunbridge > icon_const.Icon_Constants.rock_bottom) {
                // The top band is 120 high in the trial state and 60 when expired. The expired
                // state has no days-remaining box, because Grid_days_remaining is collapsed there.
                Trial_Top.Height = 120;
                // The body's top margin is kept equal to Trial_Top.Height (120 here, 60 in the
                // else branch). Its bottom margin of 120 is kept equal to Trial_Bottom.Height in
                // both branches, so a height change needs the matching margin change.
                Trial_Body.Margin = new Thickness(0, 120, 0, 120);
                Trial_Bottom.Height = 120;
                // Exactly one of grid_expired and Grid_days_remaining is visible in each branch,
                // so the two states never show together.
                grid_expired.Visibility = System.Windows.Visibility.Collapsed;
                Header_Website_Link.Visibility = System.Windows.Visibility.Visible;
                Grid_days_remaining.Visibility = System.Windows.Visibility.Visible;
            }
            else {
                Trial_Top.Height = 60;
                Trial_Body.Margin = new Thickness(0, 60, 0, 120);
                Trial_Bottom.Height = 120;
                Grid_days_remaining.Visibility = System.Windows.Visibility.Collapsed;
                Header_Website_Link.Visibility = System.Windows.Visibility.Collapsed;
                grid_expired.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Fills only the labels of the panel that set_up_panels_and_grids shows. The trial branch
        /// writes lbl_message_* and the expired branch writes lbl_exp_msg_*, so each state leaves
        /// the other panel's labels untouched.
        /// </summary>
        public void set_trial_message() {
            if (MainWindow.tunbridge > icon_const.Icon_Constants.rock_bottom) {
                // The contact hyperlink gets its target and is enabled here in code. A click goes
                // through the shared Hyperlink_RequestNavigate launcher.
                Uri HL_Uri = new Uri("https://www.learning-vendor.example/contact-us");
                this.hl_goto_contactus.NavigateUri = HL_Uri;
                this.hl_goto_contactus.IsEnabled = true;
                lbl_message_line_1_bold.Content = "Be successful achieving your learning goals!";
                lbl_message_line_1.Content = "Speak To Your Mind is the trusted flashcard learning tool for";
                lbl_message_line_2.Content = "easily and effectively learning the content important to you.";
                lbl_message_line_3_bold.Content = "Make the most of your free trial!";
                lbl_message_line_3.Content = "As you're considering adding the software to your academic toolbox, we hope";
                lbl_message_line_4.Content = "you'll take full advantage of all the powerful features available. If you have any";
                lbl_message_line_5.Content = "questions, please";
                lbl_message_line_6.Content = "anytime. We're here to help.";
                lbl_message_line_7_bold.Content = "Ready to upgrade?";
                lbl_message_line_7.Content = "You can upgrade to a full version of Speak To Your Mind at any time during";
                lbl_message_line_8.Content = "your free trial. Simply click the Buy Now button to purchase your product key.";
            }
            else {
                // The expired branch wires two hyperlink controls, home and contact, which differ
                // from the one the trial branch enables.
                Uri HL_Uri2 = new Uri("https://www.learning-vendor.example/");
                this.hl_goto_home.NavigateUri = HL_Uri2;
                this.hl_goto_home.IsEnabled = true;

                Uri HL_Uri3 = new Uri("https://www.learning-vendor.example/contact-us");
                this.hl_goto_email.NavigateUri = HL_Uri3;
                this.hl_goto_email.IsEnabled = true;

                lbl_exp_msg_line_1_bold.Content = "We hope you enjoyed your experience.";
                lbl_exp_msg_line_1.Content = "By upgrading now, you can continue using Speak To Your Mind";
                lbl_exp_msg_line_2.Content = "and take full advantage of these great features and benefits:";

                // Each benefit line starts with the checkmark glyph from Icon_Constants followed
                // by three spaces.
                lbl_exp_msg_line_3.Content = icon_const.Icon_Constants.icon_thin_checkmark + "   Ultra-effective built-in learning techniques";
                lbl_exp_msg_line_4.Content = icon_const.Icon_Constants.icon_thin_checkmark + "   Easy-to-use software with a simple and friendly design";
                lbl_exp_msg_line_5.Content = icon_const.Icon_Constants.icon_thin_checkmark + "   Text-to-speech and custom mp3s to learn by listening";
                lbl_exp_msg_line_6.Content = icon_const.Icon_Constants.icon_thin_checkmark + "   Focused microlearning opportunities";
                lbl_exp_msg_line_7.Content = icon_const.Icon_Constants.icon_thin_checkmark + "   Convenient mobile learning to learn anywhere, anytime";
                // Indented with plain spaces instead of a glyph, so this line stands apart from
                // the checkmarked list above it.
                lbl_exp_msg_line_8.Content = "      Discover more at";
                lbl_exp_msg_line_9_bold.Content = "Have questions about upgrading?";
                lbl_exp_msg_line_9.Content = "We can answer your questions. If you need assistance, please";
                lbl_exp_msg_line_9_end.Content = "anytime.";
                lbl_exp_msg_line_10_bold.Content = "Ready to upgrade now?";
                lbl_exp_msg_line_10.Content = "Simply click the Buy Now button to purchase your product key. Thank you.";
            }
        }
        /// <summary>
        /// The same button is used in both states and only its caption changes.
        /// </summary>
        public void set_continue_close_button() {
            if (MainWindow.tunbridge > icon_const.Icon_Constants.rock_bottom) {
                btn_Trial_Continue.Content = "Continue Trial";
            }
            else {
                btn_Trial_Continue.Content = "Close";
            }
        }
        /// <summary>
        /// In the trial state this shows the normal header and tagline and enables hl_goto_website
        /// with its target. In the expired state it shows the expired label instead and disables
        /// hl_goto_website. Header_Website_Link is set visible in both branches, but
        /// set_up_panels_and_grids runs afterwards and collapses it when expired.
        /// </summary>
        public void populate_header_label() {
            if (MainWindow.tunbridge > icon_const.Icon_Constants.rock_bottom) {
                this.Header_Expired_Label.Visibility = System.Windows.Visibility.Collapsed;
                this.Header_Label.Visibility = System.Windows.Visibility.Visible;
                this.Header_Tag_Line.Visibility = System.Windows.Visibility.Visible;
                this.Header_Website_Link.Visibility = System.Windows.Visibility.Visible;
                Uri HLuri = new Uri("https://www.learning-vendor.example/");
                this.hl_goto_website.NavigateUri = HLuri;
                this.hl_goto_website.IsEnabled = true;
            }
            else {
                this.Header_Label.Visibility = System.Windows.Visibility.Collapsed;
                this.Header_Tag_Line.Visibility = System.Windows.Visibility.Collapsed;
                this.hl_goto_website.IsEnabled = false;

                this.Header_Expired_Label.Visibility = System.Windows.Visibility.Visible;
                this.Header_Website_Link.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Changes only the expired state. The countdown border and both countdown labels switch to
        /// MW_Const.Trial_Expired_Color_Brush; in the trial state they keep whatever brushes they
        /// already have.
        /// </summary>
        public void show_correct_countdown_box() {
            if (MainWindow.tunbridge <= icon_const.Icon_Constants.rock_bottom) {
                this.TDR_Some.BorderBrush = MW_Const.Trial_Expired_Color_Brush;
                this.lbl_number_days_remaining.Foreground = MW_Const.Trial_Expired_Color_Brush;
                this.lbl_some_days_remaining.Foreground = MW_Const.Trial_Expired_Color_Brush;
            }
        }

        /// <summary>
        /// Prints tunbridge unchanged and chooses the singular caption only for exactly 1. For
        /// example, 1 gives "1" and "DAY REMAINING", while 0 or 14 give "DAYS REMAINING".
        /// </summary>
        public void populate_days_remaining() {
            this.lbl_number_days_remaining.Content = MainWindow.tunbridge.ToString();
            if (MainWindow.tunbridge == 1) {
                this.lbl_some_days_remaining.Content = "DAY REMAINING";
            }
            else {
                this.lbl_some_days_remaining.Content = "DAYS REMAINING";
            }
        }
        #region Event Handlers
        /// <summary>
        /// Opens the clicked link's absolute URI with Process.Start and shows the AppStarting
        /// cursor while the launch runs. e.Handled is set only after a launch that did not throw.
        /// If the launch throws, the handler returns without any message, and the finally block
        /// still resets Mouse.OverrideCursor to null.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e) {
            try {
                Mouse.OverrideCursor = Cursors.AppStarting;
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            }
            catch (Exception) {
                return;
            }
            finally {
                Mouse.OverrideCursor = null;
            }
        }
        /// <summary>
        /// Launches the purchase page through Process.Start. Unlike Hyperlink_RequestNavigate, it
        /// does not change the cursor.
        /// </summary>
        private void btn_Trial_Buy_Click(object sender, RoutedEventArgs e) {
            System.Diagnostics.Process.Start("https://www.learning-vendor.example/purchase/");
        }
        /// <summary>
        /// Runs before the text reaches tbProductKey; setting e.Handled drops the character. An
        /// empty e.Text is dropped first, because Not_allowable_activation_character reads
        /// Textinput[0] and would throw IndexOutOfRangeException on an empty string.
        /// </summary>
        private void tbProductKey_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            string Letter = e.Text;
            if (Letter == string.Empty) {
                e.Handled = true;
                return;
            }
            if (Not_allowable_activation_character(e.Text)) {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Returns true when the input should be rejected. Anything int.TryParse accepts is
        /// allowed. Otherwise only the first character is tested, and it must be an ASCII letter or
        /// a hyphen. For example, "k" fails the parse but is a letter, so it is kept. "#" fails the
        /// parse and every range, so it returns true and is blocked. A lone "-" fails the parse but
        /// matches the hyphen test.
        /// </summary>
        private static bool Not_allowable_activation_character(string Textinput) {
            // Only receives TryParse's output; the parsed number itself is never read.
            int wrk_num = 0;
            if (int.TryParse(Textinput.ToString(), out wrk_num)) { } //intentional pass
            else {
                if (((Textinput[0] >= 'a') && (Textinput[0] <= 'z')) ||       // lower-case ok
                     ((Textinput[0] >= 'A') && (Textinput[0] <= 'Z')) || // up-case ok
                      (Textinput[0] == '-'))  //   hyphen is allowable as well
                { } //intentional pass
                else { return true; }
            }
            return false;
        }
        /// <summary>
        /// Blocks the space bar at key-down, separately from the character filter above, so a space
        /// typed at the keyboard never reaches the key box.
        /// </summary>
        private void tbProductKey_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Space) {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Trims the typed key, then validates and saves it with CheckAndSavePKey. If the key is
        /// valid, it activates, reloads flashcards into MainWindow.has_flashcards and stores the
        /// key through Stokerey. In the startup path, most failures close the window and rethrow
        /// with MainWindow.Current_Step set. The other path keeps the window open and shows
        /// failures in Grid_Body_Act_Message with a code, a help topic and, for unrecoverable
        /// errors, an OK button rewired to close.
        /// </summary>
        private void btn_Activate_Click(object sender, RoutedEventArgs e) {
            // Leading and trailing whitespace is removed before any check. An entry of only spaces
            // therefore becomes empty and gets the blank-key message rather than the invalid-key
            // one.
            String Enter_PK = tbProductKey.Text.Trim();
            bool passed_productkey_test = false;
            if (called_from == "startup") {
                try {
                    // Each step builds a new TurboActivate from MainWindow.WyDayVersionGUID and
                    // the path from Util_Misc.Get_tafilepath; no instance is kept between the
                    // check and the activation.
                    TurboActivate ta = new TurboActivate(MainWindow.WyDayVersionGUID, Util_Misc.Get_tafilepath());
                    // Returns false for a rejected key. TA_Flags.TA_USER asks TurboActivate to
                    // save the key for the current user rather than system-wide.
                    passed_productkey_test = ta.CheckAndSavePKey(Enter_PK, wyDay.TurboActivate.TA_Flags.TA_USER);
                }
                catch (Exception ex) {
                    MessageBox.Show("ex: " + ex.Message);
                    this.Close();
                    throw ex;
                }
                // A rejected key shows a message instead of activating. Grid_Bottom_Act is
                // disabled so the bottom buttons cannot be pressed while the message is up, and
                // btn_Error_Msg_OK_Click re-enables it. The help button is hidden because this
                // message has no help topic.
                if (!passed_productkey_test) {
                    #region invalid key message startup
                    // Clearing first matters because this branch sets neither ErrorHeader nor
                    // ErrorCode, so text from an earlier error would otherwise stay beside the new
                    // message.
                    Clear_Msg_Text_Contents();
                    Hide_Disable_btn_Error_Msg_Help();
                    this.Grid_Bottom_Act.IsEnabled = false;
                    // Blank and non-blank rejected keys get different wording. Both write the same
                    // log sequence: a blank separator line, the program version, the reason tagged
                    // with called_from, the key passed to Util_Misc.Enc_Log_PK, then the three
                    // message lines.
                    if (string.IsNullOrEmpty(Enter_PK)) {
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Null or empty product key : " + called_from);
                        Util_Misc.Enc_Log_PK(Enter_PK);
                        Msg_Line_1.Content = "The product key cannot be blank.";
                        Msg_Line_2.Content = "Please enter a product key.";
                        Msg_Line_OK_Button.Content = "Type or paste your product key in the box provided.";
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());
                    }
                    else {
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Invalid product key : " + called_from);
                        Util_Misc.Enc_Log_PK(Enter_PK);
                        Msg_Line_1.Content = "The product key entered is not valid.";
                        Msg_Line_2.Content = "Please check and re-enter your product key.";
                        Msg_Line_OK_Button.Content = "Type or paste your product key in the box provided.";
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());
                    }
                    // Reveals the message grid only after all of its labels have been filled.
                    Show_Grid_Body_Act_Message();
                    #endregion
                }
                else {
                    #region activate program startup
                    // Reached only when the key passed the check. load_flashcards and Stokerey run
                    // only if Activate(null) returned without throwing, so the key is stored
                    // through DB_Util only after activation succeeded.
                    try {
                        TurboActivate ta = new TurboActivate(MainWindow.WyDayVersionGUID, Util_Misc.Get_tafilepath());
                        ta.Activate(null);
                        MainWindow.has_flashcards = Util_Load_Cards.load_flashcards();
                        Stokerey(Enter_PK);
                    }
                    catch (wyDay.TurboActivate.InternetException wy_ie) {
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "InternetException : " + called_from);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + wy_ie.Message);
                        Util_Misc.Enc_Log_PK(Enter_PK);
                        Clear_Msg_Text_Contents();
                        Hide_Disable_btn_Error_Msg_Help();
                        this.Grid_Bottom_Act.IsEnabled = false;
                        Msg_Line_1.Content = "A problem occurred when Speak To Your Mind tried to activate.";
                        Msg_Line_2.Content = "The activation program failed to connect to the activation servers.";
                        Msg_Line_OK_Button.Content = "Check that you are connected to the internet and try again.";
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());

                        Show_Grid_Body_Act_Message();
                    }
                    catch (wyDay.TurboActivate.PkeyMaxUsedException wy_key_exc) {
                        MainWindow.Current_Step = "BU6A";
                        this.Close();
                        throw wy_key_exc;
                    }
                    catch (wyDay.TurboActivate.DateTimeException wydate_time_exc) {
                        MainWindow.Current_Step = "BU6B";
                        this.Close();
                        throw wydate_time_exc;
                    }
                    catch (wyDay.TurboActivate.VirtualMachineException wyvm_exc) {
                        MainWindow.Current_Step = "BU6C";
                        this.Close();
                        throw wyvm_exc;
                    }
                    catch (Exception ex1) {
                        MainWindow.Current_Step = "BU6";
                        this.Close();
                        throw ex1;
                    }
                    #endregion
                }
                // Success is judged by MainWindow.has_flashcards, which the activation block above
                // sets from load_flashcards.
                if (MainWindow.has_flashcards) {
                    #region program activated
                    // Hides and disables the activate and help buttons, so a second activation
                    // cannot be started from the success screen.
                    this.btn_Activate_act.Visibility = System.Windows.Visibility.Collapsed;
                    this.btn_Activate_act.IsEnabled = false;
                    this.btn_Activate_help.Visibility = System.Windows.Visibility.Collapsed;
                    this.btn_Activate_help.IsEnabled = false;
                    this.btn_Activate_close.Content = "Close";
                    // Swaps the close button's handler. The -= call removes the delegate for this
                    // method on this instance and does nothing if it is absent. After the swap, a
                    // click calls btn_Activate_close_everything_Click and closes the window,
                    // instead of going back to the trial grid as btn_Activate_close_Click does for
                    // startup.
                    this.btn_Activate_close.Click -= new System.Windows.RoutedEventHandler(this.btn_Activate_close_Click);
                    this.btn_Activate_close.Click += new System.Windows.RoutedEventHandler(this.btn_Activate_close_everything_Click);

                    // Replaces the activation body with the success panel, setting opacity as well
                    // as visibility so the panel is fully shown without any animation.
                    this.Grid_Body_Act.Visibility = System.Windows.Visibility.Collapsed;
                    this.Grid_Body_Act.IsEnabled = false;
                    this.Grid_Body_Act_Success.Visibility = System.Windows.Visibility.Visible;
                    this.Grid_Body_Act_Success.Opacity = 1.0;

                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Program Activated Successfully! : " + called_from);
                    Util_Misc.Enc_Log_PK(Enter_PK);
                    #endregion
                }
            }
            else {
                // Records whether CheckAndSavePKey ran without throwing. It gates both the
                // invalid-key message and the activation block below, so a check that threw shows
                // only its own error.
                bool good_to_activate = true;
                try {
                    TurboActivate ta = new TurboActivate(MainWindow.WyDayVersionGUID, Util_Misc.Get_tafilepath());
                    passed_productkey_test = ta.CheckAndSavePKey(Enter_PK, wyDay.TurboActivate.TA_Flags.TA_USER);
                }
                catch (Exception en_ex) {
                    good_to_activate = false;
                    MainWindow.Current_Step = "BU6C";
                    MainWindow.Current_Help_Topic = "EM_activation_bu6c.htm";
                    Clear_Msg_Text_Contents();
                    Show_Enable_btn_Error_Msg_Help();
                    this.Grid_Bottom_Act.IsEnabled = false;
                    // Removing the default handler before adding the closing one leaves OK with
                    // exactly one handler. A repeated failure's -= is a no-op, but the later +=
                    // would still add a second closing handler.
                    btn_Error_Msg_OK.Click -= new System.Windows.RoutedEventHandler(this.btn_Error_Msg_OK_Click);
                    btn_Error_Msg_OK.Click += new System.Windows.RoutedEventHandler(this.btn_Error_Msg_OK_Click_Close);
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Problem at CheckAndSave : " + called_from);
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + en_ex.Message);
                    Util_Misc.Enc_Log_PK(Enter_PK);
                    ErrorHeader.Content = "An activation error was reported in step CS1.";
                    // Built from Current_Step, so here it reads "Error Code:  BU6C".
                    ErrorCode.Content = "Error Code:  " + MainWindow.Current_Step;
                    Msg_Line_1.Content = "An unexpected error occurred.";
                    Msg_Line_2.Content = "Please refer to help using the above error code for additional information regarding this issue.";
                    Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
                    Msg_Line_OK_Button.Content = "Click on the OK button to close this screen.";
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, ErrorHeader.Content.ToString());
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, ErrorCode.Content.ToString());
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_Help_Button.Content.ToString());
                    Show_Grid_Body_Act_Message();
                }
                // An invalid key is reported only when the check actually ran. If the check threw,
                // passed_productkey_test is still false, but good_to_activate is false too, so
                // both this message and activation are skipped and the error shown above stays.
                if (!passed_productkey_test) {
                    if (good_to_activate) {
                        #region invalid key message
                        Clear_Msg_Text_Contents();
                        Hide_Disable_btn_Error_Msg_Help();
                        this.Grid_Bottom_Act.IsEnabled = false;
                        if (string.IsNullOrEmpty(Enter_PK)) {
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Null or empty product key : " + called_from);
                            Util_Misc.Enc_Log_PK(Enter_PK);
                            Msg_Line_1.Content = "The product key cannot be blank.";
                            Msg_Line_2.Content = "Please enter a product key.";
                            Msg_Line_OK_Button.Content = "Type or paste your product key in the box provided.";

                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());
                        }
                        else {
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Invalid product key : " + called_from);
                            Util_Misc.Enc_Log_PK(Enter_PK);
                            Msg_Line_1.Content = "The product key entered is not valid.";
                            Msg_Line_2.Content = "Please check and re-enter your product key.";
                            Msg_Line_OK_Button.Content = "Type or paste your product key in the box provided.";
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());
                        }
                        Show_Grid_Body_Act_Message();
                        #endregion
                        // Returning here skips activation. OK keeps its default handler, so the
                        // user can dismiss the message and retype the key.
                        return;
                    }
                }

                // Runs when the check did not throw. A valid key always gets here, because an
                // invalid one returned above.
                if (good_to_activate) {
                    #region activate program not from startup
                    try {
                        TurboActivate ta = new TurboActivate(MainWindow.WyDayVersionGUID, Util_Misc.Get_tafilepath());
                        // Same activation sequence as the startup path: activate, reload
                        // flashcards, store the key.
                        ta.Activate(null);
                        MainWindow.has_flashcards = Util_Load_Cards.load_flashcards();
                        Stokerey(Enter_PK);
                    }
                    catch (wyDay.TurboActivate.InternetException wy_ie) {
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "InternetException : " + called_from);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + wy_ie.Message);
                        Util_Misc.Enc_Log_PK(Enter_PK);
                        Clear_Msg_Text_Contents();
                        Hide_Disable_btn_Error_Msg_Help();
                        this.Grid_Bottom_Act.IsEnabled = false;
                        Msg_Line_1.Content = "A problem occured when Speak To Your Mind tried to activate.";
                        Msg_Line_2.Content = "The activation program failed to connect to the activation servers.";
                        Msg_Line_OK_Button.Content = "Check that you are connected to the internet and try again.";
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());

                        Show_Grid_Body_Act_Message();
                    }
                    catch (wyDay.TurboActivate.PkeyMaxUsedException wy_key_exc) {
                        passed_productkey_test = false;
                        MainWindow.Current_Step = "BU6A";
                        MainWindow.Current_Help_Topic = "EM_activation_bu6a.htm";
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "BU6A : " + called_from);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + wy_key_exc.Message);
                        Util_Misc.Enc_Log_PK(Enter_PK);
                        Clear_Msg_Text_Contents();
                        Show_Enable_btn_Error_Msg_Help();
                        this.Grid_Bottom_Act.IsEnabled = false;
                        btn_Error_Msg_OK.Click -= new System.Windows.RoutedEventHandler(this.btn_Error_Msg_OK_Click);
                        btn_Error_Msg_OK.Click += new System.Windows.RoutedEventHandler(this.btn_Error_Msg_OK_Click_Close);
                        ErrorHeader.Content = "An activation error was reported in step BU6A.";
                        ErrorCode.Content = "Error Code:  " + MainWindow.Current_Step;
                        Msg_Line_1.Content = "An unexpected error occurred.";
                        Msg_Line_2.Content = "Please refer to help using the above error code for additional information regarding this issue.";
                        Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
                        Msg_Line_OK_Button.Content = "Click on the OK button to close this screen.";
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, ErrorHeader.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, ErrorCode.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_Help_Button.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());

                        Show_Grid_Body_Act_Message();
                    }
                    catch (wyDay.TurboActivate.DateTimeException wydate_time_exc) {
                        passed_productkey_test = false;
                        MainWindow.Current_Step = "BU6B";
                        MainWindow.Current_Help_Topic = "EM_activation_bu6b.htm";
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "BU6B : " + called_from);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + wydate_time_exc.Message);
                        Util_Misc.Enc_Log_PK(Enter_PK);
                        Clear_Msg_Text_Contents();
                        Show_Enable_btn_Error_Msg_Help();
                        this.Grid_Bottom_Act.IsEnabled = false;
                        btn_Error_Msg_OK.Click -= new System.Windows.RoutedEventHandler(this.btn_Error_Msg_OK_Click);
                        btn_Error_Msg_OK.Click += new System.Windows.RoutedEventHandler(this.btn_Error_Msg_OK_Click_Close);
                        ErrorHeader.Content = "The program detected that your date and time may be incorrect.";
                        ErrorCode.Content = "Error Code:  " + MainWindow.Current_Step;
                        Msg_Line_1.Content = "An unexpected error occurred.";
                        Msg_Line_2.Content = "Please refer to help using the above error code for additional information regarding this issue.";
                        Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
                        Msg_Line_OK_Button.Content = "Click on the OK button to close this screen.";
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, ErrorHeader.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, ErrorCode.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_Help_Button.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());

                        Show_Grid_Body_Act_Message();
                    }
                    catch (wyDay.TurboActivate.VirtualMachineException wyvm_exc) {
                        passed_productkey_test = false;
                        MainWindow.Current_Step = "BU6C";
                        MainWindow.Current_Help_Topic = "EM_activation_bu6c.htm";
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "BU6C : " + called_from);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + wyvm_exc.Message);
                        Util_Misc.Enc_Log_PK(Enter_PK);
                        Clear_Msg_Text_Contents();
                        Show_Enable_btn_Error_Msg_Help();
                        this.Grid_Bottom_Act.IsEnabled = false;
                        btn_Error_Msg_OK.Click -= new System.Windows.RoutedEventHandler(this.btn_Error_Msg_OK_Click);
                        btn_Error_Msg_OK.Click += new System.Windows.RoutedEventHandler(this.btn_Error_Msg_OK_Click_Close);
                        ErrorHeader.Content = "An activation error was reported in step BU6C.";
                        ErrorCode.Content = "Error Code:  " + MainWindow.Current_Step;
                        Msg_Line_1.Content = "An unexpected error occurred.";
                        Msg_Line_2.Content = "Please refer to help using the above error code for additional information regarding this issue.";
                        Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
                        Msg_Line_OK_Button.Content = "Click on the OK button to close this screen.";
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, ErrorHeader.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, ErrorCode.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_Help_Button.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());

                        Show_Grid_Body_Act_Message();
                    }
                    catch (Exception ex1) {
                        passed_productkey_test = false;
                        MainWindow.Current_Step = "BU6";
                        MainWindow.Current_Help_Topic = "EM_startup.htm";
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "BU6 : " + called_from);
                        Util_Misc.Enc_Log_PK(Enter_PK);
                        Clear_Msg_Text_Contents();
                        Show_Enable_btn_Error_Msg_Help();
                        this.Grid_Bottom_Act.IsEnabled = false;
                        btn_Error_Msg_OK.Click -= new System.Windows.RoutedEventHandler(this.btn_Error_Msg_OK_Click);
                        btn_Error_Msg_OK.Click += new System.Windows.RoutedEventHandler(this.btn_Error_Msg_OK_Click_Close);
                        ErrorHeader.Content = "An activation error was reported in step BU6.";
                        ErrorCode.Content = "Error Code:  " + MainWindow.Current_Step;
                        Msg_Line_1.Content = "An unexpected error occurred.";
                        Msg_Line_2.Content = "Please refer to help using the above error code for additional information regarding this issue.";
                        Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
                        Msg_Line_OK_Button.Content = "Click on the OK button to close this screen.";
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + ex1.Message);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, ErrorHeader.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, ErrorCode.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_Help_Button.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());

                        Show_Grid_Body_Act_Message();
                    }
                    // Unlike the startup path, no handler swap is needed: with called_from not
                    // "startup", btn_Activate_close_Click already closes the window.
                    if (MainWindow.has_flashcards) {
                        #region program activated from menu system
                        this.btn_Activate_act.Visibility = System.Windows.Visibility.Collapsed;
                        this.btn_Activate_act.IsEnabled = false;
                        this.btn_Activate_help.Visibility = System.Windows.Visibility.Collapsed;
                        this.btn_Activate_help.IsEnabled = false;
                        this.btn_Activate_close.Content = "Close";

                        this.Grid_Body_Act.Visibility = System.Windows.Visibility.Collapsed;
                        this.Grid_Body_Act.IsEnabled = false;
                        this.Grid_Body_Act_Success.Visibility = System.Windows.Visibility.Visible;
                        this.Grid_Body_Act_Success.Opacity = 1.0;

                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Program Activated Successfully! : " + called_from);
                        Util_Misc.Enc_Log_PK(Enter_PK);
                        return;
                        #endregion
                    }
                    #endregion
                }
            }
        }
        /// <summary>
        /// Opens whichever topic the last step stored in Current_Help_Topic, for example
        /// "EM_activation_bu6a.htm" after a key-limit failure.
        /// </summary>
        private void btn_Error_Msg_Help_Click(object sender, RoutedEventArgs e) {
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }
        /// <summary>
        /// The default OK handler undoes Show_Grid_Body_Act_Message by hiding the grid and zeroing
        /// its opacity. It then re-enables the bottom buttons, resets the help topic to the
        /// activation page and puts focus back in the key box for retyping.
        /// </summary>
        private void btn_Error_Msg_OK_Click(object sender, RoutedEventArgs e) {
            this.Grid_Bottom_Act.IsEnabled = true;
            this.Grid_Body_Act_Message.Visibility = System.Windows.Visibility.Hidden;
            this.Grid_Body_Act_Message.Opacity = 0.0;
            MainWindow.Current_Help_Topic = "Main_dropdown_activate.htm";
            tbProductKey.Focus();
        }
        /// <summary>
        /// Replacement OK handler attached after errors with no retry, so dismissing the message
        /// ends the dialog.
        /// </summary>
        private void btn_Error_Msg_OK_Click_Close(object sender, RoutedEventArgs e) {
            this.Close();
        }
        /// <summary>
        /// Empties every message label, including Hidden_error_value. Each branch can then fill
        /// only the labels it needs without stale text from a previous message.
        /// </summary>
        private void Clear_Msg_Text_Contents() {
            ErrorHeader.Content = string.Empty;
            ErrorCode.Content = string.Empty;
            Msg_Line_1.Content = string.Empty;
            Msg_Line_2.Content = string.Empty;
            Msg_Line_Help_Button.Content = string.Empty;
            Msg_Line_OK_Button.Content = string.Empty;

            this.Hidden_error_value.Content = string.Empty;
        }
        /// <summary>
        /// Used for messages that carry no help topic: invalid key, blank key and network failure.
        /// </summary>
        private void Hide_Disable_btn_Error_Msg_Help() {
            btn_Error_Msg_Help.Visibility = System.Windows.Visibility.Collapsed;
            btn_Error_Msg_Help.IsEnabled = false;
        }
        /// <summary>
        /// Used for coded errors, where Current_Help_Topic has just been set to a matching help
        /// file.
        /// </summary>
        private void Show_Enable_btn_Error_Msg_Help() {
            btn_Error_Msg_Help.Visibility = System.Windows.Visibility.Visible;
            btn_Error_Msg_Help.IsEnabled = true;
        }
        /// <summary>
        /// Sets opacity as well as visibility because btn_Error_Msg_OK_Click leaves the grid at
        /// opacity 0, and making it visible alone would still show nothing.
        /// </summary>
        private void Show_Grid_Body_Act_Message() {
            this.Grid_Body_Act_Message.Opacity = 1.0;
            this.Grid_Body_Act_Message.Visibility = System.Windows.Visibility.Visible;
        }
        private static bool test_pkeymaxusedexception_error() {
            string test_env_force_activation_keymaxused_error = DB_Util.Get_test_force_bu_act_keymaxused_error();
            if (test_env_force_activation_keymaxused_error == "true") {
                throw new wyDay.TurboActivate.PkeyMaxUsedException();
            }
            return true;
        }
        private static bool test_datetimeexception_error() {
            string test_env_force_activation_datetime_error = DB_Util.Get_test_force_bu_act_datetime_error();
            if (test_env_force_activation_datetime_error == "true") {
                throw new wyDay.TurboActivate.DateTimeException(false);
            }
            return true;
        }
        private static bool test_virtualmachine_error() {
            string test_env_force_activation_virtualmachine_error = DB_Util.Get_test_force_bu_act_virtualmachine_error();
            if (test_env_force_activation_virtualmachine_error == "true") {
                throw new wyDay.TurboActivate.VirtualMachineException();
            }
            return true;
        }
        /// <summary>
        /// Passes the entered key to DB_Util.Set_Activation_Data. Both callers reach it only after
        /// Activate and load_flashcards returned without throwing.
        /// </summary>
        private static void Stokerey(string Key_parm) {
            DB_Util.Set_Activation_Data(Key_parm);
        }
        /// <summary>
        /// Fills the version label with "version: " followed by the file version read below.
        /// </summary>
        public void populate_applicationdeployment_currentversion() {
            string ver = "version: " + AssemblyFileVersion();
            act_file_version.Content = ver;
        }
        /// <summary>
        /// Reads AssemblyFileVersionAttribute from the running assembly. If the attribute is
        /// missing, the array is empty and an empty string is returned, so the label reads just
        /// "version: ".
        /// </summary>
        public static string AssemblyFileVersion() {
            object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), false);
            if (attributes.Length == 0) {
                return String.Empty;
            }
            else {
                return ((System.Reflection.AssemblyFileVersionAttribute)attributes[0]).Version;
            }
        }
        /// <summary>
        /// Switches from the trial grid to the activation grid. It fades Grid_Trial out over 0.35
        /// and disables it so its buttons cannot be pressed, makes Grid_Act visible before its
        /// fade-in starts, and clears any key left from an earlier visit. It then focuses the key
        /// box and points help at the activation topic.
        /// </summary>
        private void btn_Open_Activate_Click(object sender, RoutedEventArgs e) {
            Util_Animation.Run_Grid_Fade_Animation("Hide", this.Grid_Trial, 0.35, this.Grid_Trial);
            Util_Animation.Enable_Grid(this.Grid_Trial, false);
            this.Grid_Act.Visibility = System.Windows.Visibility.Visible;
            this.tbProductKey.Text = string.Empty;
            Util_Animation.Run_Grid_Fade_Animation("Show", this.Grid_Act, 0.35, this.Grid_Act);
            Util_Animation.Enable_Grid(this.Grid_Act, true);
            tbProductKey.Focus();
            MainWindow.Current_Help_Topic = "Main_dropdown_activate.htm";
        }
        /// <summary>
        /// Performs the same switch as btn_Open_Activate_Click but sets opacities directly to 0 and
        /// 1 without animation, so the activation grid appears immediately.
        /// </summary>
        public void Open_Activate_From_Menu_System() {
            this.Grid_Trial.Opacity = 0.0;
            Util_Animation.Enable_Grid(this.Grid_Trial, false);
            this.Grid_Act.Visibility = System.Windows.Visibility.Visible;
            this.tbProductKey.Text = string.Empty;
            this.Grid_Act.Opacity = 1.0;
            Util_Animation.Enable_Grid(this.Grid_Act, true);
            tbProductKey.Focus();
            MainWindow.Current_Help_Topic = "Main_dropdown_activate.htm";
        }
        private void btn_Msg_Help_Click(object sender, RoutedEventArgs e) {
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }
        /// <summary>
        /// The help command is always enabled. HelpExecuted and the help buttons below all open the
        /// topic last stored in MainWindow.Current_Help_Topic.
        /// </summary>
        private void HelpCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = true;
        }

        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e) {
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }

        private void btn_Activate_help_Click(object sender, RoutedEventArgs e) {
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }

        /// <summary>
        /// From startup, this closes the activation grid by reversing btn_Open_Activate_Click: it
        /// fades Grid_Act out, fades Grid_Trial back in and resets the help topic. From any other
        /// caller, there is no trial grid to return to, so the window closes.
        /// </summary>
        private void btn_Activate_close_Click(object sender, RoutedEventArgs e) {
            if (called_from == "startup") {
                MainWindow.Current_Help_Topic = "Welcome_to_TORNEVAN.htm";
                Util_Animation.Run_Grid_Fade_Animation("Hide", this.Grid_Act, 0.35, this.Grid_Act);
                Util_Animation.Enable_Grid(this.Grid_Act, false);
                Util_Animation.Run_Grid_Fade_Animation("Show", this.Grid_Trial, 0.35, this.Grid_Trial);
                Util_Animation.Enable_Grid(this.Grid_Trial, true);
            }
            else {
                this.Close();
            }
        }
        /// <summary>
        /// Attached in place of btn_Activate_close_Click after a successful startup activation, so
        /// Close ends the dialog instead of going back to the trial screen.
        /// </summary>
        private void btn_Activate_close_everything_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }
        #endregion
    }
}
