namespace AlneVia
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Speech.Synthesis;

    public static class Util_Voices
    {
        // Get the US, GB Installed Voice.
        public static List<VoiceInfo> Util_GetInstalledVoices()
        {
            List<VoiceInfo> voices = new List<VoiceInfo>();
            List<VoiceInfo> us = Util_Get_US_Voices();
            List<VoiceInfo> gb = Util_Get_GB_Voices();

            /* Add US voices to Voices List. */
            foreach (VoiceInfo usv in us)
            {
                voices.Add(usv);
            }

            /* Add GB voices to Voices List. */
            foreach (VoiceInfo gbv in gb)
            {
                voices.Add(gbv);
            }

            /* Sort Voices by sorting Dialog Voice Names with an anonymous delegate. */
            voices.Sort(delegate (VoiceInfo x, VoiceInfo y) { return x.Name.CompareTo(y.Name); });
            // An empty list is returned when no en-US or en-GB voice is installed; other English
            // voices are never included.
            return voices;
        }

        //  Check if any voices are available.
        public static Boolean Util_Are_Voices_Available(Boolean CB_Test_No_Voices)
        {
            List<VoiceInfo> voices = new List<VoiceInfo>();

            /* CB_Test_No_Voices - Pass in from the Sa_Mode or Rt_Mode parameter area. */
            if (CB_Test_No_Voices)
            {
                // The test flag makes the check report no voices without querying the synthesizer,
                // so no-voice handling can be exercised on a machine that has voices.
                return false;
            }

            List<VoiceInfo> us = Util_Get_US_Voices();
            List<VoiceInfo> gb = Util_Get_GB_Voices();

            /* Add US voices to Voices List. */
            foreach (VoiceInfo usv in us)
            {
                voices.Add(usv);
            }

            /* Add GB voices to Voices List. */
            foreach (VoiceInfo gbv in gb)
            {
                voices.Add(gbv);
            }

            /* Return a boolean is Voices are there or not. */
            if (voices.Count() > 0)
            {
                return true;
            }

            return false;
        }

        /* The function will return a list of US voices. */
        public static List<VoiceInfo> Util_Get_US_Voices()
        {
            var synth = new SpeechSynthesizer();

            String US_CultureInfo = "en-US";
            var listVoiceInfo = synth.GetInstalledVoices(new CultureInfo(US_CultureInfo)).Select(voice => voice.VoiceInfo);

            synth.Dispose();
            // ToList runs after Dispose, but the synthesizer already returned its installed voice
            // collection, so the projection only reads VoiceInfo from that collection.
            return listVoiceInfo.ToList();
        }

        /* The function will return a list of GB voices. */
        public static List<VoiceInfo> Util_Get_GB_Voices()
        {
            // Each call builds and disposes its own synthesizer, so a full voice listing creates
            // two.
            var synth = new SpeechSynthesizer();
            String GB_CultureInfo = "en-GB";
            var listVoiceInfo = synth.GetInstalledVoices(new CultureInfo(GB_CultureInfo)).Select(voice => voice.VoiceInfo);

            synth.Dispose();
            return listVoiceInfo.ToList();
        }
    }
}
