namespace AlneVia
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using AlneVia.common_code.classes;

    // Util - For Study Mode Options
    public static class Util_SM_Options
    {
        /*
            Builds a study options record for the deck and study mode from the user's modified options,
            and adds it to the card list study options.
        */
        public static void Add_Study_Mode_Options_Record(Int32 p_deckid, String p_studymode)
        {
            AlneVia.common_code.classes.StudyOptionClass soc = new StudyOptionClass { DeckID = p_deckid, StudyMode = p_studymode };

            /* 
                Be sure to save clist /runtime options to the table first. We want to pull them from Study_Mode_Options.
            */
            AlneVia.common_code.classes.StudyOptionClass clist_options = DB_Util.Get_User_Modified_Options(p_studymode);

            soc.SelectCat = clist_options.SelectCat;
            soc.BegRange = clist_options.BegRange;
            soc.EndRange = clist_options.EndRange;
            soc.SA = clist_options.SA;
            soc.EC = clist_options.EC;
            soc.VC = clist_options.VC;
            soc.MC = clist_options.MC;
            soc.SC = clist_options.SC;
            soc.NC = clist_options.NC;
            soc.NI = clist_options.NI;
            soc.SI = clist_options.SI;
            soc.MI = clist_options.MI;
            soc.VI = clist_options.VI;
            soc.EI = clist_options.EI;
            soc.NA = clist_options.NA;
            soc.Display = clist_options.Display;
            soc.CLOrder = clist_options.CLOrder;
            soc.QTime = clist_options.QTime;
            soc.ATime = clist_options.ATime;
            soc.QTimeAQ = clist_options.QTimeAQ;
            soc.ATimeAQ = clist_options.ATimeAQ;
            soc.QATime = clist_options.QATime;
            soc.Qphraseindex = clist_options.Qphraseindex;
            soc.Qphrase = clist_options.Qphrase;
            soc.Aphraseindex = clist_options.Aphraseindex;
            soc.Aphrase = clist_options.Aphrase;
            soc.IsSpeechOn = clist_options.IsSpeechOn;
            soc.Voice = clist_options.Voice;
            soc.VoiceID = clist_options.VoiceID;
            soc.Volume = clist_options.Volume;
            soc.Rate = clist_options.Rate;
            soc.HLWord = clist_options.HLWord;
            soc.DisplayWord = clist_options.DisplayWord;

            /* Get the supplemental audio path directory to use */
            // Trim is called directly, so a null AudioDir throws here before anything is inserted.
            String SuppDir = clist_options.AudioDir.Trim();
            // The stored directory is the one Settings_Get_MP3_Directory picks from the trimmed
            // setting, not necessarily the raw saved text.
            soc.AudioDir = Util.Settings_Get_MP3_Directory(SuppDir);

            soc.AudioType = clist_options.AudioType;
            soc.AudioFile = clist_options.AudioFile;
            soc.AddToItunes = clist_options.AddToItunes;
            soc.Playlist = clist_options.Playlist;
            // The card ID display is always turned on, whatever the saved settings hold.
            soc.ShowCardID = "true";

            // The insert happens once per call, so calling twice for the same deck and mode asks
            // for two records.
            DB_Util.Insert_Cardlist_Study_Options(soc);
        }
    }
}
