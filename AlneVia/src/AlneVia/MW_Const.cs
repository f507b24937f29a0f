/*
 * Holds the application's fixed shared values: file and folder names, one-letter codes for levels,
 * sort orders, study modes and edit actions, user-facing message text, and WPF colors and brushes.
 * Everything is static, so callers use the class name and never create an instance. Const members
 * are copied into calling code when it is built. Static fields are set once, in the order written,
 * when the class is first touched, and the brushes are built from the private Color fields
 * declared above them. The three integer counters at the end are the only mutable numeric state
 * shared through the class.
 */
using System.Windows;
using System.Windows.Media;

using System.Resources;
using System.Windows.Resources;

namespace AlneVia
{
    public static class MW_Const
    {
        #region "Global Constants"


        // STYM Constants //
        public const string Global_Program_Name = "Speak To Your Mind";
        /// <summary>
        /// The leading backslash marks names that are appended straight onto a base folder string.
        /// If passed to Path.Combine as the second argument, a leading separator makes the result
        /// drop the base path entirely. The names below that have no backslash are the ones that
        /// fit Path.Combine.
        /// </summary>
        public const string Global_Audio_Directory = @"\Speak To Your Mind";
        public const string Global_DB_Directory = @"Speak To Your Mind";
        public const string Global_DB_Data_Directory = @"Data";
        public const string Global_DB_Backup_Directory = @"Backup";
        public const string Global_DB_Restore_Directory = @"Restore";
        public const string Global_Logs_Directory = "Logs";
        public const string Global_Temp_Directory = "Temp";
        public const string Global_DB_Name = "STYM.db";
        public const string Global_AUTHORIZE_DB_Name = "authorize.db";
        public const string Global_DB_Backup_Name = "STYM_backup.db";
        public const string Global_Main_Log_Name = "STYMmain.log";
        public const string Global_Update_Log_Name = "STYMupdate.log";
        public const string Global_Update_Directory = "Updates";
        public const string Global_Update_File_Name = "Update_Status.txt";
        /// <summary>
        /// Export and import use the same leading-backslash form and the same parent folder name,
        /// so when both are appended to one base they sit side by side under it.
        /// </summary>
        public const string Global_Export_Directory = @"\Speak To Your Mind Software\Exported";
        public const string Global_Import_Directory = @"\Speak To Your Mind Software\Imported";

        public const string Global_TA_Name = "STYM_TA.dll";  // For the new wyDay TurboActivate activation processing
        public const string Global_dat_Name = "STYM.dat";    // For the new wyDay TurboActivate activation processing

        public const string Global_Updater_Name = "stymUpdate.exe";
        public const string Global_XS_Name = "STYM_XS.dll";
        public const string Global_Exec_Name = "Speak To Your Mind.exe";

        // For the new wyDay TurboActivate activation processing
        // GUID used for the 14 day trial
        public const string Global_TA_GUID = "YOUR-TURBOACTIVATE-GUID";
        /// <summary>
        /// A bitwise OR of enum members is allowed in a const because both operands are
        /// compile-time enum values. The result carries both the user flag and the unverified-trial
        /// flag, so a mask test finds each one.
        /// </summary>
        public const wyDay.TurboActivate.TA_Flags trialFlags = wyDay.TurboActivate.TA_Flags.TA_USER | wyDay.TurboActivate.TA_Flags.TA_UNVERIFIED_TRIAL;

        public const string LibraryName = "Library";
        public const int LibraryID = 0;
        public const string LibraryOptionsContent = "Library Options";
        public const string TermOptionsContent = "Term Options";
        public const string CourseOptionsContent = "Course Options";
        public const string DeckOptionsContent = "Deck Options";
        /// <summary>
        /// One-letter level codes: N is library, T is term, C is course and D is deck. Letters
        /// repeat in other groups here: D is also the descending sort code and T is also Max. A
        /// stored letter therefore has meaning only together with the field it came from.
        /// </summary>
        public const string Library_Indicator = "N";
        public const string Term_Indicator = "T";
        public const string Course_Indicator = "C";
        public const string Deck_Indicator = "D";
        public const string Sorted_By_ID_Ascending = "I";
        public const string Sorted_By_Name_Ascending = "A";
        public const string Sorted_By_Name_Descending = "D";
        public const int Metro_pulse_value = 5;
        /// <summary>
        /// The double pulse is twice the single pulse. The grid's pulsed value equals the single
        /// metro pulse, and its unpulsed value is zero.
        /// </summary>
        public const int Metro_double_pulse_value = 10;
        public const int Grid_unpulsed_value = 0;
        public const int Grid_pulsed_value = 5;
        /// <summary>
        /// A verbatim literal is joined to a plain one because a double quote inside a verbatim
        /// string would have to be doubled. Joining literals happens at compile time, so the field
        /// can stay const. Characters are spaced two apart for display, and the period is in the
        /// list.
        /// </summary>
        public const string invalid_name_characters = @"\  /  :  *  ?  " + "\"" + "  <  >  .  |";

        /// <summary>
        /// The five mode codes differ from one another. Audio is coded I, not A, because automatic
        /// mode holds A.
        /// </summary>
        public const string manual_mode = "M";
        public const string automatic_mode = "A";
        public const string audio_mode = "I";
        public const string self_assessment_mode = "S";
        public const string random_test_mode = "R";

        public const int Maximum_CPD = 50;

        public const string homepage_url = "https://www.studyapp.example/";
        public const string contact_us_url = "https://www.studyapp.example/contact-us";
        public const string overview_url = "https://www.studyapp.example/overview/";
        public const string faqs_url = "https://www.studyapp.example/faqs/";
        public const string buy_url = "https://www.studyapp.example/purchase/";

        public const int limit_trial_invalid_dates = 3;

        #region "Constants To Identify Status"

        /// <summary>
        /// Status markers are plain strings rather than enums, so every check is a text comparison.
        /// The value of burlington_done does not match its field name, so search for the field, not
        /// the text, when tracing where it is used.
        /// </summary>
        public const string fourteen = "fourteen";
        public const string burlington_done = "oneanddone";

        public const string show = "Show";
        public const string hide = "Hide";

        public const string lcstartup = "startup";
        /// <summary>
        /// These are lowercase, while bool.ToString() gives True and False. Comparing against a
        /// formatted bool needs a case-insensitive comparison, or bool.Parse, which accepts either
        /// case.
        /// </summary>
        public const string is_true = "true";
        public const string is_false = "false";

        public const string yes = "yes";
        public const string no = "no";

        #endregion

        public const string textvalue = "TextValue";
        public const string listvalue = "ListValue";
        /// <summary>
        /// Text for a position counter in the n of m form when there are no items.
        /// </summary>
        public const string zero_of_zero = "0 of 0";

        /// <summary>
        /// Action codes. A is also automatic mode and the ascending sort code, so these letters
        /// must not share a stored field with those groups.
        /// </summary>
        public const string Add = "A";
        public const string Edit = "E";
        public const string Max = "T";

        /// <summary>
        /// Each dialog's text is split into numbered parts. The edit-course and edit-deck sets
        /// carry an extra part about moving the item to a new parent, and moving a course also
        /// moves its decks.
        /// </summary>
        public const string Add_Term_Msg1 = "Add a new term to the library";
        public const string Add_Term_Msg2 = "Enter the term name below.";
        public const string Add_Course_Msg1 = "Add a new course to this term";
        public const string Add_Course_Msg2 = "Enter the course name below.";
        public const string Add_Deck_Msg1 = "Add a new deck to this course";
        public const string Add_Deck_Msg2 = "Enter the deck name below.";
        public const string Edit_Term_Msg1 = "Edit this term";
        public const string Edit_Term_Msg2 = "To change the name of this term, enter the new name below.";
        public const string Edit_Course_Msg1 = "Edit this course";
        public const string Edit_Course_Msg2 = "To move this course to a different term, choose the new term below.";
        public const string Edit_Course_Msg3 = "Decks for this course will also be moved.";
        public const string Edit_Course_Msg4 = "To change the name of this course, enter the new name below.";
        public const string Edit_Deck_Msg1 = "Edit this deck";
        public const string Edit_Deck_Msg2 = "To move this deck to a different course, choose the new course below.";
        public const string Edit_Deck_Msg3 = "To change the name of this deck, enter the new name below.";

        /// <summary>
        /// The delete texts state the cascade: a term takes its courses and decks, a course takes
        /// its decks, and a deck takes nothing further. For that reason the deck set has one part
        /// fewer.
        /// </summary>
        public const string Delete_Term_Msg1 = "Delete this term";
        public const string Delete_Term_Msg2 = "Deleting this term cannot be undone.";
        public const string Delete_Term_Msg3 = "Courses and decks for this term will also be deleted.";
        public const string Delete_Term_Msg4 = "Are you sure you want to delete this term?";
        public const string Delete_Course_Msg1 = "Delete this course";
        public const string Delete_Course_Msg2 = "Deleting this course cannot be undone.";
        public const string Delete_Course_Msg3 = "Decks for this course will also be deleted.";
        public const string Delete_Course_Msg4 = "Are you sure you want to delete this course?";
        public const string Delete_Deck_Msg1 = "Delete this deck";
        public const string Delete_Deck_Msg2 = "Deleting this deck cannot be undone.";
        public const string Delete_Deck_Msg3 = "Are you sure you want to delete this deck?";

        public const string Term_is_Blank_Msg1 = "Term name cannot be blank.";
        public const string Term_is_Blank_Msg2 = "Please enter a term name.";
        public const string Course_is_Blank_Msg1 = "Course name cannot be blank.";
        public const string Course_is_Blank_Msg2 = "Please enter a course name.";
        public const string Deck_is_Blank_Msg1 = "Deck name cannot be blank.";
        public const string Deck_is_Blank_Msg2 = "Please enter a deck name.";

        public const string Term_is_Duplicate_Msg1 = "Duplicate term name cannot be used.";
        public const string Term_is_Duplicate_Msg2 = "Please enter a unique term name.";
        public const string Course_is_Duplicate_Msg1 = "Duplicate course name cannot be used.";
        public const string Course_is_Duplicate_Msg2 = "Please enter a unique course name.";
        public const string Deck_is_Duplicate_Msg1 = "Duplicate deck name cannot be used.";
        public const string Deck_is_Duplicate_Msg2 = "Please enter a unique deck name.";

        /// <summary>
        /// The count is placed between the two parts. Msg1 ends with a space and Msg2 begins with
        /// one, so Max_Terms_Msg1 + 20 + Max_Terms_Msg2 gives "...Maximum limit of 20 terms has".
        /// Msg2 has no trailing space, and every level finishes the sentence with the shared
        /// Max_TCD_Line2.
        /// </summary>
        public const string Max_Terms_Msg1 = "New term cannot be added.  Maximum limit of ";
        public const string Max_Terms_Msg2 = " terms has";
        public const string Max_Courses_Msg1 = "New course cannot be added.  Maximum limit of ";
        public const string Max_Courses_Msg2 = " courses has";
        public const string Max_Decks_Msg1 = "New deck cannot be added.  Maximum limit of ";
        public const string Max_Decks_Msg2 = " decks has";
        public const string Max_TCD_Line2 = "been reached.  Please refer to Help for additional information.";

        public const string Find = "Find";
        public const string Find_Next = "Find Next";
        /// <summary>
        /// The two end states of a search: no match anywhere, or the last match already reached.
        /// </summary>
        public const string Complete_No_Matches = "Search complete. No matches found.";
        public const string Complete_Last_Match = "Search complete. Last match.";

        #region "to get the below work area size for screens"

        public const double WorkAreaHeight = 579;

        #region "User Interface"

        #region "colors"

        /// <summary>
        /// Static initializers run in textual order, so these Color fields must stay above the
        /// brushes that read them. A brush moved above its Color would be built from
        /// default(Color), which is fully transparent. Color is a struct, so each brush keeps the
        /// value it was given: assigning these fields later does not change the brushes.
        /// </summary>
        private static Color Library_Color = Color.FromRgb(0x95, 0x37, 0x35);
        private static Color Term_Color = Color.FromRgb(0xE4, 0x6C, 0x0A);
        private static Color Course_Color = Color.FromRgb(0x77, 0x93, 0x3C);
        private static Color Deck_Color = Color.FromRgb(0x37, 0x60, 0x92);
        private static Color Lighter_Deck_Color = Color.FromRgb(0x4F, 0x81, 0xBD);
        private static Color Lighter_Deck_HD3_Color = Color.FromRgb(0xF0, 0xF5, 0xFA);

        private static Color Buy_Button_Color = Color.FromRgb(0x54, 0xC7, 0x21);
        private static Color Trial_Expired_Color = Color.FromRgb(0xDE, 0x3A, 0x3A);

        private static Color Card_Color = Color.FromRgb(0x60, 0x4A, 0x7B);

        private static Color Card_Cover = Color.FromRgb(0xF1, 0xEE, 0xF4);

        private static Color Deck_HD3_Color = Color.FromRgb(0xE2, 0xEA, 0xF4);

        #endregion

        #region "colors in a brush"

        /// <summary>
        /// These brushes are not frozen, so they belong to the thread that first touches the class.
        /// Setting Color on one of them changes every element that uses that instance. Because they
        /// are mutable public fields, assigning a new brush affects only code that reads the field
        /// afterwards.
        /// </summary>
        public static SolidColorBrush LibraryColorBrush = new SolidColorBrush(Library_Color);
        public static SolidColorBrush TermColorBrush = new SolidColorBrush(Term_Color);
        public static SolidColorBrush CourseColorBrush = new SolidColorBrush(Course_Color);
        public static SolidColorBrush DeckColorBrush = new SolidColorBrush(Deck_Color);
        public static SolidColorBrush LighterDeckColorBrush = new SolidColorBrush(Lighter_Deck_Color);
        public static SolidColorBrush Lighter_Deck_Blue_HD3_Brush = new SolidColorBrush(Lighter_Deck_HD3_Color);

        public static SolidColorBrush Buy_Button_Color_Brush = new SolidColorBrush(Buy_Button_Color);
        public static SolidColorBrush Trial_Expired_Color_Brush = new SolidColorBrush(Trial_Expired_Color);

        public static SolidColorBrush CardColorBrush = new SolidColorBrush(Card_Color);
        public static SolidColorBrush CardCoverBrush = new SolidColorBrush(Card_Cover);

        public static SolidColorBrush Deck_Blue_HD3_Brush = new SolidColorBrush(Deck_HD3_Color);

        #endregion

        #endregion
        #endregion

        #region "close button colors"

        private static Color CloseButtonMouseOverColor = Color.FromRgb(0xBE, 0xE6, 0xFD);
        private static Color CloseButtonDisabledColor = Color.FromRgb(0x83, 0x83, 0x83);

        /// <summary>
        /// These two are internal, unlike the public brushes above, so only code in this assembly
        /// can use them. The same initialization order rule applies to their Color fields.
        /// </summary>
        internal static SolidColorBrush CloseButtonMouseOverColorBrush = new SolidColorBrush(CloseButtonMouseOverColor);
        internal static SolidColorBrush CloseButtonDisabledColorBrush = new SolidColorBrush(CloseButtonDisabledColor);

        #endregion

        #region "changes for automatic syncronize"

        /// <summary>
        /// These are mutable, unlike the constants above. They start at zero until some code
        /// assigns them, and one value is shared by every reader in the process.
        /// </summary>
        public static int Max_Ts = 0;
        public static int Max_Cs = 0;
        public static int Max_Ds = 0;

        #endregion


        #endregion
    }
}
