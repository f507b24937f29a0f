using System;
using AlneVia.common_code.classes;
using Xunit;

namespace AlneVia.Tests
{
    /// <summary>
    /// The records behind the help menu's program options and about screens, read and written
    /// through the DB_Util calls those screens make, on a fresh copy of the seed STYM.db.
    /// </summary>
    [Collection("STYM.db")]
    public class HelpScreensTests : IDisposable
    {
        public HelpScreensTests()
        {
            DB_Util.conn = TestDb.OpenCopy("STYM.db");
        }

        public void Dispose()
        {
            DB_Util.conn.Close();
        }

        private static object[] Screen_Fields(StudyOptionClass o)
        {
            return new object[] { o.Qphraseindex, o.Aphraseindex, o.Voice, o.VoiceID, o.Rate, o.Volume, o.AudioDir, o.Playlist };
        }

        [Fact]
        public void Program_options_save_only_the_I_row_and_keep_its_defaults()
        {
            // As Save_User_Options stores what the settings screen shows.
            StudyOptionClass options = DB_Util.Get_User_Modified_Options("I");
            options.Qphraseindex = 2;
            options.Aphraseindex = 3;
            options.Voice = "Voice";
            options.VoiceID = "V1";
            options.Rate = -4;
            options.Volume = 58;
            options.AudioDir = "/tmp/audio";
            options.Playlist = "List";
            DB_Util.Update_User_Modified_Study_Options("I", options);

            // Only the 'I' row changes: the defaults that Reset_Msg_Yes_Click loads, and the other
            // modes' rows, keep the seed's values.
            Assert.Equal(Screen_Fields(options), Screen_Fields(DB_Util.Get_User_Modified_Options("I")));
            Assert.Equal(new object[] { 0, 0, "", "", 0.0, 50.0, "", "" }, Screen_Fields(DB_Util.Get_Program_Default_Options("I")));
            Assert.Equal(Screen_Fields(DB_Util.Get_Program_Default_Options("M")), Screen_Fields(DB_Util.Get_User_Modified_Options("M")));
        }

        [Fact]
        public void About_shows_the_version_records_and_the_stored_activation()
        {
            Assert.Equal("1.0.0.0", DB_Util.Get_Version_Record());
            Assert.Equal("", DB_Util.Get_Release_Date_Record());
            Assert.Matches(@"^3\.\d+\.\d+", DB_Util.Get_Current_Version());

            string key = "", date = "", time = "";
            DB_Util.Retrieve_Activation_Data(ref key, ref date, ref time);
            Assert.Equal("", key);

            // As the activation wizard stores the key once activation succeeds.
            DB_Util.Set_Activation_Data("KEY-1");
            DB_Util.Retrieve_Activation_Data(ref key, ref date, ref time);
            Assert.Equal("KEY-1", key);
            Assert.Equal(DateTime.Now.ToLongDateString(), date);
            Assert.NotEqual("", time);
        }
    }
}
