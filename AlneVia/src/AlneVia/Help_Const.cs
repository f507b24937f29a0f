/*
 * Defines compile-time string constants that name a compiled HTML help file and the topic pages
 * inside it, grouped by screen: terms, courses, decks, cards, manual and automatic study,
 * self-assessment, random tests, audio file setup and error messages. Because these are const
 * fields, their values are copied into any assembly that uses them at compile time. Changing a
 * value therefore takes effect there only after that code is rebuilt.
 */
namespace AlneVia {
    public static class Help_Const {

        /// <summary>
        /// The .chm extension marks a compiled HTML help file, while nearly every other value in
        /// this class is an .htm page name. The exceptions are AED and SA, which hold phrases
        /// instead.
        /// </summary>
        public const string helpfile = "STYMHelp.chm";

        public const string Welcome      = "Welcome_to_STYM.htm";
        public const string Getting_started = "Getting_started.htm";

        public const string Preferences = "Main_dropdown_preferences.htm";

        public const string Program_updates = "Main_dropdown_updates.htm";

        public const string About = "Main_dropdown_about.htm";
        public const string Activate = "Main_dropdown_activate.htm";
        public const string Deactivate = "Main_dropdown_deactivate.htm";

        public const string Home_screen = "Home_screen.htm";
       
        public const string Add_a_term    = "Add_a_term.htm";
        public const string Edit_a_term   = "Edit_a_term.htm";
        public const string Delete_a_term = "Delete_a_term.htm";

        public const string Add_a_course  = "Add_a_course.htm";
        public const string Edit_a_course = "Edit_a_course.htm";
        public const string Delete_a_course = "Delete_a_course.htm";

        public const string Add_a_deck    = "Add_a_deck.htm";
        public const string Edit_a_deck   = "Edit_a_deck.htm";
        public const string Delete_a_deck = "Delete_a_deck.htm";

        /// <summary>
        /// This value is "Cards.htm", not an Add/Edit/Delete page name, so it does not follow the
        /// pattern of the three card pages below it.
        /// </summary>
        public const string AED_cards     = "Cards.htm";
        public const string Add_a_card    = "Add_a_card.htm";
        public const string Edit_a_card   = "Edit_a_card.htm";
        public const string Delete_a_card = "Delete_a_card.htm";

        public const string Study_manually                   = "Study_man.htm";
        public const string Study_man_settings_order  = "Study_man_settings_order.htm";
        public const string Study_man_settings_display  = "Study_man_settings_display.htm";
        public const string Study_man_settings_speech = "Study_man_settings_speech.htm";

        public const string Study_automatically          = "Study_auto.htm";
        /// <summary>
        /// The member names say options but the page names say settings, so search for the value,
        /// not the member name, when matching a page.
        /// </summary>
        public const string Study_auto_options_order     = "Study_auto_settings_order.htm";
        public const string Study_auto_options_display  = "Study_auto_settings_display.htm";
        public const string Study_auto_options_speech    = "Study_auto_settings_speech.htm";

        public const string Self_assessment_status       = "SA_status.htm";
        public const string Self_assessment              = "SA_assessment.htm";

        /// <summary>
        /// The status member points at the results page, RT_results.htm.
        /// </summary>
        public const string Random_test_status           = "RT_results.htm";
        public const string Random_test                  = "RT_test.htm";

        public const string MP3_main                         = "MP3_setup.htm";   
        public const string MP3_cards_options                = "MP3_setup_cards.htm";
        public const string MP3_order_options                = "MP3_setup_order.htm";
        public const string MP3_speak_options                = "MP3_setup_speak.htm";
        public const string MP3_voice_options                = "MP3_setup_voice.htm";
        public const string MP3_itunes_options               = "MP3_setup_itunes.htm";

        public const string MP3_creation                     = "MP3_creation.htm";

        /// <summary>
        /// The file-location member maps to the outcome page, MP3_outcome.htm.
        /// </summary>
        public const string MP3_status_file_location         = "MP3_outcome.htm";

        /// <summary>
        /// These two values are spelled-out phrases with no .htm extension, so they do not name a
        /// help page.
        /// </summary>
        public const string AED = "Add Edit Delete Cards";
        public const string SA = "Self Assessment";


        /// <summary>
        /// The EM_ members share one prefix and differ only in the part after it. For example, the
        /// three activation pages differ only in their last letter: a, b or c.
        /// </summary>
        public const string EM_startup = "EM_startup.htm";

        public const string EM_activation_bu6a = "EM_activation_bu6a.htm";

        public const string EM_activation_bu6b = "EM_activation_bu6b.htm";

        public const string EM_activation_bu6c = "EM_activation_bu6c.htm";

        public const string EM_shutdown = "EM_shutdown.htm";

        public const string EM_mp3 = "EM_mp3.htm";
        public const string EM_program = "EM_program.htm";

        public const string EM_deactivation = "EM_deactivation.htm";

    }
}
