/*
 * Runs the main window's timed transitions with WPF storyboards, and switches between the normal
 * tree-and-home-page layout and full-screen panels such as the video cover screen and the test
 * grid. Each animation helper builds a new Storyboard, stores it in the shared myStoryboard field,
 * targets an element by its name and begins it. Any grid name passed in must therefore be
 * registered in the namescope of the element given to Begin. Opening a full-screen panel hides the
 * left tree and home page, fades the panel and header in, wires the full-screen close button, and
 * turns off the program close button and some menu items. The matching close handler undoes those
 * steps and gives focus back to the tree. The window also registers its clipboard handlers once
 * and updates labels that show the focused control and the window size.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System.Linq;
using AlneVia;
using System.Data.SQLite;
using Tornevan.Tree.Tree;

using System.Media;
using System.Windows.Threading;
using System.ComponentModel;
using System.Timers;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Peers;

namespace AlneVia
{
    public partial class MainWindow : Window
    {
        #region animation_of_controls

        /// <summary>
        /// Plays three 0.15-second animations together in one storyboard. The element named
        /// MarginName moves from MTFrom to MTTo while its Height goes from FHeight to THeight, and
        /// a second element named MarginName plus "_Grid" moves from GridFrom to GridTo. For
        /// MarginName "btnA" the grid must be named "btnA_Grid" in this window's namescope, because
        /// Begin(this) resolves both names there.
        /// </summary>
        private void Run_Button_Animation(Thickness MTFrom, Thickness MTTo, string MarginName, int FHeight, int THeight, Thickness GridFrom, Thickness GridTo)
        {
            // From and To are both set, so on start the margin jumps to MTFrom even if the element
            // currently sits somewhere else.
            ThicknessAnimation Animation_Button = new ThicknessAnimation();
            Animation_Button.From = MTFrom;
            Animation_Button.To = MTTo;

            Animation_Button.Duration = new Duration(TimeSpan.FromSeconds(.15));

            // Configure the animation to target the button's Margin property

            myStoryboard = new Storyboard();
            myStoryboard.Children.Add(Animation_Button);

            Storyboard.SetTargetName(Animation_Button, MarginName);

            // Targeting by name and property path leaves the lookup to Begin, so the names only
            // need to exist when Begin runs, not when the storyboard is built.
            Storyboard.SetTargetProperty(Animation_Button, new PropertyPath(FrameworkElement.MarginProperty));

            // Create a DoubleAnimation to expand the button's Height
            DoubleAnimation heightAnimation = new DoubleAnimation();
            // The integer heights are widened to double; because From is fixed, a call made before
            // the previous one ends starts again from FHeight.
            heightAnimation.From = FHeight;
            heightAnimation.To = THeight;
            heightAnimation.Duration = new Duration(TimeSpan.FromSeconds(.15));
            myStoryboard.Children.Add(heightAnimation);
            Storyboard.SetTargetName(heightAnimation, MarginName);
            Storyboard.SetTargetProperty(heightAnimation, new PropertyPath(FrameworkElement.HeightProperty));

            //Grid name can be in a variable

            string GridName = MarginName + "_Grid";

            // The grid animation uses the same 0.15-second duration so the element and its grid
            // move in step.
            ThicknessAnimation Animation_Grid = new ThicknessAnimation();
            Animation_Grid.From = GridFrom;
            Animation_Grid.To = GridTo;
            Animation_Grid.Duration = new Duration(TimeSpan.FromSeconds(.15));
            myStoryboard.Children.Add(Animation_Grid);
            Storyboard.SetTargetName(Animation_Grid, GridName);
            Storyboard.SetTargetProperty(Animation_Grid, new PropertyPath(FrameworkElement.MarginProperty));

            // With the window as container, both target names are looked up in the window's
            // namescope; myStoryboard now refers to this storyboard in place of the one an earlier
            // call stored.
            myStoryboard.Begin(this);
        }

        /// <summary>
        /// Fades The_Grid's opacity: "Show" runs 0 to 1, and any other value, including "show" or
        /// null, runs 1 to 0. The grid is found through its Name in this window's namescope, so the
        /// grid must be named and registered there.
        /// </summary>
        public void Run_TCD_Animation(string What_To_Do, Grid The_Grid)
        {
            DoubleAnimation CONTROL_Animation = new DoubleAnimation();
            if (What_To_Do == "Show")
            {
                CONTROL_Animation.From = 0;
                CONTROL_Animation.To = 1;
            }
            else
            {
                CONTROL_Animation.From = 1;
                CONTROL_Animation.To = 0;
            }
            // A fade of 0.35 seconds is the fixed length used by most helpers here;
            // Run_TCD_Message_Animation and Run_Closing_Animation take it as an argument instead.
            CONTROL_Animation.Duration = new Duration(TimeSpan.FromSeconds(0.35));
            myStoryboard = new Storyboard();
            myStoryboard.Children.Add(CONTROL_Animation);
            Storyboard.SetTargetName(CONTROL_Animation, The_Grid.Name);
            Storyboard.SetTargetProperty(CONTROL_Animation, new PropertyPath(Grid.OpacityProperty));
            myStoryboard.Begin(this);
            // Hit testing changes at once rather than when the fade ends, so a grid being hidden
            // stops taking clicks immediately and a grid being shown accepts clicks while still
            // transparent. The home page grid is switched together with The_Grid, so showing any
            // panel here also makes the home page clickable.
            Grid_HomePage.IsHitTestVisible = (What_To_Do == "Show");
            The_Grid.IsHitTestVisible = (What_To_Do == "Show");
        }

        /// <summary>
        /// Same fade and hit-test switching as Run_TCD_Animation, but the caller sets the length in
        /// seconds; a TimeToTake of 0 gives a zero-length duration, so the opacity goes straight to
        /// its end value.
        /// </summary>
        private void Run_TCD_Message_Animation(string What_To_Do, Grid The_Grid, double TimeToTake)
        {
            DoubleAnimation CONTROL_Animation = new DoubleAnimation();
            if (What_To_Do == "Show")
            {
                CONTROL_Animation.From = 0;
                CONTROL_Animation.To = 1;
            }
            else
            {
                CONTROL_Animation.From = 1;
                CONTROL_Animation.To = 0;
            }
            CONTROL_Animation.Duration = new Duration(TimeSpan.FromSeconds(TimeToTake));
            myStoryboard = new Storyboard();
            myStoryboard.Children.Add(CONTROL_Animation);
            Storyboard.SetTargetName(CONTROL_Animation, The_Grid.Name);
            Storyboard.SetTargetProperty(CONTROL_Animation, new PropertyPath(Grid.OpacityProperty));
            myStoryboard.Begin(this);
            Grid_HomePage.IsHitTestVisible = (What_To_Do == "Show");
            The_Grid.IsHitTestVisible = (What_To_Do == "Show");
        }

        /// <summary>
        /// Resolves Grid_Name inside Target_Control's namescope, which lets a grid declared inside
        /// a user control be faded, as with Grid_Video_Control and its Grid_Video. Only the home
        /// page's hit testing is switched here; callers enable or disable the target grid
        /// themselves through Util_Animation.Enable_Grid.
        /// </summary>
        private void Run_Control_Learning_Mode_Animation(string What_To_Do, string Grid_Name, FrameworkElement Target_Control)
        {
            DoubleAnimation CONTROL_Animation = new DoubleAnimation();
            if (What_To_Do == "Show")
            {
                CONTROL_Animation.From = 0;
                CONTROL_Animation.To = 1;
            }
            else
            {
                CONTROL_Animation.From = 1;
                CONTROL_Animation.To = 0;
            }
            CONTROL_Animation.Duration = new Duration(TimeSpan.FromSeconds(0.35));
            myStoryboard = new Storyboard();
            myStoryboard.Children.Add(CONTROL_Animation);
            Storyboard.SetTargetName(CONTROL_Animation, Grid_Name);
            Storyboard.SetTargetProperty(CONTROL_Animation, new PropertyPath(Grid.OpacityProperty));
            myStoryboard.Begin(Target_Control);
            Grid_HomePage.IsHitTestVisible = (What_To_Do == "Show");
        }

        /// <summary>
        /// Fade with a caller-chosen duration that leaves every IsHitTestVisible flag unchanged, so
        /// the caller decides what takes input.
        /// </summary>
        private void Run_Closing_Animation(string What_To_Do, string Grid_Name, FrameworkElement Target_Control, double TimeToTake)
        {
            DoubleAnimation CONTROL_Animation = new DoubleAnimation();
            if (What_To_Do == "Show")
            {
                CONTROL_Animation.From = 0;
                CONTROL_Animation.To = 1;
            }
            else
            {
                CONTROL_Animation.From = 1;
                CONTROL_Animation.To = 0;
            }
            CONTROL_Animation.Duration = new Duration(TimeSpan.FromSeconds(TimeToTake));
            myStoryboard = new Storyboard();
            myStoryboard.Children.Add(CONTROL_Animation);
            Storyboard.SetTargetName(CONTROL_Animation, Grid_Name);
            Storyboard.SetTargetProperty(CONTROL_Animation, new PropertyPath(Grid.OpacityProperty));
            myStoryboard.Begin(Target_Control);
        }

        /// <summary>
        /// Fades a grid found by name in the window's namescope over 0.35 seconds and sets home
        /// page hit testing to match, so fading a header grid also toggles input on the home page.
        /// </summary>
        private void Run_HomePage_Animation(string What_To_Do, string Grid_Name)
        {
            DoubleAnimation CONTROL_Animation = new DoubleAnimation();
            if (What_To_Do == "Show")
            {
                CONTROL_Animation.From = 0;
                CONTROL_Animation.To = 1;
            }
            else
            {
                CONTROL_Animation.From = 1;
                CONTROL_Animation.To = 0;
            }
            CONTROL_Animation.Duration = new Duration(TimeSpan.FromSeconds(0.35));
            myStoryboard = new Storyboard();
            myStoryboard.Children.Add(CONTROL_Animation);
            Storyboard.SetTargetName(CONTROL_Animation, Grid_Name);
            Storyboard.SetTargetProperty(CONTROL_Animation, new PropertyPath(Grid.OpacityProperty));
            myStoryboard.Begin(this);
            Grid_HomePage.IsHitTestVisible = (What_To_Do == "Show");
        }

        /// <summary>
        /// Slides a grid's Width between 0 and 475 in 0.35 seconds. Under WPF's default fill
        /// behavior the end value is held after the animation ends, so a hidden grid stays at width
        /// 0 even if a plain Width value is assigned later.
        /// </summary>
        private void Run_Tree_Animation(string What_To_Do, string Grid_Name)
        {
            DoubleAnimation CONTROL_Animation = new DoubleAnimation();
            if (What_To_Do == "Show")
            {
                CONTROL_Animation.From = 0;
                CONTROL_Animation.To = 475;
            }
            else
            {
                CONTROL_Animation.From = 475;
                CONTROL_Animation.To = 0;
            }
            CONTROL_Animation.Duration = new Duration(TimeSpan.FromSeconds(0.35));
            myStoryboard = new Storyboard();
            myStoryboard.Children.Add(CONTROL_Animation);
            Storyboard.SetTargetName(CONTROL_Animation, Grid_Name);
            Storyboard.SetTargetProperty(CONTROL_Animation, new PropertyPath(Grid.WidthProperty));
            myStoryboard.Begin(this);
        }
        #endregion

        #region trial_messages
        //***************************
        // Floating Test Messages
        //***************************

        private void Trial_test_Click(object sender, RoutedEventArgs e)
        {
            // The current Height, which includes any running animation's value, decides the
            // direction; any height above 0, even part-way through closing, counts as open and
            // triggers Hide.
            if (Trial_Floating_Panel.Height > 0)
            {
                Run_Trial_Animation("Hide", Trial_Floating_Panel.Name);
            }
            else
            {
                Run_Trial_Animation("Show", Trial_Floating_Panel.Name);
            }
        }
        /// <summary>
        /// Closes the open panel as soon as the pointer enters it. The handler removes itself and
        /// turns hit testing off, so it fires once per subscription and the closing panel cannot be
        /// clicked.
        /// </summary>
        private void Trial_Floating_Panel_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Trial_Floating_Panel.Height > 0)
            {
                // Prevent click after mouse-hovered
                Trial_Floating_Panel.IsHitTestVisible = false;
                Trial_Floating_Panel.MouseEnter -= Trial_Floating_Panel_MouseEnter;
                Run_Trial_Animation("Hide", Trial_Floating_Panel.Name);
            }
        }

        /// <summary>
        /// Animates the named grid's Height between 0 and 55 in 0.35 seconds; because From is
        /// fixed, starting it mid-way makes the height jump to 0 or 55 first.
        /// </summary>
        private void Run_Trial_Animation(string What_To_Do, string Grid_Name)
        {

            DoubleAnimation CONTROL_Animation = new DoubleAnimation();
            if (What_To_Do == "Show")
            {
                CONTROL_Animation.From = 0;
                CONTROL_Animation.To = 55;
            }
            else
            {
                CONTROL_Animation.From = 55;
                CONTROL_Animation.To = 0;
            }
            CONTROL_Animation.Duration = new Duration(TimeSpan.FromSeconds(0.35));
            myStoryboard = new Storyboard();
            myStoryboard.Children.Add(CONTROL_Animation);
            Storyboard.SetTargetName(CONTROL_Animation, Grid_Name);
            Storyboard.SetTargetProperty(CONTROL_Animation, new PropertyPath(Grid.HeightProperty));
            myStoryboard.Begin(this);
        }
        #endregion

        #region animate_main_windows
        /// <summary>
        /// Starts five separate storyboards at once: the two left grids slide in width and the
        /// three home page grids fade. Each call replaces myStoryboard, so afterwards the field
        /// refers to the Grid_HomePage fade. Only "Show" opens them; any other string hides all
        /// five.
        /// </summary>
        public void Animate_Tree_And_Homepage(string Show_Or_Hide)
        {
            Run_Tree_Animation(Show_Or_Hide, Grid_Left_Header.Name);
            Run_Tree_Animation(Show_Or_Hide, Grid_Left.Name);
            Run_HomePage_Animation(Show_Or_Hide, Grid_HomePage_Display_Header.Name);
            Run_HomePage_Animation(Show_Or_Hide, Grid_HomePage_Header.Name);
            Run_HomePage_Animation(Show_Or_Hide, Grid_HomePage.Name);
        }

        /// <summary>
        /// This function enables or disables both Grid Left and 
        /// the Deck Options Visibility. Both need to be enabled or disabled together
        /// </summary>
        public void Enable_Grid_Left_And_Show_Deck_Options(bool enable)
        {
            // Hit testing and the grid's enabled state are both switched first, then the deck
            // options follow the same flag: true enables and shows, false disables and hides.
            Enable_Grid_Left_IsHitTestVisible(enable);
            Enable_Grid_Left(enable);
            if (!enable)
            {
                Hide_Deck_Options();
            }
            else
            {
                Show_Deck_Options();
            }
        }
        #endregion

        //Define Paste Controls in GAED
        private void Load_Pasting_Handlers()
        {
            // The flag makes this registration run only once; each AddPastingHandler or
            // AddCopyingHandler call attaches another handler, so repeated calls would otherwise
            // attach duplicates that all run.
            if (!pasting_handlers_added)
            {
                // Add a event handler that will allow pasting

                DataObject.AddPastingHandler(GAED_Control.AEDquestionE, new DataObjectPastingEventHandler(GAED_Control.AED_Q_OnPaste));
                // The question and answer editors pass pasting to handlers defined on GAED_Control
                // itself.
                DataObject.AddPastingHandler(GAED_Control.AEDanswerE, new DataObjectPastingEventHandler(GAED_Control.AED_A_OnPaste));

                // The name boxes and the two playlist boxes route both copying and pasting to
                // OnCancelCommand, which blocks clipboard copy and paste in those fields.
                DataObject.AddCopyingHandler(tbAddTCDName, new DataObjectCopyingEventHandler(OnCancelCommand));
                DataObject.AddPastingHandler(tbAddTCDName, new DataObjectPastingEventHandler(OnCancelCommand));

                DataObject.AddCopyingHandler(tbEditTCDName, new DataObjectCopyingEventHandler(OnCancelCommand));
                DataObject.AddPastingHandler(tbEditTCDName, new DataObjectPastingEventHandler(OnCancelCommand));

                DataObject.AddCopyingHandler(GAD_Control.iTunes_PlayList, new DataObjectCopyingEventHandler(OnCancelCommand));
                DataObject.AddPastingHandler(GAD_Control.iTunes_PlayList, new DataObjectPastingEventHandler(OnCancelCommand));

                DataObject.AddCopyingHandler(GSET_Control.tb_Options_iTunes_PlayList, new DataObjectCopyingEventHandler(OnCancelCommand));
                DataObject.AddPastingHandler(GSET_Control.tb_Options_iTunes_PlayList, new DataObjectPastingEventHandler(OnCancelCommand));

                // Set only after every handler is attached, so an exception part-way leaves it
                // false and a later call attaches the first handlers again.
                pasting_handlers_added = true;
            }
        }

        /// <summary>
        /// Shared by the copying and pasting events; CancelCommand stops the clipboard operation,
        /// so nothing is copied out of or pasted into the field.
        /// </summary>
        private void OnCancelCommand(object sender, DataObjectEventArgs e)
        {
            e.CancelCommand();
        }

        #region editingcontrols
        /// <summary>
        /// Each time keyboard focus moves inside the layout, writes the newly focused element's
        /// ToString text into focusedcontrol; for WPF controls this text starts with the control's
        /// type name.
        /// </summary>
        private void GlobalLayout_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            focusedcontrol.Text = e.NewFocus.ToString();
        }

        #endregion

        #region open_test_grid_tutorials
        /// <summary>
        /// Each video menu item opens the same cover screen with its own title text. The brush
        /// colors only the title label.
        /// </summary>
        private void mnu_video_overview_Click(object sender, RoutedEventArgs e)
        {
            Video_open_cover_screen("SpeakToYourMind Overview", MW_Const.LibraryColorBrush);
        }

        private void mnu_video_library_overview_Click(object sender, RoutedEventArgs e)
        {
            Video_open_cover_screen("SpeakToYourMind Library Overview", MW_Const.LibraryColorBrush);
        }

        private void mnu_video_add_term_Click(object sender, RoutedEventArgs e)
        {
            Video_open_cover_screen("Adding a new term to the library", MW_Const.TermColorBrush);
        }

        private void mnu_video_add_course_Click(object sender, RoutedEventArgs e)
        {
            Video_open_cover_screen("Add a new course to a term", MW_Const.CourseColorBrush);
        }

        private void mnu_video_add_deck_Click(object sender, RoutedEventArgs e)
        {
            Video_open_cover_screen("Add a new deck to a course", MW_Const.DeckColorBrush);
        }

        private void mnu_video_add_cards_to_a_deck_Click(object sender, RoutedEventArgs e)
        {
            Video_open_cover_screen("Add flashcards to a deck", MW_Const.CardColorBrush);
        }

        private void mnu_video_study_manually_Click(object sender, RoutedEventArgs e)
        {
            Video_open_cover_screen("Study Manually", MW_Const.DeckColorBrush);
        }

        private void mnu_video_study_automatically_Click(object sender, RoutedEventArgs e)
        {
            Video_open_cover_screen("Study Automatically", MW_Const.DeckColorBrush);
        }

        /// <summary>
        /// Forces the window to 1294 by 956 so all controls fit. It then disables and hides the
        /// tree before the video panel fades in. Finally it points the close button at
        /// Video_close_cover_screen, which undoes these steps.
        /// </summary>
        private void Video_open_cover_screen(string the_lbl_title, SolidColorBrush title_color)
        {
            // Resize the screen height and width before opening - helps the user see all controls
            Application.Current.MainWindow.Width = 1294;
            Application.Current.MainWindow.Height = 956;

            //Hide the tree
            Enable_Grid_Left_And_Show_Deck_Options(false);
            Animate_Tree_And_Homepage("Hide");

            // Color the Close Header and Border border
            Setup_FS_Settings_Header_and_Border("", MW_Const.LibraryColorBrush);

            // title_color applies only to this label; the header and border set just above always
            // use the library brush, whatever the caller passes.
            Grid_Video_Control.lbl_title.Foreground = title_color;
            // Set the screen content an animate opening effect
            Grid_Video_Control.lbl_title.Content = the_lbl_title;
            // The spoken labels are cleared and the logo made transparent, so each opening starts
            // from a blank screen rather than from what an earlier visit left.
            Grid_Video_Control.spoken_welcome.Content = "";
            Grid_Video_Control.spoken_software.Content = "";
            Grid_Video_Control.Logo_Center.Opacity = 0;


            // The video grid's name is resolved in Grid_Video_Control's namescope and the header's
            // in the window's, so each fade starts from the element that owns the name.
            Run_Control_Learning_Mode_Animation("Show", Grid_Video_Control.Grid_Video.Name, Grid_Video_Control);
            Run_Control_Learning_Mode_Animation("Show", Grid_Full_Screen_Header.Name, this);
            // Enable the controls so they can be selected and changed

            Util_Animation.Enable_Grid(Grid_Video_Control.Grid_Video, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, true);

            // The full-screen close button is made visible and given Video_close_cover_screen as
            // its handler, with the last argument true.
            Control_FS_Close_Button(Visibility.Visible, new RoutedEventHandler(Video_close_cover_screen), true);

            // The program close button and these menu items stay off while the panel is open, so
            // the full-screen close button is the way out.
            Program_Close_Button_Disable();
            Set_mnu_items_about__options_and_updates_isenabled(false);
        }

        /// <summary>
        /// Undoes Video_open_cover_screen in roughly reverse order. It fades out and disables both
        /// grids, then calls Control_FS_Close_Button with the same handler and false. It turns the
        /// program close button and menus back on, and brings the tree and home page back.
        /// </summary>
        private void Video_close_cover_screen(object sender, RoutedEventArgs e)
        {

            Run_Control_Learning_Mode_Animation("Hide", Grid_Video_Control.Grid_Video.Name, Grid_Video_Control);
            Run_Control_Learning_Mode_Animation("Hide", Grid_Full_Screen_Header.Name, this);

            Util_Animation.Enable_Grid(Grid_Video_Control.Grid_Video, false);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, false);

            // Return button back to close this form - don't Enable the control
            Control_FS_Close_Button(Visibility.Collapsed, new RoutedEventHandler(Video_close_cover_screen), false);

            Program_Close_Button_Enable();
            Set_mnu_items_about__options_and_updates_isenabled(true);

            // Show the Tree
            Animate_Tree_And_Homepage("Show");

            // Show the deck options if the tree entry selected is a deck
            if (Nav_Tree.SelectedItem.TVI_Type == "D")
            {
                // A selected item whose TVI_Type is "D" gets the left grid and the deck options
                // back together; any other type only re-enables the left grid, and the deck
                // options stay hidden.
                Enable_Grid_Left_And_Show_Deck_Options(true);
            }
            else
            {
                Util_Animation.Enable_Grid(Grid_Left, true);
            }
            // Focus goes back to the tree, so keyboard navigation continues there after the panel
            // closes.
            Nav_Tree.Tree.Focus();
        }
        #endregion

        #region test_grid

        /// <summary>
        /// Opens the test grid with the same sequence as the video cover screen, with a "Test Grid"
        /// header title and btnTest_Grid_Close_Click as the close handler.
        /// </summary>
        private void mnu_test_grid_Click(object sender, RoutedEventArgs e)
        {
            //Hide the tree
            Enable_Grid_Left_And_Show_Deck_Options(false);
            Animate_Tree_And_Homepage("Hide");

            // Set Controls based on decisions from the admin preferences grid
            Setup_FS_Settings_Header_and_Border("Test Grid", MW_Const.LibraryColorBrush);
            // The checkbox is only ever ticked here, never cleared, so when the setting is off the
            // box keeps whatever state it had before.
            if (HIDE_MA_TEST_CHECKBOXES)
            {
                Grid_Test_Control.cb_ma_hide_cb_s.IsChecked = true;
            }

            // Set the screen content an animate opening effect
            Run_Control_Learning_Mode_Animation("Show", Grid_Test_Control.Grid_Test.Name, Grid_Test_Control);
            Run_Control_Learning_Mode_Animation("Show", Grid_Full_Screen_Header.Name, this);

            // Enable the controls so they can be selected and changed
            Util_Animation.Enable_Grid(Grid_Test_Control.Grid_Test, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, true);

            Control_FS_Close_Button(Visibility.Visible, new RoutedEventHandler(btnTest_Grid_Close_Click), true);

            Program_Close_Button_Disable();
            Set_mnu_items_about__options_and_updates_isenabled(false);
        }

        /// <summary>
        /// Mirrors mnu_test_grid_Click step for step; the checkbox state set on opening is left as
        /// it is.
        /// </summary>
        private void btnTest_Grid_Close_Click(object sender, RoutedEventArgs e)
        {

            Run_Control_Learning_Mode_Animation("Hide", Grid_Test_Control.Grid_Test.Name, Grid_Test_Control);
            Run_Control_Learning_Mode_Animation("Hide", Grid_Full_Screen_Header.Name, this);

            Util_Animation.Enable_Grid(Grid_Test_Control.Grid_Test, false);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, false);

            // Return button back to close this form - don't Enable the control
            Control_FS_Close_Button(Visibility.Collapsed, new RoutedEventHandler(btnTest_Grid_Close_Click), false);

            Program_Close_Button_Enable();
            Set_mnu_items_about__options_and_updates_isenabled(true);

            // Show the Tree
            Animate_Tree_And_Homepage("Show");

            // Show the deck options if the tree entry selected is a deck
            if (Nav_Tree.SelectedItem.TVI_Type == "D")
            {
                Enable_Grid_Left_And_Show_Deck_Options(true);
            }
            else
            {
                Util_Animation.Enable_Grid(Grid_Left, true);
            }
            Nav_Tree.Tree.Focus();
        }

        #endregion

        /// <summary>
        /// Shows the Height and Width properties rather than e.NewSize, so the labels give the
        /// values set on HPWindow, and read NaN while either is left unset.
        /// </summary>
        private void HPWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            HPWindow_Height.Content = HPWindow.Height.ToString();
            HPWindow_Width.Content = HPWindow.Width.ToString();
        }

        private void btn_Window_Size_Click(object sender, RoutedEventArgs e)
        {
            // The visibility is compared as text. Hidden keeps the layout space, so surrounding
            // controls do not shift when the labels toggle. The button itself stays visible, so
            // the labels can be shown again.
            if (Window_Size.Visibility.ToString() == "Visible")
            {
                Window_Size.Visibility = Visibility.Hidden;
                btn_Window_Size.Visibility = Visibility.Visible;
            }
            else
            {
                // Reached for Hidden and also for Collapsed, so either state becomes Visible on
                // the next click.
                Window_Size.Visibility = Visibility.Visible;
                btn_Window_Size.Visibility = Visibility.Visible;
            }
        }


    }
}
