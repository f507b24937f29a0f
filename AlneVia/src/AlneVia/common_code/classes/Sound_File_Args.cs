/*
 * Carries the options for producing one sound file as one object: file names, deck and course
 * names, card order, question and answer phrases, speech volume, rate and voice, and playlist
 * details. Nothing has a default, so unset strings are null, numbers 0 and bools false.
 */
namespace AlneVia.common_code.classes
{
    public class Sound_File_Args
    {
        public int ID { get; set; }
        public string FileName { get; set; }
        public string TempFileName { get; set; }
        public string DeckName { get; set; }
        public string CourseName { get; set; }
        public string CardOrder { get; set; }
        public bool ShuffleCards { get; set; }
        public string QADO_indicator { get; set; }
        public int TAQ { get; set; }
        public int TAA { get; set; }
        public int Qphraseindex { get; set; }
        public string Qphrase { get; set; }
        public int Aphraseindex { get; set; }
        public string Aphrase { get; set; }
        public double SVolume { get; set; }
        public double SRate { get; set; }
        public string SVoice { get; set; }
        public string Playlist { get; set; }
        public string Trackname { get; set; }
        public bool AddToiTunes { get; set; }
        public int CardCount { get; set; }
        public string SoundFileType { get; set; }
    }
}
