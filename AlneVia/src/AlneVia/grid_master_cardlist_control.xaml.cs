/*
 * A WPF user control for browsing and editing the cards of one deck: a list, question and answer
 * panes, navigation, reorder, add, insert, delete and search by code number. Card data lives in
 * shared MainWindow state (cards, _ocards, Number_Of_Cards, MaxCardSub, deckid), and DB_Util
 * writes each change to the database before the lists are reloaded. The string fields AED_Mode and
 * FS_OpType record the current operation so that the confirmation overlay's OK and Cancel handlers
 * know what to finish. Edits to question and answer are held to seven lines: a snapshot taken
 * before each key or paste is restored when a change goes over the limit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AlneVia.common_code;
using AlneVia.common_code.classes;
using AlneVia.common_code.stringfiles;
using System.Windows.Input;

namespace AlneVia
{
    public partial class Grid_Master_Cardlist_Control : UserControl
    {
        /// <summary>
        /// Names the operation a full-screen confirmation belongs to ("AED_EDIT", "AED_APPEND",
        /// "AED_INSERT", "AED_DELETE" or "AED_BROWSE"); FS_Msg_OK_Cancel_OK and
        /// FS_Msg_OK_Cancel_Cancel branch on it.
        /// </summary>
        internal string FS_OpType = string.Empty;

        /// <summary>
        /// Zero-based index of the selected card in MainWindow.cards and MainWindow._ocards, copied
        /// from CardlistView.SelectedIndex; -1 when nothing is selected.
        /// </summary>
        internal int Current_AED_Card = -1;
        /// <summary>
        /// Set true by the question and answer TextChanged handlers and reset when entering or
        /// leaving edit mode; cancelling asks for confirmation only when it is true.
        /// </summary>
        bool Card_Edited;

        /// <summary>
        /// When false, AED_Reset_Search_Components does nothing; AEDSelectItem clears it while it
        /// moves the selection so the "Card found." feedback survives the SelectionChanged handler.
        /// </summary>
        bool AED_Reset_Search = true;
        /// <summary>
        /// Last search text that parsed as a non-negative number; the search box reverts to it when
        /// new input does not parse.
        /// </summary>
        string previous_AEDSearchBox_Text;

        /// <summary>
        /// Current screen mode: "AED_BROWSE", "AED_EDIT", "AED_APPEND", "AED_INSERT" or
        /// "AED_DELETE".
        /// </summary>
        internal string AED_Mode = string.Empty;

        /// <summary>
        /// Caret position in the question or answer box just before the last key or paste, restored
        /// when a change goes over seven lines.
        /// </summary>
        internal int o_caret_index;
        /// <summary>
        /// A spare TextBox whose Text holds the question or answer text as it was before the last
        /// key or paste, so a change that goes over seven lines can be undone.
        /// </summary>
        TextBox original = new TextBox();
        /// <summary>
        /// "q" or "a": which edit box raised the too-many-lines message, so its OK button returns
        /// focus there.
        /// </summary>
        internal string AED_came_from_q_or_a = string.Empty;
        string pasted_text = string.Empty;

        /// <summary>
        /// True between a text paste and the TextChanged it causes; picks the paste wording of the
        /// seven-line message.
        /// </summary>
        bool FromPaste = false;

        /// <summary>
        /// Enabled states of Save and Cancel saved by Display_TML_Msg_OK and put back when that
        /// message's OK is clicked.
        /// </summary>
        bool btnSave_State;
        bool btnCancel_State;
        
        public Grid_Master_Cardlist_Control()
        {
            InitializeComponent();
        }

        public void Set_Focus_On_Add_Button()
        {
            // Calls both Focus and Keyboard.Focus so the Add button gets logical and keyboard
            // focus.
            btnAdd.Focus();
            Keyboard.Focus(btnAdd);
        }




        #region FS OK Message Handling (Screen Full) 

        void Display_Message_FS_OK(string param_msg1, string param_msg2)
        {
            // Disables the whole card grid while the overlay is up, so only the overlay's OK
            // button takes input; FS_OK_Msg_Close enables it again.
            Util_Animation.Enable_Grid(Grid_Master_Cardlist, false);

            lbl_FS_OK_Msg_Line_1.Content = param_msg1;
            lbl_FS_OK_Msg_Line_2.Content = param_msg2;

            Message_FS_OK.Visibility = Visibility.Visible;
            Message_FS_OK.IsHitTestVisible = true;
            btn_FS_OK_Msg.Focus();
        }

        public void FS_OK_Msg_Close()
        {
            Message_FS_OK.Visibility = Visibility.Hidden;
            Message_FS_OK.IsHitTestVisible = false;

            Util_Animation.Enable_Grid(Grid_Master_Cardlist, true);
        }

        #endregion




        #region FS OK_CANCEL Message Handling (Screen Full)

        void Display_Message_FS_OK_Cancel(string param_msg1, string param_msg2)
        {
            Util_Animation.Enable_Grid(Grid_Master_Cardlist, false);

            lbl_FS_Msg_Line_1.Content = param_msg1;
            lbl_FS_Msg_Line_2.Content = param_msg2;

            // With no first line, its label is hidden and the second line moves up (top margin 23
            // instead of 35). param_msg1 is trimmed first, so an all-blank first line also counts
            // as empty.
            if(string.IsNullOrEmpty(param_msg1.Trim()))
            {
                lbl_FS_Msg_Line_1.Visibility = Visibility.Hidden;
                lbl_FS_Msg_Line_2.Margin = new Thickness(20,23,6,0);
            }
            else
            {
                lbl_FS_Msg_Line_1.Visibility = Visibility.Visible;
                lbl_FS_Msg_Line_2.Margin = new Thickness(20, 35, 6, 0);
            }

            Message_FS_OK_Cancel.Visibility = Visibility.Visible;
            Message_FS_OK_Cancel.IsHitTestVisible = true;
            // Focus starts on Cancel, so pressing Enter does not confirm the operation by
            // accident.
            btn_FS_Msg_Cancel.Focus();
        }

        /// <summary>
        /// Runs when the user confirms. It finishes the operation named in FS_OpType, then returns
        /// to browse mode and enables the grid again; for any other FS_OpType only the overlay is
        /// hidden.
        /// </summary>
        public void FS_Msg_OK_Cancel_OK()
        {
            Message_FS_OK_Cancel.Visibility = Visibility.Hidden;
            Message_FS_OK_Cancel.IsHitTestVisible = false;

            if(FS_OpType == "AED_APPEND" || FS_OpType == "AED_INSERT" || 
                FS_OpType =="AED_EDIT" || FS_OpType == "AED_DELETE")
            {

                if(FS_OpType == "AED_DELETE")
                {
                    // A confirmed delete removes the selected card from the database and reloads
                    // the list.
                    AED_Delete_Card(MainWindow.cards[Current_AED_Card].id, Current_AED_Card);
                }
                else if(FS_OpType == "AED_EDIT")
                {
                    // A confirmed cancel of an edit restores the stored question and answer and
                    // leaves edit mode.
                    AED_Cancel_Edit_Changes_To_Card();
                }
                else if(FS_OpType == "AED_APPEND" || FS_OpType == "AED_INSERT")
                {
                    // Cancelling an append or insert deletes the blank card that was written to
                    // the database when the append or insert began.
                    AED_Delete_Card(MainWindow.cards[Current_AED_Card].id, Current_AED_Card);

                    AEDquestion.Clear();                                  
                    AEDanswer.Clear();

                    Set_AED_Screen_To_Non_Edit_Mode();

                    AED_Show_Question_In_Browse_Mode();
                    AED_Show_Answer_In_Browse_Mode();
                }

                AED_Mode = "AED_BROWSE";
                FS_OpType = "AED_BROWSE";
                Util_Animation.Enable_Grid(Grid_Master_Cardlist, true);
            }
        }

        /// <summary>
        /// Runs when the user declines. For a delete, the card is kept and the screen returns to
        /// browse mode. For an edit, append or insert, edit mode goes on and focus goes back to the
        /// Cancel button.
        /// </summary>
        public void FS_Msg_OK_Cancel_Cancel()
        {
            Message_FS_OK_Cancel.Visibility = Visibility.Hidden;
            Message_FS_OK_Cancel.IsHitTestVisible = false;

            if ((FS_OpType == "AED_DELETE"))
            {
                AED_Mode = "AED_BROWSE";
                FS_OpType = "AED_BROWSE";
                Util_Animation.Enable_Grid(Grid_Master_Cardlist, true);
                btnAdd.Focus();
            }
            else if((FS_OpType == "AED_EDIT" || FS_OpType == "AED_APPEND" ||
                FS_OpType == "AED_INSERT"))
            {
                Util_Animation.Enable_Grid(Grid_Master_Cardlist, true);
                btnCancel.Focus();
            }
        }


        /// <summary>
        /// Tab moves between the overlay's two buttons, and the key is marked handled, so focus
        /// stays inside the overlay while the grid behind it is disabled.
        /// </summary>
        private void btn_FS_Msg_OK_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                btn_FS_Msg_Cancel.Focus();
                e.Handled = true;
            }
        }

        private void btn_FS_Msg_Cancel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                btn_FS_Msg_OK.Focus();
                e.Handled = true;
            }
        }

        #endregion





        #region TML Message Handling (Too Many Lines)

        /// <summary>
        /// Shows the too-many-lines (or paste-format) message at the given margin and height. It
        /// disables both edit areas and both Save and Cancel, after saving their enabled states so
        /// btn_TML_OK_Msg_Click can put them back exactly.
        /// </summary>
        void Display_TML_Msg_OK(string param_msg1, string param_msg2, string Q_or_A, Thickness Thickness_parm, int height_parm)
        {
            TML_Grid.Margin = Thickness_parm;
            TML_Grid.Height = height_parm;

            lbl_TML_Msg_Line_1.Content = param_msg1;
            lbl_TML_Msg_Line_2.Content = param_msg2;

            // The label is hidden; it only carries "q" or "a" for the message.
            lbl_TML_Q_or_A.Visibility = Visibility.Hidden;
            lbl_TML_Q_or_A.Content = Q_or_A;
            
            AEDborderQ.IsEnabled = false;
            AEDborderA.IsEnabled = false;

            AEDquestionE.IsEnabled = false;
            AEDanswerE.IsEnabled = false;

            btnCancel_State = btnCancel.IsEnabled;
            btnSave_State = btnSave.IsEnabled;

            btnSave.IsEnabled = false;
            btnCancel.IsEnabled = false;

            Message_Too_Many_Lines.Visibility = Visibility.Visible;
            Message_Too_Many_Lines.IsHitTestVisible = true;
            btn_TML_OK_Msg.Focus();
        }

        /// <summary>
        /// Closes the seven-line message, enables the edit areas again, puts back the saved Save
        /// and Cancel states, and returns focus and caret to the box named by AED_came_from_q_or_a.
        /// </summary>
        private void btn_TML_OK_Msg_Click(object sender, RoutedEventArgs e)
        {
            if (FromPaste)
            {
                FromPaste = false;
            }

            Message_Too_Many_Lines.Visibility = Visibility.Hidden;
            Message_Too_Many_Lines.IsHitTestVisible = false;

            AEDborderQ.IsEnabled = true;
            AEDborderA.IsEnabled = true;

            AEDquestionE.IsEnabled = true;
            AEDanswerE.IsEnabled = true;

            btnSave.IsEnabled = btnSave_State;
            btnCancel.IsEnabled = btnCancel_State;

            if (AED_came_from_q_or_a == "q")
            {
                AEDquestionE.Focus();
                AEDquestionE.CaretIndex = o_caret_index;
            }
            else if (AED_came_from_q_or_a == "a")
            {
                AEDanswerE.Focus();
                AEDanswerE.CaretIndex = o_caret_index;
            }
        }

        /// <summary>
        /// The message has a single button, so Tab refocuses the same button and focus cannot leave
        /// the overlay.
        /// </summary>
        private void btn_TML_OK_Msg_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                btn_TML_OK_Msg.Focus();
                e.Handled = true;
            }
        }

        #endregion




        #region Graduated Cardlist

        /// <summary>
        /// Prepares the control for a deck: clears the search, sets the search prefix to the alpha
        /// code followed by a dash, shows "0 of 0", empties both browse panes and sets browse mode.
        /// </summary>
        public void Open_GAED_Control_Setup(string AED_alpha_code)
        {
            AED_Reset_Search_Components();
            AEDSearchPrefixBox.Text = AED_alpha_code + strings_aed.dash;

            lblMCLCardNumbers.Content = "0 of 0";

            AEDquestion.Clear();    
            AEDanswer.Clear();

            AED_Show_Question_In_Browse_Mode();
            AED_Show_Answer_In_Browse_Mode();

            AED_Mode = "AED_BROWSE";
            FS_OpType = "AED_BROWSE";
        }



        /// <summary>
        /// Runs before a paste into the question box. When the clipboard has no data that is or can
        /// be converted to text, the paste is cancelled and a message is shown. Otherwise the box's
        /// current text and caret are saved, so AEDquestionE_TextChanged can undo the paste if it
        /// makes more than seven lines.
        /// </summary>
        public void AED_Q_OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            pasted_text = string.Empty;

            string q_or_a;
            string msg1;
            string msg2;
            Thickness msg_margin;
            
            if (!e.SourceDataObject.GetDataPresent(DataFormats.Text, true))
            {
                e.CancelCommand();

                AED_came_from_q_or_a = "q";
                q_or_a = "q";
                msg1 = "Content cannot be pasted into question. Paste content is not in,";
                msg2 = "or cannot be automatically converted to, a compatible format.";
                msg_margin = new Thickness(490, 270, 10, 0);
                Display_TML_Msg_OK(msg1, msg2, q_or_a, msg_margin, 110);
            }
            else 
            {
                // Marks the next TextChanged as coming from a paste so the paste wording of the
                // seven-line message is used.
                FromPaste = true;
                TextBox t = sender as TextBox;
                original.Text = t.Text;
                o_caret_index = t.CaretIndex;

                pasted_text = e.SourceDataObject.GetData(DataFormats.Text) as string;
            }
        }



        /// <summary>
        /// Same as AED_Q_OnPaste for the answer box; the message is placed higher (top margin 154
        /// instead of 270).
        /// </summary>
        public void AED_A_OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            pasted_text = string.Empty;

            string q_or_a;
            string msg1;
            string msg2;
            Thickness msg_margin;

            if (!e.SourceDataObject.GetDataPresent(DataFormats.Text, true))
            {
                e.CancelCommand();

                AED_came_from_q_or_a = "a";
                q_or_a = "a";
                msg1 = "Content cannot be pasted into answer. Paste content is not in,";
                msg2 = "or cannot be automatically converted to, a compatible format.";
                msg_margin = new Thickness(490, 154, 10, 0);
                Display_TML_Msg_OK(msg1, msg2, q_or_a, msg_margin, 110);
            }
            else 
            {
                FromPaste = true;
                TextBox t = sender as TextBox;
                original.Text = t.Text;
                o_caret_index = t.CaretIndex;

                pasted_text = e.SourceDataObject.GetData(DataFormats.Text) as string;
            }
        }



        /// <summary>
        /// Returns the screen to browse state: edit buttons as for browsing, move and navigation
        /// buttons for the current index, search and list enabled when the deck has cards, edit
        /// boxes read-only and out of the tab order, and line numbers and end-of-line marks
        /// cleared.
        /// </summary>
        public void Set_AED_Screen_To_Non_Edit_Mode()
        {
            Set_AEDCards_Edit_Buttons_No_Edit();
            Set_AEDCards_Move_Buttons();
            Set_AEDCards_Navigation_Buttons();
            AEDCards_Searchbox_State_Available(true);

            Enable_CardlistView(true);
            Set_Question_Answer_ReadOnly(true);
            Set_Question_Answer_As_TabStops(false);
            Hide_All_Question_Numbers();
            Clear_All_Question_End_Of_Line_Indicators();
            Hide_All_Answer_Numbers();
            Card_Edited = false;
        }

        /// <summary>
        /// Selects, scrolls to and focuses the row at parm_index. With an empty deck, focus goes to
        /// the Add button instead.
        /// </summary>
        public void Set_AED_CardlistView_Focus(int parm_index)
        {
            if (MainWindow.Number_Of_Cards > 0)
            {

                CardlistView.SelectedIndex = parm_index;
                CardlistView.ScrollIntoView(parm_index);
                CardlistView.Focus();
                CardlistView.Refresh();

                // The container is null when the row has not been generated yet, so the row itself
                // gets keyboard focus only when it exists.
                ListViewItem lvi =
                       CardlistView.ItemContainerGenerator.ContainerFromIndex(parm_index) as ListViewItem;

                if (lvi != null)
                {
                    lvi.Focus();
                    CardlistView.Refresh();
                }
            }
            else
            {
                btnAdd.Focus();
            }
        }


        /// <summary>
        /// Rebuilds the list from MainWindow._ocards and selects param_focus_index. The caller must
        /// pass a valid index whenever the deck has cards, because _ocards is indexed with it
        /// directly.
        /// </summary>
        public void Load_Cardlist(int param_focus_index)
        {
            // The handler is detached while the DataContext is replaced, so the list's selection
            // changes during the reload do not run it with a passing index.
            CardlistView.SelectionChanged -= CardlistView_SelectionChanged;

            Util_Load_Cards.Load_ocards_Ascending();

            CardlistView.DataContext = MainWindow._ocards;

            CardlistView.SelectionChanged += CardlistView_SelectionChanged;

            if (MainWindow.Number_Of_Cards > 0)
            {
                // Setting SelectedIndex after the handler is attached again runs
                // CardlistView_SelectionChanged, which updates Current_AED_Card, the buttons and
                // the "n of N" label.
                CardlistView.SelectedIndex = param_focus_index;
                AEDquestion.DataContext = MainWindow._ocards[param_focus_index];
                AEDanswer.DataContext = MainWindow._ocards[param_focus_index];
            }
        }

        /// <summary>
        /// Browse-mode buttons: Add is always enabled, Insert, Edit and Delete only when the deck
        /// has cards, and Save and Cancel are off.
        /// </summary>
        private void Set_AEDCards_Edit_Buttons_No_Edit()
        {
            btnAdd.IsEnabled = true;

            if (MainWindow.Number_Of_Cards > 0)
            {
                btnInsert.IsEnabled = true;
                btnEdit.IsEnabled = true;
                btnDelete.IsEnabled = true;
            }
            else
            {
                btnInsert.IsEnabled = false;
                btnEdit.IsEnabled = false;
                btnDelete.IsEnabled = false;
            }

            btnSave.IsEnabled = false;
            btnCancel.IsEnabled = false;
        }

        /// <summary>
        /// In append or insert mode Save is enabled at once. In edit mode it stays off until a
        /// TextChanged handler sees a change.
        /// </summary>
        private void Set_AEDCards_Edit_Buttons_To_Edit_Mode()
        {
            if (AED_Mode == "AED_APPEND" || AED_Mode == "AED_INSERT")
            {
                btnSave.IsEnabled = true;
            }
            else
            {
                btnSave.IsEnabled = false;
            }

            btnCancel.IsEnabled = true;

            btnEdit.IsEnabled = false;
            btnAdd.IsEnabled = false;
            btnInsert.IsEnabled = false;
            btnDelete.IsEnabled = false;
        }

        private void Set_Question_Answer_ReadOnly(bool param_IsReadOnly)
        {
            AEDquestionE.IsReadOnly = param_IsReadOnly;
            AEDanswerE.IsReadOnly = param_IsReadOnly;
        }

        private void Set_Question_Answer_As_TabStops(bool param_IsTabStop)
        {
            AEDquestionE.IsTabStop = param_IsTabStop;
            AEDanswerE.IsTabStop = param_IsTabStop;
        }

        private void Disable_AEDCards_Move_Buttons()
        {
            btnUp.IsEnabled = false;
            btnUp.IsHitTestVisible = false;
            btnDown.IsEnabled = false;
            btnDown.IsHitTestVisible = false;
        }

        /// <summary>
        /// With no cards, both search boxes are disabled and the prefix is cleared whatever
        /// param_EnabledSetting says; otherwise the prefix is set again from
        /// MainWindow.AED_alpha_code plus a dash.
        /// </summary>
        void AEDCards_Searchbox_State_Available(bool param_EnabledSetting)
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                AEDSearchPrefixBox.IsEnabled = param_EnabledSetting;
                AEDSearchBox.IsEnabled = param_EnabledSetting;
                AEDSearchPrefixBox.Text = MainWindow.AED_alpha_code + strings_aed.dash;
            }
            else
            {
                AEDSearchPrefixBox.IsEnabled = false;
                AEDSearchBox.IsEnabled = false;
                AEDSearchPrefixBox.Text = null;
            }
        }

        /// <summary>
        /// Up is enabled when the card is not the first, Down when it is not the last. For example,
        /// with one card, Current_AED_Card 0 and MaxCardSub 0 leave both disabled.
        /// </summary>
        private void Set_AEDCards_Move_Buttons()
        {
            Disable_AEDCards_Move_Buttons();

            if (MainWindow.Number_Of_Cards > 0)
            {
                if (Current_AED_Card > 0)
                {
                    btnUp.IsEnabled = true;
                    btnUp.IsHitTestVisible = true;
                }

                if (Current_AED_Card < MainWindow.MaxCardSub)
                {
                    btnDown.IsEnabled = true;
                    btnDown.IsHitTestVisible = true;
                }
            }
        }

        private void Disable_AEDCards_Navigation_Buttons()
        {
            btnFirst.IsEnabled = false;
            btnFirst.IsHitTestVisible = false;
            btnPrev.IsEnabled = false;
            btnPrev.IsHitTestVisible = false;
            btnNext.IsEnabled = false;
            btnNext.IsHitTestVisible = false;
            btnLast.IsEnabled = false;
            btnLast.IsHitTestVisible = false;
        }

        /// <summary>
        /// First and Prev follow the same rule as Up, and Next and Last follow Down, so at index 0
        /// of 5 only Next and Last are enabled.
        /// </summary>
        private void Set_AEDCards_Navigation_Buttons()
        {
            Disable_AEDCards_Navigation_Buttons();

            if (MainWindow.Number_Of_Cards > 0)
            {
                if (Current_AED_Card > 0)
                {
                    btnFirst.IsEnabled = true;
                    btnFirst.IsHitTestVisible = true;
                    btnPrev.IsEnabled = true;
                    btnPrev.IsHitTestVisible = true;
                }

                if (Current_AED_Card < MainWindow.MaxCardSub)
                {
                    btnNext.IsEnabled = true;
                    btnNext.IsHitTestVisible = true;
                    btnLast.IsEnabled = true;
                    btnLast.IsHitTestVisible = true;
                }

            }
        }




        /// <summary>
        /// Runs on each selection change, including the ones Load_Cardlist and the navigation
        /// buttons cause. It records the index, clears the search (unless AED_Reset_Search is
        /// false), binds both panes to the card and updates the buttons and label.
        /// </summary>
        private void CardlistView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int number = 0;

            Current_AED_Card = CardlistView.SelectedIndex;

             AED_Reset_Search_Components();
         
            // SelectedIndex is -1 when the selection is cleared; the panes and buttons are then
            // left alone and the label shows "0 of N".
            if (Current_AED_Card <= MainWindow.MaxCardSub && Current_AED_Card >= 0)
            {
                CardlistView.ScrollIntoView(CardlistView.SelectedItem);

                AEDquestion.DataContext = MainWindow._ocards[Current_AED_Card];
                AEDanswer.DataContext = MainWindow._ocards[Current_AED_Card];

                // The label is one-based: index 2 in a five-card deck shows "3 of 5".
                number = Current_AED_Card + 1;

                Set_AEDCards_Navigation_Buttons();
                Set_AEDCards_Move_Buttons();
                Set_AEDCards_Edit_Buttons_No_Edit();
            }

            lblMCLCardNumbers.Content = number.ToString() + " of " + MainWindow.Number_Of_Cards.ToString();
        }



        /// <summary>
        /// An empty deck always leaves the list disabled, whatever EnabledSetting says.
        /// </summary>
        public void Enable_CardlistView(bool EnabledSetting)
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                CardlistView.IsHitTestVisible = EnabledSetting;
                CardlistView.IsEnabled = EnabledSetting;
            }
            else
            {
                CardlistView.IsHitTestVisible = false;
                CardlistView.IsEnabled = false;
            }
        }

        public void AED_Edit_Card()
        {
            AED_Mode = "AED_EDIT";
            Set_AED_Screen_To_Edit_Status();
        }




        /// <summary>
        /// Writes the edited question and answer for the selected card to the database and reloads
        /// the card list. It then patches the matching _ocards fragments so the list rows show the
        /// new text without a full reload, copies the text into the browse panes and leaves edit
        /// mode.
        /// </summary>
        public void AED_Save_Card()
        {
           
            int id = MainWindow.cards[Current_AED_Card].id;

            DB_Util.Update_This_Card(MainWindow.deckid, id, AEDquestionE.Text, AEDanswerE.Text);
            Util_Load_Cards.Load_Card_Content_To_List();
            
            MainWindow._ocards[Current_AED_Card].qfragment = AEDquestionE.Text;
            MainWindow._ocards[Current_AED_Card].afragment = AEDanswerE.Text;

            CardlistView.Items.Refresh();
            
            AED_Show_Question_In_Browse_Mode();
            AED_Show_Answer_In_Browse_Mode();
            AED_Mode = "AED_BROWSE";
            AEDquestion.Text = AEDquestionE.Text;
            AEDquestion.DataContext = MainWindow._ocards[Current_AED_Card];
            AEDanswer.Text = AEDanswerE.Text;
            AEDanswer.DataContext = MainWindow._ocards[Current_AED_Card];
            Set_AED_Screen_To_Non_Edit_Mode();
        }

        /// <summary>
        /// Cancel during an edit, append or insert. When the text has changed, it only shows a
        /// confirmation and FS_Msg_OK_Cancel_OK does the rest. Otherwise it acts at once: an edit
        /// gets its stored text back, and an append or insert has its blank card deleted.
        /// </summary>
        public void AED_Cancel_Card()
        {
            bool Do_Cancel = false;

            if (AED_Mode == "AED_EDIT")
            {
                if (Card_Edited)
                {
                    FS_OpType = "AED_EDIT";
                    Display_Message_FS_OK_Cancel(string.Empty, "Are you sure you want to cancel the changes to this card?");

                }
                else
                {
                    Do_Cancel = true;
                }

                if (Do_Cancel)
                {
                    Restore_Original_AEDCard_Content();

                    Set_AED_Screen_To_Non_Edit_Mode();

                    AED_Show_Question_In_Browse_Mode();
                    AED_Show_Answer_In_Browse_Mode();

                    AED_Mode = "AED_BROWSE";
                    Set_AED_CardlistView_Focus(CardlistView.SelectedIndex);
                }
            }
            else if (AED_Mode == "AED_APPEND" || AED_Mode == "AED_INSERT")
            {
                if (Card_Edited)
                {
                    FS_OpType = AED_Mode;
                    Display_Message_FS_OK_Cancel(string.Empty, "Are you sure you want to cancel adding this card?");

                }
                else
                {
                    Do_Cancel = true;
                }

                if (Do_Cancel)
                {
                    // AED_Delete_Card also sets AED_Mode back to "AED_BROWSE".
                    AED_Delete_Card(MainWindow.cards[Current_AED_Card].id, Current_AED_Card);

                    Set_AED_Screen_To_Non_Edit_Mode();

                    AED_Show_Question_In_Browse_Mode();
                    AED_Show_Answer_In_Browse_Mode();
                }
            }
        }


        /// <summary>
        /// Puts the question and answer as held in MainWindow.cards back into the browse panes,
        /// dropping whatever the edit boxes contain.
        /// </summary>
        private void Restore_Original_AEDCard_Content()
        {
            AEDquestion.Clear();
            AEDanswer.Clear();

            AEDquestion.Text = MainWindow.cards[Current_AED_Card].question;
            AEDanswer.Text = MainWindow.cards[Current_AED_Card].answer;
        }

        /// <summary>
        /// Swaps the read-only question pane for its edit box and copies the current text in. The
        /// copy raises AEDquestionE_TextChanged, which is why Set_AED_Screen_To_Edit_Status resets
        /// Card_Edited and the buttons afterwards.
        /// </summary>
        void AED_Show_Question_In_Edit_Mode()
        {
            AEDquestion.Visibility = Visibility.Hidden;
            AEDquestionE.Clear();
            AEDquestionE.Visibility = Visibility.Visible;
            AEDquestionE.Text  = AEDquestion.Text;
            QNUM_Grid.Visibility = Visibility.Visible;
            QEOL_Grid.Visibility = Visibility.Visible;
        }

        public void AED_Show_Question_In_Browse_Mode()
        {
            AEDquestionE.Visibility = Visibility.Hidden;
            QNUM_Grid.Visibility = Visibility.Hidden;
            QEOL_Grid.Visibility = Visibility.Hidden;
            AEDquestion.Visibility = Visibility.Visible;
        }


        void AED_Show_Answer_In_Edit_Mode()
        {
            AEDanswer.Visibility = Visibility.Hidden;
            AEDanswerE.Clear();
            AEDanswerE.Visibility = Visibility.Visible;
            AEDanswerE.Text = AEDanswer.Text;
            ANUM_Grid.Visibility = Visibility.Visible;
            AEOL_Grid.Visibility = Visibility.Visible;
        }

        public void AED_Show_Answer_In_Browse_Mode()
        {
            AEDanswerE.Visibility = Visibility.Hidden;
            ANUM_Grid.Visibility = Visibility.Hidden;
            AEOL_Grid.Visibility = Visibility.Hidden;
            AEDanswer.Visibility = Visibility.Visible;
        }





        /// <summary>
        /// Enters edit mode for the selected card. The list, navigation, move and search controls
        /// are locked, the edit boxes are made writable and filled, and line numbers and
        /// end-of-line marks are drawn.
        /// </summary>
        void Set_AED_Screen_To_Edit_Status()
        {
            AED_Reset_Search_Components();
            Enable_CardlistView(false);

            Disable_AEDCards_Navigation_Buttons();
            Disable_AEDCards_Move_Buttons();
            AEDCards_Searchbox_State_Available(false);

            Set_Question_Answer_ReadOnly(false);
            Set_Question_Answer_As_TabStops(true);

            AED_Show_Question_In_Edit_Mode();
            AED_Show_Answer_In_Edit_Mode();
            AEDquestionE.Refresh();
            
            Show_Question_Numbers();
            Show_Answer_Numbers();
            Show_Question_End_Of_Line_Values();
            Show_Answer_End_Of_Line_Values();

            // Filling the edit boxes ran the TextChanged handlers, which set Card_Edited and
            // enabled Save. Resetting them here, and setting the buttons after the copy, makes an
            // edit start unchanged.
            Card_Edited = false;

            Set_AEDCards_Edit_Buttons_To_Edit_Mode();

            AEDquestionE.Focus();
        }



        /// <summary>
        /// Appends a blank card at the end of the deck. It is written to the database first, read
        /// back, and added to both MainWindow.cards and _ocards, and then the screen enters edit
        /// mode on it. When the deck is already at MW_Const.Maximum_CPD cards, a message is shown
        /// and nothing is added.
        /// </summary>
        public void AED_Append_Card(string alphacode)
        {


            if (DB_Util.Get_Number_Of_Cards_In_This_Deck(MainWindow.deckid) >= MW_Const.Maximum_CPD)
            {
                Display_Message_FS_OK("New card cannot be added.", "Maximum limit of " + MW_Const.Maximum_CPD + " cards for this deck has been reached.");
                return;
            }

            AED_Mode = "AED_APPEND";

            int append_position = -1;
            int new_card_id = DB_Util.Set_Next_Card_Number();
            // Positions are one-based, so a deck of 5 cards gives the new card position 6, which
            // becomes list index 5 and MaxCardSub 5.
            int new_card_position = MainWindow.Number_Of_Cards + 1;
            int new_code_num = Util.Generate_New_Deck_CodeNum(MainWindow.deckid);
            // For example, alphacode "AB" and code number 12 give "AB-12".
            string new_code_full = alphacode + "-" + new_code_num;


            DB_Util.Insert_New_Card(MainWindow.deckid, new_card_id, null, null,
                new_card_position, new_card_position,
                alphacode, new_code_num, new_code_full);


            Card newcard = DB_Util.Get_This_Card(MainWindow.deckid, new_card_id);

            MainWindow.cards.Add(newcard);

            MainWindow.Number_Of_Cards = MainWindow.cards.Count;
            MainWindow.MaxCardSub = MainWindow.Number_Of_Cards - 1;
            append_position = MainWindow.MaxCardSub;

            // The list row mirrors the new Card's fields, with saanswer and sacertain shown as
            // grade and certainty.
            Ocard newone = new Ocard();

            newone.id = MainWindow.cards[append_position].id;
            newone.qfragment = MainWindow.cards[append_position].question;
            newone.afragment = MainWindow.cards[append_position].answer;
            newone.pos = MainWindow.cards[append_position].pos;
            newone.manualshuffledpos = MainWindow.cards[append_position].manualshuffledpos;
            newone.autoshuffledpos = MainWindow.cards[append_position].autoshuffledpos;
            newone.grade = MainWindow.cards[append_position].saanswer;
            newone.certainty = MainWindow.cards[append_position].sacertain;
            newone.codealpha = MainWindow.cards[append_position].codealpha;
            newone.codenum = MainWindow.cards[append_position].codenum;
            newone.deckcode = MainWindow.cards[append_position].deckcode;

            MainWindow._ocards.Add(newone);

            // Setting SelectedIndex runs the SelectionChanged handler, which sets Current_AED_Card
            // to the new card before edit mode starts.
            CardlistView.SelectedIndex = append_position;
            Set_AED_Screen_To_Edit_Status();
        }

        /// <summary>
        /// Inserts a blank card in place of the selected one and moves the selected card and those
        /// after it down by one. The database positions are shifted before the new card is written,
        /// so it takes the freed position; the in-memory list is then updated and reloaded. It is
        /// subject to the same card limit as append.
        /// </summary>
        public void AED_Insert_Card(string alphacode)
        {

            if (DB_Util.Get_Number_Of_Cards_In_This_Deck(MainWindow.deckid) >= MW_Const.Maximum_CPD)
            {
                Display_Message_FS_OK("New card cannot be added.", "Maximum limit of " + MW_Const.Maximum_CPD + " cards for this deck has been reached.");
                return;
            }

            AED_Mode = "AED_INSERT";

            int new_card_id = DB_Util.Set_Next_Card_Number();
            int new_card_position = 0;

            if (MainWindow.Number_Of_Cards > 0)
            {
                // The one-based position of the selected card becomes the new card's position:
                // with Current_AED_Card 2, the new card gets position 3 and list index 2, and the
                // old card at index 2 moves to index 3.
                new_card_position = Current_AED_Card + 1;
            }
            else
            {
                new_card_position = 1;
            }

            int insert_position = new_card_position - 1;
            
            // In the manual shuffle order the new card goes to the end, one past the current
            // count.
            int new_card_manual_shuffled_pos = MainWindow.Number_Of_Cards + 1;

            DB_Util.Update_Increment_Deck_Card_Positions(MainWindow.deckid, new_card_position);

            int new_code_num = Util.Generate_New_Deck_CodeNum(MainWindow.deckid);
            string new_code_full = alphacode + "-" + new_code_num;

            DB_Util.Insert_New_Card(MainWindow.deckid, new_card_id, null, null,
                new_card_position, new_card_manual_shuffled_pos,
                alphacode, new_code_num, new_code_full);

            int i;
            // The cards from the selected one to the last each gain one position, matching the
            // shift already written to the database.
            for (i = Current_AED_Card; i <= MainWindow.MaxCardSub; i++)
            {
                MainWindow.cards[i].pos = MainWindow.cards[i].pos + 1;
            }

            Card newcard = DB_Util.Get_This_Card(MainWindow.deckid, new_card_id);

            MainWindow.cards.Insert(insert_position, newcard);

            MainWindow.Number_Of_Cards = MainWindow.cards.Count;
            MainWindow.MaxCardSub = MainWindow.Number_Of_Cards - 1;

            Load_Cardlist(insert_position);
            Set_AED_Screen_To_Edit_Status();


        }

    
        /// <summary>
        /// Only asks for confirmation; the card is deleted by the overload below once
        /// FS_Msg_OK_Cancel_OK runs.
        /// </summary>
        public void AED_Delete_Card()
        {
            AED_Mode = "AED_DELETE";
            FS_OpType = "AED_DELETE";

            AED_Reset_Search_Components();
            Display_Message_FS_OK_Cancel("Deleting this card cannot be undone.", "Are you sure you want to delete this card?");
        }

        public void AED_Cancel_Edit_Changes_To_Card()
        {
                    Restore_Original_AEDCard_Content();

                    Set_AED_Screen_To_Non_Edit_Mode();

                    AED_Show_Question_In_Browse_Mode();
                    AED_Show_Answer_In_Browse_Mode();

                    AED_Mode = "AED_BROWSE";
                    Set_AED_CardlistView_Focus(CardlistView.SelectedIndex);
        }


        /// <summary>
        /// Deletes the card with card_id at current_index and keeps the deck's position, manual
        /// shuffle and auto shuffle orders without gaps. It then reloads the list and selects a
        /// neighbour.
        /// </summary>
        public void AED_Delete_Card(int card_id, int current_index)
        {
            int focus_index = -1;

            // Chooses the row to select afterwards. Deleting the last of 5 (index 4) selects 3.
            // Deleting index 2 selects 2, which is now the card that followed. Deleting the only
            // card (index 0, MaxCardSub 0) gives -1 and empties the panes.
            if (current_index == MainWindow.MaxCardSub)
            {
                focus_index = current_index - 1;
            }
            else if (current_index == 0)
            {
                if (MainWindow.Number_Of_Cards > 1)
                {
                    focus_index = 0;
                }
                else
                {
                    focus_index = -1;
                }
            }
            else
            {
                focus_index = current_index;
            }

            if (focus_index == -1)
            {
                AEDquestion.Clear();
                AEDanswer.Clear();
                lblMCLCardNumbers.Content = "0 of 0";
            }

            DB_Util.Delete_This_SL_Card(MainWindow.deckid, card_id);

            
            // The three orderings are read from MainWindow.cards before Load_Card_Content_To_List
            // reloads it, while the deleted card is still at current_index.
            int deleted_card_pos = MainWindow.cards[current_index].pos;
            int manual_shuffled_deleted_card_pos = MainWindow.cards[current_index].manualshuffledpos;
            int auto_shuffled_deleted_card_pos = MainWindow.cards[current_index].autoshuffledpos;

            DB_Util.Update_Decrement_Deck_Card_Positions(MainWindow.deckid, deleted_card_pos);

            DB_Util.Update_Decrement_Deck_Card_Manual_Shuffled_Positions(MainWindow.deckid, manual_shuffled_deleted_card_pos);

            DB_Util.Update_Decrement_Deck_Card_Auto_Shuffled_Positions(MainWindow.deckid, auto_shuffled_deleted_card_pos);

            Util_Load_Cards.Load_Card_Content_To_List();

            Load_Cardlist(focus_index);
            Set_AEDCards_Edit_Buttons_No_Edit();
            Enable_CardlistView(true);
            AEDCards_Searchbox_State_Available(true);

            AED_Mode = "AED_BROWSE";
            btnAdd.Focus();
        }






        /// <summary>
        /// Navigation only changes SelectedIndex; the SelectionChanged handler updates
        /// Current_AED_Card, the panes and the buttons.
        /// </summary>
        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.MaxCardSub >= 0)
                CardlistView.SelectedIndex = 0;
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (Current_AED_Card < MainWindow.MaxCardSub)
                CardlistView.SelectedIndex = Current_AED_Card + 1;
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            if (Current_AED_Card > 0)
                CardlistView.SelectedIndex = Current_AED_Card - 1;
        }

        private void btnLast_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.MaxCardSub >= 0)
                CardlistView.SelectedIndex = MainWindow.MaxCardSub;
        }

        /// <summary>
        /// Moves the selected card up by swapping its position value with the card above in the
        /// database, then reloads and selects it at its new index. For example, index 3 at position
        /// 4 and index 2 at position 3 end with the moved card at position 3, index 2.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            int top_pos;
            int bot_pos;

            if (MainWindow.Number_Of_Cards > 1)
            {
                AED_Reset_Search_Components();

                if (CardlistView.SelectedIndex > 0)
                {
                    top_pos = MainWindow._ocards[CardlistView.SelectedIndex].pos;
                    bot_pos = MainWindow._ocards[CardlistView.SelectedIndex - 1].pos;

                    DB_Util.Update_This_Card_Position(MainWindow.deckid, MainWindow._ocards[CardlistView.SelectedIndex - 1].id, top_pos);
                    DB_Util.Update_This_Card_Position(MainWindow.deckid, MainWindow._ocards[CardlistView.SelectedIndex].id, bot_pos);
                    Util_Load_Cards.Load_Card_Content_To_List();
                    Load_Cardlist(CardlistView.SelectedIndex - 1);
                }
            }
        }

        /// <summary>
        /// Same as btnUp_Click but swaps with the card below, and the moved card is selected at the
        /// next index.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            int top_pos;
            int bot_pos;

            if (MainWindow.Number_Of_Cards > 1)
            {
                AED_Reset_Search_Components();

                if (CardlistView.SelectedIndex < MainWindow.MaxCardSub)
                {
                    top_pos = MainWindow._ocards[CardlistView.SelectedIndex].pos;
                    bot_pos = MainWindow._ocards[CardlistView.SelectedIndex + 1].pos;

                    DB_Util.Update_This_Card_Position(MainWindow.deckid, MainWindow._ocards[CardlistView.SelectedIndex + 1].id, top_pos);
                    DB_Util.Update_This_Card_Position(MainWindow.deckid, MainWindow._ocards[CardlistView.SelectedIndex].id, bot_pos);
                    Util_Load_Cards.Load_Card_Content_To_List();
                    Load_Cardlist(CardlistView.SelectedIndex + 1);
                }
            }
        }


        /// <summary>
        /// Empties the search box and its feedback and disables Find, unless AED_Reset_Search is
        /// false.
        /// </summary>
        public void AED_Reset_Search_Components()
        {
            if (AED_Reset_Search)
            {
                AEDSearchBox.Text = string.Empty;
                Label_AED_Search_Feedback.Content = string.Empty;
                btnAEDFindCard.IsEnabled = false;
                previous_AEDSearchBox_Text = string.Empty;
            }
        }


        /// <summary>
        /// Keeps the search box to non-negative numbers. Accepted text is trimmed and remembered,
        /// and anything else is put back to the last accepted text with the caret at its end. For
        /// example, typing "12a" after "12" leaves "12". An empty box clears the memory and
        /// disables Find.
        /// </summary>
        private void AEDSearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {

            if (String.IsNullOrEmpty(((TextBox)sender).Text))
            {
                previous_AEDSearchBox_Text = string.Empty;
                btnAEDFindCard.IsEnabled = false;
                return;
            }
            else
            {
                double search_number = 0.0d;
                if (double.TryParse(((TextBox)sender).Text, out search_number) == true && search_number >= 0.0d)
                {
                    previous_AEDSearchBox_Text = ((TextBox)sender).Text.Trim();
                    ((TextBox)sender).Text = previous_AEDSearchBox_Text;
                    ((TextBox)sender).SelectionStart = ((TextBox)sender).Text.Length;
                    Label_AED_Search_Feedback.Content = string.Empty;
                    btnAEDFindCard.IsEnabled = true;
                }
                else
                {
                    ((TextBox)sender).Text = previous_AEDSearchBox_Text;
                    ((TextBox)sender).SelectionStart = ((TextBox)sender).Text.Length;
                }
            }
        }

     
        /// <summary>
        /// Searches MainWindow.cards in order for the first card whose codenum, as a string, equals
        /// the search text exactly, so "7" finds code number 7 but "07" does not.
        /// </summary>
        private void AEDSelectItem(object sender, RoutedEventArgs e)
        {
            string xsearch = AEDSearchBox.Text;
            bool found = false;
            int foundindex = -1;

            if (MainWindow.cards.Count > 0)
            {
                int i = 0;
                while (i < MainWindow.cards.Count && found == false)
                {
                    if (MainWindow.cards[i].codenum.ToString() == xsearch)
                    {
                        foundindex = i;
                        found = true;
                    }
                    else
                    {
                        i = i + 1;
                    }
                }
            }
            if (found)
            {
                Label_AED_Search_Feedback.Content = "Search complete.  Card found.";
                // The flag is turned off while the row is selected, so the SelectionChanged
                // handler does not wipe the "Card found." feedback and the search text.
                AED_Reset_Search = false;
                Set_AED_CardlistView_Focus(foundindex);
                AED_Reset_Search = true;
            }
            else
            {
                Label_AED_Search_Feedback.Content = "Search complete.  No matches found.";
                AEDSearchBox.Focus();
            }
            btnAEDFindCard.IsEnabled = false;
        }



        /// <summary>
        /// Seven line-number labels match the seven-line limit of each edit box.
        /// </summary>
        void Hide_All_Question_Numbers()
        {
            Q1.Visibility = Visibility.Collapsed;
            Q2.Visibility = Visibility.Collapsed;
            Q3.Visibility = Visibility.Collapsed;
            Q4.Visibility = Visibility.Collapsed;
            Q5.Visibility = Visibility.Collapsed;
            Q6.Visibility = Visibility.Collapsed;
            Q7.Visibility = Visibility.Collapsed;
        }

        void Hide_All_Answer_Numbers()
        {
            A1.Visibility = Visibility.Collapsed;
            A2.Visibility = Visibility.Collapsed;
            A3.Visibility = Visibility.Collapsed;
            A4.Visibility = Visibility.Collapsed;
            A5.Visibility = Visibility.Collapsed;
            A6.Visibility = Visibility.Collapsed;
            A7.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows one number label for each line the question box has, up to seven; for example,
        /// LineCount 3 shows Q1 to Q3.
        /// </summary>
        void Show_Question_Numbers()
        {
            Hide_All_Question_Numbers();

            int qlinecount = AEDquestionE.LineCount;

            if (qlinecount > 0)
            {
                Q1.Visibility = Visibility.Visible;
            }
            if (qlinecount > 1)
            {
                Q2.Visibility = Visibility.Visible;
            }
            if (qlinecount > 2)
            {
                Q3.Visibility = Visibility.Visible;
            }
            if (qlinecount > 3)
            {
                Q4.Visibility = Visibility.Visible;
            }
            if (qlinecount > 4)
            {
                Q5.Visibility = Visibility.Visible;
            }
            if (qlinecount > 5)
            {
                Q6.Visibility = Visibility.Visible;
            }
            if (qlinecount > 6)
            {
                Q7.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Only turns labels on; the answer TextChanged handler calls Hide_All_Answer_Numbers first
        /// so labels for removed lines go away.
        /// </summary>
        void Show_Answer_Numbers()
        {
            int alinecount = AEDanswerE.LineCount;

            if (alinecount > 0)
            {
                A1.Visibility = Visibility.Visible;
            }
            if (alinecount > 1)
            {
                A2.Visibility = Visibility.Visible;
            }
            if (alinecount > 2)
            {
                A3.Visibility = Visibility.Visible;
            }
            if (alinecount > 3)
            {
                A4.Visibility = Visibility.Visible;
            }
            if (alinecount > 4)
            {
                A5.Visibility = Visibility.Visible;
            }
            if (alinecount > 5)
            {
                A6.Visibility = Visibility.Visible;
            }
            if (alinecount > 6)
            {
                A7.Visibility = Visibility.Visible;
            }
        }

        void Clear_All_Question_End_Of_Line_Indicators()
        {
            QEOL1.Content = string.Empty;
            QEOL2.Content = string.Empty;
            QEOL3.Content = string.Empty;
            QEOL4.Content = string.Empty;
            QEOL5.Content = string.Empty;
            QEOL6.Content = string.Empty;
            QEOL7.Content = string.Empty;
        }

        void Clear_All_Answer_End_Of_Line_Indicators()
        {
            AEOL1.Content = string.Empty;
            AEOL2.Content = string.Empty;
            AEOL3.Content = string.Empty;
            AEOL4.Content = string.Empty;
            AEOL5.Content = string.Empty;
            AEOL6.Content = string.Empty;
            AEOL7.Content = string.Empty;
        }

        /// <summary>
        /// Sets an end-of-line mark for each of the first seven question lines by passing the
        /// line's text, index and the total line count to Msg_AED_End.
        /// </summary>
        void Show_Question_End_Of_Line_Values()
        {
            Clear_All_Question_End_Of_Line_Indicators();

            int qlinecount = AEDquestionE.LineCount;
            int line_of_text_id;
            string line_of_text_content = string.Empty;

            if (qlinecount > 0)
            {
                line_of_text_id = 0;
                line_of_text_content = AEDquestionE.GetLineText(line_of_text_id);
                QEOL1.Content = Msg_AED_End(line_of_text_content, line_of_text_id, qlinecount);
            }
            if (qlinecount > 1)
            {
                line_of_text_id = 1;
                line_of_text_content = AEDquestionE.GetLineText(line_of_text_id);
                QEOL2.Content = Msg_AED_End(line_of_text_content, line_of_text_id, qlinecount);
            }
            if (qlinecount > 2)
            {
                line_of_text_id = 2;
                line_of_text_content = AEDquestionE.GetLineText(line_of_text_id);
                QEOL3.Content = Msg_AED_End(line_of_text_content, line_of_text_id, qlinecount);
            }
            if (qlinecount > 3)
            {
                line_of_text_id = 3;
                line_of_text_content = AEDquestionE.GetLineText(line_of_text_id);
                QEOL4.Content = Msg_AED_End(line_of_text_content, line_of_text_id, qlinecount);
            }
            if (qlinecount > 4)
            {
                line_of_text_id = 4;
                line_of_text_content = AEDquestionE.GetLineText(line_of_text_id);
                QEOL5.Content = Msg_AED_End(line_of_text_content, line_of_text_id, qlinecount);
            }
            if (qlinecount > 5)
            {
                line_of_text_id = 5;
                line_of_text_content = AEDquestionE.GetLineText(line_of_text_id);
                QEOL6.Content = Msg_AED_End(line_of_text_content, line_of_text_id, qlinecount);
            }
            if (qlinecount > 6)
            {
                line_of_text_id = 6;
                line_of_text_content = AEDquestionE.GetLineText(line_of_text_id);
                QEOL7.Content = Msg_AED_End(line_of_text_content, line_of_text_id, qlinecount);
            }
        }

        /// <summary>
        /// Like Show_Question_End_Of_Line_Values for the answer box, but without clearing first;
        /// the answer TextChanged handler clears the marks before calling it.
        /// </summary>
        void Show_Answer_End_Of_Line_Values()
        {
            int alinecount = AEDanswerE.LineCount;
            int line_of_text_id;
            string line_of_text_content = string.Empty;

            if (alinecount > 0)
            {
                line_of_text_id = 0;
                line_of_text_content = AEDanswerE.GetLineText(line_of_text_id);
                AEOL1.Content = Msg_AED_End(line_of_text_content, line_of_text_id, alinecount);
            }
            if (alinecount > 1)
            {
                line_of_text_id = 1;
                line_of_text_content = AEDanswerE.GetLineText(line_of_text_id);
                AEOL2.Content = Msg_AED_End(line_of_text_content, line_of_text_id, alinecount);
            }
            if (alinecount > 2)
            {
                line_of_text_id = 2;
                line_of_text_content = AEDanswerE.GetLineText(line_of_text_id);
                AEOL3.Content = Msg_AED_End(line_of_text_content, line_of_text_id, alinecount);
            }
            if (alinecount > 3)
            {
                line_of_text_id = 3;
                line_of_text_content = AEDanswerE.GetLineText(line_of_text_id);
                AEOL4.Content = Msg_AED_End(line_of_text_content, line_of_text_id, alinecount);
            }
            if (alinecount > 4)
            {
                line_of_text_id = 4;
                line_of_text_content = AEDanswerE.GetLineText(line_of_text_id);
                AEOL5.Content = Msg_AED_End(line_of_text_content, line_of_text_id, alinecount);
            }
            if (alinecount > 5)
            {
                line_of_text_id = 5;
                line_of_text_content = AEDanswerE.GetLineText(line_of_text_id);
                AEOL6.Content = Msg_AED_End(line_of_text_content, line_of_text_id, alinecount);
            }
            if (alinecount > 6)
            {
                line_of_text_id = 6;
                line_of_text_content = AEDanswerE.GetLineText(line_of_text_id);
                AEOL7.Content = Msg_AED_End(line_of_text_content, line_of_text_id, alinecount);
            }
        }


       

        

        /// <summary>
        /// Returns the end-of-line mark for the zero-based line line_index of a text box that has
        /// line_count lines, given that line's text line_text.
        /// </summary>
        static string Msg_AED_End(string line_text, int line_index, int line_count)
        {
            // The characters are built so that a line ending in a hard break can be told from a
            // line the box wrapped.
            char cr = '\r';
            char lf = '\n';
            char top_right_corner_char = '⊃'; // 8835, 0x2283
            char bottom_right_corner_char = '↲'; // 8626, 0x21b2

            string str_top_right_corner = top_right_corner_char.ToString();
            string str_bottom_right_corner = bottom_right_corner_char.ToString();
            string empty_line_finding = cr.ToString() + lf.ToString();
            if (CharCount(line_text, empty_line_finding, true) == 1)
                return str_bottom_right_corner;
            else if (line_count > line_index + 1)
                return str_top_right_corner;
            else
                return str_bottom_right_corner;
        }




        /// <summary>
        /// Counts matches of strToCount in strSource, overlapping ones included, because each
        /// search restarts one character after the last match: "aaa" holds "aa" twice.
        /// </summary>
        public static int CharCount(string strSource, string strToCount)
        {
            int result = 0;
            for (int i = strSource.IndexOf(strToCount); i != -1; i = strSource.IndexOf(strToCount))
            {
                result++;
                strSource = strSource.Substring(i + 1);
            }
            return result;
        }

        /// <summary>
        /// With IgnoreCase both strings are lower-cased before counting.
        /// </summary>
        public static int CharCount(string strSource, string strToCount, bool IgnoreCase)
        {
            if (IgnoreCase)
                return CharCount(strSource.ToLower(), strToCount.ToLower());
            else
                return CharCount(strSource, strToCount);
        }

        /// <summary>
        /// Adds the advance width of each character's glyph, which the typeface gives as a fraction
        /// of the em, and scales the total by emSize. For example, two glyphs of 0.5 at emSize 12
        /// give 12. A character the typeface has no glyph for is not in CharacterToGlyphMap, and
        /// the lookup throws.
        /// </summary>
        public static double MeasureTextWidth(GlyphTypeface glyphTypeface, double emSize, string s)
        {
            double totalWidth = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                ushort glyph = glyphTypeface.CharacterToGlyphMap[ch];
                double width = glyphTypeface.AdvanceWidths[glyph];
                totalWidth += width;
            }

            return totalWidth * emSize;
        }


        /// <summary>
        /// Runs on each change to the question edit box. Above seven lines, the text and caret
        /// saved before the key or paste are put back and the seven-line message is shown.
        /// Otherwise the card counts as edited, Save is enabled, and the line numbers and
        /// end-of-line marks are redrawn.
        /// </summary>
        private void AEDquestionE_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox t = sender as TextBox;
            string msg1;
            string msg2;
            Thickness msg_margin;

            if (t.LineCount > 7)
            {
                string container_control;

                msg1 = string.Empty;
                msg2 = string.Empty;

                container_control = "q";
                AED_came_from_q_or_a = "q";
                // The handler is detached while the saved text is put back, so the restore does
                // not run it again.
                AEDquestionE.TextChanged -= AEDquestionE_TextChanged;
                t.Text = original.Text;
                t.CaretIndex = o_caret_index;
                AEDquestionE.TextChanged += AEDquestionE_TextChanged;

                if (FromPaste)
                {
                    msg1 = "Amount of paste content will cause question to exceed 7 line maximum.";
                    msg2 = "Please try pasting less content so the question will fit on 7 lines.";
                }
                else
                {
                    msg1 = "Question content now exceeds 7 line maximum.";
                    msg2 = "Please accept your content as displayed or change it to fit on 7 lines.";
                }

                msg_margin = new Thickness(490, 270, 10, 0);

                Display_TML_Msg_OK(msg1, msg2, container_control, msg_margin, 110);
            }
            else
            {
                FromPaste = false;
                Card_Edited = true;
                btnSave.IsEnabled = true;

                Hide_All_Question_Numbers();
                Show_Question_Numbers();
                Clear_All_Question_End_Of_Line_Indicators();
                Show_Question_End_Of_Line_Values();
            }
        }

        /// <summary>
        /// Answer-box twin of AEDquestionE_TextChanged, with the message placed higher on the
        /// screen.
        /// </summary>
        private void AEDanswerE_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox t = sender as TextBox;
            string msg1;
            string msg2;
            Thickness msg_margin;

            if (t.LineCount > 7)
            {
                string container_control;

                msg1 = string.Empty;
                msg2 = string.Empty;

                AED_came_from_q_or_a = "a";
                container_control = "a";
                AEDanswerE.TextChanged -= AEDanswerE_TextChanged;
                t.Text = original.Text;
                t.CaretIndex = o_caret_index;
                AEDanswerE.TextChanged += AEDanswerE_TextChanged;



                if (FromPaste)
                {
                    msg1 = "Amount of paste content will cause answer to exceed 7 line maximum.";
                    msg2 = "Please try pasting less content so the answer will fit on 7 lines.";
                }
                else
                {
                    msg1 = "Answer content now exceeds 7 line maximum.";
                    msg2 = "Please accept your content as displayed or change it to fit on 7 lines.";
                }

                msg_margin = new Thickness(490, 154, 10, 0);
                Display_TML_Msg_OK(msg1, msg2, container_control, msg_margin, 110);
            }
            else
            {
                FromPaste = false;
                Card_Edited = true;
                btnSave.IsEnabled = true;

                Hide_All_Answer_Numbers();
                Show_Answer_Numbers();
                Clear_All_Answer_End_Of_Line_Indicators();
                Show_Answer_End_Of_Line_Values();
            }
        }

        /// <summary>
        /// Shared by both edit boxes: saves their text and caret before each key is processed, so a
        /// key that makes more than seven lines can be undone in the TextChanged handler.
        /// </summary>
        private void AED_Q_A_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox t = sender as TextBox;
            original.Text = t.Text;
            o_caret_index = t.CaretIndex;
        }

        #endregion
    }
}
