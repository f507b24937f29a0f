/*
 * Groups the constants for card selection, speech phrasing, audio file steps, card editing, XML
 * export and self-assessment into separate static classes. Most of them pair a short stored code
 * with a readable label, or supply message pieces that are joined into full sentences. AD_Const
 * reuses the names Max_QTime and Max_ATime with smaller values than MA_Const, so a reference must
 * be qualified by its class.
 */
namespace AlneVia.common_code.constants {
    public static class AD_Const {
        // cat table - used for selecting cards
        public const string select_cat_A = "A";
        public const string select_cat_R = "R";
        public const string select_cat_S = "S";

        // text strings
        public const string all_cards = "All cards";
        public const string range_cards = "Range of cards";
        public const string sa_cards = "Self-assessment cards";

        // parameters
        public const int Max_QTime = 25;
        public const int Max_ATime = 25;

        // speech synthesis phrasing
        public const string question_string = "Question ";
        public const string answer_string = "Answer ";


        // labels for radiobuttons
        public const string q_phrase_0 = "Question";
        public const string q_phrase_1 = "Question 1, Question 2, ...";
        public const string q_phrase_2 = "Question 1 of #, Question 2 of #, ...";
        public const string q_phrase_3 = "Do not speak a phrase";


        public const string a_phrase_0 = "Answer";
        public const string a_phrase_1 = "Answer 1, Answer 2, ...";
        public const string a_phrase_2 = "Answer 1 of #, Answer 2 of #, ...";
        public const string a_phrase_3 = "Do not speak a phrase";

        public const string QtA = "QtA";
        public const string AtQ = "AtQ";

        /// <summary>
        /// The 40 in this text is not tied to any numeric constant in these classes, so a changed
        /// limit must be copied into the text by hand.
        /// </summary>
        public const string playlist_info_line_1 = "40 character maximum.";
        public const string playlist_info_line_2 = "Audio file will be added to this iTunes playlist.";

        public const string letter_Y = "Y";
        public const string letter_N = "N";
        public const string mp3 = "mp3";

        /// <summary>
        /// Each prefix takes a total after it. For example, Step_2_of + "3" gives "Step 2 of 3",
        /// which matches the three step messages preparing_mp3, creating_mp3 and
        /// adding_mp3_to_itunes.
        /// </summary>
        public const string Step_1_of = "Step 1 of ";
        public const string Step_2_of = "Step 2 of ";
        public const string Step_3_of = "Step 3 of ";

        public const string is_being_performed = " is being performed";
        public const string preparing_mp3 = "Preparing audio file";
        public const string creating_mp3 = "Creating audio file";
        public const string adding_mp3_to_itunes = "Adding audio file to iTunes";

    }

    // Add, Edit, Delete cards
    public static class AED_Const {
        // Mode constants
        public const string AED_BROWSE = "AED_BROWSE";
        public const string AED_APPEND = "AED_APPEND";
        public const string AED_INSERT = "AED_INSERT";
        public const string AED_EDIT = "AED_EDIT";
        public const string AED_DELETE = "AED_DELETE";
        // Browse mode msgs - second line
        public const string AED_SEARCH_CARD_FOUND = "Search complete.  Card found.";
        public const string AED_SEARCH_CARD_NOT_FOUND = "Search complete.  No matches found.";
        // Maximum number reached
        public const string Max_Cards_Msg1 = "New card cannot be added.";
        public const string Max_Cards_Msg2 = "Maximum limit of ";
        public const string Max_Cards_Msg3 = " cards for this deck has been reached.";
        // Delete card
        public const string Delete_Card_Question = "Are you sure you want to delete this card?";
        public const string Delete_Card_Warning = "Deleting this card cannot be undone.";
        // Stop editing question - ask if they want to abandon unsaved changes
        public const string Cancel_Changes_Msg = "Are you sure you want to cancel the changes to this card?";
        public const string Cancel_Add_Msg = "Are you sure you want to cancel adding this card?";
        public const string question = "q";
        public const string answer = "a";
        // measurement test
        public const string QMax_Lines_Msg = "Question content now exceeds 7 line maximum.";
        public const string AMax_Lines_Msg = "Answer content now exceeds 7 line maximum.";
        public const string Accept_or_Change_Msg = "Please accept your content as displayed or change it to fit on 7 lines.";
        // pasting has exceeded the size of the box
        public const string Q_Paste_TML_Msg1 = "Amount of paste content will cause question to exceed 7 line maximum.";
        public const string Q_Paste_TML_Msg2 = "Please try pasting less content so the question will fit on 7 lines.";
        public const string A_Paste_TML_Msg1 = "Amount of paste content will cause answer to exceed 7 line maximum.";
        public const string A_Paste_TML_Msg2 = "Please try pasting less content so the answer will fit on 7 lines.";
        // pasting into a control that can't support that pasted information
        public const string Q_Paste_Msg1 = "Content cannot be pasted into question. Paste content is not in,";
        public const string Q_Paste_Msg2 = "or cannot be automatically converted to, a compatible format.";

        public const string A_Paste_Msg1 = "Content cannot be pasted into answer. Paste content is not in,"; 
        public const string A_Paste_Msg2 = "or cannot be automatically converted to, a compatible format.";

    }


    /// <summary>
    /// These values are XML element names. Changing one changes the element name in any XML built
    /// from it, and files that use the old name will no longer match it.
    /// </summary>
    public static class IX_Const { 
        // STYM format Import and Export constants
        public const string XML_Root = "STYMExport";
        public const string XML_Course = "Course";
        public const string XML_Deck = "Deck";
        public const string XML_Card = "Card";
        public const string XML_Preferences = "Preferences";
    }

    /// <summary>
    /// Ratings are one-digit strings from "1" to "5", with "0" for not assessed. An ordinal string
    /// comparison keeps numeric order, so "5" sorts above "4".
    /// </summary>
    public static class SA_Const {
        // self-assessment
        public const string extremely = "5";
        public const string very = "4";
        public const string moderately = "3";
        public const string slightly = "2";
        public const string notatall = "1";
        public const string not_assessed = "0";

        /// <summary>
        /// Grades are single letters: correct, incorrect, or "U" for ungraded.
        /// </summary>
        public const string correct = "C";
        public const string incorrect = "I";
  
        public const string ungraded = "U";

    }


}
