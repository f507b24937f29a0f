/*
 * Drives the main window's full-screen pages: a coloured add/edit message grid, the shared header,
 * breadcrumb borders and close button, and three modes for editing cards, studying, and
 * self-assessment. Each start method runs an activation check and closes the window on failure. It
 * then hides the tree and homepage, fills header and breadcrumb, shows and enables its grids,
 * points the shared close button at its own close handler, and subscribes to its control's
 * buttons. The matching close handler reverses these steps and unsubscribes each handler, so a
 * later start does not wire any of them twice.
 */
using System.Data.SQLite;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Speech.Synthesis;

namespace AlneVia
{
    public partial class MainWindow : Window
    {
        #region Set_Up_And_Display_Grid_Message_TCD

        /// <summary>
        /// Shows the two-line message grid over the add or edit area. OpType picks which area is
        /// locked and where the grid sits, and TCorD picks its colour. Close_Screen is stored in
        /// Close_Screen_After_Message so that btn_TCD_Msg_OK_Click knows later whether to reopen
        /// the add/edit form or to unlock the rest of the window.
        /// </summary>
        private void Set_Up_And_Display_Grid_Message_TCD(string param_msg1, string param_msg2, string OpType, string TCorD, bool Close_Screen)
        {
            lbl_TCD_Msg_Line_1.Content = param_msg1;
            lbl_TCD_Msg_Line_2.Content = param_msg2;
            // OpType is written to a label, not a field, and later branches and the OK handler
            // read it back from lbl_OpType.Content, so the label must be set first.
            lbl_OpType.Content = OpType;

            // Top margin by case: "T" places the grid at 107, "A" at 257, and "E" at 257 for TCorD
            // "T" and at 387 otherwise. Any other OpType locks nothing and keeps the previous
            // margin.
            if (lbl_OpType.Content.ToString() == "T")
            {
                Add_TCD_State_Available(false);
                Grid_STCD_Message.Margin = new Thickness(24, 107, 24, 0 );
            }

            else if (lbl_OpType.Content.ToString() == "A")
            {
                Add_TCD_State_Available(false);
                Grid_STCD_Message.Margin = new Thickness(24, 257, 24, 0 );
            }

            else if (lbl_OpType.Content.ToString() == "E")
            {
                // Only the edit case looks at TCorD for placement; for example OpType "E" with
                // TCorD "D" gives a top margin of 387.
                Edit_TCD_State_Available(false);

                if (TCorD == "T")
                    Grid_STCD_Message.Margin = new Thickness(24, 257, 24, 0 );
                else
                    Grid_STCD_Message.Margin = new Thickness(24, 387, 24, 0 );
            }
           
            // Only "T", "C" and "D" are recognised; any other value leaves the grid with the
            // background from its last use.
            if (TCorD == "T")
                Grid_STCD_Message.Background = MW_Const.TermColorBrush;

            else if (TCorD == "C")
                Grid_STCD_Message.Background = MW_Const.CourseColorBrush;

            else if (TCorD == "D")
                Grid_STCD_Message.Background = MW_Const.DeckColorBrush;

            //---

            Close_Screen_After_Message = Close_Screen;

            // When the message ends the operation, the left grid, the menu items, the homepage
            // menu and the program close button are all locked so the user can act only on this
            // message until OK restores them.
            if (Close_Screen_After_Message)
            {
                Grid_Left_State_Available(false);
                Set_mnu_items_about__options_and_updates_isenabled(false);
                Run_HomePage_Animation("Hide", Homepage_Menu_Options.Name);
                Homepage_Menu_Options.IsHitTestVisible = false;
                Program_Close_Button_Disable();
            }

            // Opacity is set to 0 before the grid becomes visible, so the show animation starts
            // from fully transparent rather than flashing the grid in at full opacity first.
            Grid_Message_TCD.Opacity = 0;
            Grid_Message_TCD.Visibility = Visibility.Visible;
            Run_TCD_Message_Animation("Show", Grid_Message_TCD, 0.1);

            // Focus goes to OK so that Enter or Space dismisses the message straight away.
            btn_TCD_Msg_OK.Focus();
        }

        /// <summary>
        /// Hides the message and undoes the locking done by Set_Up_And_Display_Grid_Message_TCD.
        /// Which branch runs depends on the Close_Screen_After_Message value stored when the
        /// message was shown.
        /// </summary>
        private void btn_TCD_Msg_OK_Click(object sender, RoutedEventArgs e)
        {
            Grid_Message_TCD.Visibility = Visibility.Collapsed;

            // Only the add and edit forms are reopened and focused. A "T" OpType, although it
            // locked the add area, is not unlocked here when the screen is not being closed.
            if (Close_Screen_After_Message == false)
            {
                if (lbl_OpType.Content.ToString() == "A")
                {
                    Add_TCD_State_Available(true);
                    tbAddTCDName.Focus();
                }

                else if (lbl_OpType.Content.ToString() == "E")
                {
                    Edit_TCD_State_Available(true);
                    tbEditTCDName.Focus();
                }
            }
            else
            {
                // Mirror of the locking steps in Set_Up_And_Display_Grid_Message_TCD; each disable
                // there needs its enable here or the window stays partly locked.
                Grid_Left_State_Available(true);
                Set_mnu_items_about__options_and_updates_isenabled(true);
                Run_HomePage_Animation("Show", Homepage_Menu_Options.Name);
                Homepage_Menu_Options.IsHitTestVisible = true;
                Program_Close_Button_Enable();
            }
        }

        /// <summary>
        /// Swallows Tab and puts focus back on OK, so keyboard focus cannot leave the message grid
        /// for the controls behind it.
        /// </summary>
        private void btn_TCD_Msg_OK_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                btn_TCD_Msg_OK.Focus();
                e.Handled = true;
            }
        }
        #endregion

        // *****************************************************************************************************************************

        #region Full_Screen_Header_TCD_Stuff

        /// <summary>
        /// Full Screen Header Stuff
        /// </summary>    
        /// <param name="Header_Content"></param>
        /// 
        private void Setup_FS_Header(string Header_Content)
        {
            // The normal full-screen header always takes the deck colour and sits 35 units from
            // the top. Setup_FS_Settings_Header_and_Border sets this same margin back to 0.
            Label_FS_Header.Content = Header_Content;
            Border_FS_Header.Background = MW_Const.DeckColorBrush;
            Grid_Full_Screen_Header.Margin = new Thickness(0, 35, 0, 0);   
        }

        /// <summary>
        /// Full Screen TCD Stuff
        /// </summary>

        private void Setup_FS_TCD_Names_And_Colors()
        {
            // Lays out the three breadcrumb borders: the middle one is inset 319 on each side
            // between the left and right borders. Each border shows the current Term_Name,
            // Course_Name or Deck_Name on its matching colour.
            Middle_TCD_Border.Margin = new Thickness(319, 0, 319, 0);
            Middle_TCD_Border.Visibility = Visibility.Visible;
            Left_TCD_Border.Visibility = Visibility.Visible;
            Right_TCD_Border.Visibility = Visibility.Visible;

            lblTheLibrary.Content = Term_Name;
            lblTheCourse.Content = Course_Name;
            lblTheDeck.Content = Deck_Name;

            Left_TCD_Border.Background = MW_Const.TermColorBrush;
            Middle_TCD_Border.Background = MW_Const.CourseColorBrush;
            Right_TCD_Border.Background = MW_Const.DeckColorBrush;
        }

        /// <summary>
        /// Header variant for settings pages. It hides all three breadcrumb borders, takes any
        /// colour, and resets the header margin to 0. A later Setup_FS_TCD_Names_And_Colors makes
        /// the borders visible again.
        /// </summary>
        private void Setup_FS_Settings_Header_and_Border(string Header_Content, SolidColorBrush SCB_Color)
        {
            Left_TCD_Border.Visibility = Visibility.Collapsed;
            Middle_TCD_Border.Visibility = Visibility.Collapsed;
            Right_TCD_Border.Visibility = Visibility.Collapsed;
            Label_FS_Header.Content = Header_Content;
            Border_FS_Header.Background = SCB_Color;
            Grid_Full_Screen_Header.Margin = new Thickness(0);
        }

        /// <summary>
        /// One close button serves every mode, so each mode attaches its own handler on open and
        /// must detach the same method on close. The -= works with a new delegate because delegates
        /// with the same target and method compare equal. Detaching is what stops an old handler
        /// from firing in the next mode.
        /// </summary>
        private void Control_FS_Close_Button(Visibility Vis, RoutedEventHandler btnXX_Close_Click, bool hook_up_event)
        {
            Metro_Close_FS_Button.Visibility = Vis;

            if (hook_up_event == true)
                Metro_Close_FS_Button.Click += btnXX_Close_Click;
            else
                Metro_Close_FS_Button.Click -= btnXX_Close_Click;

        }

        /// <summary>
        /// The close button is disabled while an edit, option panel or unfinished assessment step
        /// is in progress. The handlers below pair each disable with an enable once that step ends.
        /// </summary>
        public void Disable_FS_Close_Button()
        {
            Metro_Close_FS_Button.IsEnabled = false;
        }

        public void Enable_FS_Close_Button()
        {
            Metro_Close_FS_Button.IsEnabled = true;
        }

        /// <summary>
        /// Hover colour for the close button; mouse leave sets it back to white.
        /// </summary>
        private void Metro_Close_FS_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            Metro_Close_FS_Button.Foreground = MW_Const.CloseButtonMouseOverColorBrush;
        }

        private void Metro_Close_FS_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            Metro_Close_FS_Button.Foreground = Brushes.White;
        }

        /// <summary>
        /// Keeps the foreground in step with IsEnabled, so Disable_FS_Close_Button and
        /// Enable_FS_Close_Button also change the button's colour.
        /// </summary>
        private void Metro_Close_FS_Button_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Metro_Close_FS_Button.IsEnabled == false)
                Metro_Close_FS_Button.Foreground = MW_Const.CloseButtonDisabledColorBrush;
            else
                Metro_Close_FS_Button.Foreground = Brushes.White;
        }

        #endregion

        // *****************************************************************************************************************************

        #region AED_Cards FS Methods

        /// <summary>
        /// Flashcard AED_Cards Related Methods
        /// </summary>

        private bool Check_Trial_Activation_Status(string checked_from)
        {
            // Refreshes has_flashcards and tunbridge before testing them. checked_from is passed
            // through and names the calling feature, for example "Self Assessment".
            Retrieve_and_Set_Trial_Status(checked_from);

            // Only the case where has_flashcards is false and tunbridge equals rock_bottom blocks
            // the feature; every other combination returns true at once.
            if ((has_flashcards == false) && (tunbridge == icon_const.Icon_Constants.rock_bottom))
            {
                HPWindow.Visibility = Visibility.Hidden;
                // After the wizard the same two values are tested again, so the result depends on
                // what the wizard changed. HPWindow is made visible again only on success; on
                // failure it stays hidden and the caller closes the window.
                Start_Activation_Wizard("startup");   

                if ((has_flashcards == true) || (tunbridge > icon_const.Icon_Constants.rock_bottom))
                {
                    HPWindow.Visibility = Visibility.Visible;
                    return true;
                }
                else
                    return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Opens the full-screen card editor for the deck selected in Nav_Tree.
        /// </summary>
        private void AED_Master_Cardlist()
        {
           if (Check_Trial_Activation_Status("Add Edit Delete Cards") == false)
            {
                Close();
                return;
            }

            Enable_Grid_Left_And_Show_Deck_Options(false);

            Animate_Tree_And_Homepage("Hide");

            Setup_FS_Header(AlneVia.common_code.stringfiles.strings_mw.aed_header);
            Setup_FS_TCD_Names_And_Colors();
           
            // The alpha code is captured once here and reused by the add and insert handlers.
            // Those handlers read this field, not the tree, even if the tree selection changes
            // later.
            AED_alpha_code = Nav_Tree.SelectedItem.CodeAlpha;

            Current_Help_Topic = "Cards.htm";

            GAED_Control.Open_GAED_Control_Setup(AED_alpha_code);

            Load_Pasting_Handlers();

            // Card content is loaded into the shared list before Load_Cardlist(0) fills the view
            // and before row 0 is focused; reversing these calls would display an empty or stale
            // list.
            Util_Load_Cards.Load_Card_Content_To_List();

            GAED_Control.Load_Cardlist(0);

            // The editor always opens in non-edit mode, which matches the close button being
            // enabled here.
            GAED_Control.Set_AED_Screen_To_Non_Edit_Mode();

            Run_Control_Learning_Mode_Animation("Show", Grid_Full_Screen_Header.Name, this);
            Run_TCD_Animation("Show", Grid_Full_Screen_TCD);
            Run_Control_Learning_Mode_Animation("Show", GAED_Control.Grid_Master_Cardlist.Name, GAED_Control);

            Util_Animation.Enable_Grid(GAED_Control.Grid_Master_Cardlist, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_TCD, true);

            // The close button is wired to btnAEDCards_Close_Click, which later detaches itself
            // through the same call with hook_up_event false.
            Control_FS_Close_Button(Visibility.Visible, btnAEDCards_Close_Click, true);
            Program_Close_Button_Disable();
            Set_mnu_items_about__options_and_updates_isenabled(false);

            // Nine handlers on the editor control are subscribed here. btnAEDCards_Close_Click
            // removes every one; a missing removal would make that button fire its handler twice
            // after the next open.
            GAED_Control.btnEdit.Click += new RoutedEventHandler(btnEdit_Click);
            GAED_Control.btnAdd.Click += new RoutedEventHandler(btnAdd_Click);
            GAED_Control.btnInsert.Click += new RoutedEventHandler(btnInsert_Click);
            GAED_Control.btnDelete.Click += new RoutedEventHandler(btnDelete_Click);
            GAED_Control.btnSave.Click += new RoutedEventHandler(btnSave_Click);
            GAED_Control.btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            GAED_Control.btn_FS_OK_Msg.Click += new RoutedEventHandler(btn_FS_OK_Msg_Click);
            GAED_Control.btn_FS_Msg_Cancel.Click += new RoutedEventHandler(btn_FS_Msg_Cancel_Click);
            GAED_Control.btn_FS_Msg_OK.Click += new RoutedEventHandler(btn_FS_Msg_OK_Click);

            GAED_Control.Set_AED_CardlistView_Focus(0);
        }

        /// <summary>
        /// Closes the card editor. The card view is disabled first, so no list input is handled
        /// while the hide animations run.
        /// </summary>
        private void btnAEDCards_Close_Click(object sender, RoutedEventArgs e)
        {
            GAED_Control.Enable_CardlistView(false);

            Run_Control_Learning_Mode_Animation("Hide", GAED_Control.Grid_Master_Cardlist.Name, GAED_Control);
            Run_Control_Learning_Mode_Animation("Hide", Grid_Full_Screen_Header.Name, this);
            Run_TCD_Animation("Hide", Grid_Full_Screen_TCD);

            Util_Animation.Enable_Grid(GAED_Control.Grid_Master_Cardlist, false);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, false);
            Util_Animation.Enable_Grid(Grid_Full_Screen_TCD, false);

            // The card count is read again from the database for deckid, because cards may have
            // been added or deleted. The homepage deck label is rebuilt from that fresh count.
            Nav_Tree.SelectedItem.Card_Count = DB_Util.Get_Number_Of_Cards_In_This_Deck(deckid);
            HPThird_Label.Content = Set_Deck_Label_Content();

            Current_Help_Topic = null;

            Program_Close_Button_Enable();
            Set_mnu_items_about__options_and_updates_isenabled(true);
            Control_FS_Close_Button(Visibility.Collapsed, btnAEDCards_Close_Click, false);

            // Unsubscribes the same nine handlers added in AED_Master_Cardlist, one for one.
            GAED_Control.btnEdit.Click -= new RoutedEventHandler(btnEdit_Click);
            GAED_Control.btnAdd.Click -= new RoutedEventHandler(btnAdd_Click);
            GAED_Control.btnInsert.Click -= new RoutedEventHandler(btnInsert_Click);
            GAED_Control.btnDelete.Click -= new RoutedEventHandler(btnDelete_Click);
            GAED_Control.btnSave.Click -= new RoutedEventHandler(btnSave_Click);
            GAED_Control.btnCancel.Click -= new RoutedEventHandler(btnCancel_Click);
            GAED_Control.btn_FS_OK_Msg.Click -= new RoutedEventHandler(btn_FS_OK_Msg_Click);
            GAED_Control.btn_FS_Msg_Cancel.Click -= new RoutedEventHandler(btn_FS_Msg_Cancel_Click);
            GAED_Control.btn_FS_Msg_OK.Click -= new RoutedEventHandler(btn_FS_Msg_OK_Click);

            // Tree and homepage come back last, after the full-screen grids are disabled, and
            // focus returns to the tree.
            Animate_Tree_And_Homepage("Show");
            Enable_Grid_Left_And_Show_Deck_Options(true);

            Nav_Tree.Tree.Focus();
        }
        // *****************************************************************************************************************************

        #region Edit_Add_Delete_Save_Cancel_Control_Handlers

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Entering any edit operation disables the close button until save, cancel or a
            // message button ends it.
            Disable_FS_Close_Button();

            Current_Help_Topic = "Edit_a_card.htm";

            GAED_Control.AED_Edit_Card();
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            Disable_FS_Close_Button();

            Current_Help_Topic = "Add_a_card.htm";

            GAED_Control.AED_Append_Card(AED_alpha_code);

            // The close button was already disabled above; if the control is not left in append
            // mode it is disabled again here, so it stays disabled either way.
            if (GAED_Control.AED_Mode != "AED_APPEND")
                Disable_FS_Close_Button();
        }

        private void btnInsert_Click(object sender, RoutedEventArgs e)
        {
            Disable_FS_Close_Button();

            Current_Help_Topic = "Add_a_card.htm";

            GAED_Control.AED_Insert_Card(AED_alpha_code);

            // Same pattern as add, checking for insert mode instead of append mode.
            if (GAED_Control.AED_Mode != "AED_INSERT")
                Disable_FS_Close_Button();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            Disable_FS_Close_Button();

            Current_Help_Topic = "Delete_a_card.htm";

            GAED_Control.AED_Delete_Card();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Save always re-enables the close button and returns the help topic to the card list.
            // Focus goes back to whichever row the list has selected after the save.
            GAED_Control.AED_Save_Card();

            Current_Help_Topic = "Cards.htm";
            Enable_FS_Close_Button();

            GAED_Control.Set_AED_CardlistView_Focus(GAED_Control.CardlistView.SelectedIndex);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel may leave the control in a mode other than browse. The close button is
            // re-enabled only when AED_Mode reads "AED_BROWSE" after the cancel.
            GAED_Control.AED_Cancel_Card();

            if (GAED_Control.AED_Mode == "AED_BROWSE")
            {
                Current_Help_Topic = "Cards.htm";
                Enable_FS_Close_Button();
            }
        }

        #endregion

        // *****************************************************************************************************************************

        #region FS_OK_MsgClose_and_Ending_Msg_Stuff

        private void btn_FS_OK_Msg_Click(object sender, RoutedEventArgs e)
        {
            // Dismissing the control's OK message always re-enables the close button.
            GAED_Control.FS_OK_Msg_Close();
            Enable_FS_Close_Button();
        }

        private void btn_FS_Msg_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // FS_OpType is read before FS_Msg_OK_Cancel_Cancel runs. Only a cancelled delete
            // restores the help topic and the close button; for other operation types the button
            // stays as it was.
            if (GAED_Control.FS_OpType == "AED_DELETE")
            {
                Current_Help_Topic = "Cards.htm";
                Enable_FS_Close_Button();
            }

            GAED_Control.FS_Msg_OK_Cancel_Cancel();
        }

        private void btn_FS_Msg_OK_Click(object sender, RoutedEventArgs e)
        {
            // Confirming the OK/Cancel message restores the help topic and the close button,
            // whatever the operation type.
            Current_Help_Topic = "Cards.htm";

            GAED_Control.FS_Msg_OK_Cancel_OK(); 
            Enable_FS_Close_Button();

            // Focus is set on the control, then on its Add button both logically and for the
            // keyboard, then through the control's own helper, so Add ends up with keyboard focus.
            GAED_Control.Focus();
            GAED_Control.btnAdd.Focus();
            Keyboard.Focus(GAED_Control.btnAdd);
            GAED_Control.Set_Focus_On_Add_Button();
        }

        #endregion
        #endregion

        // *****************************************************************************************************************************

        #region Managed Mode FS Methods

        /// <summary>
        /// Automatic and Manual FC Stuff
        /// </summary>

        private void Manual_and_Automatic_Mode_Start(string A_Or_M_Mode)
        {
            // The mode letter goes into the check's label; for example "M" gives "MAM Studying".
            if (Check_Trial_Activation_Status("MA" + A_Or_M_Mode + " Studying") == false)
            {
               Close();
               return;                 
            }

            Enable_Grid_Left_And_Show_Deck_Options(false);

            Animate_Tree_And_Homepage("Hide");

            Setup_FS_TCD_Names_And_Colors();

            // Only "M" and "A" set a help topic and header text; any other value leaves both as
            // they were from the last screen.
            if (A_Or_M_Mode == "M")
            { 
                Current_Help_Topic = "Study_man.htm";
                Setup_FS_Header(AlneVia.common_code.stringfiles.strings_mw.study_manually_header);   
            }
            else if (A_Or_M_Mode == "A")
            { 
                Current_Help_Topic = "Study_auto.htm";
                Setup_FS_Header(AlneVia.common_code.stringfiles.strings_mw.study_automatically_header);         
            }

            // The control is set up with the mode before any of its buttons are subscribed. Its
            // current_m_or_a_mode is what the option handlers below read to choose help topics.
            GMA_Control.Open_GMA_Control_Setup(A_Or_M_Mode);

            // Six option buttons are subscribed here, and btnManual_Close_Click removes each one.
            GMA_Control.btnMA_Change_Order_Option.Click += new RoutedEventHandler(btnMA_Change_Order_Option_Click);
            GMA_Control.btnMA_Change_Display_Option.Click += new RoutedEventHandler(btnMA_Change_Display_Option_Click);
            GMA_Control.btnMA_Change_Speech_Option.Click += new RoutedEventHandler(btnMA_Change_Speech_Option_Click);
            GMA_Control.btnMA_Close_Order_Option.Click += new RoutedEventHandler(btnMA_Close_Order_Option_Click);
            GMA_Control.btnMA_Close_Display_Option.Click += new RoutedEventHandler(btnMA_Close_Display_Option_Click);
            GMA_Control.btnMA_Close_Speech_Option.Click += new RoutedEventHandler(btnMA_Close_Speech_Option_Click);

            Run_Control_Learning_Mode_Animation("Show", GMA_Control.Grid_Manual_Mode.Name, GMA_Control);
            Run_Control_Learning_Mode_Animation("Show", Grid_Full_Screen_Header.Name, this);
            Run_TCD_Animation("Show", Grid_Full_Screen_TCD);

            // Both manual and automatic study share btnManual_Close_Click as their close handler.
            Control_FS_Close_Button(Visibility.Visible, btnManual_Close_Click, true);
            Program_Close_Button_Disable();
            Set_mnu_items_about__options_and_updates_isenabled(false);

            Util_Animation.Enable_Grid(GMA_Control.Grid_Manual_Mode, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_TCD, true);
        }

        #region Event Handlers

        /// <summary>
        /// Option Handlers
        /// </summary>

        private void btnMA_Change_Order_Option_Click(object sender, RoutedEventArgs e)
        {
            // Opening an options panel disables the close button; the matching close-option
            // handler enables it again. Each open/close pair below follows this same pattern.
            Disable_FS_Close_Button();

            GMA_Control.MA_Change_Order_Option_Open();

            // Any mode other than "M" falls to the automatic help pages.
            if (GMA_Control.current_m_or_a_mode == "M")
                Current_Help_Topic = "Study_man_settings_order.htm";                     
            else
                Current_Help_Topic = "Study_auto_settings_order.htm";
        }

        private void btnMA_Change_Display_Option_Click(object sender, RoutedEventArgs e)
        {
            Disable_FS_Close_Button();

            GMA_Control.MA_Change_Display_Option_Open();

            if (GMA_Control.current_m_or_a_mode == "M")
                Current_Help_Topic = "Study_man_settings_display.htm";
            else
                Current_Help_Topic = "Study_auto_settings_display.htm";
        }

        private void btnMA_Change_Speech_Option_Click(object sender, RoutedEventArgs e)
        {
            Disable_FS_Close_Button();

            GMA_Control.MA_Change_Speech_Option_Open();

            if (GMA_Control.current_m_or_a_mode == "M")
                Current_Help_Topic = "Study_man_settings_speech.htm";
            else
                Current_Help_Topic = "Study_auto_settings_speech.htm";
        }

        private void btnMA_Close_Order_Option_Click(object sender, RoutedEventArgs e)
        {
            // Closing an options panel re-enables the close button and sets the help topic back to
            // the main page of the study mode.
            GMA_Control.MA_Close_Order_Option();

            Enable_FS_Close_Button();

            if (GMA_Control.current_m_or_a_mode == "M")
                Current_Help_Topic = "Study_man.htm";
            else
                Current_Help_Topic = "Study_auto.htm";
        }

        private void btnMA_Close_Display_Option_Click(object sender, RoutedEventArgs e)
        {
            GMA_Control.MA_Close_Display_Option();

            Enable_FS_Close_Button();

            if (GMA_Control.current_m_or_a_mode == "M")
                Current_Help_Topic = "Study_man.htm";
            else
                Current_Help_Topic = "Study_auto.htm";
        }

        private void btnMA_Close_Speech_Option_Click(object sender, RoutedEventArgs e)
        {
            GMA_Control.MA_Close_Speech_Option();

            Enable_FS_Close_Button();

            if (GMA_Control.current_m_or_a_mode == "M")
                Current_Help_Topic = "Study_man.htm";
            else
                Current_Help_Topic = "Study_auto.htm";
        }

        /// <summary>
        /// Close Handler
        /// </summary>

        public void btnManual_Close_Click(object sender, RoutedEventArgs e)
        {
            // The control runs its own closing steps before any of its handlers are removed or its
            // grid is hidden.
            GMA_Control.Begin_Closing_GMA_Control();

            // Removes the six option handlers added in Manual_and_Automatic_Mode_Start.
            GMA_Control.btnMA_Change_Order_Option.Click -= new RoutedEventHandler(btnMA_Change_Order_Option_Click);
            GMA_Control.btnMA_Change_Display_Option.Click -= new RoutedEventHandler(btnMA_Change_Display_Option_Click);
            GMA_Control.btnMA_Change_Speech_Option.Click -= new RoutedEventHandler(btnMA_Change_Speech_Option_Click);
            GMA_Control.btnMA_Close_Order_Option.Click -= new RoutedEventHandler(btnMA_Close_Order_Option_Click);
            GMA_Control.btnMA_Close_Display_Option.Click -= new RoutedEventHandler(btnMA_Close_Display_Option_Click);
            GMA_Control.btnMA_Close_Speech_Option.Click -= new RoutedEventHandler(btnMA_Close_Speech_Option_Click);

            Current_Help_Topic = null;
                
            Run_Control_Learning_Mode_Animation("Hide", GMA_Control.Grid_Manual_Mode.Name, GMA_Control);
            Run_Control_Learning_Mode_Animation("Hide", Grid_Full_Screen_Header.Name, this);
            Run_TCD_Animation("Hide", Grid_Full_Screen_TCD);

            // Detaches this handler from the shared close button so the next full-screen mode can
            // attach its own.
            Control_FS_Close_Button(Visibility.Collapsed, btnManual_Close_Click, false);

            Util_Animation.Enable_Grid(GMA_Control.Grid_Manual_Mode, false);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, false);
            Util_Animation.Enable_Grid(Grid_Full_Screen_TCD, false);

            Program_Close_Button_Enable();
            Set_mnu_items_about__options_and_updates_isenabled(true);

            Animate_Tree_And_Homepage("Show");
            Enable_Grid_Left_And_Show_Deck_Options(true);

            Nav_Tree.Tree.Focus();
        }

        #endregion
        #endregion

        // *****************************************************************************************************************************

        #region Self_Assessment_Stuff

        /// <summary>
        /// Self Assessment Methods     
        /// </summary>

        private void Self_Assessment_Method()
        {
            // If CTAS returns false the window closes and nothing else runs.
            if (CTAS("Self Assessment") == false)
            {
                Close();
                return;
            }

            Enable_Grid_Left_And_Show_Deck_Options(false);

            Animate_Tree_And_Homepage("Hide");

            Setup_FS_Header(AlneVia.common_code.stringfiles.strings_mw.self_assessment_header);
            Setup_FS_TCD_Names_And_Colors();

            Current_Help_Topic = "SA_status.htm";

            // Just to be safe about resets, when you restart this mode, hide and disable the 
            // work area; you will show and enable it only when you actually start the SA

            Run_Control_Learning_Mode_Animation("Hide", SAW_Control.Grid_SA_Work_Area.Name, SAW_Control);
            Util_Animation.Enable_Grid(SAW_Control.Grid_SA_Work_Area, false);

            // Getting prepared for the start of the SA screen itself.

            Run_Control_Learning_Mode_Animation("Show", SAL_Control.Grid_SA_Level_Area.Name, SAL_Control);
            // On each start only the level panel is shown and enabled. The work area appears only
            // after btn_Start_SA_Click.
            Util_Animation.Enable_Grid(SAL_Control.Grid_SA_Level_Area, true);
                                                
            Run_Control_Learning_Mode_Animation("Show", Grid_SA_Level.Name, this);
            Run_Control_Learning_Mode_Animation("Show", Grid_Full_Screen_Header.Name, this);
            Run_TCD_Animation("Show", Grid_Full_Screen_TCD);

            Util_Animation.Enable_Grid(Grid_SA_Level, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_TCD, true);
                 
            Control_FS_Close_Button(Visibility.Visible, btnSA_Close_Click, true);
            Program_Close_Button_Disable();
            Set_mnu_items_about__options_and_updates_isenabled(false);

            // btn_Start_SA is the only control button subscribed at this stage. The rating buttons
            // are wired later, when an assessment actually starts.
            SAL_Control.Open_SAL_Control_Setup();

            SAL_Control.btn_Start_SA.Click += new RoutedEventHandler(btn_Start_SA_Click);
        }

        private void btn_Start_SA_Click(object sender, RoutedEventArgs e)
        {
            // Moves from the level panel to the work area: the level area is hidden and disabled,
            // and the work control is set up.
            Run_Control_Learning_Mode_Animation("Hide", SAL_Control.Grid_SA_Level_Area.Name, SAL_Control);
            Util_Animation.Enable_Grid(SAL_Control.Grid_SA_Level_Area, false);

            SAW_Control.Open_SAW_Control_Setup();
            
            Current_Help_Topic = "SA_assessment.htm";
            
            // The card list is rebuilt each time an assessment starts. It is then filtered and
            // shuffled by the level control and marked unassessed by the work control, in that
            // order.
            Util_Load_Cards.Load_Card_Content_To_List();

            SAL_Control.SA_Filter_Question_List();
            SAL_Control.SA_Shuffle_the_cards();

            SAW_Control.SA_Set_list_as_unassessed();

            // Seven rating buttons are subscribed on every start. btnSA_Close_Click removes them
            // when it leaves the work area, so the next start does not add a second copy.
            SAW_Control.rb_SA_Extremely.Click += new RoutedEventHandler(rb_SA_Extremely_Click);
            SAW_Control.rb_SA_Very.Click += new RoutedEventHandler(rb_SA_Very_Click);
            SAW_Control.rb_SA_Moderately.Click += new RoutedEventHandler(rb_SA_Moderately_Click);
            SAW_Control.rb_SA_Slightly.Click += new RoutedEventHandler(rb_SA_Slightly_Click);
            SAW_Control.rb_SA_Notatall.Click += new RoutedEventHandler(rb_SA_Notatall_Click);

            SAW_Control.rb_SA_Correct.Click += new RoutedEventHandler(rb_SA_Correct_Click);
            SAW_Control.rb_SA_Incorrect.Click += new RoutedEventHandler(rb_SA_Incorrect_Click);

            // Positions on the first card (index 0) before the shared move logic shows it.
            SAW_Control.Set_Current_SA_Card(0);
            SAW_Control.SAMove_Common_Mechanics();

            Run_Control_Learning_Mode_Animation("Show", SAW_Control.Grid_SA_Work_Area.Name, SAW_Control);
            Util_Animation.Enable_Grid(SAW_Control.Grid_SA_Work_Area, true);
        }

        private void rb_SA_Extremely_Click(object sender, RoutedEventArgs e)
        {
            // Each certainty button passes its level as a string, from "5" for extremely down to
            // "1" for not at all.
            SAW_Control.SA_Certainty_Chosen_By_User("5");
            // Choosing a certainty disables the close button until the card is graded correct or
            // incorrect, which enables it again.
            Disable_FS_Close_Button();
        }

        private void rb_SA_Very_Click(object sender, RoutedEventArgs e)        
        {
            SAW_Control.SA_Certainty_Chosen_By_User("4");
            Disable_FS_Close_Button();
        }

        private void rb_SA_Moderately_Click(object sender, RoutedEventArgs e)
        {
            SAW_Control.SA_Certainty_Chosen_By_User("3");
            Disable_FS_Close_Button();
        }

        private void rb_SA_Slightly_Click(object sender, RoutedEventArgs e)
        {
            SAW_Control.SA_Certainty_Chosen_By_User("2");
            Disable_FS_Close_Button();
        }

        private void rb_SA_Notatall_Click(object sender, RoutedEventArgs e)
        {
            SAW_Control.SA_Certainty_Chosen_By_User("1");
            Disable_FS_Close_Button();
        }

        private void rb_SA_Correct_Click(object sender, RoutedEventArgs e)
        {
            // Grading passes "C" for correct or "I" for incorrect and ends the step started by the
            // certainty choice, so the close button is enabled again.
            SAW_Control.SA_Graded_By_User("C");
            Enable_FS_Close_Button();
        }

        private void rb_SA_Incorrect_Click(object sender, RoutedEventArgs e)
        {
            SAW_Control.SA_Graded_By_User("I");
            Enable_FS_Close_Button();
        }
        #endregion
       
        // *****************************************************************************************************************************

        #region Self Assessment Close Routine

        private void btnSA_Close_Click(object sender, RoutedEventArgs e)
        {
            // Close acts in two stages. While the work area is enabled it saves the current card's
            // results and returns to the level panel. Only a second close, with the work area
            // disabled, leaves self-assessment.
            if (SAW_Control.Grid_SA_Work_Area.IsEnabled)
            {
                SAW_Control.SA_Update_certainty_and_answer();

                SAW_Control.SA_Update_card_id_setting();

                SAW_Control.SA_Work_Area_Controls.Visibility = Visibility.Hidden;

                Run_Control_Learning_Mode_Animation("Hide", SAW_Control.Grid_SA_Work_Area.Name, SAW_Control);

                Util_Animation.Enable_Grid(SAW_Control.Grid_SA_Work_Area, false);

                SAW_Control.rb_SA_Extremely.Click -= new RoutedEventHandler(rb_SA_Extremely_Click);
                SAW_Control.rb_SA_Very.Click -= new RoutedEventHandler(rb_SA_Very_Click);
                SAW_Control.rb_SA_Moderately.Click -= new RoutedEventHandler(rb_SA_Moderately_Click);
                SAW_Control.rb_SA_Slightly.Click -= new RoutedEventHandler(rb_SA_Slightly_Click);
                SAW_Control.rb_SA_Notatall.Click -= new RoutedEventHandler(rb_SA_Notatall_Click);
                SAW_Control.rb_SA_Correct.Click -= new RoutedEventHandler(rb_SA_Correct_Click);
                SAW_Control.rb_SA_Incorrect.Click -= new RoutedEventHandler(rb_SA_Incorrect_Click);

                // The level panel's counts and percentages are reset before it is shown again, so
                // it does not display totals from the assessment that just ended.
                SAL_Control.Reset_Counts_Percents_etc();

                Current_Help_Topic = "SA_status.htm";

                // Restore the Self_Assessment level panel again...

                Run_Control_Learning_Mode_Animation("Show", SAL_Control.Grid_SA_Level_Area.Name, SAL_Control);
                Util_Animation.Enable_Grid(SAL_Control.Grid_SA_Level_Area, true);
                // Returns here without restoring the tree or homepage; the full-screen header and
                // close button stay active.
                return;
            }

            // Final exit: the level settings are saved, then the start handler added in
            // Self_Assessment_Method is removed.
            SAL_Control.Save_Self_Assessment_Settings();

            SAL_Control.btn_Start_SA.Click -= new RoutedEventHandler(btn_Start_SA_Click);

            Run_Control_Learning_Mode_Animation("Hide", Grid_SA_Level.Name, this);
            Run_Control_Learning_Mode_Animation("Hide", Grid_Full_Screen_Header.Name, this);
            Run_TCD_Animation("Hide", Grid_Full_Screen_TCD);

            Util_Animation.Enable_Grid(Grid_SA_Level, false);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, false);
            Util_Animation.Enable_Grid(Grid_Full_Screen_TCD, false);

            Current_Help_Topic = null;

            // Detaches btnSA_Close_Click from the shared close button, then restores the program
            // close button, menus, tree and homepage.
            Control_FS_Close_Button(Visibility.Collapsed, btnSA_Close_Click, false);
            Program_Close_Button_Enable();
            Set_mnu_items_about__options_and_updates_isenabled(true);

            Animate_Tree_And_Homepage("Show");
            Enable_Grid_Left_And_Show_Deck_Options(true);

            Nav_Tree.Tree.Focus();
        }
        #endregion
         
        // *****************************************************************************************************************************
    }
}
