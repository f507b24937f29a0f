/*
 * Holds the main window's shared state as static fields, so every MainWindow instance and any code
 * in the assembly that can see them reads and writes the same values for the life of the process.
 * The collections hold loaded terms, courses, decks and cards. The counters and boolean switches
 * carry startup, shutdown and logging status between the partial class's other parts. Every switch
 * here starts false except HIDE_MA_TEST_CHECKBOXES, HealthyDB and CanClose, which start true.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AlneVia.common_code.classes;

namespace AlneVia
{
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Typed as a list of Term, the same element type as terms below, and private to the class
        /// unlike the card lists.
        /// </summary>
        static List<Term> Libraries = new List<Term>();
        static List<Term> terms = new List<Term>();
        static List<Course> courses = new List<Course>();
        static List<Deck> decks = new List<Deck>();
        internal static List<Card> cards = new List<Card>();
        /// <summary>
        /// ObservableCollection raises change notifications on add, remove and reset, so WPF
        /// bindings to it refresh, but assigning a new collection to this static field notifies
        /// nothing.
        /// </summary>
        internal static ObservableCollection<Ocard> _ocards = new ObservableCollection<Ocard>();
        static ObservableCollection<TermCourse> TC = new ObservableCollection<TermCourse>();
        internal static int Number_Of_Cards = 0;
        /// <summary>
        /// Starts at -1, while Number_Of_Cards and deckid start at 0.
        /// </summary>
        internal static int MaxCardSub = -1;
        /// <summary>
        /// Starts as null, whereas AED_alpha_code and the log paths start as an empty string, so
        /// code reading it has to allow for null.
        /// </summary>
        internal static string Current_Help_Topic = null;
        internal static int deckid = 0;
        internal static string AED_alpha_code = string.Empty;
        internal static bool HIDE_MA_TEST_CHECKBOXES = true;
        internal static bool PREFERENCES_NO_VOICES_INSTALLED = false;
        internal static bool SHOW_BEGIN_TO_END_TIME_ON_STARTUP = false;      // (true, false)
        internal static bool FORCE_ERROR_INITIALIZATION_ON_STARTUP = false;     // (true, false) 
        internal static bool FORCE_ERROR_DB_SETUP_ON_STARTUP = false;        // (true, false)
        internal static bool FORCE_ERROR_DB_OPEN_ON_STARTUP = false;        // (true, false)
        internal static bool FORCE_ERROR_DB_INTEGRITY_ON_STARTUP = false;   // (true, false)
        internal static bool FORCE_ERROR_GENERAL_ON_STARTUP = false;        // (true, false)

        internal static bool FORCE_ERROR_ACTIVATION_ON_STARTUP = false;        // (true, false)
        internal static bool FORCE_ERROR_ACT_KEYMAXUSED_ON_STARTUP = false;    // (true, false)
        internal static bool FORCE_ERROR_ACT_DATETIME_ON_STARTUP = false;    // (true, false)
        internal static bool FORCE_ERROR_ACT_VIRTUALMACHINE_ON_STARTUP = false;    // (true, false)
        internal static bool FORCE_ERROR_TA_INTEGRITY_ON_STARTUP = false;    // (true, false)

        // SHUTDOWN
        internal static bool SHOW_TREE_SETTINGS_SAVE_TIME_ON_SHUTDOWN = false;           // (true, false)
        internal static bool SHOW_DB_INTEGRITY_CHECK_TIME_ON_SHUTDOWN = false;      // (true, false)
        internal static bool SHOW_DB_BACKUP_TIME_ON_SHUTDOWN = false;               // (true, false)
        internal static bool SHOW_DB_BACKUP_INTEGRITY_CHECK_TIME_ON_SHUTDOWN = false;      // (true, false)
        internal static bool SHOW_BEGIN_TO_END_TIME_ON_SHUTDOWN = false;             // (true, false)

        // TEST STATE
        internal static bool FORCE_ERROR_STEP_1_TREE_SETTINGS_ON_SHUTDOWN = false;      // (true, false)
        internal static bool FORCE_ERROR_STEP_2_TREE_SETTINGS_ON_SHUTDOWN = false;      // (true, false)
        internal static bool FORCE_ERROR_STEP_3_TREE_SETTINGS_ON_SHUTDOWN = false;      // (true, false)
        internal static bool FORCE_ERROR_STEP_4_TREE_SETTINGS_ON_SHUTDOWN = false;      // (true, false)
        internal static bool FORCE_ERROR_STEP_5_COM_ERROR_ON_SHUTDOWN = false;      // (true, false)

        internal static bool FORCE_ERROR_STEP_6_DB_INTEGRITY_ERROR_ON_SHUTDOWN = false; // (true, false)    
        internal static bool FORCE_ERROR_STEP_7_DB_BACKUP_ERROR_ON_SHUTDOWN = false;       // (true, false)
        internal static bool FORCE_ERROR_STEP_8_DB_BACKUP_INTEGRITY_ERROR_ON_SHUTDOWN = false; // (true, false)

        internal static bool CLOSE_THE_PROGRAM = false;
        /// <summary>
        /// HealthyDB and CanClose begin true and stay true until some code sets them false.
        /// </summary>
        internal static bool HealthyDB = true;
        internal static bool CanClose = true;
        /// <summary>
        /// Begins as "BU0", and as a plain string it can hold any step name.
        /// </summary>
        internal static string Current_Step = "BU0";
        internal static bool has_flashcards = false;
        internal static int tunbridge = 0;
        internal static bool isValidLicense = false;
        
        /// <summary>
        /// This flag and mainlogfile pair with Log.Create_Log_File, which fills a path by reference
        /// and returns whether it succeeded, and with Log.Write2LogFile, which writes only when
        /// given true.
        /// </summary>
        internal static bool isMainLoggingAvailable = false;
        internal static string mainlogfile = string.Empty;

        /// <summary>
        /// Same pairing for the updater log, filled by Log.Create_Updater_Log_File.
        /// </summary>
        internal static bool isUpdaterLoggingAvailable = false;
        internal static string updaterlogfile = string.Empty;

        private static List<Deck> CNames = new List<Deck>();

        internal static bool AD_Attached_Close = false;
    }
}
