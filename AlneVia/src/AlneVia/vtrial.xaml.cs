/*
 * Runs a window with two views that share one grid layout: a trial screen and a product-key
 * activation screen. The constructor compares MainWindow.tunbridge with
 * Icon_Constants.rock_bottom, and that comparison alone decides the header, the panel sizes, the
 * button caption and the message text. The user then moves to the activation grid, either by
 * button or through Open_Activate_From_Menu_System. There btn_Activate_Click validates and saves
 * the key with TurboActivate, activates, reloads flashcards and stores the key through DB_Util.
 * The called_from value chosen at construction decides how errors are handled: "startup" closes
 * the window and rethrows, while any other value shows the error inside the window.
 */
using AlneVia.common_code;
using System;
using System.Diagnostics;
using System.Media;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Speech.AudioFormat;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using wyDay.TurboActivate;

namespace AlneVia
{
    public partial class VTrial : Window
    {
        /// <summary>
        /// Passed with Util_Misc.Get_tafilepath() to every TurboActivate constructor in
        /// btn_Activate_Click, so all three places build the instance the same way.
        /// </summary>
        private const string GUID_ACT = "YOUR_TURBOACTIVATE_GUID";

        /// <summary>
        /// Set once by the constructor. It is compared only with the literal "startup", and any
        /// other value, including empty, takes the branch the code labels "menu" in
        /// btn_Activate_Click and btn_Activate_close_Click.
        /// </summary>
        private string called_from = string.Empty;

        /// <summary>
        /// came_from is kept for the life of the window. Each setup call below reads the shared
        /// MainWindow.tunbridge value on its own, so they can run in any order after
        /// InitializeComponent.
        /// </summary>
        public VTrial(string came_from)
        {
            // Must come first, because every named label, grid and button used by the setup calls
            // is created here and is null before it.
            this.InitializeComponent();

            called_from = came_from;

            // Writes "version: " plus the assembly file version into act_file_version. If the
            // attribute is missing, the label reads just "version: ".
            populate_applicationdeployment_currentversion();
            populate_header_label();
            set_continue_close_button();
            set_up_panels_and_grids();
            set_trial_message();
            set_enter_key_message();

            return;
        }

        /// <summary>
        /// Fixed two-line hint under the trial view. It does not depend on the trial state.
        /// </summary>
        public void set_enter_key_message()
        {
            lbl_enter_key_message_bottom_line_1.Content = "Already purchased a product key?";
            lbl_enter_key_message_bottom_line_2.Content = "Click the Enter Product Key button to activate the software.";

            return;
        }

        /// <summary>
        /// Sizes the top, body and bottom bands and shows exactly one of the two state grids. The
        /// body's top margin always equals Trial_Top.Height, so the body starts right under the
        /// header band. Its bottom margin of 120 matches Trial_Bottom.Height.
        /// </summary>
        public void set_up_panels_and_grids()
        {
            if (MainWindow.tunbridge > icon_const.Icon_Constants.rock_bottom)
            {
                // Trial still running (tunbridge > rock_bottom): 120-pixel header, so the body
                // margin starts at 120, and the days-remaining grid is shown instead of the
                // expired grid.
                Trial_Top.Height = 120;
                Trial_Body.Margin = new Thickness(0, 120, 0, 120);
                Trial_Bottom.Height = 120;

                grid_expired.Visibility = Visibility.Hidden;

                Grid_days_remaining.Visibility = Visibility.Visible;
            }
            else
            {
                // Trial over: the header shrinks to 60, so the body moves up to a top margin of
                // 60, while the bottom band stays at 120.
                Trial_Top.Height = 60;
                Trial_Body.Margin = new Thickness(0, 60, 0, 120);
                Trial_Bottom.Height = 120;

                Grid_days_remaining.Visibility = Visibility.Hidden;

                grid_expired.Visibility = Visibility.Visible;
            }

            return;
        }

        /// <summary>
        /// Fills the labels of whichever grid set_up_panels_and_grids made visible: lbl_message_*
        /// for a running trial, lbl_exp_msg_* for an expired one. Each sentence is split across
        /// fixed labels, so the line breaks are set here by hand and not by wrapping.
        /// </summary>
        public void set_trial_message()
        {
            if (MainWindow.tunbridge > icon_const.Icon_Constants.rock_bottom)
            {
                // Trial period still available

                Uri uriSourceDiscoverPage = new Uri("https://www.flashcard-vendor.example/contact-us");

                // Bold labels head each paragraph. The plain lbl_message_line_n labels hold the
                // wrapped text that follows them.
                lbl_message_line_1_bold.Content = "Be successful achieving your learning goals!";
                lbl_message_line_1.Content = @"Speak To Your Mind is the trusted flashcard learning tool for";
                lbl_message_line_2.Content = @"easily and effectively learning the content important to you.";

                lbl_message_line_3_bold.Content = "Make the most of your free trial!";
                lbl_message_line_3.Content = @"As you're considering adding the software to your academic toolbox, we hope";
                lbl_message_line_4.Content = @"you'll take full advantage of all the powerful features available. If you have any";
                lbl_message_line_5.Content = @"questions, please";

                lbl_message_line_6.Content = @"anytime. We're here to help.";

                lbl_message_line_7_bold.Content = "Ready to upgrade?";
                lbl_message_line_7.Content = @"You can upgrade to a full version of Speak To Your Mind at any time during";
                lbl_message_line_8.Content = @"your free trial. Simply click the Buy Now button to purchase your product key.";
            }
            else
            {
                // No trial period left

                Uri uriSourceDiscoverPage = new Uri("https://www.flashcard-vendor.example/");

                // Only the expired branch assigns targets to the two hyperlinks and enables them.
                // Clicks on them go to Hyperlink_RequestNavigate.
                hl_goto_home.NavigateUri = uriSourceDiscoverPage;
                hl_goto_home.IsEnabled = true;

                Uri uriSourceContactUsPage = new Uri("https://www.flashcard-vendor.example/contact-us");
                hl_goto_email.NavigateUri = uriSourceContactUsPage;
                hl_goto_email.IsEnabled = true;

                lbl_exp_msg_line_1_bold.Content = "We hope you enjoyed your experience.";
                lbl_exp_msg_line_1.Content = @"By upgrading now, you can continue using Speak To Your Mind";
                lbl_exp_msg_line_2.Content = @"and take full advantage of these great features and benefits:";

                lbl_exp_msg_line_3.Content = icon_const.Icon_Constants.icon_thin_checkmark + "   " + @"Effective learning using proven learning techniques";
                lbl_exp_msg_line_4.Content = icon_const.Icon_Constants.icon_thin_checkmark + "   " + @"Thoughtful design makes learning easy";
                lbl_exp_msg_line_5.Content = icon_const.Icon_Constants.icon_thin_checkmark + "   " + @"Learn by listening using text-to-speech and mp3s";
                lbl_exp_msg_line_6.Content = icon_const.Icon_Constants.icon_thin_checkmark + "   " + @"Convenient microlearning opportunities";
                lbl_exp_msg_line_7.Content = icon_const.Icon_Constants.icon_thin_checkmark + "   " + @"Learn anywhere, anytime with mobile learning";
                lbl_exp_msg_line_8.Content = @"      Discover more at";

                lbl_exp_msg_line_9_bold.Content = "Have questions about upgrading?";
                lbl_exp_msg_line_9.Content = @"We can answer your questions. If you need assistance, please";

                lbl_exp_msg_line_9_end.Content = @"anytime.";

                lbl_exp_msg_line_10_bold.Content = "Ready to upgrade now?";
                lbl_exp_msg_line_10.Content = @"Simply click the Buy Now button to purchase your product key. Thank you.";
            }

            return;
        }

        /// <summary>
        /// The same button continues the trial while tunbridge &gt; rock_bottom and otherwise only
        /// reads "Close". Its click handler is wired outside this code.
        /// </summary>
        public void set_continue_close_button()
        {
            if (MainWindow.tunbridge > icon_const.Icon_Constants.rock_bottom)
            {
                // Trial period still available

                btn_Trial_Continue.Content = "Continue Trial";
            }
            else
            {
                // No more trial period

                btn_Trial_Continue.Content = "Close";
            }

            return;
        }

        /// <summary>
        /// A running trial hides Header_Expired_Label and shows Header_Label. An expired trial only
        /// hides Header_Label and leaves Header_Expired_Label with whatever visibility the markup
        /// gave it.
        /// </summary>
        public void populate_header_label()
        {
            if (MainWindow.tunbridge > icon_const.Icon_Constants.rock_bottom)
            {
                // Trial period still available

                Header_Expired_Label.Visibility = Visibility.Hidden;
                Header_Label.Visibility = Visibility.Visible;
            }
            else
            {
                // No more trial period

                Header_Label.Visibility = Visibility.Hidden;
            }

            return;
        }

        /// <summary>
        /// Opens the hyperlink's absolute URI in an external process, showing the app-starting
        /// cursor while the launch is in progress.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Overrides the cursor for the whole application. The finally block below clears
                // it on every path.
                Mouse.OverrideCursor = Cursors.AppStarting;
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));

                // Marked handled only after a successful launch, so WPF does not also try to
                // navigate the window itself.
                e.Handled = true;
            }
            catch (Exception)
            {
                // A failed launch is swallowed. The finally block still runs before this return,
                // so the cursor is restored.
                return;
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

            return;
        }

        /// <summary>
        /// Launches the purchase page through Process.Start with a URL string, which relies on the
        /// shell to pick the handler.
        /// </summary>
        private void btn_Trial_Buy_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.flashcard-vendor.example/purchase/");

            return;
        }

        /// <summary>
        /// Filters each character typed into the product-key box before it reaches the text.
        /// Setting Handled drops the input.
        /// </summary>
        private void tbProductKey_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Empty text is dropped here. This also guarantees Not_allowable_activation_character
            // never indexes an empty string.
            if (e.Text == string.Empty)
            {
                e.Handled = true; //to stop events
                return;
            }

            if (Not_allowable_activation_character(e.Text))
            {
                e.Handled = true; //to stop events
            }

            return;
        }

        /// <summary>
        /// Returns true when the input should be rejected. Text that parses as an int is always
        /// allowed; otherwise only the first character is checked against a-z, A-Z and '-'.
        /// Examples: "7" parses and is allowed; "k" and "-" fail the parse but match a range, so
        /// they are allowed; "_" or " " match nothing and return true. The caller must pass a
        /// non-empty string, because Textinput[0] is read unguarded.
        /// </summary>
        private static bool Not_allowable_activation_character(string Textinput)
        {
            int Numerictest = 0;
            // Numerictest is only an out target. The parse result itself is what decides digits
            // are allowed.
            if (!int.TryParse(Textinput.ToString(), out Numerictest))
            {
                // The three nested ifs reach return true only when the character is outside every
                // allowed set, and any one match falls through to return false.
                if (Textinput[0] < 'a' || Textinput[0] > 'z')
                {
                    if (Textinput[0] < 'A' || Textinput[0] > 'Z')
                    {
                        if (Textinput[0] != '-')
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Space is stopped at key level, so it can never enter the key, whatever the text-input
        /// filter sees.
        /// </summary>
        private void tbProductKey_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Space)
            {
                e.Handled = true;
            }

            return;
        }

        /// <summary>
        /// Validates, saves and activates the entered key, then shows either an error message or
        /// the success panel. With "startup", unexpected failures close the window and rethrow to
        /// the caller, after setting MainWindow.Current_Step to an error code. With any other
        /// called_from, every failure is shown in the message grid, and ItemFlag records that an
        /// error view is already up, so later steps are skipped.
        /// </summary>
        private void btn_Activate_Click(object sender, RoutedEventArgs e)
        {
            // Surrounding whitespace is removed first, so a key of only spaces counts as empty
            // below.
            string key_value = tbProductKey.Text.Trim();
            bool check_value = false;

            // Startup flow: CheckAndSavePKey must succeed before Activate is tried, and every
            // non-network error leaves this window.
            if (called_from == "startup")
            {
                try
                {
                    // A new TurboActivate instance is built for each step rather than kept in a
                    // field. CheckAndSavePKey with TA_USER returns false for a key it rejects and
                    // throws for other failures.
                    TurboActivate ta = new TurboActivate(GUID_ACT, Util_Misc.Get_tafilepath());  // Step 1: create a TurboActivate instance
                    check_value = ta.CheckAndSavePKey(key_value, TA_Flags.TA_USER);
                }
                catch (Exception exc)
                {
                    // Shows the exception text, closes this window, then rethrows, so the code
                    // that opened the window receives the failure.
                    MessageBox.Show("ex: " + exc.Message);
                    this.Close();

                    throw exc;
                }

                // A rejected key keeps the window open. The blank and invalid cases share the
                // layout and differ only in wording.
                if (check_value == false)
                {
                    // Step 2: check if the PKey is valid
                    Clear_Msg_Text_Contents();
                    Hide_Disable_btn_Error_Msg_Help();
                    // The bottom button bar stays disabled while the message is visible.
                    // btn_Error_Msg_OK_Click turns it back on when the user dismisses the message.
                    Grid_Bottom_Act.IsEnabled = false;

                    // An empty key after Trim still went through CheckAndSavePKey above. This test
                    // only chooses the "cannot be blank" wording over "not valid".
                    if (string.IsNullOrEmpty(key_value))
                    {
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Null or empty product key : " + called_from);
                        // Every outcome logs a blank separator line, the program version, a tag
                        // with called_from, and then hands the key to Util_Misc.Enc_Log_PK.
                        Util_Misc.Enc_Log_PK(key_value);

                        // Invalid product key, show an error
                        Msg_Line_1.Content = "The product key cannot be blank.";
                        Msg_Line_2.Content = "Please enter a product key.";
                        Msg_Line_OK_Button.Content = "Type or paste your product key in the box provided.";

                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());

                    }
                    else
                    {
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Invalid product key : " + called_from);
                        Util_Misc.Enc_Log_PK(key_value);

                        // Invalid product key, show an error
                        Msg_Line_1.Content = "The product key entered is not valid.";
                        Msg_Line_2.Content = "Please check and " + "re-enter your product key.";
                        Msg_Line_OK_Button.Content = "Type or paste your product key in the box provided.";

                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());
                    }

                    // Raised last, after the text is filled in, so the grid never shows stale or
                    // empty lines.
                    Show_Grid_Body_Act_Message();
                }
                else
                {
                    try
                    {
                        // Reached only when CheckAndSavePKey returned true. Activation, flashcard
                        // loading and storing the key run in this order, so the key is stored only
                        // if Activate and load_flashcards did not throw.
                        TurboActivate ta = new TurboActivate(GUID_ACT, Util_Misc.Get_tafilepath());  // Step 1: create a TurboActivate instance

                        ta.Activate();
                        // The result is written to shared MainWindow state and later decides
                        // whether the success panel appears.
                        MainWindow.has_flashcards = Util_Load_Cards.load_flashcards();

                        // Stores the key through DB_Util.Set_Activation_Data.
                        Stokerey(key_value);
                    }
                    catch (InternetException exc)
                    {
                        // A connection failure is the one activation error the startup flow keeps
                        // in the window. The user can check the connection and press Activate
                        // again.
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "InternetException : " + called_from);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + exc.Message);
                        Util_Misc.Enc_Log_PK(key_value);

                        Clear_Msg_Text_Contents();
                        Hide_Disable_btn_Error_Msg_Help();
                        Grid_Bottom_Act.IsEnabled = false;

                        Msg_Line_1.Content = "A problem occurred when Speak To Your Mind tried to activate.";
                        Msg_Line_2.Content = "The activation program failed to connect to the activation servers.";
                        Msg_Line_OK_Button.Content = "Check that you are connected to the internet and try again.";

                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());

                        Show_Grid_Body_Act_Message();
                    }
                    catch (PkeyMaxUsedException exc)
                    {
                        // The step code is left in MainWindow.Current_Step for the caller before
                        // the window closes and the exception is rethrown. The codes are BU6A for
                        // key use, BU6B for date/time, BU6C for virtual machine and BU6 for
                        // anything else.
                        MainWindow.Current_Step = "BU6A";
                        this.Close();

                        throw exc;
                    }
                    catch (DateTimeException exc)
                    {
                        MainWindow.Current_Step = "BU6B";
                        this.Close();

                        throw exc;
                    }
                    catch (VirtualMachineException exc)
                    {
                        MainWindow.Current_Step = "BU6C";
                        this.Close();

                        throw exc;
                    }
                    catch (Exception exc)
                    {
                        MainWindow.Current_Step = "BU6";
                        this.Close();

                        throw exc;
                    }

                }

                // The success view depends on MainWindow.has_flashcards, which the activation step
                // above sets from load_flashcards.
                if (MainWindow.has_flashcards == true)
                {
                    btn_Activate_act.Visibility = Visibility.Hidden;
                    btn_Activate_act.IsEnabled = false;

                    btn_Activate_help.Visibility = Visibility.Hidden;
                    btn_Activate_help.IsEnabled = false;

                    btn_Activate_close.Content = "Close";
                    // Swaps the Close handler so the button now closes the window instead of
                    // returning to the trial view. Removing by a new delegate works because
                    // delegates with the same target and method compare equal.
                    btn_Activate_close.Click -= new RoutedEventHandler(btn_Activate_close_Click);
                    btn_Activate_close.Click += new RoutedEventHandler(btn_Activate_close_everything_Click);

                    Grid_Body_Act.Visibility = Visibility.Hidden;
                    Grid_Body_Act.IsEnabled = false;
                    Grid_Body_Act_Success.Visibility = Visibility.Visible;
                    Grid_Body_Act_Success.Opacity = 1;

                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Program Activated Successfully! : " + called_from);
                    Util_Misc.Enc_Log_PK(key_value);
                }
            }
            else  //meaning "menu"
            {
                // Menu flow: ItemFlag starts true and becomes false once an error view has been
                // set up, so the validity check and the activation step are skipped after it.
                bool ItemFlag = true;

                try
                {
                    TurboActivate ta = new TurboActivate(GUID_ACT, Util_Misc.Get_tafilepath());  // Step 1: create a TurboActivate instance
                    check_value = ta.CheckAndSavePKey(key_value, TA_Flags.TA_USER);
                }
                catch (Exception exc)
                {
                    // Any exception from CheckAndSavePKey here is reported as BU6C, with the
                    // matching help topic, which the help button later opens.
                    ItemFlag = false;

                    MainWindow.Current_Step = "BU6C";
                    MainWindow.Current_Help_Topic = "EM_activation_bu6c.htm";

                    Clear_Msg_Text_Contents();
                    Show_Enable_btn_Error_Msg_Help();
                    Grid_Bottom_Act.IsEnabled = false;
                    // After a fatal error, OK closes the window instead of returning to key entry.
                    // The same swap is repeated in each fatal catch below.
                    btn_Error_Msg_OK.Click -= new RoutedEventHandler(btn_Error_Msg_OK_Click);
                    btn_Error_Msg_OK.Click += new RoutedEventHandler(btn_Error_Msg_OK_Click_Close);

                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Problem at CheckAndSave : " + called_from);
                    common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + exc.Message);
                    Util_Misc.Enc_Log_PK(key_value);

                    ErrorHeader.Content = "An activation error was reported in step CS1.";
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

                // Reached with check_value false either for a rejected key (ItemFlag true) or
                // after the exception above (ItemFlag false). Only the first shows the blank or
                // invalid message.
                if (check_value == false)
                {
                    if (ItemFlag == true)
                    {
                        // Step 2: check if the PKey is valid
                        Clear_Msg_Text_Contents();
                        Hide_Disable_btn_Error_Msg_Help();
                        Grid_Bottom_Act.IsEnabled = false;

                        if (string.IsNullOrEmpty(key_value))
                        {
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Null or empty product key : " + called_from);
                            Util_Misc.Enc_Log_PK(key_value);

                            // Invalid product key, show an error
                            Msg_Line_1.Content = "The product key cannot be blank.";
                            Msg_Line_2.Content = "Please enter a product key.";
                            Msg_Line_OK_Button.Content = "Type or paste your product key in the box provided.";

                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());

                        }
                        else
                        {
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Invalid product key : " + called_from);
                            Util_Misc.Enc_Log_PK(key_value);

                            // Invalid product key, show an error
                            Msg_Line_1.Content = "The product key entered is not valid.";
                            Msg_Line_2.Content = "Please check and " + "re-enter your product key.";
                            Msg_Line_OK_Button.Content = "Type or paste your product key in the box provided.";

                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                            common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());
                        }

                        Show_Grid_Body_Act_Message();

                        // Returns early, so a rejected key never reaches activation or the success
                        // panel. The user corrects it after pressing OK.
                        return;
                    }
                }

                // Runs only when CheckAndSavePKey returned true without throwing, because both
                // failure cases have already set ItemFlag false or returned.
                if (ItemFlag == true)
                {
                    try
                    {
                        TurboActivate ta = new TurboActivate(GUID_ACT, Util_Misc.Get_tafilepath());  // Step 1: create a TurboActivate instance

                        ta.Activate();
                        MainWindow.has_flashcards = Util_Load_Cards.load_flashcards();

                        Stokerey(key_value);
                    }
                    catch (InternetException exc)
                    {
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "InternetException : " + called_from);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + exc.Message);
                        Util_Misc.Enc_Log_PK(key_value);

                        Clear_Msg_Text_Contents();
                        Hide_Disable_btn_Error_Msg_Help();
                        Grid_Bottom_Act.IsEnabled = false;

                        Msg_Line_1.Content = "A problem occured when Speak To Your Mind tried to activate.";
                        Msg_Line_2.Content = "The activation program failed to connect to the activation servers.";
                        Msg_Line_OK_Button.Content = "Check that you are connected to the internet and try again.";

                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());

                        Show_Grid_Body_Act_Message();
                    }
                    catch (PkeyMaxUsedException exc)
                    {
                        // Unlike the startup flow, each specific TurboActivate failure sets its
                        // code and help topic and shows the error in this window, and OK then
                        // closes it.
                        ItemFlag = false;

                        MainWindow.Current_Step = "BU6A";
                        MainWindow.Current_Help_Topic = "EM_activation_bu6a.htm";

                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "BU6A : " + called_from);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + exc.Message);
                        Util_Misc.Enc_Log_PK(key_value);

                        Clear_Msg_Text_Contents();
                        Show_Enable_btn_Error_Msg_Help();
                        Grid_Bottom_Act.IsEnabled = false;
                        btn_Error_Msg_OK.Click -= new RoutedEventHandler(btn_Error_Msg_OK_Click);
                        btn_Error_Msg_OK.Click += new RoutedEventHandler(btn_Error_Msg_OK_Click_Close);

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
                    catch (DateTimeException exc)
                    {
                        ItemFlag = false;

                        MainWindow.Current_Step = "BU6B";
                        MainWindow.Current_Help_Topic = "EM_activation_bu6b.htm";

                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "BU6B : " + called_from);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + exc.Message);
                        Util_Misc.Enc_Log_PK(key_value);

                        Clear_Msg_Text_Contents();
                        Show_Enable_btn_Error_Msg_Help();
                        Grid_Bottom_Act.IsEnabled = false;
                        btn_Error_Msg_OK.Click -= new RoutedEventHandler(btn_Error_Msg_OK_Click);
                        btn_Error_Msg_OK.Click += new RoutedEventHandler(btn_Error_Msg_OK_Click_Close);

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
                    catch (VirtualMachineException exc)
                    {
                        ItemFlag = false;

                        MainWindow.Current_Step = "BU6C";
                        MainWindow.Current_Help_Topic = "EM_activation_bu6c.htm";

                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "BU6C : " + called_from);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + exc.Message);
                        Util_Misc.Enc_Log_PK(key_value);

                        Clear_Msg_Text_Contents();
                        Show_Enable_btn_Error_Msg_Help();
                        Grid_Bottom_Act.IsEnabled = false;
                        btn_Error_Msg_OK.Click -= new RoutedEventHandler(btn_Error_Msg_OK_Click);
                        btn_Error_Msg_OK.Click += new RoutedEventHandler(btn_Error_Msg_OK_Click_Close);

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
                    catch (Exception exc)
                    {
                        ItemFlag = false;

                        MainWindow.Current_Step = "BU6";
                        MainWindow.Current_Help_Topic = "EM_startup.htm";

                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "BU6 : " + called_from);
                        Util_Misc.Enc_Log_PK(key_value);

                        Clear_Msg_Text_Contents();
                        Show_Enable_btn_Error_Msg_Help();
                        Grid_Bottom_Act.IsEnabled = false;
                        btn_Error_Msg_OK.Click -= new RoutedEventHandler(btn_Error_Msg_OK_Click);
                        btn_Error_Msg_OK.Click += new RoutedEventHandler(btn_Error_Msg_OK_Click_Close);

                        ErrorHeader.Content = "An activation error was reported in step BU6.";
                        ErrorCode.Content = "Error Code:  " + MainWindow.Current_Step;

                        Msg_Line_1.Content = "An unexpected error occurred.";
                        Msg_Line_2.Content = "Please refer to help using the above error code for additional information regarding this issue.";
                        Msg_Line_Help_Button.Content = "Or click on this help button to take you directly to the topic.";
                        Msg_Line_OK_Button.Content = "Click on the OK button to close this screen.";

                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Message:  " + exc.Message);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, ErrorHeader.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, ErrorCode.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_1.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_2.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_Help_Button.Content.ToString());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, Msg_Line_OK_Button.Content.ToString());

                        Show_Grid_Body_Act_Message();
                    }

                    // In this flow the Close button keeps its original handler. That handler
                    // already closes the window for any called_from other than "startup".
                    if (MainWindow.has_flashcards == true)
                    {
                        btn_Activate_act.Visibility = Visibility.Hidden;
                        btn_Activate_act.IsEnabled = false;

                        btn_Activate_help.Visibility = Visibility.Hidden;
                        btn_Activate_help.IsEnabled = false;

                        btn_Activate_close.Content = "Close";

                        Grid_Body_Act.Visibility = Visibility.Hidden;
                        Grid_Body_Act.IsEnabled = false;
                        Grid_Body_Act_Success.Visibility = Visibility.Visible;
                        Grid_Body_Act_Success.Opacity = 1;

                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, string.Empty);
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, MainWindow.get_program_version());
                        common_code.Log.Write2LogFile(MainWindow.isMainLoggingAvailable, MainWindow.mainlogfile, "Program Activated Successfully! : " + called_from);
                        Util_Misc.Enc_Log_PK(key_value);
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Opens the help topic last stored in MainWindow.Current_Help_Topic, which the error
        /// branches set to the page for their code.
        /// </summary>
        private void btn_Error_Msg_Help_Click(object sender, RoutedEventArgs e)
        {
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }

        /// <summary>
        /// Dismisses a non-fatal message. It re-enables the bottom bar, hides the message grid,
        /// restores the activation help topic and returns focus to the key box for another try.
        /// </summary>
        private void btn_Error_Msg_OK_Click(object sender, RoutedEventArgs e)
        {
            Grid_Bottom_Act.IsEnabled = true;
            Grid_Body_Act_Message.Visibility = Visibility.Hidden;
            Grid_Body_Act_Message.Opacity = 0;

            MainWindow.Current_Help_Topic = "Main_dropdown_activate.htm";

            tbProductKey.Focus();
        }

        /// <summary>
        /// Attached in place of btn_Error_Msg_OK_Click by the fatal error branches, so OK ends the
        /// session.
        /// </summary>
        private void btn_Error_Msg_OK_Click_Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Blanks every message label, including Hidden_error_value, so a new error never shows
        /// leftover lines from a previous one.
        /// </summary>
        private void Clear_Msg_Text_Contents()
        {
            ErrorHeader.Content = string.Empty;
            ErrorCode.Content = string.Empty;

            Msg_Line_1.Content = string.Empty;
            Msg_Line_2.Content = string.Empty;
            Msg_Line_Help_Button.Content = string.Empty;
            Msg_Line_OK_Button.Content = string.Empty;
            Hidden_error_value.Content = string.Empty;
        }

        private void Hide_Disable_btn_Error_Msg_Help()
        {
            btn_Error_Msg_Help.Visibility = Visibility.Hidden;
            btn_Error_Msg_Help.IsEnabled = false;
        }

        private void Show_Enable_btn_Error_Msg_Help()
        {
            btn_Error_Msg_Help.Visibility = Visibility.Visible;
            btn_Error_Msg_Help.IsEnabled = true;
        }

        /// <summary>
        /// Sets opacity and visibility together, because btn_Error_Msg_OK_Click hides the grid by
        /// zeroing both.
        /// </summary>
        private void Show_Grid_Body_Act_Message()
        {
            Grid_Body_Act_Message.Opacity = 1;
            Grid_Body_Act_Message.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Throws the matching TurboActivate exception when the DB_Util test setting equals the
        /// string "true", and otherwise returns true. The date/time and virtual-machine variants
        /// below follow the same pattern.
        /// </summary>
        private static bool test_pkeymaxusedexception_error()
        {
            if (DB_Util.Get_test_force_bu_act_keymaxused_error() == "true")
            {
                throw new PkeyMaxUsedException();
            }

            return true;
        }

        private static bool test_datetimeexception_error()
        {
            if (DB_Util.Get_test_force_bu_act_datetime_error() == "true")
            {
                throw new DateTimeException(false);
            }

            return true;
        }

        private static bool test_virtualmachine_error()
        {
            if (DB_Util.Get_test_force_bu_act_virtualmachine_error() == "true")
            {
                throw new VirtualMachineException();
            }

            return true;
        }

        /// <summary>
        /// Writes the activated key through DB_Util.Set_Activation_Data.
        /// </summary>
        private static void Stokerey(string Key_parm)
        {
            DB_Util.Set_Activation_Data(Key_parm);

            return;
        }

        public void populate_applicationdeployment_currentversion()
        {
            string app_version = "version: " + AssemblyFileVersion();

            act_file_version.Content = app_version;

            return;
        }

        /// <summary>
        /// Reads AssemblyFileVersionAttribute from the running assembly without inheritance. It
        /// returns an empty string when the attribute is absent; otherwise it returns the first
        /// attribute's Version text.
        /// </summary>
        public static string AssemblyFileVersion()
        {
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);

            if (attributes.Length == 0)
            {
                return String.Empty;
            }

            return ((AssemblyFileVersionAttribute)attributes[0]).Version;
        }

        /// <summary>
        /// Button path into activation: fades the trial grid out over 0.35 seconds, disables it,
        /// clears the key box and fades the activation grid in, so no earlier key carries over.
        /// </summary>
        private void btn_Open_Activate_Click(object sender, RoutedEventArgs e)
        {
            Util_Animation.Run_Grid_Fade_Animation("Hide", Grid_Trial, 0.35, Grid_Trial);
            Util_Animation.Enable_Grid(Grid_Trial, false);

            Grid_Act.Visibility = Visibility.Visible;
            tbProductKey.Text = string.Empty;

            Util_Animation.Run_Grid_Fade_Animation("Show", Grid_Act, 0.35, Grid_Act);
            Util_Animation.Enable_Grid(Grid_Act, true);

            tbProductKey.Focus();

            MainWindow.Current_Help_Topic = "Main_dropdown_activate.htm";
        }

        /// <summary>
        /// Instant version of btn_Open_Activate_Click. It sets opacity directly instead of
        /// animating, so the activation grid is ready as soon as the window appears.
        /// </summary>
        public void Open_Activate_From_Menu_System()
        {
            Grid_Trial.Opacity = 0;
            Util_Animation.Enable_Grid(Grid_Trial, false);

            Grid_Act.Visibility = Visibility.Visible;
            tbProductKey.Text = string.Empty;

            Grid_Act.Opacity = 1;
            Util_Animation.Enable_Grid(Grid_Act, true);

            tbProductKey.Focus();

            MainWindow.Current_Help_Topic = "Main_dropdown_activate.htm";
        }

        private void btn_Msg_Help_Click(object sender, RoutedEventArgs e)
        {
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }

        /// <summary>
        /// Help is always allowed, so the help command stays enabled in every view.
        /// </summary>
        private void HelpCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }

        private void btn_Activate_help_Click(object sender, RoutedEventArgs e)
        {
            Util_Misc.Display_Help_File(MainWindow.Current_Help_Topic);
        }

        /// <summary>
        /// With "startup", it returns to the trial view with a reverse fade and resets the help
        /// topic. Otherwise it closes the window. After a successful startup activation,
        /// btn_Activate_close_everything_Click replaces this handler.
        /// </summary>
        private void btn_Activate_close_Click(object sender, RoutedEventArgs e)
        {
            if (called_from == "startup")
            {
                MainWindow.Current_Help_Topic = "Welcome_to_STYM.htm";

                Util_Animation.Run_Grid_Fade_Animation("Hide", Grid_Act, 0.35, Grid_Act);
                Util_Animation.Enable_Grid(Grid_Act, false);

                Util_Animation.Run_Grid_Fade_Animation("Show", Grid_Trial, 0.35, Grid_Trial);
                Util_Animation.Enable_Grid(Grid_Trial, true);
            }
            else 
            {
                this.Close();
            }

            return;
        }

        /// <summary>
        /// Attached only after a successful startup activation, so Close then closes the window
        /// instead of going back to the trial view.
        /// </summary>
        private void btn_Activate_close_everything_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
