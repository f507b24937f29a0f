using AlneVia;
using Xunit;

namespace AlneVia.Tests
{
    /// <summary>
    /// The rules under the start, the test page's AES round trip and the name boxes.
    /// </summary>
    public class ProgramUtilTests
    {
        [Fact]
        public void Aes_round_trip_returns_the_text_and_the_key_log_line_hides_it()
        {
            byte[] key = DB_Util.Get_Key_Value();
            byte[] iv = DB_Util.Get_IV_Value();
            byte[] encrypted = Util_Misc.EncryptStringToBytes_Aes("ABCD-1234-EFGH", key, iv);
            Assert.Equal("ABCD-1234-EFGH", Util_Misc.DecryptStringFromBytes_Aes(encrypted, key, iv));

            string line = Util_Misc.PK_Log_Line("ABCD-1234-EFGH");
            Assert.DoesNotContain("ABCD", line);
            Assert.EndsWith(Util_Misc.CreateEncryptedStringFromBytes(encrypted), line);
            // Blank and null keys are logged too, both as the encrypted empty key.
            Assert.Equal(Util_Misc.PK_Log_Line(string.Empty), Util_Misc.PK_Log_Line(null));
        }

        [Fact]
        public void Name_boxes_refuse_the_listed_characters_and_allow_the_rest()
        {
            // MW_Const's list has spaces between its characters; a space is still allowed.
            foreach (string typed in new[] { "\\", "?", "\"", "|", "'", "[", "ab.c" })
            {
                Assert.True(Util_NA.Not_allowable_TCD_Playlist_character(typed), typed);
            }
            Assert.False(Util_NA.Not_allowable_TCD_Playlist_character(" "));
            Assert.False(Util_NA.Not_allowable_TCD_Playlist_character("Spanish 101-B"));
        }
    }
}
