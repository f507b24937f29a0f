/*
 * A plain data holder: every member is an auto-property with a public getter and setter and no
 * checks, so each value is stored and read back exactly as given.
 */
namespace AlneVia.common_code.classes
{
    /// <summary>
    /// One study options record: the program defaults (PDOptions), the user's options
    /// (UMOptions) or a deck's options for one study mode (CLStudyOptions). Flags are stored as
    /// text ("true"/"false", "Y"/"N").
    /// </summary>
    public class StudyOptionClass
    {
        public int DeckID { get; set; }
        public string StudyMode { get; set; }
        public string SelectCat { get; set; }
        /// <summary>
        /// Nothing here keeps BegRange at or below EndRange; any such check falls to the code that
        /// fills the record.
        /// </summary>
        public int BegRange { get; set; }
        public int EndRange { get; set; }
        public string SA { get; set; }
        public string EC { get; set; }
        public string VC { get; set; }
        public string MC { get; set; }
        public string SC { get; set; }
        public string NC { get; set; }
        public string NI { get; set; }
        public string SI { get; set; }
        public string MI { get; set; }
        public string VI { get; set; }
        public string EI { get; set; }
        public string NA { get; set; }
        public string Display { get; set; }
        public string CLOrder { get; set; }
        /// <summary>
        /// The five time settings are plain ints with no unit or bound enforced here, so zero or
        /// negative values are kept as given.
        /// </summary>
        public int QTime { get; set; }
        public int ATime { get; set; }
        public int QATime { get; set; }
        public int QTimeAQ { get; set; }
        public int ATimeAQ { get; set; }
        /// <summary>
        /// Each phrase index and its phrase text are set separately, so nothing keeps the two in
        /// step.
        /// </summary>
        public int Qphraseindex { get; set; }
        public string Qphrase { get; set; }
        public int Aphraseindex { get; set; }
        public string Aphrase { get; set; }
        public string IsSpeechOn { get; set; }
        public string Voice { get; set; }
        public string VoiceID { get; set; }
        /// <summary>
        /// Volume and Rate are the only fractional members.
        /// </summary>
        public double Volume { get; set; }
        public double Rate { get; set; }
        public string HLWord { get; set; }
        public string DisplayWord { get; set; }
        public string AudioType { get; set; }
        public string AudioFile { get; set; }
        public string AudioDir { get; set; }
        public string AddToItunes { get; set; }
        public string Playlist { get; set; }
        public string OverwriteFile { get; set; }
        public string CreateDir { get; set; }
        public string ShowCardID { get; set; }
        /// <summary>
        /// No member has an initialiser, so unset strings stay null and unset numbers stay zero.
        /// </summary>
        public string FirstTimeInMode { get; set; }
    }
}
