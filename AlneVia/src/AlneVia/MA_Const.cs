/*
 * Holds the codes, display strings, timing limits and layout sizes for manual and automatic study.
 * Most settings come as a short code plus one or more human-readable strings. Codes are unique
 * only within their own group: "A" means ascending card order, answer-then-question display order
 * and the A type in both the MCS and TM groups. Any comparison must therefore know which group a
 * value came from.
 */
namespace AlneVia {
    public static class MA_Const {
        // card order
        public const string card_order_ascending = "A";
        public const string card_order_descending = "D";
        public const string card_order_random = "R";

        public const string card_order_ascending_string = "Cards in order, from first to last";
        public const string card_order_descending_string = "Cards in reverse order, from last to first";
        public const string card_order_random_string = "Cards in random order";

        public const string rb_card_order_ascending_string = "In order, from first to last";
        public const string rb_card_order_descending_string = "In reverse order, from last to first";
        public const string rb_card_order_random_string = "In random order";

        //  display order
        public const string display_order_q_a = "Q";
        public const string display_order_a_q = "A";
        public const string display_order_qna = "N";

        public const string display_order_q_a_string = "Question, then answer";
        public const string display_order_a_q_string = "Answer, then question";
        public const string display_order_qna_string = "Question and answer together";

        // speech constants
        public const string speech_setting_yes = "Y";
        public const string speech_setting_no = "N";

        public const string speech_setting_yes_string = "Yes, turn speech on";
        public const string speech_setting_no_string = "No, turn speech off";

        // shuffle strings
        public const string shuffle_cards_first_time = "Shuffle cards for the first time";
        public const string reshuffle_cards = "Reshuffle cards";

        public const string shuffling_cards_first_time = "Shuffling cards for the first time";
        public const string reshuffling_cards = "Reshuffling cards";

        // automatic labels
        public const string Second_Singular = " second";
        public const string Second_Plural = " seconds";
        /// <summary>
        /// Built from the pieces, "3" + of + "10" + cards_selected reads "3 of 10 cards selected".
        /// </summary>
        public const string of = " of ";
        public const string cards_selected = " cards selected";
        public const string select_issue = "select";
        public const string voice_issue = "voice";
        public const string no_itunes_issue = "no itunes";
        public const string blank_playlist_issue = "blank playlist";


        // buttons - slideshow
        public const string Slideshow_Pause_Button_Pause = "Pause Slide Show";
        public const string Slideshow_Pause_Button_Resume = "Resume Slide Show";
            
        public const string Slideshow_Start_Button_Start = "Start Slide Show";
        public const string Slideshow_Start_Button_Restart = "Restart Slide Show";


        // labels
        public const string question_in_msg = "Question in";
        public const string answer_in_msg = "Answer in";
        public const string next_card_in_msg = "Next card in";
        public const string Last_Card_In_SlideShow_Message = "Last card. Slide show complete.";

        // MCS types
        public const string MCS_Q = "Q";
        public const string MCS_A = "A";
        public const string MCS_QA = "QA";
        public const string MCS_QNAQ = "QNAQ";
        public const string MCS_QNAA = "QNAA";

        // TM types
        public const string TM_Q = "Q";
        public const string TM_A = "A";
        public const string TM_QNA = "QNA";

        /// <summary>
        /// The NoTime codes are upper-case words with no separators, so none of them equals any
        /// timed TM code.
        /// </summary>
        public const string TM_Q_Q_NoTime = "QQNOTIME";

        public const string TM_A_A_NoTime = "AANOTIME";

        public const string TM_Q_A_NoTime = "QANOTIME";

        public const string TM_A_Q_NoTime = "AQNOTIME";

        public const string TM_QNA_NoTime = "QNANOTIME";

        //  Manual/Automatic Settings section
        public const string Show_Question = "Show Question";
        public const string Hide_Question = "Hide Question";
        public const string Show_Answer = "Show Answer";
        public const string Hide_Answer = "Hide Answer";

        /// <summary>
        /// Max_QATime is the sum of the other two limits: 30 + 30 = 60. These share names with
        /// AD_Const.Max_QTime and Max_ATime, which are 25, so the class name decides which limit
        /// applies.
        /// </summary>
        public const int Max_QTime = 30;
        public const int Max_ATime = 30;
        public const int Max_QATime = 60;

        /// <summary>
        /// The comment gives this value in seconds, so one is one second.
        /// </summary>
        public const int pause_before_speaking = 1;  // pause is 1 second before speaking

        // dropdown
        public const double MA_Options_Border_Header_Height = 23;
        public const double MA_Options_Dropdown_Width = 314;
        public const double MA_Options_Dropdown_Height = 417;


        /// <summary>
        /// Speech adds 42 to the height in either mode: manual goes from 42 to 84 and automatic
        /// from 110 to 152. Automatic mode adds 68 over manual: 42 + 68 = 110.
        /// </summary>
        public const int MA_Bottom_Controls_Height_Manual_No_Speech = 42;
        public const int MA_Bottom_Controls_Height_Manual_With_Speech = 84;
        public const int MA_Bottom_Controls_Height_Automatic_No_Speech = 110;
        public const int MA_Bottom_Controls_Height_Automatic_With_Speech = 152;

    }
}
