/*
 * Checks the card query and the audio log writes that the audio screen depends on. Each test opens
 * its own copy of the seed database into the static DB_Util.conn, and the using block closes it at
 * the end. The card test adds cards out of order and in a second deck, grades two of them, then
 * reads the deck back. The log test takes numbers, writes one job row with its times and one
 * detail line, then reads each table back through Row.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using AlneVia.common_code.classes;
using Xunit;

namespace AlneVia.Tests
{
    /// <summary>
    /// The audio screen's data through DB_Util. Its range trimming and category filter run inside
    /// the WPF control (Audio_Populate_Card_List), which does not load under Mono; these tests
    /// hold the query they stand on, cards in position order with their certainty and answer
    /// pairs, and the audio log.
    /// </summary>
    [Collection("STYM.db")]
    public class AudioTests
    {
        [Fact]
        public void Selection_query_gives_cards_by_position_with_their_grades()
        {
            // DB_Util.conn is static and shared, so the collection attribute keeps these tests
            // from running alongside others that replace it.
            using (DB_Util.conn = TestDb.OpenCopy("STYM.db"))
            {
                // The cards are inserted out of position order, with ids that rise against it, so
                // q1, q2, q3 can only come from sorting by position; card 14 is in deck 6 and must
                // be left out of the count of 3.
                DB_Util.Insert_New_Card(5, 11, "q3", "a3", 3, 3, "A", 3, "A");
                DB_Util.Insert_New_Card(5, 12, "q1", "a1", 1, 1, "A", 1, "A");
                DB_Util.Insert_New_Card(5, 13, "q2", "a2", 2, 2, "A", 2, "A");
                DB_Util.Insert_New_Card(6, 14, "other deck", "x", 1, 1, "B", 1, "B");
                DB_Util.Update_SA_Values_For_Card(11, "5", "C");
                DB_Util.Update_SA_Values_For_Card(12, "2", "I");

                // The range combos number the cards 1 to N in this order.
                List<Card> cards = DB_Util.Get_List_Of_Cards_For_This_Deck(5);
                Assert.Equal(new[] { "q1", "q2", "q3" }, cards.Select(k => k.question));
                Assert.Equal(3, DB_Util.Get_Number_Of_Cards_In_This_Deck(5));
                // Card 12 (q1) was graded 2 and I, and card 11 (q3) 5 and C; q2 was never graded
                // and reads back as 0 and U.
                Assert.Equal(new[] { "2I", "0U", "5C" }, cards.Select(k => k.sacertain + k.saanswer));
            }
        }

        [Fact]
        public void Audio_log_takes_the_next_number_the_job_its_times_and_details()
        {
            using (DB_Util.conn = TestDb.OpenCopy("STYM.db"))
            {
                // Two calls with no insert between them give 1 then 2, so each call hands out a
                // number on its own.
                Assert.Equal(1, DB_Util.Set_Next_Audio_Number());
                int id = DB_Util.Set_Next_Audio_Number();
                Assert.Equal(2, id);

                DB_Util.Insert_New_Audio(new Sound_File_Args
                {
                    ID = id, SoundFileType = "mp3", CourseName = "Spanish", DeckName = "verbs", FileName = "verbs.mp3",
                    CardOrder = "In random order", QADO_indicator = "QtA", SRate = -2, SVolume = 80, SVoice = "Anna",
                    TAQ = 3, TAA = 5, CardCount = 7, Playlist = "Study"
                });
                DB_Util.Update_Audio_with_elapsed_time(id, "10:00:00", "10:00:02.5", "2.5");
                DB_Util.Add_Audio_Detail_Record(id, 1, "Initialization");

                // The columns are selected with taa before taq, so 5|3 reads as TAA then TAQ.
                Assert.Equal("2|mp3|Spanish|In random order|verbs|verbs.mp3|QtA|-2|80|Anna|5|3|7|Study|10:00:00|10:00:02.5|2.5",
                    Row("SELECT id, filetype, coursename, cardorder, deckname, filename, qadoindicator, srate, svolume, svoice, taa, taq, cardcount, playlistname, begintime, endtime, elapsedtime FROM Audiolog"));
                Assert.Equal("2|1|Initialization", Row("SELECT id, det_id, line_1 FROM AudioLogDetails"));
            }
        }

        private static string Row(string sql)
        {
            using (var cmd = new SQLiteCommand(sql, DB_Util.conn))
            using (SQLiteDataReader r = cmd.ExecuteReader())
            {
                // Exactly one row must come back; an empty table or a second row fails the test.
                Assert.True(r.Read());
                string row = string.Join("|", Enumerable.Range(0, r.FieldCount).Select(n => r.GetValue(n)));
                Assert.False(r.Read());
                return row;
            }
        }
    }
}
