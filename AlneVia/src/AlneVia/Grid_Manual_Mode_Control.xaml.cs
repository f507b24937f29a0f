/*
 * Runs a flash-card study panel in two modes: "M", where the user reveals question and answer by
 * hand, and "A", where a timed slide show reveals them, either of which can read them aloud
 * through a SpeechSynthesizer. Open_GMA_Control_Setup reads the deck's stored study options, puts
 * the shared MainWindow card list in order and shows the first card; every later move goes through
 * Set_Current_Manual_Card and then ManualMove_Common_Mechanics. In a slide show each card face
 * runs a phase timer paired with a one-second countdown timer, and a phase starts when speech
 * completes, or at once when speech is off. Three option panels fade in over the card, and closing
 * one saves to the database and redraws the card.
 */
namespace AlneVia
{
    using AlneVia.common_code.classes;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Speech.Synthesis;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Windows.Input;

    public partial class Grid_Manual_Mode_Control : UserControl, IDisposable
    {
        /// <summary>
        /// Both delegates match DependencyObject.SetValue(DependencyProperty, object), so the
        /// shuffle loop can pass oBar.SetValue and CNum.SetValue to Dispatcher.Invoke and push
        /// progress updates through the dispatcher queue.
        /// </summary>
        private delegate void oBarDelegate(DependencyProperty dp, object value);
        private delegate void oTextDelegate(DependencyProperty dp, object value);

        /// <summary>
        /// Created once by Set_Up_Msynthesizer; every speak, cancel and voice call in this class
        /// uses it, so setup has to run before any card is shown. Dispose releases it.
        /// </summary>
        private SpeechSynthesizer Msynthesizer;
        private SolidColorBrush highlightColor;

        /// <summary>
        /// Guards Set_Up_Msynthesizer so that repeated opens of the control don't create a second
        /// synthesizer or attach the speech event handlers twice.
        /// </summary>
        private bool Msynthesizer_has_been_set_up;
        /// <summary>
        /// Whether the deck was shuffled before in the current mode, read when the order panel
        /// opens; while false, the shuffle checkbox is forced on and can't be clicked.
        /// </summary>
        private bool Current_Deck_evershuffled;

        /// <summary>
        /// Installed voices, kept in the same order as the voice combo items; saving the speech
        /// options reads the voice id from this list at the combo's SelectedIndex.
        /// </summary>
        List<VoiceInfo> listOfVoices = new List<VoiceInfo>();

        /// <summary>
        /// Slide show phase lengths in whole seconds: question and answer for question-first order,
        /// answer and question for answer-first order, and one combined time for together order. In
        /// A mode they are copied from the stored options, and later from the time combos.
        /// </summary>
        internal int current_qa_qtime = 1;
        internal int current_qa_atime = 1;
        internal int current_aq_qtime = 1;
        internal int current_aq_atime = 1;
        internal int current_qna_time = 1;
        /// <summary>
        /// One-letter codes from the stored options: card order is A, D or R (ascending,
        /// descending, random), display is Q, A or N (question first, answer first, together),
        /// speech is Y or N, and the mode is M or A.
        /// </summary>
        internal string current_card_order = string.Empty;
        internal string current_display_order = string.Empty;
        internal string current_speech_setting = string.Empty;
        internal string current_speech_voice = string.Empty;
        internal string current_speech_voice_id = string.Empty;
        internal string current_m_or_a_mode = string.Empty;
        /// <summary>
        /// True only from starting or resuming a slide show until it is paused or finishes; speech
        /// in A mode and the timer hand-offs in the speech events both check it.
        /// </summary>
        internal bool slideshow_running;
        /// <summary>
        /// Unit suffixes, " second" or " seconds", built by Q_A_QA_Second_or_Seconds_string for the
        /// display settings label.
        /// </summary>
        private string qtime_seconds_string = string.Empty;
        private string atime_seconds_string = string.Empty;
        private string qatime_seconds_string = string.Empty;
        /// <summary>
        /// Which face is being shown or spoken: Q, A, QNAQ while the question of a together card is
        /// spoken, and QNAA while its answer is spoken. Highlighting, pausing and the hand-offs on
        /// speech completion all branch on it.
        /// </summary>
        private string Manual_Currently_Speaking = string.Empty;
        /// <summary>
        /// Index into MainWindow._ocards of the card on screen; it stays -1 until
        /// Set_Current_Manual_Card runs with a non-empty list.
        /// </summary>
        private int Current_MA_Card = -1;
        /// <summary>
        /// Records where a paused slide show stopped: Q, A or QNA for a running phase timer, or a
        /// name ending in NOTIME when no timer had started. Manual_Resume_Slideshow uses it to
        /// decide between restarting a timer and showing a face again.
        /// </summary>
        private string TimerName = string.Empty;
        /// <summary>
        /// Silence spoken before a face when it is shown with a non-zero pause, which happens when
        /// an options panel closes with speech on.
        /// </summary>
        private TimeSpan Pause_Time = new TimeSpan(0, 0, MA_Const.pause_before_speaking);
        /// <summary>
        /// Seconds left in the current question, answer or together phase; the one-second tick
        /// timers count them down, and resuming uses them as the remaining phase length.
        /// </summary>
        private TimeSpan MQuestion_countdownTime;
        private TimeSpan MAnswer_countdownTime;
        private TimeSpan MQuestion_Answer_countdownTime;
        /// <summary>
        /// Position in the spoken text box from which the next spoken word is searched; it is reset
        /// to 0 before each prompt so that highlighting starts at the top of the text.
        /// </summary>
        private int startIndex;

        /// <summary>
        /// Each flag is set once its time combo has been filled, so reopening the display panel
        /// only reselects a value instead of rebuilding the items.
        /// </summary>
        private bool QA_QTime_ComboBox_Loaded;
        private bool QA_ATime_ComboBox_Loaded;
        private bool AQ_QTime_ComboBox_Loaded;
        private bool AQ_ATime_ComboBox_Loaded;
        private bool QATime_ComboBox_Loaded;

        internal bool are_voices_available;
        /// <summary>
        /// The force button's enabled state, saved at pause (because pausing disables the button)
        /// and restored on resume.
        /// </summary>
        private bool btn_manual_force_state;
        /// <summary>
        /// Shared animation for the options backdrop fade; the close methods attach MA_DA_Completed
        /// to it, so Run_MA_Options_Fade_Animation has to use this same instance.
        /// </summary>
        private DoubleAnimation MA_DA = new DoubleAnimation();
        /// <summary>
        /// The timers work in pairs, one pair per phase: M_Q_Timer, M_A_Timer and M_Q_A_Timer tick
        /// every second to update the countdown. M_Question_Timer, M_Answer_Timer and
        /// M_Question_Answer_Timer fire when the phase ends, and their handlers stop both timers of
        /// the pair.
        /// </summary>
        private DispatcherTimer M_Q_Timer = new DispatcherTimer();
        private DispatcherTimer M_A_Timer = new DispatcherTimer();
        private DispatcherTimer M_Question_Timer = new DispatcherTimer();
        private DispatcherTimer M_Answer_Timer = new DispatcherTimer();
        private DispatcherTimer M_Q_A_Timer = new DispatcherTimer();
        private DispatcherTimer M_Question_Answer_Timer = new DispatcherTimer();

        public Grid_Manual_Mode_Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prepares the control for mode M or A, and the order of steps matters. The options record
        /// is created, if absent, before it is read. The synthesizer exists before
        /// Set_Speech_Options_Chosen selects a voice and before ManualMove_Common_Mechanics cancels
        /// speech. The cards are loaded and ordered before card 0 is set.
        /// </summary>
        public void Open_GMA_Control_Setup(string param_A_Or_M_Mode)
        {
            current_m_or_a_mode = param_A_Or_M_Mode;

            if (DB_Util.Do_Cardlist_Study_Options_Records_Exist(MainWindow.deckid, current_m_or_a_mode) == false)
            {
                Util_SM_Options.Add_Study_Mode_Options_Record(MainWindow.deckid, current_m_or_a_mode);
            }

            Set_Up_Msynthesizer();
            StudyOptionClass soc = new StudyOptionClass();

            // M mode shows the reveal buttons and hides every slide show control; A mode does the
            // reverse and starts with the pause button hidden.
            if (current_m_or_a_mode == "M")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "M");
                btn_SlideShow.Visibility = Visibility.Collapsed;
                btn_Pause_SlideShow.Visibility = Visibility.Collapsed;
                MA_Time_Left.Visibility = Visibility.Collapsed;
                lblManual_Time_Left.Visibility = Visibility.Collapsed;
                btnLeftManual_QA.Visibility = Visibility.Visible;
                btnRightManual_QA.Visibility = Visibility.Visible;
            }
            else if (current_m_or_a_mode == "A")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "A");
                btnLeftManual_QA.Visibility = Visibility.Collapsed;
                btnRightManual_QA.Visibility = Visibility.Collapsed;
                btn_SlideShow.Visibility = Visibility.Visible;
                btn_SlideShow.IsEnabled = true;
                btn_Pause_SlideShow.Visibility = Visibility.Collapsed;
                btn_Pause_SlideShow.Content = "Pause Slide Show";
                MA_Time_Left.Visibility = Visibility.Visible;
            }

            // Only the exact string "false" hides the card id; any other stored value shows it.
            if (soc.ShowCardID == "false")
            {
                manual_lbl_card_id.Visibility = Visibility.Collapsed;
                manual_lbl_no_id.Visibility = Visibility.Visible;
            }
            else
            {
                manual_lbl_no_id.Visibility = Visibility.Collapsed;
                manual_lbl_card_id.Visibility = Visibility.Visible;
            }

            lblManual_Setting_Order_Option.Content = null;
            lblManual_Setting_Display_Option.Content = null;
            lblManual_Setting_Speech_Option.Content = null;
            this.Manualquestion.Clear();
            this.Manualquestion.Visibility = Visibility.Hidden;
            this.Manualanswer.Clear();
            this.Manualanswer.Visibility = Visibility.Hidden;
            lblManualCardNumbers.Content = "0 of 0";
            manual_lbl_card_id.Content = null;
            lbl_Speech_Word.Content = null;

            // Card content is loaded before one of the Load_ocards calls orders it;
            // MainWindow._ocards is checked only after this step.
            Util_Load_Cards.Load_Card_Content_To_List();

            if (soc.CLOrder == "A")
            {
                this.current_card_order = "A";
                lblManual_Setting_Order_Option.Content = "Cards in order, from first to last";
                Util_Load_Cards.Load_ocards_Ascending();
            }
            else if (soc.CLOrder == "D")
            {
                this.current_card_order = "D";
                lblManual_Setting_Order_Option.Content = "Cards in reverse order, from last to first";
                Util_Load_Cards.Load_ocards_Descending();
            }
            else if (soc.CLOrder == "R")
            {
                this.current_card_order = "R";
                lblManual_Setting_Order_Option.Content = "Cards in random order";

                // Random order has a separate loader for each mode, matching the separate manual
                // and auto shuffled positions that the order panel stores for each card.
                if (current_m_or_a_mode == "M")
                {
                    Util_Load_Cards.Load_ocards_Random_For_Manual_Mode();
                }
                else if (current_m_or_a_mode == "A")
                {
                    Util_Load_Cards.Load_ocards_Random_For_Auto_Mode();
                }
            }

            this.current_display_order = soc.Display;

            // In M mode the force button is labelled "Show Answer" but hidden, because the reveal
            // buttons do its work. In A mode it is shown for the two sequential orders, labelled
            // with the face that comes second, and hidden for together order.
            if (current_m_or_a_mode == "M")
            {
                Build_btnManual_Force_Display("A", false);

                if (current_display_order == "Q")
                {
                    lblManual_Setting_Display_Option.Content = "Question, then answer";
                }
                else if (current_display_order == "A")
                {
                    lblManual_Setting_Display_Option.Content = "Answer, then question";
                }
                else if (current_display_order == "N")
                {
                    lblManual_Setting_Display_Option.Content = "Question and answer together";
                }

                // With an empty card list, M mode disables both reveal buttons and A mode disables
                // the start button.
                if (MainWindow._ocards.Count == 0)
                {
                    btnLeftManual_QA.IsEnabled = false;
                    btnRightManual_QA.IsEnabled = false;
                }
                else
                {
                    btnLeftManual_QA.IsEnabled = true;
                    btnRightManual_QA.IsEnabled = true;
                }
            }
            else if (current_m_or_a_mode == "A")
            {
                if (current_display_order == "Q")
                {
                    Build_btnManual_Force_Display("A", true);
                }
                else if (current_display_order == "A")
                {
                    Build_btnManual_Force_Display("Q", true);
                }
                else if (current_display_order == "N")
                {
                    Build_btnManual_Force_Display("QA", false);
                }

                // The phase times are copied here only in A mode; in M mode these fields are not
                // read from the options.
                this.current_qa_qtime = soc.QTime;
                this.current_qa_atime = soc.ATime;
                this.current_aq_atime = soc.ATimeAQ;
                this.current_aq_qtime = soc.QTimeAQ;
                this.current_qna_time = soc.QATime;

                Build_lblManual_Setting2_Display();

                if (MainWindow._ocards.Count == 0)
                {
                    btn_SlideShow.IsEnabled = false;
                }
            }

            // These fields have to be set before the voice check, because
            // Set_Speech_Options_Chosen may force speech off or replace the voice.
            current_speech_setting = soc.IsSpeechOn;
            current_speech_voice = soc.Voice;
            current_speech_voice_id = soc.VoiceID;
            this.MsliderVolume.Value = soc.Volume;
            this.MsliderRate.Value = soc.Rate;

            if (soc.HLWord == "true")
            {
                this.cb_Highlight_Word.IsChecked = true;
            }
            else
            {
                this.cb_Highlight_Word.IsChecked = false;
            }

            if (soc.DisplayWord == "true")
            {
                this.cb_Caption_Word.IsChecked = true;
            }
            else
            {
                this.cb_Caption_Word.IsChecked = false;
            }

            are_voices_available = Util_Voices.Util_Are_Voices_Available((bool)Test_No_Voices.IsChecked);
            Set_Speech_Options_Chosen();

            // With no cards, every option button is disabled, including the speech button when
            // voices exist, along with the id toggle and both speech sliders.
            if (MainWindow._ocards.Count == 0)
            {
                Set_IsEnabled_MA_Change_Option_btns(false);
                manual_lbl_card_id.Content = string.Empty;
                btn_manual_id.IsEnabled = false;
                MsliderRate.IsEnabled = false;
                MsliderVolume.IsEnabled = false;
            }
            else
            {
                Set_IsEnabled_MA_Change_Option_btns(true);
                btn_manual_id.IsEnabled = true;
                MsliderRate.IsEnabled = true;
                MsliderVolume.IsEnabled = true;
            }

            // With an empty list, Set_Current_Manual_Card changes nothing, and
            // Set_Card_Navigation_Information leaves the "0 of 0" label alone while
            // MainWindow.Number_Of_Cards is 0.
            Set_Current_Manual_Card(0);
            ManualMove_Common_Mechanics();
            Set_lblManual_Time_Left_Content(string.Empty);
            btn_Pause_SlideShow.IsEnabled = false;

            if (MainWindow.HIDE_MA_TEST_CHECKBOXES)
            {
                Test_No_Voices.Visibility = Visibility.Collapsed;
            }
            else
            {
                Test_No_Voices.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Stops the slide show, the timers and speech first, so no phase timer or speech event
        /// moves the card on after closing. It then stores the slider values and the visibility of
        /// the card id for this deck and mode.
        /// </summary>
        public void Begin_Closing_GMA_Control()
        {
            this.slideshow_running = false;
            Manual_Stop_All_Timers();

            Manual_Stop_Speaking();

            DB_Util.Update_Cardlist_Speech_Settings(MainWindow.deckid, current_m_or_a_mode, this.MsliderVolume.Value, this.MsliderRate.Value);

            if (this.manual_lbl_card_id.Visibility == Visibility.Visible)
            {
                DB_Util.Update_Cardlist_Show_Card_ID_Setting(MainWindow.deckid, current_m_or_a_mode, "true");
            }
            else
            {
                DB_Util.Update_Cardlist_Show_Card_ID_Setting(MainWindow.deckid, current_m_or_a_mode, "false");
            }
        }

        /// <summary>
        /// Applies the speech setting to the UI. With voices available and speech on, it matches
        /// the stored voice against the installed ones, selects it and lays out the bottom controls
        /// with room for the speech controls. With speech off it uses the no-speech heights. With
        /// no voices it also forces current_speech_setting to N, so nothing later tries to speak.
        /// </summary>
        public void Set_Speech_Options_Chosen()
        {
            if (are_voices_available == true)
            {
                btnMA_Change_Speech_Option.IsEnabled = true;
                lbl_speech_not_available_info.Visibility = Visibility.Collapsed;

                if (current_speech_setting == "Y")
                {
                    int voice_index = -1;
                    listOfVoices = Util_Voices.Util_GetInstalledVoices();
                    if (listOfVoices.Count > 0)
                    {
                        // Every voice is checked and the last one matching by name or id wins.
                        // With no match the first installed voice is used, so SelectVoice gets a
                        // name that is installed even when the stored voice is gone.
                        for (int i = 0; i < listOfVoices.Count; i++)
                        {
                            if ((listOfVoices[i].Name == current_speech_voice.ToString()) ||
                                (listOfVoices[i].Id == current_speech_voice_id.ToString()))
                            {
                                voice_index = i;
                            }
                        }

                        if (voice_index == -1)
                        {
                            current_speech_voice = listOfVoices[0].Name;
                            current_speech_voice_id = listOfVoices[0].Id;
                        }
                        else
                        {
                            // The matched voice's installed name is what SelectVoice takes.
                            current_speech_voice = listOfVoices[voice_index].Name;
                            current_speech_voice_id = listOfVoices[voice_index].Id;
                        }
                    }

                    // If no voices were listed, the stored name is passed unchanged.
                    Msynthesizer.SelectVoice(current_speech_voice);

                    lblManual_Setting_Speech_Option.Content = "On.  " + current_speech_voice + " is speaking";
                    
                    // A mode places the interaction grid and the speech controls 68 units lower
                    // than M mode (top margin 74 against 6, and 107 against 39).
                    if (current_m_or_a_mode == "M")
                    {
                        MA_Bottom_Controls_Grid.Height = MA_Const.MA_Bottom_Controls_Height_Manual_With_Speech;
                        Manual_interaction_grid.Margin = new Thickness(265, 6, 265, 0);
                        Manual_Speech_Controls.Margin = new Thickness(0, 39, 0, 0);
                    }
                    else if (current_m_or_a_mode == "A")
                    {
                        MA_Bottom_Controls_Grid.Height = MA_Const.MA_Bottom_Controls_Height_Automatic_With_Speech;
                        Manual_interaction_grid.Margin = new Thickness(265, 74, 265, 0);
                        Manual_Speech_Controls.Margin = new Thickness(0, 107, 0, 0);
                    }

                    Manual_Speech_Controls.Visibility = Visibility.Visible;
                }
                else
                {
                    lblManual_Setting_Speech_Option.Content = "Off";

                    if (current_m_or_a_mode == "M")
                    {
                        MA_Bottom_Controls_Grid.Height = MA_Const.MA_Bottom_Controls_Height_Manual_No_Speech;
                        Manual_interaction_grid.Margin = new Thickness(265, 6, 265, 0);
                    }
                    else if (current_m_or_a_mode == "A")
                    {
                        MA_Bottom_Controls_Grid.Height = MA_Const.MA_Bottom_Controls_Height_Automatic_No_Speech;
                        Manual_interaction_grid.Margin = new Thickness(265, 74, 265, 0);
                    }

                    Manual_Speech_Controls.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                btnMA_Change_Speech_Option.IsEnabled = false;
                lblManual_Setting_Speech_Option.Content = "Not available";
                lbl_speech_not_available_info.Visibility = Visibility.Visible;

                current_speech_setting = "N";

                if (current_m_or_a_mode == "M")
                {
                    MA_Bottom_Controls_Grid.Height = MA_Const.MA_Bottom_Controls_Height_Manual_No_Speech;
                    Manual_interaction_grid.Margin = new Thickness(265, 6, 265, 0);
                }
                else if (current_m_or_a_mode == "A")
                {
                    MA_Bottom_Controls_Grid.Height = MA_Const.MA_Bottom_Controls_Height_Automatic_No_Speech;
                    Manual_interaction_grid.Margin = new Thickness(265, 74, 265, 0);
                }

                Manual_Speech_Controls.Visibility = Visibility.Collapsed; 
                
            }
        }

        /// <summary>
        /// Runs at most once per control instance. Highlighting, captions and the slide show
        /// hand-offs all depend on these three events, so they must be attached before any
        /// SpeakAsync call.
        /// </summary>
        public void Set_Up_Msynthesizer()
        {
            if (this.Msynthesizer_has_been_set_up == false)
            {
                Msynthesizer = new SpeechSynthesizer();
                Msynthesizer.SpeakStarted += new EventHandler<SpeakStartedEventArgs>(Msynthesizer_SpeakStarted);
                Msynthesizer.SpeakProgress += new EventHandler<SpeakProgressEventArgs>(Msynthesizer_SpeakProgress);

                highlightColor = new SolidColorBrush(Colors.Yellow);

                Msynthesizer.SpeakCompleted += new EventHandler<SpeakCompletedEventArgs>(Msynthesizer_SpeakCompleted);

                Msynthesizer_has_been_set_up = true;
            }
        }

        private void Disable_Manual_Navigation_Buttons()
        {
            this.btnManualFirst.IsEnabled = false;
            this.btnManualFirst.IsHitTestVisible = false;
            this.btnManualPrev.IsEnabled = false;
            this.btnManualPrev.IsHitTestVisible = false;
            this.btnManualNext.IsEnabled = false;
            this.btnManualNext.IsHitTestVisible = false;
            this.btnManualLast.IsEnabled = false;
            this.btnManualLast.IsHitTestVisible = false;
        }

        /// <summary>
        /// Disables all four buttons, then enables First and Prev unless the current card is 0, and
        /// Next and Last unless it is at MainWindow.MaxCardSub. If MaxCardSub is also 0, all four
        /// stay disabled. IsHitTestVisible is switched together with IsEnabled on each button.
        /// </summary>
        private void Set_Manual_Navigation_Buttons()
        {
            Disable_Manual_Navigation_Buttons();

            if (MainWindow.Number_Of_Cards > 0)
            {
                if (Current_MA_Card > 0)
                {
                    this.btnManualFirst.IsEnabled = true;
                    this.btnManualFirst.IsHitTestVisible = true;
                    this.btnManualPrev.IsEnabled = true;
                    this.btnManualPrev.IsHitTestVisible = true;
                }

                if (Current_MA_Card < MainWindow.MaxCardSub)
                {
                    this.btnManualNext.IsEnabled = true;
                    this.btnManualNext.IsHitTestVisible = true;
                    this.btnManualLast.IsEnabled = true;
                    this.btnManualLast.IsHitTestVisible = true;
                }
            }
        }

        /// <summary>
        /// Shows a 1-based position, so Current_MA_Card 0 of 12 cards reads "1 of 12". Nothing
        /// changes while there are no cards.
        /// </summary>
        private void Set_Card_Navigation_Information()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                int Current_Card_Number = (Current_MA_Card + 1);
                lblManualCardNumbers.Content = Current_Card_Number.ToString() + " of " + MainWindow.Number_Of_Cards.ToString();
            }
        }

        /// <summary>
        /// Toggles the question face: showing it also speaks it, and hiding it cancels speech.
        /// Manual_Currently_Speaking is set before the face is shown, so the highlight and speech
        /// handlers know the question box is active.
        /// </summary>
        private void btnLeftManual_QA_Click(object sender, RoutedEventArgs e)
        {
            if (this.Manualquestion.IsVisible == false)
            {
                Manual_Currently_Speaking = "Q";
                Show_The_Manual_Question(0);
            }
            else
            {
                if (this.Manualquestion.IsVisible == true)
                {
                    Hide_The_Manual_Question();
                }
            }
        }

        /// <summary>
        /// Click on the question area. In M mode it acts like the left reveal button, but only
        /// while that button is enabled, so it does nothing while highlighted speech has the
        /// buttons disabled. In A mode it forces the next phase only in answer-first order, where
        /// the question is the face still hidden.
        /// </summary>
        private void _Question_Click(object sender, RoutedEventArgs e)
        {
            if (current_m_or_a_mode == "M")
            {
                if (btnLeftManual_QA.IsEnabled)
                {
                    if (this.Manualquestion.IsVisible == false)
                    {
                        Manual_Currently_Speaking = "Q";
                        Show_The_Manual_Question(0);
                    }
                    else
                    {
                        if (this.Manualquestion.IsVisible == true)
                        {
                            Hide_The_Manual_Question();
                        }
                    }
                }
            }
            else if (current_m_or_a_mode == "A")
            {
                if (btn_Manual_Force.IsEnabled == true && current_display_order == "A")
                {
                    Manual_Force_Click();
                }
            }
        }

        /// <summary>
        /// Any speech in progress is cancelled first. The cancelled completion event doesn't
        /// advance the slide show, so only the new prompt drives the next phase.
        /// </summary>
        private void Show_The_Manual_Question(int time_to_pause)
        {
            Manual_Stop_Speaking();

            this.ManQInsideBorder.Background = Brushes.White;
            this.Manualquestion.Visibility = Visibility.Visible;
            this.btnLeftManual_QA.Content = "Hide Question";

            Speak_The_Manual_Question(time_to_pause);
        }

        /// <summary>
        /// Cancels speech and covers the question box with the card cover brush.
        /// </summary>
        private void Hide_The_Manual_Question()
        {
            Manual_Stop_Speaking();

            this.Manualquestion.Visibility = Visibility.Hidden;
            this.ManQInsideBorder.Background = MW_Const.CardCoverBrush;
            this.btnLeftManual_QA.Content = "Show Question";
        }

        /// <summary>
        /// In M mode the question is spoken whenever speech is on, but in A mode only while the
        /// slide show runs. A positive pause is spoken with the synchronous Speak, which blocks
        /// until the Pause_Time break ends; the text is then queued with SpeakAsync. With speech
        /// off and the show running, the phase timer starts at once, because no SpeakCompleted will
        /// arrive to start it.
        /// </summary>
        private void Speak_The_Manual_Question(int time_to_pause)
        {
            if (current_speech_setting == "Y")
            {
                if (current_m_or_a_mode == "M" || (current_m_or_a_mode == "A" && slideshow_running == true))
                {
                    if (current_m_or_a_mode == "A" && slideshow_running == true)
                    {
                        Set_lblManual_Time_Left_Content("Speaking question");
                    }

                    if (time_to_pause > 0)
                    {
                        PromptBuilder pb = new PromptBuilder();
                        pb.ClearContent();
                        pb.AppendBreak(Pause_Time);
                        Msynthesizer.Speak(pb);
                    }

                    startIndex = 0;
                    Msynthesizer.SpeakAsync(Manualquestion.Text);
                }
            }
            else
            {
                if (current_m_or_a_mode == "A" && slideshow_running == true)
                {
                    if (Manual_Currently_Speaking == "Q")
                    {
                        Manual_Slideshow_Set_Question_Timer_and_Panel();
                    }
                    else if (Manual_Currently_Speaking == "QNAQ")
                    {
                        Manual_Slideshow_Set_Question_Answer_Timer_and_Panel();
                    }
                }
            }
        }

        /// <summary>
        /// Works the same way as the question. For a together card (QNAQ) the answer is queued
        /// behind the question, so the "Speaking answer" label waits for SpeakStarted once the
        /// state is QNAA. With speech off nothing starts here, because the question call has
        /// already started the together timer.
        /// </summary>
        private void Speak_The_Manual_Answer(int time_to_pause)
        {
            if (current_speech_setting == "Y")
            {
                if (current_m_or_a_mode == "M" || (current_m_or_a_mode == "A" && slideshow_running == true))
                {
                    if (current_m_or_a_mode == "A" && slideshow_running == true && Manual_Currently_Speaking != "QNAQ")
                    {
                        Set_lblManual_Time_Left_Content("Speaking answer");
                    }

                    if (time_to_pause > 0)
                    {
                        PromptBuilder pb = new PromptBuilder();
                        pb.ClearContent();
                        pb.AppendBreak(Pause_Time);
                        Msynthesizer.Speak(pb);
                    }

                    startIndex = 0;
                    Msynthesizer.SpeakAsync(Manualanswer.Text);
                }
            }
            else
            {
                if (current_m_or_a_mode == "A" && slideshow_running == true)
                {
                    if (Manual_Currently_Speaking == "A")
                    {
                        Manual_Slideshow_Set_Answer_Timer_and_Panel();
                    }
                }
            }
        }

        /// <summary>
        /// Runs as each prompt starts, so slider changes reach the synthesizer from the next prompt
        /// on. While highlighting is on, the reveal, face and pause buttons stay disabled until
        /// SpeakCompleted enables them again.
        /// </summary>
        private void Msynthesizer_SpeakStarted(object sender, SpeakStartedEventArgs e)
        {
            MSynthesizer_Apply_Current_Settings();

            if (cb_Highlight_Word.IsChecked == true)
            {
                this.btn_Pause_SlideShow.IsEnabled = false;
                this.btnLeftManual_QA.IsEnabled = false;
                this.btnRightManual_QA.IsEnabled = false;
                this._Question.IsEnabled = false;
                this._Answer.IsEnabled = false;
            }

            // A together card's answer prompt starts after the question prompt has completed and
            // switched the state to QNAA, so the label changes only at this point.
            if (Manual_Currently_Speaking == "QNAA")
            {
                Set_lblManual_Time_Left_Content("Speaking answer");
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds the slider values. SpeechSynthesizer accepts Rate from -10 to 10
        /// and Volume from 0 to 100, so the slider ranges must stay inside those limits.
        /// </summary>
        private void MSynthesizer_Apply_Current_Settings()
        {
            Msynthesizer.Rate = Convert.ToInt32(this.MsliderRate.Value);
            Msynthesizer.Volume = Convert.ToInt32(this.MsliderVolume.Value);
        }

        /// <summary>
        /// Selects the next occurrence of the spoken word after the previous match. The box takes
        /// focus first because, by default, a WPF TextBox doesn't show its selection while it is
        /// unfocused. If the word isn't found, the selection and startIndex stay as they were.
        /// </summary>
        private void HighlightWordInTextBox(TextBox QAtextBox, String QAword)
        {
            int index = FindTextInQorA(QAtextBox.Text, QAword, ref this.startIndex);
            if (-1 < index)
            {
                QAtextBox.Focus();
                QAtextBox.Select(index, QAword.Length);
            }
        }

        /// <summary>
        /// Returns the position of value in QorATxt at or after theIndex and moves theIndex past
        /// the match. For "the cat and the hat" and "the", the first call from 0 returns 0 and sets
        /// theIndex to 3, the second returns 12 and sets 15, and a third returns -1. Empty text or
        /// an empty word returns -1 and leaves theIndex alone.
        /// </summary>
        public static int FindTextInQorA(String QorATxt, String value, ref int theIndex)
        {
            if (String.IsNullOrEmpty(QorATxt) ||
                String.IsNullOrEmpty(value))
            {
                return -1;
            }

            // Find a match starting from the the position of the 
            // previous match found in the current text box
            int matchPos = QorATxt.IndexOf(value, theIndex);
            if (-1 < matchPos)
            {
                // We only want to process the next match found and not the whole text
                // So, save the next starting position
                theIndex = matchPos + value.Length;
                return matchPos;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Picks the box by the speaking state: the question box for Q and QNAQ, the answer box for
        /// A and QNAA. Any other state, such as QA, highlights nothing.
        /// </summary>
        private void Highlight_Spoken_Text(String Spoken_Text)
        {
            if (cb_Highlight_Word.IsChecked == true)
            {
                if (Manual_Currently_Speaking == "Q")
                {
                    HighlightWordInTextBox(Manualquestion, Spoken_Text);
                }
                else if (Manual_Currently_Speaking == "A")
                {
                    HighlightWordInTextBox(Manualanswer, Spoken_Text);
                }
                else if (Manual_Currently_Speaking == "QNAQ")
                {
                    HighlightWordInTextBox(Manualquestion, Spoken_Text);
                }
                else if (Manual_Currently_Speaking == "QNAA")
                {
                    HighlightWordInTextBox(Manualanswer, Spoken_Text);
                }
            }
        }

        /// <summary>
        /// The caption label shows only the latest spoken word; each options save clears it.
        /// </summary>
        private void Display_Spoken_Text(String Incoming_Text)
        {
            if (cb_Caption_Word.IsChecked == true)
            {
                lbl_Speech_Word.Content = Incoming_Text;
            }
        }

        /// <summary>
        /// SpeakProgress fires for each spoken word, and its Text drives both the highlight and the
        /// caption.
        /// </summary>
        private void Msynthesizer_SpeakProgress(object sender, SpeakProgressEventArgs e)
        {
            Highlight_Spoken_Text(e.Text);
            Display_Spoken_Text(e.Text);
        }

        /// <summary>
        /// Buttons disabled at SpeakStarted are enabled again first, even for a cancelled prompt.
        /// Only prompts that weren't cancelled move the slide show on. A spoken question or answer
        /// starts its phase timer. A together card's question switches the state to QNAA so its
        /// queued answer is highlighted, and that answer starts the together timer. In M mode only
        /// the QNAQ to QNAA switch happens.
        /// </summary>
        private void Msynthesizer_SpeakCompleted(object sender, SpeakCompletedEventArgs e)
        {
            if (cb_Highlight_Word.IsChecked == true)
            {
                this.btn_Pause_SlideShow.IsEnabled = true;
                this.btnLeftManual_QA.IsEnabled = true;
                this.btnRightManual_QA.IsEnabled = true;
                this._Question.IsEnabled = true;
                this._Answer.IsEnabled = true;
            }

            if (e.Cancelled == false)
            {
                if (current_m_or_a_mode == "A" && slideshow_running == true)
                {
                    if (Manual_Currently_Speaking == "Q")
                    {
                        Manual_Slideshow_Set_Question_Timer_and_Panel();
                    }
                    else if (Manual_Currently_Speaking == "A")
                    {
                        Manual_Slideshow_Set_Answer_Timer_and_Panel();
                    }
                    else if (Manual_Currently_Speaking == "QNAQ")
                    {
                        Manual_Currently_Speaking = "QNAA";
                        this.startIndex = 0;
                    }
                    else if (Manual_Currently_Speaking == "QNAA")
                    {
                        Manual_Slideshow_Set_Question_Answer_Timer_and_Panel();
                        this.startIndex = 0;
                    }
                }
                else if (current_m_or_a_mode == "M" && Manual_Currently_Speaking == "QNAQ")
                {
                    Manual_Currently_Speaking = "QNAA";
                    this.startIndex = 0;
                }
            }
        }

        /// <summary>
        /// Starts the question phase with the length for the current order, then the countdown and
        /// the force button. Together order uses the together timer instead of this method.
        /// </summary>
        private void Manual_Slideshow_Set_Question_Timer_and_Panel()
        {
            if (current_display_order == "Q")
            {
                Manual_Set_Question_Timer(current_qa_qtime);
            }
            else if (current_display_order == "A")
            {
                Manual_Set_Question_Timer(current_aq_qtime);
            }

            Manual_Set_Question_Countdown_Panel();
            Manual_Configure_btn_Manual_Force();
        }

        /// <summary>
        /// Answer counterpart: it uses current_qa_atime in question-first order and
        /// current_aq_atime in answer-first order.
        /// </summary>
        private void Manual_Slideshow_Set_Answer_Timer_and_Panel()
        {
            if (current_display_order == "Q")
            {
                Manual_Set_Answer_Timer(current_qa_atime);
            }
            else if (current_display_order == "A")
            {
                Manual_Set_Answer_Timer(current_aq_atime);
            }

            Manual_Set_Answer_Countdown_Panel();
            Manual_Configure_btn_Manual_Force();
        }

        /// <summary>
        /// A together card has a single phase, timed by current_qna_time.
        /// </summary>
        private void Manual_Slideshow_Set_Question_Answer_Timer_and_Panel()
        {
            Manual_Set_Question_Answer_Timer(current_qna_time);
            Manual_Set_Question_Answer_Countdown_Panel();
            Manual_Configure_btn_Manual_Force();
        }

        /// <summary>
        /// Cancels the current prompt and every queued one; each raises SpeakCompleted with
        /// Cancelled set, and the completion handler doesn't advance on those.
        /// </summary>
        public void Manual_Stop_Speaking()
        {
            Msynthesizer.SpeakAsyncCancelAll();
        }

        /// <summary>
        /// Toggles the answer face in the same way as the question button toggles the question.
        /// </summary>
        private void btnRightManual_QA_Click(object sender, RoutedEventArgs e)
        {
            if (this.Manualanswer.IsVisible == false)
            {
                Manual_Currently_Speaking = "A";
                Show_The_Manual_Answer(0);
            }
            else
            {
                if (this.Manualanswer.IsVisible == true)
                {
                    Hide_The_Manual_Answer();
                }
            }
        }

        /// <summary>
        /// In A mode a click on the answer area forces the next phase only in question-first order,
        /// where the answer is still hidden.
        /// </summary>
        private void _Answer_Click(object sender, RoutedEventArgs e)
        {
            if (current_m_or_a_mode == "M")
            {
                if (btnRightManual_QA.IsEnabled)
                {
                    if (this.Manualanswer.IsVisible == false)
                    {
                        Manual_Currently_Speaking = "A";
                        Show_The_Manual_Answer(0);
                    }
                    else
                    {
                        if (this.Manualanswer.IsVisible == true)
                        {
                            Hide_The_Manual_Answer();
                        }
                    }
                }
            }
            else if (current_m_or_a_mode == "A")
            {
                if (btn_Manual_Force.IsEnabled == true && current_display_order == "Q")
                {
                    Manual_Force_Click();
                }
            }
        }

        /// <summary>
        /// Speech is kept when the state is QNAQ, so showing a together card's answer right after
        /// its question doesn't cancel the question prompt, and the answer is queued behind it.
        /// </summary>
        private void Show_The_Manual_Answer(int atime_to_pause)
        {
            if (Manual_Currently_Speaking != "QNAQ")
            {
                Manual_Stop_Speaking();
            }
            this.ManAInsideBorder.Background = Brushes.White;
            this.Manualanswer.Visibility = Visibility.Visible;
            this.btnRightManual_QA.Content = "Hide Answer";

            Speak_The_Manual_Answer(atime_to_pause);
        }

        private void Hide_The_Manual_Answer()
        {
            Manual_Stop_Speaking();
            this.Manualanswer.Visibility = Visibility.Hidden;
            this.ManAInsideBorder.Background = MW_Const.CardCoverBrush;
            this.btnRightManual_QA.Content = "Show Answer";
        }

        /// <summary>
        /// Binds both text boxes to the card at the given index and shows its deckcode as the id.
        /// The index isn't range-checked here; the callers pass 0, MainWindow.MaxCardSub, or a
        /// neighbour after checking the bounds. An empty list leaves Current_MA_Card and the
        /// bindings unchanged.
        /// </summary>
        public void Set_Current_Manual_Card(int param_current_manual_card)
        {
            if (MainWindow._ocards.Count > 0)
            {
                this.Current_MA_Card = param_current_manual_card;
                this.Manualquestion.DataContext = MainWindow._ocards[Current_MA_Card];
                this.Manualanswer.DataContext = MainWindow._ocards[Current_MA_Card];
                manual_lbl_card_id.Content = MainWindow._ocards[Current_MA_Card].deckcode;        
            }
        }

        /// <summary>
        /// Shows the card's first face for the display order and covers or shows the other face.
        /// TimerName gets a NOTIME value, so a pause before any phase timer starts shows this face
        /// again on resume. In together order both faces are shown with the state QNAQ, so the
        /// answer's speech is queued behind the question.
        /// </summary>
        private void Manual_Set_Display_On_Move(int mtime_to_pause)
        {
            if (current_display_order == "Q")
            {
                TimerName = "QQNOTIME";
                Manual_Currently_Speaking = "Q";

                btn_Manual_Force.IsEnabled = false;
                Hide_The_Manual_Answer();
                Show_The_Manual_Question(mtime_to_pause);
            }
            else if (current_display_order == "A")
            {
                TimerName = "AANOTIME";
                Manual_Currently_Speaking = "A";

                btn_Manual_Force.IsEnabled = false;
                Hide_The_Manual_Question();
                Show_The_Manual_Answer(mtime_to_pause);
            }
            else if (current_display_order == "N")
            {
                TimerName = "QNANOTIME";
                Manual_Currently_Speaking = "QNAQ";

                btn_Manual_Force.IsEnabled = false;
                Show_The_Manual_Question(mtime_to_pause);
                Show_The_Manual_Answer(0);
            }
        }

        /// <summary>
        /// The shared last step of every move: it draws the card with no pause, then refreshes the
        /// navigation buttons, the slide show button label and the card number. It relies on
        /// Set_Current_Manual_Card having already chosen the card.
        /// </summary>
        public void ManualMove_Common_Mechanics()
        {
            Manual_Set_Display_On_Move(0);
            
            Set_Manual_Navigation_Buttons();
            Check_and_Set_Start_Restart_Button();
            Set_Card_Navigation_Information();
        }

        /// <summary>
        /// After a finished slide show the button reads "Restart Slide Show". Any move turns it
        /// back to "Start Slide Show", so the next start begins at the card on screen rather than
        /// at card 0.
        /// </summary>
        private void Check_and_Set_Start_Restart_Button()
        {
            if (btn_SlideShow.Content.ToString() == "Restart Slide Show")
            {
                btn_SlideShow.Content = "Start Slide Show";
            }
        }

        /// <summary>
        /// Toggles between the id label and its placeholder; Begin_Closing_GMA_Control saves
        /// whichever of the two is visible.
        /// </summary>
        private void btn_manual_id_Click(object sender, RoutedEventArgs e)
        {
            if (manual_lbl_card_id.Visibility == Visibility.Visible)
            {
                manual_lbl_card_id.Visibility = Visibility.Collapsed;
                manual_lbl_no_id.Visibility = Visibility.Visible;
            }
            else
            {
                manual_lbl_no_id.Visibility = Visibility.Collapsed;
                manual_lbl_card_id.Visibility = Visibility.Visible;
            }
        }
        
        /// <summary>
        /// Countdown display made of a left phrase, a number and a unit. It hides the plain status
        /// label, which Set_lblManual_Time_Left_Content shows, so only one of the two is visible at
        /// a time. The phrases are written only when they differ, and the right phrase is trimmed,
        /// so " seconds" appears as "seconds".
        /// </summary>
        public void New_Time_Left_Routine(string left_phrase, int the_time, string right_phrase)
        {
            if (lblManual_Time_Left.IsVisible)
            {
                lblManual_Time_Left.Visibility = Visibility.Collapsed;
            }

            if (left_phrase != this.the_left_phrase.Content.ToString())
            {
                this.the_left_phrase.Content = left_phrase;
            }

            this.the_time_left.Content = the_time;

            if (right_phrase.Trim() != this.the_right_phrase.Content.ToString())
            {
                this.the_right_phrase.Content = right_phrase.Trim();
            }

            if (!New_Time_Left_Grid.IsVisible)
            {
                New_Time_Left_Grid.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Plain status text that takes the place of the countdown; an empty string clears the text
        /// while the label stays visible.
        /// </summary>
        public void Set_lblManual_Time_Left_Content(string The_Content)
        {
            if (New_Time_Left_Grid.IsVisible)
            {
                New_Time_Left_Grid.Visibility = Visibility.Collapsed;
            }

            if (!lblManual_Time_Left.IsVisible)
            {
                lblManual_Time_Left.Visibility = Visibility.Visible;
            }
            
            lblManual_Time_Left.Content = The_Content;
        }

        /// <summary>
        /// Each move cancels speech and every timer before changing card, so no old phase timer or
        /// prompt can move the slide show on from the new card. Moves do nothing while there are no
        /// cards.
        /// </summary>
        private void ManualMove_First()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                Manual_Stop_Speaking();
                Manual_Stop_All_Timers();
                Set_lblManual_Time_Left_Content(string.Empty);
                Set_Current_Manual_Card(0);
                ManualMove_Common_Mechanics();
            }
        }

        /// <summary>
        /// At the last card, speech and timers are still stopped but the card stays the same. The
        /// phase timer handlers check for the last card themselves and call
        /// Stop_Slideshow_Last_Card instead.
        /// </summary>
        private void ManualMove_Next()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                Manual_Stop_Speaking();
                Manual_Stop_All_Timers();
                Set_lblManual_Time_Left_Content(string.Empty);

                if (Current_MA_Card < MainWindow.MaxCardSub)
                {
                    Set_Current_Manual_Card(Current_MA_Card + 1);
                    ManualMove_Common_Mechanics();
                }
            }
        }

        private void ManualMove_Prev()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                Manual_Stop_Speaking();
                Manual_Stop_All_Timers();
                Set_lblManual_Time_Left_Content(string.Empty);

                if (Current_MA_Card > 0)
                {
                    Set_Current_Manual_Card(Current_MA_Card - 1);
                    ManualMove_Common_Mechanics();
                }
            }
        }

        private void ManualMove_Last()
        {
            if (MainWindow.Number_Of_Cards > 0)
            {
                Manual_Stop_Speaking();
                Manual_Stop_All_Timers();
                Set_lblManual_Time_Left_Content(string.Empty);
                Set_Current_Manual_Card(MainWindow.MaxCardSub);
                ManualMove_Common_Mechanics();
            }
        }

        private void btnManualFirst_Click(object sender, RoutedEventArgs e)
        {
            ManualMove_First();
        }

        private void btnManualPrev_Click(object sender, RoutedEventArgs e)
        {
            ManualMove_Prev();
        }

        private void btnManualNext_Click(object sender, RoutedEventArgs e)
        {
            ManualMove_Next();
        }

        private void btnManualLast_Click(object sender, RoutedEventArgs e)
        {
            ManualMove_Last();
        }

        /// <summary>
        /// Handlers are removed before they are added, so each timer has exactly one handler even
        /// after several starts; removing with a new delegate works because delegates for the same
        /// method and target compare equal. All six intervals are reset to one second, and the
        /// phase timers get their real lengths when each phase begins.
        /// </summary>
        private void btn_SlideShow_Click(object sender, RoutedEventArgs e)
        {
            Manual_Stop_All_Timers();
            Manual_Unhook_All_Timer_EventHandlers();
            Manual_Hook_All_Timer_EventHandlers();
            Manual_Set_Up_Timers_Intervals();
            
            // A restart goes back to card 0, while a normal start begins at the card on screen.
            if (btn_SlideShow.Content.ToString() == "Restart Slide Show")
            {
                Set_Current_Manual_Card(0);
            }

            Manual_Start_Slideshow();

            this.btn_SlideShow.Visibility = Visibility.Collapsed;
            this.btn_Pause_SlideShow.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// One button toggles between pause and resume, chosen by slideshow_running.
        /// </summary>
        private void btn_Pause_SlideShow_Click(object sender, RoutedEventArgs e)
        {
            if (slideshow_running == true)
            {
                Manual_Pause_Slideshow();
            }
            else
            {
                Manual_Resume_Slideshow();
            }
        }

        /// <summary>
        /// Records what to resume. A running phase timer is stopped together with its countdown and
        /// recorded as Q, A or QNA. If no phase timer runs, the face being spoken or shown is
        /// recorded as a NOTIME name and is shown and spoken again from the start on resume. For
        /// example, display order A with state Q gives AQNOTIME.
        /// </summary>
        public void Manual_Pause_Slideshow()
        {
            if (this.M_Question_Timer.IsEnabled == true)
            {
                this.M_Question_Timer.Stop();
                this.M_Q_Timer.Stop();

                TimerName = "Q";
            }
            else if (this.M_Answer_Timer.IsEnabled == true)
            {
                this.M_Answer_Timer.Stop();
                this.M_A_Timer.Stop();

                TimerName = "A";
            }
            else if (this.M_Question_Answer_Timer.IsEnabled == true)
            {
                this.M_Question_Answer_Timer.Stop();
                this.M_Q_A_Timer.Stop();

                TimerName = "QNA";
            }
            else
            {
                Manual_Stop_All_Timers();

                if (current_display_order == "Q")
                {
                    if (Manual_Currently_Speaking == "Q")
                    {
                        TimerName = "QQNOTIME";
                    }
                    else if (Manual_Currently_Speaking == "A")
                    {
                        TimerName = "QANOTIME";
                    }
                    else
                    {
                        TimerName = "QQNOTIME";
                    }
                }
                else if (current_display_order == "A")
                {
                    if (Manual_Currently_Speaking == "A")
                    {
                        TimerName = "AANOTIME";
                    }
                    else if (Manual_Currently_Speaking == "Q")
                    {
                        TimerName = "AQNOTIME";
                    }
                    else
                    {
                        TimerName = "AANOTIME";
                    }
                }
                else if (current_display_order == "N")
                {
                    TimerName = "QNANOTIME";
                }
            }

            // slideshow_running is cleared before speech is cancelled; the speech handlers start a
            // timer only for a running show and an uncancelled prompt.
            this.slideshow_running = false;
            Manual_Stop_Speaking();
            this.btn_SlideShow.IsEnabled = true;
            this.btn_Pause_SlideShow.Content = "Resume Slide Show";
            
            btn_manual_force_state = btn_Manual_Force.IsEnabled;
            this.btn_Manual_Force.IsEnabled = false;
        }

        /// <summary>
        /// A paused phase restarts with its remaining time as the phase length. For example, with a
        /// question time of 5 seconds, a pause after two countdown ticks leaves
        /// MQuestion_countdownTime at 3 seconds, so M_Question_Timer fires 3 seconds after resume
        /// while M_Q_Timer keeps ticking each second. NOTIME names show and speak the recorded face
        /// again.
        /// </summary>
        public void Manual_Resume_Slideshow()
        {
            this.slideshow_running = true;
            this.btn_Pause_SlideShow.Content = "Pause Slide Show";
            this.btn_Pause_SlideShow.IsEnabled = true;
            this.btn_Manual_Force.IsEnabled = btn_manual_force_state;

            if (TimerName == "Q")
            {
                M_Question_Timer.Interval = MQuestion_countdownTime;

                M_Question_Timer.Start();
                M_Q_Timer.Start();
            }
            else if (TimerName == "A")
            {
                M_Answer_Timer.Interval = MAnswer_countdownTime;

                M_Answer_Timer.Start();
                M_A_Timer.Start();
            }
            else if (TimerName == "QNA")
            {
                M_Question_Answer_Timer.Interval = MQuestion_Answer_countdownTime;

                M_Question_Answer_Timer.Start();
                M_Q_A_Timer.Start();
            }
            else if (TimerName == "QQNOTIME")
            {
                Manual_Currently_Speaking = "Q";

                Show_The_Manual_Question(0);
            }
            else if (TimerName == "QANOTIME")
            {
                Manual_Currently_Speaking = "A";

                Show_The_Manual_Answer(0);
            }
            else if (TimerName == "AANOTIME")
            {
                Manual_Currently_Speaking = "A";

                Show_The_Manual_Answer(0);
            }
            else if (TimerName == "AQNOTIME")
            {
                Manual_Currently_Speaking = "Q";

                Show_The_Manual_Question(0);
            }
            else if (TimerName == "QNANOTIME")
            {
                Manual_Currently_Speaking = "QNAQ";

                Show_The_Manual_Question(0);
                Show_The_Manual_Answer(0);
            }
        }

        /// <summary>
        /// Because slideshow_running is already true, drawing the card through
        /// ManualMove_Common_Mechanics starts speech or, with speech off, the first phase timer.
        /// </summary>
        private void Manual_Start_Slideshow()
        {
            this.slideshow_running = true;
            this.btn_Pause_SlideShow.Content = "Pause Slide Show";
            this.btn_Pause_SlideShow.IsEnabled = true;
            this.btn_SlideShow.IsEnabled = false;
            
            ManualMove_Common_Mechanics();
        }

        /// <summary>
        /// Ends the show on the last card. The pause button is hidden and the start button becomes
        /// "Restart Slide Show", which a later start takes as the signal to go back to card 0.
        /// </summary>
        private void Stop_Slideshow_Last_Card()
        {
            this.slideshow_running = false;
            Manual_Stop_Speaking();
            Manual_Stop_All_Timers();
            this.btn_Pause_SlideShow.IsEnabled = false;
            this.btn_Pause_SlideShow.Content = "Resume Slide Show";
            this.btn_Pause_SlideShow.Visibility = Visibility.Collapsed;
            this.btn_SlideShow.Content = "Restart Slide Show";
            this.btn_SlideShow.IsEnabled = true;
            this.btn_SlideShow.Visibility = Visibility.Visible;
            this.btn_Manual_Force.IsEnabled = false;
            Set_lblManual_Time_Left_Content("Last card. Slide show complete.");
        }

        /// <summary>
        /// In A mode the force button can be used only during the first face of a sequential order,
        /// the question for Q and the answer for A. It then takes focus, so the keyboard can press
        /// it. Other faces disable it, and together order leaves it as it was.
        /// </summary>
        private void Manual_Configure_btn_Manual_Force()
        {
            if (current_m_or_a_mode == "A")
            {
                if (current_display_order == "Q")
                {
                    if (Manual_Currently_Speaking == "Q")
                    {
                        btn_Manual_Force.IsEnabled = true;
                        btn_Manual_Force.Focus();
                    }
                    else
                    {
                        btn_Manual_Force.IsEnabled = false;
                    }
                }
                else if (current_display_order == "A")
                {
                    if (Manual_Currently_Speaking == "A")
                    {
                        btn_Manual_Force.IsEnabled = true;
                        btn_Manual_Force.Focus();
                    }
                    else
                    {
                        btn_Manual_Force.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// One second is the tick rate for the countdown timers; each phase timer is given its own
        /// length by the Manual_Set_*_Timer methods when its phase starts.
        /// </summary>
        private void Manual_Set_Up_Timers_Intervals()
        {
            M_Q_Timer.Interval = new TimeSpan(0, 0, 1);
            M_A_Timer.Interval = new TimeSpan(0, 0, 1);
            M_Q_A_Timer.Interval = new TimeSpan(0, 0, 1);
            M_Question_Timer.Interval = new TimeSpan(0, 0, 1);
            M_Answer_Timer.Interval = new TimeSpan(0, 0, 1);
            M_Question_Answer_Timer.Interval = new TimeSpan(0, 0, 1);
        }

        /// <summary>
        /// Restarting after Stop makes the full interval count from now. TimeSpan(0, 0, s) takes
        /// whole seconds, so a value of 90 gives 1 minute 30 seconds.
        /// </summary>
        private void Manual_Set_Question_Timer(int Q_Timer_Interval)
        {
            M_Question_Timer.Stop();
            M_Question_Timer.Interval = new TimeSpan(0, 0, Q_Timer_Interval);
            M_Question_Timer.Start();
        }

        private void Manual_Set_Answer_Timer(int A_Timer_Interval)
        {
            M_Answer_Timer.Stop();
            M_Answer_Timer.Interval = new TimeSpan(0, 0, A_Timer_Interval);
            M_Answer_Timer.Start();
        }

        private void Manual_Set_Question_Answer_Timer(int QA_Timer_Interval)
        {
            M_Question_Answer_Timer.Stop();
            M_Question_Answer_Timer.Interval = new TimeSpan(0, 0, QA_Timer_Interval);
            M_Question_Answer_Timer.Start();
        }

        /// <summary>
        /// Starts the countdown for the question phase. The phrase names what comes next: the
        /// answer in question-first order, the next card in answer-first order. The number shown is
        /// Minutes*60 plus Seconds, so 90 seconds shows as 90, and 1 takes the singular unit.
        /// </summary>
        private void Manual_Set_Question_Countdown_Panel()
        {
            string left_phrase = string.Empty;
            this.btn_Pause_SlideShow.IsEnabled = true;

            if (current_display_order == "Q")
            {
                left_phrase = "Answer in";
                MQuestion_countdownTime = new TimeSpan(0, 0, current_qa_qtime);
            }
            else if (current_display_order == "A")
            {
                left_phrase = "Next card in";
                MQuestion_countdownTime = new TimeSpan(0, 0, current_aq_qtime);
            }

            int time_int_sec = (MQuestion_countdownTime.Minutes * 60) + MQuestion_countdownTime.Seconds;

            if (time_int_sec == 1)
            {
                New_Time_Left_Routine(left_phrase, time_int_sec, " second");
            }
            else
            {
                New_Time_Left_Routine(left_phrase, time_int_sec, " seconds");
            }

            M_Q_Timer.Start();
            lbl_Q_Timer_Trace.Content = "Just Started M_Q_Timer -> Manual_Set_Question_Countdown_Panel";
        }

        /// <summary>
        /// In question-first order the answer is the last face, so its countdown leads to the next
        /// card; in answer-first order it leads to the question.
        /// </summary>
        private void Manual_Set_Answer_Countdown_Panel()
        {
            string left_phrase = string.Empty;
            this.btn_Pause_SlideShow.IsEnabled = true;

            if (current_display_order == "Q")
            {
                left_phrase = "Next card in";
                MAnswer_countdownTime = new TimeSpan(0, 0, current_qa_atime);
            }
            else if (current_display_order == "A")
            {
                left_phrase = "Question in";
                MAnswer_countdownTime = new TimeSpan(0, 0, current_aq_atime);
            }

            int time_int_sec = (MAnswer_countdownTime.Minutes * 60) + MAnswer_countdownTime.Seconds;

            if (time_int_sec == 1)
            {
                New_Time_Left_Routine(left_phrase, time_int_sec, " second");
            }
            else
            {
                New_Time_Left_Routine(left_phrase, time_int_sec, " seconds");
            }      

            M_A_Timer.Start();
            lbl_A_Timer_Trace.Content = "Just Started M_A_Timer -> Manual_Set_Answer_Countdown_Panel";
        }

        /// <summary>
        /// Together order always counts down to the next card, using current_qna_time.
        /// </summary>
        private void Manual_Set_Question_Answer_Countdown_Panel()
        {
            string left_phrase = "Next card in";
            this.btn_Pause_SlideShow.IsEnabled = true;

            MQuestion_Answer_countdownTime = new TimeSpan(0, 0, current_qna_time);

            int time_int_sec = (MQuestion_Answer_countdownTime.Minutes * 60) + MQuestion_Answer_countdownTime.Seconds;

            if (time_int_sec == 1)
            {
                New_Time_Left_Routine(left_phrase, time_int_sec, " second");
            }
            else
            {
                New_Time_Left_Routine(left_phrase, time_int_sec, " seconds");
            }

            M_Q_A_Timer.Start();
        }

        /// <summary>
        /// Subtracts one second per tick. If the ticks get ahead of the phase timer, the remainder
        /// goes below zero, and 0 is shown instead of a negative number.
        /// </summary>
        private void M_Q_Timer_Tick(object sender, EventArgs e)
        {
            string left_phrase = string.Empty;
            this.btn_Pause_SlideShow.IsEnabled = true;

            if (current_display_order == "Q")
            {
                left_phrase = "Answer in";
            }
            else if (current_display_order == "A")
            {
                left_phrase = "Next card in";
            }

            this.MQuestion_countdownTime = this.MQuestion_countdownTime.Subtract(new TimeSpan(0, 0, 1));

            if (this.MQuestion_countdownTime.Seconds < 0)
            {
                New_Time_Left_Routine(left_phrase, 0, " seconds");
            }
            else
            {
                int time_int_sec = (this.MQuestion_countdownTime.Minutes * 60) + this.MQuestion_countdownTime.Seconds;

                if (time_int_sec == 1)
                {
                    New_Time_Left_Routine(left_phrase, time_int_sec, " second");
                }
                else
                {
                    New_Time_Left_Routine(left_phrase, time_int_sec, " seconds");
                }
                
            }
        }

        /// <summary>
        /// End of the question phase. Both timers stop first so that neither fires again. In
        /// question-first order the answer is shown and spoken next. In answer-first order the
        /// question was the last face, so the show moves to the next card, or ends at the last one.
        /// </summary>
        private void M_Question_Timer_Tick(object sender, EventArgs e)
        {
            this.M_Question_Timer.Stop();
            this.M_Q_Timer.Stop();
            lbl_Q_Timer_Trace.Content = "Just Stopped M_Q_Timer  ->  M_Question_Timer_Tick";

            if (current_display_order == "Q")
            {
                Set_lblManual_Time_Left_Content(string.Empty);

                btn_Manual_Force.IsEnabled = false;

                Manual_Currently_Speaking = "A";
                Show_The_Manual_Answer(0);
            }
            else if (current_display_order == "A")
            {
                if (Current_MA_Card < MainWindow.MaxCardSub)
                {
                    Set_lblManual_Time_Left_Content(string.Empty);
                    ManualMove_Next();
                }
                else
                {
                    Stop_Slideshow_Last_Card();
                }
            }
        }

        /// <summary>
        /// Answer countdown tick, with the same clamp at zero as the question tick.
        /// </summary>
        private void M_A_Timer_Tick(object sender, EventArgs e)
        {
            string left_phrase = string.Empty;
            this.btn_Pause_SlideShow.IsEnabled = true;

            if (current_display_order == "Q")
            {
                left_phrase = "Next card in";
            }
            else if (current_display_order == "A")
            {
                left_phrase = "Question in";
            }

            this.MAnswer_countdownTime = this.MAnswer_countdownTime.Subtract(new TimeSpan(0, 0, 1));

            if (this.MAnswer_countdownTime.Seconds < 0)
            {
                New_Time_Left_Routine(left_phrase, 0, " seconds");
            }
            else
            {
                int time_int_sec = (this.MAnswer_countdownTime.Minutes * 60) + this.MAnswer_countdownTime.Seconds;

                if (time_int_sec == 1)
                {
                    New_Time_Left_Routine(left_phrase, time_int_sec, " second");
                }
                else
                {
                    New_Time_Left_Routine(left_phrase, time_int_sec, " seconds");
                }
            }
        }

        /// <summary>
        /// End of the answer phase, mirroring the question phase: answer-first order shows the
        /// question next, and question-first order moves to the next card or ends.
        /// </summary>
        private void M_Answer_Timer_Tick(object sender, EventArgs e)
        {
            this.M_Answer_Timer.Stop();
            this.M_A_Timer.Stop();
            lbl_A_Timer_Trace.Content = "Just Stopped M_A_Timer  ->  M_Answer_Timer_Tick";

            if (current_display_order == "A")
            {
                Set_lblManual_Time_Left_Content(string.Empty);

                btn_Manual_Force.IsEnabled = false;

                Manual_Currently_Speaking = "Q";
                Show_The_Manual_Question(0);
            }
            else if (current_display_order == "Q")
            {
                if (Current_MA_Card < MainWindow.MaxCardSub)
                {
                    Set_lblManual_Time_Left_Content(string.Empty);
                    ManualMove_Next();
                }
                else
                {
                    Stop_Slideshow_Last_Card();
                }
            }
        }

        /// <summary>
        /// Together countdown tick, clamped at zero like the other two.
        /// </summary>
        private void M_Q_A_Timer_Tick(object sender, EventArgs e)
        {
            string left_phrase = "Next card in";
            this.btn_Pause_SlideShow.IsEnabled = true;

            this.MQuestion_Answer_countdownTime = this.MQuestion_Answer_countdownTime.Subtract(new TimeSpan(0, 0, 1));

            if (this.MQuestion_Answer_countdownTime.Seconds < 0)
            {
                New_Time_Left_Routine(left_phrase, 0, " seconds");
            }
            else
            {
                int time_int_sec = (this.MQuestion_Answer_countdownTime.Minutes * 60) + this.MQuestion_Answer_countdownTime.Seconds;

                if (time_int_sec == 1)
                {
                    New_Time_Left_Routine(left_phrase, time_int_sec, " second");
                }
                else
                {
                    New_Time_Left_Routine(left_phrase, time_int_sec, " seconds");
                }
            }
        }

        /// <summary>
        /// A together card has one phase, so its end always moves to the next card, or ends the
        /// show at the last card.
        /// </summary>
        private void M_Question_Answer_Timer_Tick(object sender, EventArgs e)
        {
            this.M_Q_A_Timer.Stop();
            this.M_Question_Answer_Timer.Stop();

            if (Current_MA_Card < MainWindow.MaxCardSub)
            {
                Set_lblManual_Time_Left_Content(string.Empty);
                Manual_Currently_Speaking = "QA";
                ManualMove_Next();
            }
            else
            {
                Stop_Slideshow_Last_Card();
            }
        }

        private void btn_Manual_Force_Click(object sender, RoutedEventArgs e)
        {
            Manual_Force_Click();
        }

        /// <summary>
        /// Skips the rest of the first phase: its countdown and phase timers stop and the second
        /// face is shown at once, which then speaks or starts its own phase timer. Together order
        /// has no second face, so nothing happens for it.
        /// </summary>
        private void Manual_Force_Click()
        {
            if (current_display_order == "Q")
            {
                M_Q_Timer.Stop();
                M_Question_Timer.Stop();
                lbl_Q_Timer_Trace.Content = "Just Stopped M_Q_Timer .. btn_Manual_Force_Click";

                Set_lblManual_Time_Left_Content(string.Empty);
                btn_Manual_Force.IsEnabled = false;

                Manual_Currently_Speaking = "A";
                Show_The_Manual_Answer(0);
            }
            else if (current_display_order == "A")
            {
                M_A_Timer.Stop();
                M_Answer_Timer.Stop();
                lbl_A_Timer_Trace.Content = "Just Stopped M_A_Timer -> btn_Manual_Force_Click";

                Set_lblManual_Time_Left_Content(string.Empty);
                btn_Manual_Force.IsEnabled = false;

                Manual_Currently_Speaking = "Q";
                Show_The_Manual_Question(0);
            }
        }

        /// <summary>
        /// Each call adds one more handler to every timer, which is why btn_SlideShow_Click removes
        /// them first.
        /// </summary>
        private void Manual_Hook_All_Timer_EventHandlers()
        {
            M_Q_Timer.Tick += new EventHandler(M_Q_Timer_Tick);
            M_A_Timer.Tick += new EventHandler(M_A_Timer_Tick);
            M_Q_A_Timer.Tick += new EventHandler(M_Q_A_Timer_Tick);
            M_Question_Timer.Tick += new EventHandler(M_Question_Timer_Tick);
            M_Answer_Timer.Tick += new EventHandler(M_Answer_Timer_Tick);
            M_Question_Answer_Timer.Tick += new EventHandler(M_Question_Answer_Timer_Tick);
        }

        private void Manual_Unhook_All_Timer_EventHandlers()
        {
            M_Q_Timer.Tick -= new EventHandler(M_Q_Timer_Tick);
            M_A_Timer.Tick -= new EventHandler(M_A_Timer_Tick);
            M_Question_Timer.Tick -= new EventHandler(M_Question_Timer_Tick);
            M_Answer_Timer.Tick -= new EventHandler(M_Answer_Timer_Tick);
            M_Q_A_Timer.Tick -= new EventHandler(M_Q_A_Timer_Tick);
            M_Question_Answer_Timer.Tick -= new EventHandler(M_Question_Answer_Timer_Tick);
        }

        /// <summary>
        /// Stopping a DispatcherTimer that isn't running has no effect, so this is called freely
        /// before moves, starts and closing.
        /// </summary>
        public void Manual_Stop_All_Timers()
        {
            try
            {
                M_Q_Timer.Stop();
                M_A_Timer.Stop();
                M_Q_A_Timer.Stop();
                M_Question_Timer.Stop();
                M_Answer_Timer.Stop();
                M_Question_Answer_Timer.Stop();
            }
            catch
            {
                MessageBox.Show("error in manual_stop_all_timers");
            }
        }

        /// <summary>
        /// Opens the order panel. The panel is prepared first, which pauses the show or stops
        /// speech. The backdrop and the panel are set to opacity 0 before they become visible, so
        /// they fade in instead of appearing at once. The backdrop fades to 0.85 opacity and the
        /// panel to 1.
        /// </summary>
        public void MA_Change_Order_Option_Open()
        {
            Set_Up_And_Display_Order_Options_Grid_();
            this.MA_Order_BG.Opacity = 0;
            this.MA_Order_BG.Visibility = Visibility.Visible;
            this.Grid_Options_Order.Opacity = 0;
            this.Grid_Options_Order.Visibility = Visibility.Visible;
            Run_Grid_Fade_Background_Animation("Show", Grid_Options_Background, 0.35);
            Run_Grid_Fade_Animation("Show", MA_Order_BG, 0.35);
            Run_Grid_Fade_Animation("Show", Grid_Options_Order, 0.35);
            Util_Animation.Enable_Grid(Grid_Options_Order, true);
        }

        /// <summary>
        /// Opens the display panel with the same fade sequence as the order panel.
        /// </summary>
        public void MA_Change_Display_Option_Open()
        {
            Set_Up_And_Display_Display_Options_Grid_();
            this.MA_Display_BG.Opacity = 0;
            this.MA_Display_BG.Visibility = Visibility.Visible;
            this.Grid_Options_Display.Opacity = 0;
            this.Grid_Options_Display.Visibility = Visibility.Visible;
            Run_Grid_Fade_Background_Animation("Show", Grid_Options_Background, 0.35);
            Run_Grid_Fade_Animation("Show", MA_Display_BG, 0.35);
            Run_Grid_Fade_Animation("Show", Grid_Options_Display, 0.35);
            Util_Animation.Enable_Grid(Grid_Options_Display, true);
        }

        /// <summary>
        /// Opens the speech panel with the same fade sequence as the order panel.
        /// </summary>
        public void MA_Change_Speech_Option_Open()
        {
            Set_Up_And_Display_Speech_Options_Grid_();
            this.MA_Speech_BG.Opacity = 0;
            this.MA_Speech_BG.Visibility = Visibility.Visible;
            this.Grid_Options_Speech.Opacity = 0;
            this.Grid_Options_Speech.Visibility = Visibility.Visible;
            Run_Grid_Fade_Background_Animation("Show", Grid_Options_Background, 0.35);
            Run_Grid_Fade_Animation("Show", MA_Speech_BG, 0.35);
            Run_Grid_Fade_Animation("Show", Grid_Options_Speech, 0.35);
            Util_Animation.Enable_Grid(Grid_Options_Speech, true);
        }

        /// <summary>
        /// The speech button is changed only when voices exist; otherwise it stays disabled, as
        /// Set_Speech_Options_Chosen left it.
        /// </summary>
        private void Set_IsEnabled_MA_Change_Option_btns(bool enabled_parm)
        {
            btnMA_Change_Order_Option.IsEnabled = enabled_parm;
            btnMA_Change_Display_Option.IsEnabled = enabled_parm;

            if (are_voices_available == true)
            {
                btnMA_Change_Speech_Option.IsEnabled = enabled_parm;
            }
        }

        /// <summary>
        /// The panel is filled from the options saved in the database rather than from the current
        /// fields, so it shows what was last saved. The option buttons and the bottom controls stay
        /// disabled while the panel is open.
        /// </summary>
        private void Set_Up_And_Display_Speech_Options_Grid_()
        {
            if (this.slideshow_running == true)
            {
                this.Manual_Pause_Slideshow();
            }
            else
            {
                this.Manual_Stop_Speaking();
            }

            Set_IsEnabled_MA_Change_Option_btns(false);
            Util_Animation.Enable_Grid(this.MA_Bottom_Controls_Grid, false);

            StudyOptionClass soc = new StudyOptionClass();

            if (current_m_or_a_mode == "M")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "M");
            }
            else if (current_m_or_a_mode == "A")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "A");
            }

            this.rbSpeech_Yes.Content = "Yes, turn speech on";
            this.rbSpeech_No.Content = "No, turn speech off";
            Manual_Load_up_The_Voices(soc.Voice, soc.VoiceID);

            // Only Y and N are handled; any other stored value leaves both radio buttons and the
            // voice controls as they were.
            if (soc.IsSpeechOn == "Y")
            {
                this.rbSpeech_Yes.IsChecked = true;
                this.lbl_Options_Voice.IsEnabled = true;
                this.cb_Manual_Voice.IsEnabled = true;
                this.cb_Highlight_Word.IsEnabled = true;
            }
            else if (soc.IsSpeechOn == "N")
            {
                this.rbSpeech_No.IsChecked = true;
                this.lbl_Options_Voice.IsEnabled = false;
                this.cb_Manual_Voice.IsEnabled = false;
                this.cb_Highlight_Word.IsEnabled = false;
            }

            if (soc.HLWord == "true")
            {
                this.cb_Highlight_Word.IsChecked = true;
            }
            else
            {
                this.cb_Highlight_Word.IsChecked = false;
            }

            btnMA_Change_Speech_Option.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// In A mode the radio buttons are spaced 80 units apart (50, 130, 210) instead of 32 (50,
        /// 82, 114), which leaves room for the time groups between them. Filling the combos also
        /// copies the saved times into the current_* fields through the ref parameters.
        /// </summary>
        private void Set_Up_And_Display_Display_Options_Grid_()
        {
            if (this.slideshow_running == true)
            {
                this.Manual_Pause_Slideshow();
            }
            else
            {
                this.Manual_Stop_Speaking();
            }

            Set_IsEnabled_MA_Change_Option_btns(false);
            Util_Animation.Enable_Grid(this.MA_Bottom_Controls_Grid, false);

            StudyOptionClass soc = new StudyOptionClass();

            if (current_m_or_a_mode == "M")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "M");
            }
            else if (current_m_or_a_mode == "A")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "A");
            }

            this.rbQ_A.Content = "Question, then answer";
            this.rbA_Q.Content = "Answer, then question";
            this.rbQNA.Content = "Question and answer together";

            if (soc.Display == "Q")
            {
                this.rbQ_A.IsChecked = true;
            }
            else if (soc.Display == "A")
            {
                this.rbA_Q.IsChecked = true;
            }
            else if (soc.Display == "N")
            {
                this.rbQNA.IsChecked = true;
            }

            if (current_m_or_a_mode == "M")
            {
                rbQ_A.Margin = new Thickness(11, 50, 0, 0);
                rbA_Q.Margin = new Thickness(11, 82, 0, 0);
                rbQNA.Margin = new Thickness(11, 114, 0, 0);

                Grid_q_a_time.Visibility = Visibility.Collapsed;
                Grid_a_q_time.Visibility = Visibility.Collapsed;
                Grid_qna_time.Visibility = Visibility.Collapsed;
            }
            else if (current_m_or_a_mode == "A")
            {
                rbQ_A.Margin = new Thickness(11, 50, 0, 0);
                rbA_Q.Margin = new Thickness(11, 130, 0, 0);
                rbQNA.Margin = new Thickness(11, 210, 0, 0);

                Populate_cb_Manual_QA_QTime_ComboBox(ref QA_QTime_ComboBox_Loaded, ref current_qa_qtime, soc.QTime);
                Populate_cb_Manual_QA_ATime_ComboBox(ref QA_ATime_ComboBox_Loaded, ref current_qa_atime, soc.ATime);
                Populate_cb_Manual_AQ_QTime_ComboBox(ref AQ_QTime_ComboBox_Loaded, ref current_aq_qtime, soc.QTimeAQ);
                Populate_cb_Manual_AQ_ATime_ComboBox(ref AQ_ATime_ComboBox_Loaded, ref current_aq_atime, soc.ATimeAQ);
                Populate_cb_Manual_QATime_ComboBox(ref QATime_ComboBox_Loaded, ref current_qna_time, soc.QATime);

                Grid_q_a_time.Visibility = Visibility.Visible;
                Grid_a_q_time.Visibility = Visibility.Visible;
                Grid_qna_time.Visibility = Visibility.Visible;
            }

            btnMA_Change_Display_Option.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Pauses the show or silences speech, disables the option and bottom controls, hides and
        /// resets the shuffle progress, and then checks the radio button for the saved order.
        /// </summary>
        private void Set_Up_And_Display_Order_Options_Grid_()
        {
            if (this.slideshow_running == true)
            {
                this.Manual_Pause_Slideshow();
            }
            else
            {
                this.Manual_Stop_Speaking();
            }

            Set_IsEnabled_MA_Change_Option_btns(false);
            this.rbSeq_order_asc.IsEnabled = true;
            this.rbSeq_order_dsc.IsEnabled = true;
            this.rbSeq_order_ran.IsEnabled = true;
            Util_Animation.Enable_Grid(this.MA_Bottom_Controls_Grid, false);
            Util_Animation.Run_Grid_Fade_Animation("Hide", this.Grid_Option_Status, 0.35, this.Grid_Option_Status);
            Set_All_Options_Status_Values();

            StudyOptionClass soc = new StudyOptionClass();

            if (current_m_or_a_mode == "M")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "M");
            }
            else if (current_m_or_a_mode == "A")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "A");
            }

            if (soc.CLOrder == "A")
            {
                this.rbSeq_order_asc.IsChecked = true;
            }
            else if (soc.CLOrder == "D")
            {
                this.rbSeq_order_dsc.IsChecked = true;
            }
            else if (soc.CLOrder == "R")
            {
                this.rbSeq_order_ran.IsChecked = true;
            }

            if (current_m_or_a_mode == "M")
            {
                this.Current_Deck_evershuffled = DB_Util.Get_Deck_Manual_EverShuffled(MainWindow.deckid);
            }
            else if (current_m_or_a_mode == "A")
            {
                this.Current_Deck_evershuffled = DB_Util.Get_Deck_Auto_EverShuffled(MainWindow.deckid);
            }

            // For a deck never shuffled in this mode, the shuffle checkbox is checked and can't be
            // clicked, so choosing random order shuffles the cards the first time.
            if (this.Current_Deck_evershuffled == false)
            {
                this.cb_shuffle_cardlist.IsChecked = true;
                this.cb_shuffle_cardlist.IsHitTestVisible = false;
                this.cb_shuffle_cardlist.Content = "Shuffle cards for the first time";
                this.OBar_Status.Content = "Shuffling cards for the first time";
            }
            else
            {
                this.cb_shuffle_cardlist.IsChecked = false;
                this.cb_shuffle_cardlist.IsHitTestVisible = true;
                this.cb_shuffle_cardlist.Content = "Reshuffle cards";
                this.OBar_Status.Content = "Reshuffling cards";
            }

            btnMA_Change_Order_Option.Visibility = Visibility.Collapsed;
            this.btnMA_Close_Order_Option.IsEnabled = true;
        }

        /// <summary>
        /// Fades the backdrop using the shared MA_DA, whose Completed handler finishes closing a
        /// panel. Begin(this) resolves The_Grid by name in this control's namescope, so the grid
        /// needs a Name. Hit testing is switched when the fade starts, not when it ends.
        /// </summary>
        private void Run_MA_Options_Fade_Animation(string What_To_Do, Grid The_Grid, double TimeToTake)
        {
            if (What_To_Do == "Show")
            {
                MA_DA.From = 0.0;
                MA_DA.To = 1.0;
            }
            else
            {
                MA_DA.From = 1.0;
                MA_DA.To = 0.0;
            }

            MA_DA.Duration = new Duration(TimeSpan.FromSeconds(TimeToTake));
            Storyboard MA_DA_Storyboard = new Storyboard();
            MA_DA_Storyboard.Children.Add(MA_DA);
            Storyboard.SetTargetName(MA_DA, The_Grid.Name);
            Storyboard.SetTargetProperty(MA_DA, new PropertyPath(Border.OpacityProperty));
            MA_DA_Storyboard.Begin((FrameworkElement)this);
            The_Grid.IsHitTestVisible = What_To_Do == "Show" ? true : false;
        }
        
        /// <summary>
        /// Runs when the backdrop fade ends. It collapses every panel and backdrop, then redraws
        /// the current card's faces, with a pause before speaking when speech is on. It detaches
        /// itself because each close method attaches it again.
        /// </summary>
        void MA_DA_Completed(object sender, EventArgs e)
        {
            this.Grid_Options_Order.Visibility = Visibility.Collapsed;
            this.Grid_Options_Display.Visibility = Visibility.Collapsed;
            this.Grid_Options_Speech.Visibility = Visibility.Collapsed;
            this.MA_Order_BG.Visibility = Visibility.Collapsed;
            this.MA_Display_BG.Visibility = Visibility.Collapsed;
            this.MA_Speech_BG.Visibility = Visibility.Collapsed;
            
            if (current_speech_setting == "Y")
            {
                Manual_Set_Display_On_Move(1);
            }
            else
            {
                Manual_Set_Display_On_Move(0);
            }
            MA_DA.Completed -= MA_DA_Completed;
        }

        /// <summary>
        /// The handler is attached before the fade starts so that MA_DA's Completed reaches
        /// MA_DA_Completed. Saving runs before the fade, so a shuffle inside it finishes before the
        /// panel starts to fade out.
        /// </summary>
        public void MA_Close_Order_Option()
        {
            MA_DA.Completed += MA_DA_Completed;
            Save_manual_automatic_Order_Options();
            btnMA_Change_Order_Option.Visibility = Visibility.Visible;
            Util_Animation.Enable_Grid(this.Grid_Options_Order, false);
            Set_IsEnabled_MA_Change_Option_btns(true);
            Util_Animation.Enable_Grid(this.MA_Bottom_Controls_Grid, true);
            Run_Grid_Fade_Animation("Hide", Grid_Options_Order, 0.2);
            Run_Grid_Fade_Animation("Hide", MA_Order_BG, 0.25);
            Run_MA_Options_Fade_Animation("Hide", Grid_Options_Background, 0.35);
        }

        /// <summary>
        /// Closes the display panel with the same save-then-fade sequence as the order panel.
        /// </summary>
        public void MA_Close_Display_Option()
        {
            MA_DA.Completed += MA_DA_Completed;
            Save_manual_automatic_Display_Options();
            btnMA_Change_Display_Option.Visibility = Visibility.Visible;
            Util_Animation.Enable_Grid(Grid_Options_Display, false);
            Set_IsEnabled_MA_Change_Option_btns(true);
            Util_Animation.Enable_Grid(this.MA_Bottom_Controls_Grid, true);
            Run_Grid_Fade_Animation("Hide", Grid_Options_Display, 0.2);
            Run_Grid_Fade_Animation("Hide", MA_Display_BG, 0.25);
            Run_MA_Options_Fade_Animation("Hide", Grid_Options_Background, 0.35);
        }

        /// <summary>
        /// Closes the speech panel with the same save-then-fade sequence as the order panel.
        /// </summary>
        public void MA_Close_Speech_Option()
        {
            MA_DA.Completed += MA_DA_Completed;
            Save_manual_automatic_Speech_Options();
            btnMA_Change_Speech_Option.Visibility = Visibility.Visible;
            Util_Animation.Enable_Grid(Grid_Options_Speech, false);
            Set_IsEnabled_MA_Change_Option_btns(true);
            Util_Animation.Enable_Grid(this.MA_Bottom_Controls_Grid, true);
            Run_Grid_Fade_Animation("Hide", Grid_Options_Speech, 0.2);
            Run_Grid_Fade_Animation("Hide", MA_Speech_BG, 0.25);
            Run_MA_Options_Fade_Animation("Hide", Grid_Options_Background, 0.35);
        }

        /// <summary>
        /// Resets the shuffle progress bar and its percentage text before the order panel is shown.
        /// </summary>
        private void Set_All_Options_Status_Values()
        {
            this.oBar.Value = 0;
            this.CNum.Text = string.Empty;
        }

        /// <summary>
        /// Fills the combo once with items 1 to MA_Const.Max_QTime whose ListValue is the number of
        /// seconds, so the item for s seconds sits at index s-1. A saved time of 5 selects index 4,
        /// and its SelectedValue of 5 is written back through cur_qtime.
        /// </summary>
        private void Populate_cb_Manual_QA_QTime_ComboBox(ref bool Loaded, ref int cur_qtime, int studyoptions_qtime)
        {
            if (Loaded == false)
            {
                ArrayList arrayList = new ArrayList();

                for (int seconds = 1; seconds <= MA_Const.Max_QTime; seconds++)
                {
                    arrayList.Add(new New_Q_A_Time(seconds.ToString(), seconds));
                }

                cb_Manual_QA_QTime.DataContext = arrayList;

                cb_Manual_QA_QTime.DisplayMemberPath = "TextValue";
                cb_Manual_QA_QTime.SelectedValuePath = "ListValue";

                Loaded = true;
            }

            this.cb_Manual_QA_QTime.SelectedIndex = studyoptions_qtime - 1;
            cur_qtime = (int)cb_Manual_QA_QTime.SelectedValue;
        }

        /// <summary>
        /// Same scheme, with MA_Const.Max_ATime items, for the answer time in question-first order.
        /// </summary>
        private void Populate_cb_Manual_QA_ATime_ComboBox(ref bool Loaded, ref int cur_atime, int studyoptions_atime)
        {
            if (Loaded == false)
            {
                ArrayList arrayList = new ArrayList();

                for (int seconds = 1; seconds <= MA_Const.Max_ATime; seconds++)
                {
                    arrayList.Add(new New_Q_A_Time(seconds.ToString(), seconds));
                }

                cb_Manual_QA_ATime.DataContext = arrayList;

                cb_Manual_QA_ATime.DisplayMemberPath = "TextValue";
                cb_Manual_QA_ATime.SelectedValuePath = "ListValue";

                Loaded = true;
            }

            this.cb_Manual_QA_ATime.SelectedIndex = studyoptions_atime - 1;
            cur_atime = (int)cb_Manual_QA_ATime.SelectedValue;
        }

        /// <summary>
        /// Same scheme, with MA_Const.Max_ATime items, for the answer time in answer-first order.
        /// </summary>
        private void Populate_cb_Manual_AQ_ATime_ComboBox(ref bool Loaded, ref int cur_atime, int studyoptions_atime)
        {
            if (Loaded == false)
            {
                ArrayList arrayList = new ArrayList();

                for (int seconds = 1; seconds <= MA_Const.Max_ATime; seconds++)
                {
                    arrayList.Add(new New_Q_A_Time(seconds.ToString(), seconds));
                }

                cb_Manual_AQ_ATime.DataContext = arrayList;

                cb_Manual_AQ_ATime.DisplayMemberPath = "TextValue";
                cb_Manual_AQ_ATime.SelectedValuePath = "ListValue";

                Loaded = true;
            }

            this.cb_Manual_AQ_ATime.SelectedIndex = studyoptions_atime - 1;
            cur_atime = (int)cb_Manual_AQ_ATime.SelectedValue;
        }

        /// <summary>
        /// Same scheme, with MA_Const.Max_QTime items, for the question time in answer-first order.
        /// </summary>
        private void Populate_cb_Manual_AQ_QTime_ComboBox(ref bool Loaded, ref int cur_qtime, int studyoptions_qtime)
        {
            if (Loaded == false)
            {
                ArrayList arrayList = new ArrayList();

                for (int seconds = 1; seconds <= MA_Const.Max_QTime; seconds++)
                {
                    arrayList.Add(new New_Q_A_Time(seconds.ToString(), seconds));
                }

                cb_Manual_AQ_QTime.DataContext = arrayList;

                cb_Manual_AQ_QTime.DisplayMemberPath = "TextValue";
                cb_Manual_AQ_QTime.SelectedValuePath = "ListValue";

                Loaded = true;
            }

            this.cb_Manual_AQ_QTime.SelectedIndex = studyoptions_qtime - 1;
            cur_qtime = (int)cb_Manual_AQ_QTime.SelectedValue;
        }

        /// <summary>
        /// Same scheme, with MA_Const.Max_QATime items, for the together time.
        /// </summary>
        private void Populate_cb_Manual_QATime_ComboBox(ref bool Loaded, ref int cur_qatime, int studyoptions_qatime)
        {
            if (Loaded == false)
            {
                ArrayList arrayList = new ArrayList();

                for (int seconds = 1; seconds <= MA_Const.Max_QATime; seconds++)
                {
                    arrayList.Add(new New_Q_A_Time(seconds.ToString(), seconds));
                }

                cb_Manual_QNA_Time.DataContext = arrayList;

                cb_Manual_QNA_Time.DisplayMemberPath = "TextValue";
                cb_Manual_QNA_Time.SelectedValuePath = "ListValue";

                Loaded = true;
            }

            this.cb_Manual_QNA_Time.SelectedIndex = studyoptions_qatime - 1;
            cur_qatime = (int)cb_Manual_QNA_Time.SelectedValue;
        }

        /// <summary>
        /// Only the time group of the chosen order is enabled; the other groups keep their values
        /// but can't be edited.
        /// </summary>
        private void rbQ_A_Checked(object sender, RoutedEventArgs e)
        {
            cb_Manual_QA_QTime.IsEnabled = true;
            cb_Manual_QA_ATime.IsEnabled = true;
            Grid_q_a_time.IsEnabled = true;

            cb_Manual_AQ_QTime.IsEnabled = false;
            cb_Manual_AQ_ATime.IsEnabled = false;
            Grid_a_q_time.IsEnabled = false;

            cb_Manual_QNA_Time.IsEnabled = false;
            Grid_qna_time.IsEnabled = false;
        }

        private void rbA_Q_Checked(object sender, RoutedEventArgs e)
        {
            cb_Manual_QA_QTime.IsEnabled = false;
            cb_Manual_QA_ATime.IsEnabled = false;
            Grid_q_a_time.IsEnabled = false;

            cb_Manual_AQ_QTime.IsEnabled = true;
            cb_Manual_AQ_ATime.IsEnabled = true;
            Grid_a_q_time.IsEnabled = true;
            
            cb_Manual_QNA_Time.IsEnabled = false;
            Grid_qna_time.IsEnabled = false;
        }

        private void rbQNA_Checked(object sender, RoutedEventArgs e)
        {
            cb_Manual_QA_QTime.IsEnabled = false;
            cb_Manual_QA_ATime.IsEnabled = false;
            Grid_q_a_time.IsEnabled = false;

            cb_Manual_AQ_QTime.IsEnabled = false;
            cb_Manual_AQ_ATime.IsEnabled = false;
            Grid_a_q_time.IsEnabled = false;

            cb_Manual_QNA_Time.IsEnabled = true;
            Grid_qna_time.IsEnabled = true;
        }

        /// <summary>
        /// Index 0 holds 1 second, so only that item takes the singular unit label.
        /// </summary>
        private void cb_Manual_QA_QTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_Manual_QA_QTime.SelectedIndex == 0)
            {
                lbl_qa_question_seconds.Content = (" second".ToLower()).Trim();
            }
            else
            {
                lbl_qa_question_seconds.Content = (" seconds".ToLower()).Trim();
            }
        }

        private void cb_Manual_QA_ATime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_Manual_QA_ATime.SelectedIndex == 0)
            {
                lbl_qa_answer_seconds.Content = (" second".ToLower()).Trim();
            }
            else
            {
                lbl_qa_answer_seconds.Content = (" seconds".ToLower()).Trim();
            }
        }

        private void cb_Manual_AQ_ATime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_Manual_AQ_ATime.SelectedIndex == 0)
            {
                lbl_aq_answer_seconds.Content = (" second".ToLower()).Trim();
            }
            else
            {
                lbl_aq_answer_seconds.Content = (" seconds".ToLower()).Trim();
            }
        }

        private void cb_Manual_AQ_QTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_Manual_AQ_QTime.SelectedIndex == 0)
            {
                lbl_aq_question_seconds.Content = (" second".ToLower()).Trim();
            }
            else
            {
                lbl_aq_question_seconds.Content = (" seconds".ToLower()).Trim();
            }
        }

        private void cb_Manual_QNA_Time_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_Manual_QNA_Time.SelectedIndex == 0)
            {
                lbl_qna_seconds.Content = (" second".ToLower()).Trim();
            }
            else
            {
                lbl_qna_seconds.Content = (" seconds".ToLower()).Trim();
            }
        }

        /// <summary>
        /// The shuffle checkbox applies only to random order. For a deck shuffled before, choosing
        /// any order clears it; for a deck never shuffled it stays checked.
        /// </summary>
        private void rbSeq_order_asc_Checked(object sender, RoutedEventArgs e)
        {
            cb_shuffle_cardlist.IsEnabled = false;

            if (Current_Deck_evershuffled == true)
            {
                this.cb_shuffle_cardlist.IsChecked = false;
            }
        }

        private void rbSeq_order_dsc_Checked(object sender, RoutedEventArgs e)
        {
            cb_shuffle_cardlist.IsEnabled = false;

            if (Current_Deck_evershuffled == true)
            {
                this.cb_shuffle_cardlist.IsChecked = false;
            }
        }

        private void rbSeq_order_ran_Checked(object sender, RoutedEventArgs e)
        {
            cb_shuffle_cardlist.IsEnabled = true;

            if (Current_Deck_evershuffled == true)
            {
                this.cb_shuffle_cardlist.IsChecked = false;
            }
        }

        /// <summary>
        /// Combo items follow listOfVoices index for index, because saving reads the voice id
        /// by the combo's SelectedIndex. The last match by name or id wins, with the first voice as
        /// fallback.
        /// </summary>
        private void Manual_Load_up_The_Voices(string Selected_Voice, string Selected_VoiceID)
        {
            // The list and the combo are rebuilt on every open, so the installed voices are read
            // again each time; with none installed, the combo stays empty with no selection.
            listOfVoices.Clear();
            cb_Manual_Voice.Items.Clear();

            int voice_index = -1;
            listOfVoices = Util_Voices.Util_GetInstalledVoices();

            if (listOfVoices.Count() > 0)
            {
                for (int i = 0; i < listOfVoices.Count(); i++)
                {
                    cb_Manual_Voice.Items.Add(listOfVoices[i].Name);

                    if ((listOfVoices[i].Name == Selected_Voice) ||
                        (listOfVoices[i].Id == Selected_VoiceID))
                    {
                        voice_index = i;
                    }
                }

                if (voice_index > -1)
                {
                    cb_Manual_Voice.SelectedIndex = voice_index;
                }
                else
                {
                    cb_Manual_Voice.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Choosing yes enables the voice, highlight and caption controls; the panel's inputs are
        /// read only when it closes.
        /// </summary>
        private void rbSpeech_Yes_Checked(object sender, RoutedEventArgs e)
        {
            this.lbl_Options_Voice.IsEnabled = true;
            this.cb_Manual_Voice.IsEnabled = true;
            this.cb_Highlight_Word.IsEnabled = true;
            this.cb_Caption_Word.IsEnabled = true;
        }

        private void rbSpeech_No_Checked(object sender, RoutedEventArgs e)
        {
            this.lbl_Options_Voice.IsEnabled = false;
            this.cb_Manual_Voice.IsEnabled = false;
            this.cb_Highlight_Word.IsEnabled = false;
            this.cb_Caption_Word.IsEnabled = false;
        }

        /// <summary>
        /// Disables the radios and the close button while saving. Ascending and descending reorder
        /// the cards only when the order changes. Random reloads the cards when it is newly chosen
        /// or the shuffle box is checked, and a checked box gives each card a new shuffled position
        /// first. Any reorder returns to card 0. The order is then saved and, in M mode, the faces
        /// are redrawn.
        /// </summary>
        private void Save_manual_automatic_Order_Options()
        {
            btnMA_Close_Order_Option.IsEnabled = false;
            rbSeq_order_asc.IsEnabled = false;
            rbSeq_order_dsc.IsEnabled = false;
            rbSeq_order_ran.IsEnabled = false;

            // Locks the shuffle checkbox under the same condition that triggers the random reload
            // below.
            if (rbSeq_order_ran.IsChecked == true && current_card_order != "R" ||
                rbSeq_order_ran.IsChecked == true && cb_shuffle_cardlist.IsChecked == true)
            {
                cb_shuffle_cardlist.IsEnabled = false;
            }

            bool mchange = false;

            if (current_m_or_a_mode == "M")
            {
                mchange = true;
            }

            StudyOptionClass soc = new StudyOptionClass();

            if (current_m_or_a_mode == "M")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "M");
            }
            else if (current_m_or_a_mode == "A")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "A");
            }

            // Each reorder goes back to card 0 and refreshes the navigation, but doesn't draw the
            // faces; M mode redraws them at the end of this method, and MA_DA_Completed redraws
            // them in both modes.
            if (rbSeq_order_asc.IsChecked == true && current_card_order != "A")
            {
                this.current_card_order = "A";
                lblManual_Setting_Order_Option.Content = "Cards in order, from first to last";
                Util_Load_Cards.Load_ocards_Ascending();

                Set_Current_Manual_Card(0);
                Check_and_Set_Start_Restart_Button();
                Set_Manual_Navigation_Buttons();
                Set_Card_Navigation_Information();
            }
            else if (rbSeq_order_dsc.IsChecked == true && current_card_order != "D")
            {
                this.current_card_order = "D";
                lblManual_Setting_Order_Option.Content = "Cards in reverse order, from last to first";
                Util_Load_Cards.Load_ocards_Descending();

                Set_Current_Manual_Card(0);
                Check_and_Set_Start_Restart_Button();
                Set_Manual_Navigation_Buttons();
                Set_Card_Navigation_Information();
            }
            else if (rbSeq_order_ran.IsChecked == true && current_card_order != "R" ||
                rbSeq_order_ran.IsChecked == true && cb_shuffle_cardlist.IsChecked == true)
            {
                Util_Animation.Run_Grid_Fade_Animation("Show", this.Grid_Option_Status, 0.35, this.Grid_Option_Status);

                this.current_card_order = "R";

                if (cb_shuffle_cardlist.IsChecked == true)
                {
                    // Shuffles by rejection. For each card index from 0 to maxcounter, random
                    // indexes into ShuffleList are drawn until an unused one, not yet marked with
                    // id -1, is found. That index plus one becomes the card's position, both in
                    // memory and in the database. With 3 cards, draws of 1, 1, 0, 2 give positions
                    // 2, 1, 3, and shufflecntr counts all four draws.
                    int shufflecntr = 0;

                    // ShuffleList supplies the number of positions and an in-use marker for each
                    // slot; the positions are written to MainWindow.cards in index order.
                    List<Card> ShuffleList = DB_Util.Get_List_Of_Cards_For_This_Deck(MainWindow.deckid);

                    if (ShuffleList.Count() > 0)
                    {
                        int counter = 0;
                        int maxcounter = ShuffleList.Count() - 1;
                        var rndm = new Random();
                        int rndmrslt;
                        var havpos = false;

                        oBar.Minimum = 0;
                        oBar.Maximum = maxcounter;
                        oBar.Value = 0;

                        double oBarPos = 0;
                        int currPerCent = 0;
                        String perCent = String.Empty;

                        counter = 0;
                        oBarDelegate oBarDisplayDelegate = new oBarDelegate(oBar.SetValue);
                        oTextDelegate oTextDisplayDelegate = new oTextDelegate(CNum.SetValue);
                        while (counter <= maxcounter)
                        {
                            while (!havpos)
                            {
                                rndmrslt = rndm.Next(0, ShuffleList.Count());
                                shufflecntr = shufflecntr + 1;

                                if (ShuffleList[rndmrslt].id != -1)
                                {
                                    if (current_m_or_a_mode == "M")
                                    {
                                        // Positions are stored separately for each mode, so a
                                        // manual shuffle and an automatic shuffle don't overwrite
                                        // each other.
                                        MainWindow.cards[counter].manualshuffledpos = (rndmrslt + 1);
                                        DB_Util.Update_Card_Manual_Shuffled_Position(MainWindow.cards[counter].id, (rndmrslt + 1));
                                    }
                                    else
                                    {
                                        MainWindow.cards[counter].autoshuffledpos = (rndmrslt + 1);
                                        DB_Util.Update_Card_Auto_Shuffled_Position(MainWindow.cards[counter].id, (rndmrslt + 1));
                                    }

                                    havpos = true;
                                    ShuffleList[rndmrslt].id = -1;
                                }
                            }

                            // Dispatcher.Invoke at Background priority lets higher-priority work
                            // such as rendering run first, so the bar and the percentage repaint
                            // during this loop on the UI thread; Thread.Sleep(5) adds a short
                            // delay per card.
                            this.Dispatcher.Invoke(oBarDisplayDelegate, System.Windows.Threading.DispatcherPriority.Background, RangeBase.ValueProperty, oBarPos);
                      
                            // The percentage is counter over maxcounter: with 11 cards, maxcounter
                            // is 10, so counter 4 shows 40 %. A single card has maxcounter 0 and
                            // shows 100 %.
                            currPerCent = maxcounter > 0 ? (int)(((float)counter / (float)maxcounter) * 100) : 100;
                            if (currPerCent > 100) currPerCent = 100;

                            perCent = currPerCent.ToString() + " %";
                            this.Dispatcher.Invoke(oTextDisplayDelegate, System.Windows.Threading.DispatcherPriority.Background, TextBlock.TextProperty, perCent);

                            Thread.Sleep(5);
        
                            counter = counter + 1;
                            oBarPos = oBarPos + 1;
                            havpos = false;
                        }
                    }

                    // Marks the deck as shuffled in this mode, so the next time the order panel
                    // opens, reshuffling is offered as a choice.
                    if (current_m_or_a_mode == "M")
                    {
                        DB_Util.Update_Deck_Manual_EverShuffled(MainWindow.deckid);
                    }
                    else if (current_m_or_a_mode == "A")
                    {
                        DB_Util.Update_Deck_Auto_EverShuffled(MainWindow.deckid);
                    }
                }

                // Random order reloads from the stored positions whether or not a shuffle has just
                // run.
                if (current_m_or_a_mode == "M")
                {
                    Util_Load_Cards.Load_ocards_Random_For_Manual_Mode();
                }
                else if (current_m_or_a_mode == "A")
                {
                    Util_Load_Cards.Load_ocards_Random_For_Auto_Mode();
                }

                lblManual_Setting_Order_Option.Content = "Cards in random order";

                Set_Current_Manual_Card(0);
                Check_and_Set_Start_Restart_Button();
                Set_Manual_Navigation_Buttons();
                Set_Card_Navigation_Information();
            }

            // soc is read from the database and only CLOrder changes, so the other saved options
            // are written back as they were.
            soc.CLOrder = current_card_order;

            // In A mode every save resets the show controls: the pause button is hidden, and start
            // is enabled when there are cards. The status text is kept after a finished show, so
            // "Last card. Slide show complete." stays visible.
            if (current_m_or_a_mode == "A")
            {
                btn_Pause_SlideShow.IsEnabled = false;
                btn_Pause_SlideShow.Content = "Resume Slide Show";
                btn_Pause_SlideShow.Visibility = Visibility.Collapsed;

                if (MainWindow._ocards.Count > 0)
                {
                    btn_SlideShow.IsEnabled = true;
                }
                else
                {
                    btn_SlideShow.IsEnabled = false;
                }

                btn_SlideShow.Visibility = Visibility.Visible;

                if (btn_SlideShow.Content.ToString() != "Restart Slide Show")
                {
                    Set_lblManual_Time_Left_Content(string.Empty);
                }
            }

            if (current_m_or_a_mode == "M")
            {
                DB_Util.Update_Cardlist_Study_Options(MainWindow.deckid, "M", soc);
            }
            else if (current_m_or_a_mode == "A")
            {
                DB_Util.Update_Cardlist_Study_Options(MainWindow.deckid, "A", soc);
            }          

            rbSeq_order_asc.IsEnabled = true;
            rbSeq_order_dsc.IsEnabled = true;
            rbSeq_order_ran.IsEnabled = true;

            // The shuffle checkbox becomes usable again only when random order is selected,
            // matching the radio handlers.
            if (rbSeq_order_ran.IsChecked == true)
            {
                cb_shuffle_cardlist.IsEnabled = true;
            }
            
            this.btnMA_Close_Order_Option.IsEnabled = true;
            this.lbl_Speech_Word.Content = string.Empty;

            if (mchange)
            {
                Perform_MA_Set_Display_On_Move();
            }
        }

        /// <summary>
        /// In M mode mchange ends up true whatever is chosen, so the faces are always redrawn. In A
        /// mode a new order rebuilds the force button, and a new order or any changed time rebuilds
        /// the settings label. The order and all five times are written back.
        /// </summary>
        private void Save_manual_automatic_Display_Options()
        {
            bool mchange = false;

            StudyOptionClass soc = new StudyOptionClass();

            if (current_m_or_a_mode == "M")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "M");
            }
            else if (current_m_or_a_mode == "A")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "A");
            }

            if (current_m_or_a_mode == "M")
            {
                mchange = true;
            }

            if (current_m_or_a_mode == "M")
            {
                if (this.rbQ_A.IsChecked == true && current_display_order != "Q")
                {
                    this.current_display_order = "Q";
                    lblManual_Setting_Display_Option.Content = "Question, then answer";

                    mchange = true;
                }
                else if (this.rbA_Q.IsChecked == true && current_display_order != "A")
                {
                    this.current_display_order = "A";
                    lblManual_Setting_Display_Option.Content = "Answer, then question";

                    mchange = true;
                }
                else if (this.rbQNA.IsChecked == true && current_display_order != "N")
                {
                    this.current_display_order = "N";
                    lblManual_Setting_Display_Option.Content = "Question and answer together";

                    mchange = true;
                }
                else
                {
                    mchange = true;
                }
            }
            else if (current_m_or_a_mode == "A")
            {
                bool times_changed = false;

                if (this.rbQ_A.IsChecked == true && current_display_order != "Q")
                {
                    this.current_display_order = "Q";
                    Build_btnManual_Force_Display("A", true);
                    times_changed = true;
                }
                else if (this.rbA_Q.IsChecked == true && current_display_order != "A")
                {
                    this.current_display_order = "A";
                    Build_btnManual_Force_Display("Q", true);
                    times_changed = true;
                }
                else if (this.rbQNA.IsChecked == true && current_display_order != "N")
                {
                    this.current_display_order = "N";
                    Build_btnManual_Force_Display("QA", false);
                    times_changed = true;
                }

                // The casts read the combos that were filled when the panel opened.
                if (this.current_qa_qtime != (int)cb_Manual_QA_QTime.SelectedValue ||
                    this.current_qa_atime != (int)cb_Manual_QA_ATime.SelectedValue ||
                    this.current_aq_atime != (int)cb_Manual_AQ_ATime.SelectedValue ||
                    this.current_aq_qtime != (int)cb_Manual_AQ_QTime.SelectedValue ||
                    this.current_qna_time != (int)cb_Manual_QNA_Time.SelectedValue)
                {
                    times_changed = true;

                    this.current_qa_qtime = (int)cb_Manual_QA_QTime.SelectedValue;
                    this.current_qa_atime = (int)cb_Manual_QA_ATime.SelectedValue;
                    this.current_aq_atime = (int)cb_Manual_AQ_ATime.SelectedValue;
                    this.current_aq_qtime = (int)cb_Manual_AQ_QTime.SelectedValue;
                    this.current_qna_time = (int)cb_Manual_QNA_Time.SelectedValue;
                }

                if (times_changed)
                {
                    Build_lblManual_Setting2_Display();
                    mchange = true;
                }
            }

            soc.Display = current_display_order;
            soc.QTime = current_qa_qtime;
            soc.ATime = current_qa_atime;
            soc.ATimeAQ = current_aq_atime;
            soc.QTimeAQ = current_aq_qtime;
            soc.QATime = current_qna_time;

            if (current_m_or_a_mode == "A")
            {
                btn_Pause_SlideShow.IsEnabled = false;
                btn_Pause_SlideShow.Content = "Resume Slide Show";
                btn_Pause_SlideShow.Visibility = Visibility.Collapsed;

                if (MainWindow._ocards.Count > 0)
                {
                    btn_SlideShow.IsEnabled = true;
                }
                else
                {
                    btn_SlideShow.IsEnabled = false;
                }

                btn_SlideShow.Visibility = Visibility.Visible;

                if (btn_SlideShow.Content.ToString() != "Restart Slide Show")
                {
                    Set_lblManual_Time_Left_Content(string.Empty);
                }
            }

            if (current_m_or_a_mode == "M")
            {
                DB_Util.Update_Cardlist_Study_Options(MainWindow.deckid, "M", soc);
            }
            else if (current_m_or_a_mode == "A")
            {
                DB_Util.Update_Cardlist_Study_Options(MainWindow.deckid, "A", soc);
            }
   
            lbl_Speech_Word.Content = string.Empty;

            if (mchange)
            {
                Perform_MA_Set_Display_On_Move();
            }
        }

        /// <summary>
        /// With yes, the voice name and id come from the combo and from listOfVoices at the same
        /// index. With no, the layout is refreshed only if speech was on. The voice, its id and the
        /// word options are saved either way, so the chosen voice is kept while speech is off.
        /// </summary>
        private void Save_manual_automatic_Speech_Options()
        {
            bool mchange = false;

            StudyOptionClass soc = new StudyOptionClass();

            if (current_m_or_a_mode == "M")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "M");
            }
            else if (current_m_or_a_mode == "A")
            {
                soc = DB_Util.Get_Cardlist_Study_Options(MainWindow.deckid, "A");
            }

            if (current_m_or_a_mode == "M")
            {
                mchange = true;
            }

            if (this.rbSpeech_Yes.IsChecked == true)
            {
                current_speech_setting = "Y";
                // The combo holds plain name strings, so its SelectedValue is the voice name
                // itself.
                current_speech_voice = this.cb_Manual_Voice.SelectedValue.ToString();
                current_speech_voice_id = listOfVoices[cb_Manual_Voice.SelectedIndex].Id;

                Set_Speech_Options_Chosen();
            }
            else if (this.rbSpeech_No.IsChecked == true)
            {
                if (current_speech_setting != "N")
                {
                    current_speech_setting = "N";

                    Set_Speech_Options_Chosen();
                }
            }

            soc.IsSpeechOn = current_speech_setting;
            soc.Voice = cb_Manual_Voice.SelectedItem.ToString();
            soc.VoiceID = listOfVoices[cb_Manual_Voice.SelectedIndex].Id;

            if (cb_Highlight_Word.IsChecked == true)
            {
                soc.HLWord = "true";
            }
            else
            {
                soc.HLWord = "false";
            }

            if (cb_Caption_Word.IsChecked == true)
            {
                soc.DisplayWord = "true";
            }
            else
            {
                soc.DisplayWord = "false";
            }

            if (current_m_or_a_mode == "A")
            {
                btn_Pause_SlideShow.IsEnabled = false;
                btn_Pause_SlideShow.Content = "Resume Slide Show";
                btn_Pause_SlideShow.Visibility = Visibility.Collapsed;

                if (MainWindow._ocards.Count > 0)
                {
                    btn_SlideShow.IsEnabled = true;
                }
                else
                {
                    btn_SlideShow.IsEnabled = false;
                }

                btn_SlideShow.Visibility = Visibility.Visible;

                if (btn_SlideShow.Content.ToString() != "Restart Slide Show")
                {
                    Set_lblManual_Time_Left_Content(string.Empty);
                }
            }

            if (current_m_or_a_mode == "M")
            {
                DB_Util.Update_Cardlist_Study_Options(MainWindow.deckid, "M", soc);
            }
            else if (current_m_or_a_mode == "A")
            {
                DB_Util.Update_Cardlist_Study_Options(MainWindow.deckid, "A", soc);
            }

            lbl_Speech_Word.Content = string.Empty;

            if (mchange)
            {
                Perform_MA_Set_Display_On_Move();
            }
        }

        /// <summary>
        /// Sets the faces for the display order directly, without speaking, cancelling speech or
        /// touching timers, unlike Manual_Set_Display_On_Move, which MA_DA_Completed runs after the
        /// fade.
        /// </summary>
        private void Perform_MA_Set_Display_On_Move()
        {
            if (current_display_order == "Q")
            {
                this.ManQInsideBorder.Background = Brushes.White;
                this.Manualquestion.Visibility = Visibility.Visible;
                this.btnLeftManual_QA.Content = "Hide Question";

                this.ManAInsideBorder.Background = MW_Const.CardCoverBrush;
                this.Manualanswer.Visibility = Visibility.Hidden;
                this.btnRightManual_QA.Content = "Show Answer";
            }
            else if (current_display_order == "A")
            {
                this.ManQInsideBorder.Background = MW_Const.CardCoverBrush;
                this.Manualquestion.Visibility = Visibility.Hidden;
                this.btnLeftManual_QA.Content = "Show Question";

                this.ManAInsideBorder.Background = Brushes.White;
                this.Manualanswer.Visibility = Visibility.Visible;
                this.btnRightManual_QA.Content = "Hide Answer";
            }
            else if (current_display_order == "N")
            {
                this.ManQInsideBorder.Background = Brushes.White;
                this.Manualquestion.Visibility = Visibility.Visible;
                this.btnLeftManual_QA.Content = "Hide Question";

                this.ManAInsideBorder.Background = Brushes.White;
                this.Manualanswer.Visibility = Visibility.Visible;
                this.btnRightManual_QA.Content = "Hide Answer";
            }
        }

        /// <summary>
        /// Q places the button on the left as "Show Question", and A places it on the right as
        /// "Show Answer". Any other value, such as QA, keeps the last text and position. Hidden
        /// keeps the button's layout space, unlike Collapsed.
        /// </summary>
        public void Build_btnManual_Force_Display(string QorAorQA, bool Show_Button)
        {
            if (QorAorQA == "Q")
            {
                this.btn_Manual_Force.Content = "Show Question";
                this.btn_Manual_Force.HorizontalAlignment = HorizontalAlignment.Left;
                this.btn_Manual_Force.Margin = (new Thickness(155, 39, 0, 0));
            }
            else if (QorAorQA == "A")
            {
                this.btn_Manual_Force.Content = "Show Answer";
                this.btn_Manual_Force.HorizontalAlignment = HorizontalAlignment.Right;
                this.btn_Manual_Force.Margin = (new Thickness(0, 39, 155, 0));
            }

            if (Show_Button)
            {
                this.btn_Manual_Force.Visibility = Visibility.Visible;
            }
            else
            {
                this.btn_Manual_Force.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Writes the A mode settings label with singular or plural units. Question-first order
        /// with 5 and 1 seconds reads "Question for 5 seconds, then answer for 1 second".
        /// </summary>
        public void Build_lblManual_Setting2_Display()
        {
            Q_A_QA_Second_or_Seconds_string();

            if (current_display_order == "Q")
            {
                lblManual_Setting_Display_Option.Content = "Question for " + current_qa_qtime.ToString() + qtime_seconds_string +
                                                        ", then answer for " + current_qa_atime.ToString() + atime_seconds_string;
            }
            else if (current_display_order == "A")
            {
                lblManual_Setting_Display_Option.Content = "Answer for " + current_aq_atime.ToString() + atime_seconds_string +
                                                        ", then question for " + current_aq_qtime.ToString() + qtime_seconds_string;
            }
            else if (current_display_order == "N")
            {
                lblManual_Setting_Display_Option.Content = "Question and answer together for " + current_qna_time.ToString() + qatime_seconds_string;
            }
        }

        /// <summary>
        /// Builds the unit suffixes for the current order. The together suffix is always built; the
        /// other two only for orders Q and A.
        /// </summary>
        private void Q_A_QA_Second_or_Seconds_string()
        {
            if (current_display_order == "Q")
            {
                if (current_qa_qtime == 1)
                {
                    this.qtime_seconds_string = " second";
                }
                else
                {
                    this.qtime_seconds_string = " seconds";
                }

                if (current_qa_atime == 1)
                {
                    this.atime_seconds_string = " second";
                }
                else
                {
                    this.atime_seconds_string = " seconds";
                }
            }
            else if (current_display_order == "A")
            {
                if (current_aq_qtime == 1)
                {
                    this.qtime_seconds_string = " second";
                }
                else
                {
                    this.qtime_seconds_string = " seconds";
                }

                if (current_aq_atime == 1)
                {
                    this.atime_seconds_string = " second";
                }
                else
                {
                    this.atime_seconds_string = " seconds";
                }
            }

            if (current_qna_time == 1)
            {
                this.qatime_seconds_string = " second";
            }
            else
            {
                this.qatime_seconds_string = " seconds";
            }
        }

        /// <summary>
        /// Hovering over the info label shows the message about unavailable voices, and leaving it
        /// hides the message.
        /// </summary>
        private void lbl_speech_not_available_info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            No_Voice_Info_Message.Visibility = Visibility.Visible;
        }

        private void lbl_speech_not_available_info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            No_Voice_Info_Message.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Fades a grid between opacity 0 and 0.85, so the backdrop stays partly see-through. Each
        /// call builds a new animation, so fades running at the same time share no state, and the
        /// animation holds its end value after it finishes.
        /// </summary>
        private void Run_Grid_Fade_Background_Animation(string What_To_Do, Grid The_Grid, double TimeToTake)
        {
            DoubleAnimation fade_background_DA = new DoubleAnimation();

            if (What_To_Do == "Show")
            {
                fade_background_DA.From = 0.0;
                fade_background_DA.To = 0.85;
            }
            else
            {
                fade_background_DA.From = 0.85;
                fade_background_DA.To = 0.0;
            }

            fade_background_DA.Duration = new Duration(TimeSpan.FromSeconds(TimeToTake));
            Storyboard fade_background_storyboard = new Storyboard();
            fade_background_storyboard.Children.Add(fade_background_DA);
            Storyboard.SetTargetName(fade_background_DA, The_Grid.Name);
            Storyboard.SetTargetProperty(fade_background_DA, new PropertyPath(Grid.OpacityProperty));
            fade_background_storyboard.Begin((FrameworkElement)this);
            The_Grid.IsHitTestVisible = What_To_Do == "Show" ? true : false;
        }

        /// <summary>
        /// Same as the backdrop fade but between 0 and 1. Hit testing changes at once, so a panel
        /// that is hiding stops taking clicks as soon as its fade starts.
        /// </summary>
        private void Run_Grid_Fade_Animation(string What_To_Do, Grid The_Grid, double TimeToTake)
        {
            DoubleAnimation fade_DA = new DoubleAnimation();

            if (What_To_Do == "Show")
            {
                fade_DA.From = 0.0;
                fade_DA.To = 1.0;
            }
            else
            {
                fade_DA.From = 1.0;
                fade_DA.To = 0.0;
            }

            fade_DA.Duration = new Duration(TimeSpan.FromSeconds(TimeToTake));
            Storyboard fade_storyboard = new Storyboard();
            fade_storyboard.Children.Add(fade_DA);
            Storyboard.SetTargetName(fade_DA, The_Grid.Name);
            Storyboard.SetTargetProperty(fade_DA, new PropertyPath(Grid.OpacityProperty));
            fade_storyboard.Begin((FrameworkElement)this);
            The_Grid.IsHitTestVisible = What_To_Do == "Show" ? true : false;
        }

        /// <summary>
        /// Follows the standard dispose pattern. Only the synthesizer is released, and setting it
        /// to null makes a second Dispose do nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Msynthesizer != null)
                {
                    Msynthesizer.Dispose();
                    Msynthesizer = null;
                }
            }
        }
    }
}
