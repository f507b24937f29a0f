/*
 * Exercises the database side of terms, courses, decks, cards, study options, grades, random
 * tests, trial records, tree settings and deck codes. xUnit builds a new instance for each test,
 * so the constructor gives every test its own copy of the seed database in the static DB_Util.conn
 * and fills the deck-code book from it; Dispose closes that connection. The helpers repeat the
 * screens' save steps in order: a term, then a course under it, then a deck with its code and
 * study-mode options. Cards are appended only after the card list is loaded into MainWindow's
 * static fields.
 */
using System;
using System.Globalization;
using System.Linq;
using AlneVia.common_code.classes;
using Tornevan.Tree.Levels;
using Tornevan.Numbers;
using Tornevan.Tree.Tree.ViewModel;
using Xunit;

namespace AlneVia.Tests
{
    /// <summary>
    /// The data side of each job, through DB_Util and the helpers in the order the screens call
    /// them, each test on a fresh copy of the shipped seed STYM.db.
    /// </summary>
    [Collection("STYM.db")]
    public class DataTests : IDisposable
    {
        /// <summary>
        /// Hands out deck letter codes. It is filled only once conn points at this test's copy, and
        /// Deck_codes_never_repeat fills it again after changing the stored next code.
        /// </summary>
        private readonly NumberBookCode book = new NumberBookCode();

        public DataTests()
        {
            DB_Util.conn = TestDb.OpenCopy("STYM.db");
            book.Populate_Number_Book();
        }

        public void Dispose()
        {
            // Closes whichever connection conn holds at the end, including the one that
            // Integrity_check_fails_on_a_damaged_database opens in place of the first.
            DB_Util.conn.Close();
        }

        // As Add_Term_Save, Add_Course_Save and Add_Deck_Save (MainWindow_TCD.cs).
        private static int Add_Term(string name)
        {
            int id = DB_Util.Set_Next_Term_Number();
            DB_Util.Insert_New_Term(id, name);
            return id;
        }

        private static int Add_Course(string name, int termid)
        {
            int id = DB_Util.Set_Next_Course_Number();
            DB_Util.Insert_New_Course(id, name, termid);
            return id;
        }

        private int Add_Deck(string name, int courseid)
        {
            int id = DB_Util.Set_Next_Deck_Number();
            // On the seed copy the first deck gets code A and the second B.
            DB_Util.Insert_New_Deck(id, name, courseid, book.Generate_New_Deck_Code());
            foreach (string mode in new[] { "M", "A", "S", "R" })
            {
                // Each of the four modes gets its own options record, added only when none exists,
                // so repeating the step would not add a second one.
                if (!DB_Util.Do_Cardlist_Study_Options_Records_Exist(id, mode))
                {
                    Util_SM_Options.Add_Study_Mode_Options_Record(id, mode);
                }
            }
            return id;
        }

        private int Add_Deck()
        {
            // Names the three levels Term, Course and Deck, which
            // Duplicate_names_are_refused_whatever_the_case looks up in other letter cases.
            return Add_Deck("Deck", Add_Course("Course", Add_Term("Term")));
        }

        // As AED_Append_Card (grid_master_cardlist_control.xaml.cs), then the card list reloaded.
        private static int Append_Card(int deckid, string question)
        {
            // Set before the load so the card list and Number_Of_Cards belong to this deck; later
            // loads in a test rely on it staying set.
            MainWindow.deckid = deckid;
            Util_Load_Cards.Load_Card_Content_To_List();
            int id = DB_Util.Set_Next_Card_Number();
            // With two cards already listed the new one gets position 3, passed both as its
            // position and in the next argument.
            int pos = MainWindow.Number_Of_Cards + 1;
            // Joined to the deck's letters as letters-number, such as A-1 for the first card.
            int num = Util.Generate_New_Deck_CodeNum(deckid);
            // Single throws unless exactly one deck has this id.
            string alpha = DB_Util.Get_List_Of_Decks().Single(d => d.ID == deckid).CodeAlpha;
            DB_Util.Insert_New_Card(deckid, id, question, "answer", pos, pos, alpha, num, alpha + "-" + num);
            // Reloaded so MainWindow.cards holds the new card before the next append counts the
            // cards.
            Util_Load_Cards.Load_Card_Content_To_List();
            return id;
        }

        private static string[] Ocard_Questions()
        {
            // Returns the question text in whatever order the last Load_ocards call left _ocards.
            return MainWindow._ocards.Select(o => o.qfragment).ToArray();
        }

        [Fact]
        public void Term_is_added_renamed_and_deleted()
        {
            int id = Add_Term("Spanish");
            Assert.Equal("Spanish", DB_Util.Get_List_Of_Terms("I").Single().Name);

            DB_Util.Update_This_Term(id, "French");
            Term term = DB_Util.Get_List_Of_Terms("A").Single();
            Assert.Equal("French", term.Name);
            Assert.Equal("false", term.IsSelected);

            DB_Util.Delete_This_Term(id);
            Assert.Empty(DB_Util.Get_List_Of_Terms("D"));
            // The deleted term's id is not handed out again; the next term gets id + 1.
            Assert.Equal(id + 1, Add_Term("German"));
        }

        [Fact]
        public void Course_is_added_moved_and_deleted_with_its_decks_and_cards()
        {
            int term1 = Add_Term("One");
            int term2 = Add_Term("Two");
            int course = Add_Course("Verbs", term1);
            Append_Card(Add_Deck("Deck", course), "q");

            DB_Util.Update_This_Course(course, "Verbs", term2);
            Assert.Empty(DB_Util.Get_List_Of_Courses_For_This_Term(term1, "A"));
            Assert.Equal(term2, DB_Util.Get_List_Of_Courses_For_This_Term(term2, "I").Single().TermID);

            // As Delete_Course_Save: its decks and their cards go first.
            foreach (Deck deck in DB_Util.Get_List_Of_Decks_For_This_Course(course))
            {
                DB_Util.Delete_This_Deck(deck.ID);
                DB_Util.Delete_This_Decks_Cards(deck.ID);
            }
            DB_Util.Delete_This_Course(course);
            // The counts fall back to 0, so the seed copy starts with no courses, decks or cards.
            Assert.Equal(0, DB_Util.Get_Count_Of_Courses_Records());
            Assert.Equal(0, DB_Util.Get_Count_Of_Decks_Records());
            Assert.Equal(0, DB_Util.Get_Count_Of_Cards());
        }

        [Fact]
        public void Deck_gets_a_code_and_options_for_each_mode_and_is_deleted_with_its_cards()
        {
            int first = Add_Deck();
            int second = Add_Deck("Second", DB_Util.Get_List_Of_Courses().Single().ID);
            Assert.Equal(new[] { "A", "B" }, DB_Util.Get_List_Of_Decks().Select(d => d.CodeAlpha));
            // Two decks used A and B, so the stored next code is C.
            Assert.Equal("C", DB_Util.Populate_Number_Book().DeckCode);
            foreach (string mode in new[] { "M", "A", "S", "R" })
            {
                StudyOptionClass options = DB_Util.Get_Cardlist_Study_Options(first, mode);
                Assert.Equal(first, options.DeckID);
                Assert.Equal(mode, options.StudyMode);
                Assert.Equal("true", options.ShowCardID);
                // A new deck's audio folder is the program's MP3 folder, as read with an empty
                // argument.
                Assert.Equal(Util.Settings_Get_MP3_Directory(""), options.AudioDir);
            }
            Assert.False(DB_Util.Do_Cardlist_Study_Options_Records_Exist(first, "I"));

            Append_Card(first, "q");
            DB_Util.Delete_This_Deck(first);
            DB_Util.Delete_This_Decks_Cards(first);
            Assert.Equal(second, DB_Util.Get_List_Of_Decks().Single().ID);
            Assert.Equal(0, DB_Util.Get_Count_Of_Cards());
        }

        [Fact]
        public void Cards_are_added_inserted_moved_and_deleted()
        {
            int deck = Add_Deck();
            Append_Card(deck, "one");
            Append_Card(deck, "two");

            // As AED_Insert_Card with the first card selected: the new card takes position 2.
            DB_Util.Update_Increment_Deck_Card_Positions(deck, 2);
            int num = Util.Generate_New_Deck_CodeNum(deck);
            // The letter A is written out because this is the first deck. Cards one and two took
            // numbers 1 and 2, so the new card gets 3, and by position the codes read A-1, A-3,
            // A-2.
            DB_Util.Insert_New_Card(deck, DB_Util.Set_Next_Card_Number(), "new", "a", 2, 3, "A", num, "A-" + num);
            Util_Load_Cards.Load_Card_Content_To_List();
            Util_Load_Cards.Load_ocards_Ascending();
            Assert.Equal(new[] { "one", "new", "two" }, Ocard_Questions());
            Assert.Equal(new[] { "A-1", "A-3", "A-2" }, MainWindow._ocards.Select(o => o.deckcode));

            // As btnUp_Click on "new": the two cards swap positions.
            DB_Util.Update_This_Card_Position(deck, MainWindow._ocards[0].id, MainWindow._ocards[1].pos);
            DB_Util.Update_This_Card_Position(deck, MainWindow._ocards[1].id, MainWindow._ocards[0].pos);
            Util_Load_Cards.Load_Card_Content_To_List();
            Util_Load_Cards.Load_ocards_Descending();
            Assert.Equal(new[] { "two", "one", "new" }, Ocard_Questions());

            // As AED_Delete_Card on "one": the gaps in all three orders close.
            Card gone = MainWindow.cards[1];
            DB_Util.Delete_This_SL_Card(deck, gone.id);
            DB_Util.Update_Decrement_Deck_Card_Positions(deck, gone.pos);
            // Each of the three orders is closed up from the deleted card's own place in that
            // order.
            DB_Util.Update_Decrement_Deck_Card_Manual_Shuffled_Positions(deck, gone.manualshuffledpos);
            DB_Util.Update_Decrement_Deck_Card_Auto_Shuffled_Positions(deck, gone.autoshuffledpos);
            Util_Load_Cards.Load_Card_Content_To_List();
            Assert.Equal(1, MainWindow.MaxCardSub);
            Assert.Equal(new[] { 1, 2 }, MainWindow.cards.Select(c => c.pos));
            // The shuffled positions are sorted before comparing, since they need not follow list
            // order.
            Assert.Equal(new[] { 1, 2 }, MainWindow.cards.Select(c => c.manualshuffledpos).OrderBy(p => p));
            Assert.Equal(new[] { 1, 2 }, MainWindow.cards.Select(c => c.autoshuffledpos).OrderBy(p => p));

            // Card numbers are not handed out again.
            Append_Card(deck, "last");
            // Numbers 1 to 3 were already given out, so the new card gets 4 even though only two
            // cards were left.
            Assert.Equal("A-4", MainWindow.cards.Last().deckcode);
        }

        [Fact]
        public void Shuffled_order_is_kept_per_mode()
        {
            int deck = Add_Deck();
            int one = Append_Card(deck, "one");
            int two = Append_Card(deck, "two");

            // As the shuffle in manual mode (Grid_Manual_Mode_Control.xaml.cs).
            DB_Util.Update_Card_Manual_Shuffled_Position(one, 2);
            DB_Util.Update_Card_Manual_Shuffled_Position(two, 1);
            DB_Util.Update_Deck_Manual_EverShuffled(deck);
            Assert.True(DB_Util.Get_Deck_Manual_EverShuffled(deck));
            Assert.False(DB_Util.Get_Deck_Auto_EverShuffled(deck));

            Util_Load_Cards.Load_Card_Content_To_List();
            Util_Load_Cards.Load_ocards_Random_For_Manual_Mode();
            Assert.Equal(new[] { "two", "one" }, Ocard_Questions());
            Util_Load_Cards.Load_ocards_Random_For_Auto_Mode();
            // The manual shuffle leaves the auto order alone, and it keeps the order in which the
            // cards were added.
            Assert.Equal(new[] { "one", "two" }, Ocard_Questions());
        }

        [Fact]
        public void Study_options_are_read_changed_and_reset_to_program_defaults()
        {
            // Program options (grid-settings-control.xaml.cs).
            StudyOptionClass options = DB_Util.Get_User_Modified_Options("I");
            options.Volume = 80;
            options.Playlist = "Mine";
            // Expected to return 1 here, for the one options row of mode I.
            Assert.Equal(1, DB_Util.Update_User_Modified_Study_Options("I", options));
            Assert.Equal("Mine", DB_Util.Get_User_Modified_Options("I").Playlist);

            StudyOptionClass defaults = DB_Util.Get_Program_Default_Options("I");
            Assert.Equal(50, defaults.Volume);
            // Writing the program defaults back over the user's options is how they are reset;
            // Volume returns to 50.
            DB_Util.Update_User_Modified_Study_Options("I", defaults);
            Assert.Equal(50, DB_Util.Get_User_Modified_Options("I").Volume);

            // A deck's options for one mode.
            int deck = Add_Deck();
            StudyOptionClass manual = DB_Util.Get_Cardlist_Study_Options(deck, "M");
            manual.CLOrder = "R";
            Assert.Equal(1, DB_Util.Update_Cardlist_Study_Options(deck, "M", manual));
            DB_Util.Update_Cardlist_Speech_Settings(deck, "M", 70, -2);
            DB_Util.Update_Cardlist_Show_Card_ID_Setting(deck, "M", "false");
            manual = DB_Util.Get_Cardlist_Study_Options(deck, "M");
            // Volume and rate come back as doubles, so 70.0 and -2.0 are compared; a boxed int 70
            // would not equal a boxed double.
            Assert.Equal(new object[] { "R", 70.0, -2.0, "false" }, new object[] { manual.CLOrder, manual.Volume, manual.Rate, manual.ShowCardID });
            // Changing mode M leaves mode A of the same deck with its own order.
            Assert.Equal("A", DB_Util.Get_Cardlist_Study_Options(deck, "A").CLOrder);
        }

        [Fact]
        public void Self_assessment_grades_are_saved_and_counted()
        {
            int deck = Add_Deck();
            int sure = Append_Card(deck, "one");
            int wrong = Append_Card(deck, "two");
            Append_Card(deck, "three");

            // As Grid_SA_Work_Area_Control saves the graded cards.
            DB_Util.Update_SA_Values_For_Card(sure, "5", "C");
            DB_Util.Update_SA_Values_For_Card(wrong, "2", "I");

            // Filled with -1 so that any count the method leaves unset shows up.
            int[] n = Enumerable.Repeat(-1, 13).ToArray();
            // Card one (5, C) counts as correct and at index 3, certainty 5 correct. Card two (2,
            // I) counts as incorrect and at index 11, since incorrect certainty 5 to 1 runs over
            // indexes 8 to 12. Card three is unanswered.
            DB_Util.Get_SA_Assessment_Counts_For_This_Deck(deck, ref n[0], ref n[1], ref n[2], ref n[3], ref n[4],
                ref n[5], ref n[6], ref n[7], ref n[8], ref n[9], ref n[10], ref n[11], ref n[12]);
            // Correct, incorrect, unanswered, then certainty 5 to 1 for correct and for incorrect.
            Assert.Equal(new[] { 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 1, 0 }, n);
            // One correct out of three is 33.333…%, compared to six decimal places.
            Assert.Equal(100.0 / 3, Util.Calculate_Percentage(n[0], 3), 6);
            // A total of 0 gives 0 instead of a division error.
            Assert.Equal(0, Util.Calculate_Percentage(0, 0));
        }

        [Fact]
        public void Random_test_results_are_saved_listed_and_deleted()
        {
            int first = DB_Util.Set_Next_RandomTest_Number();
            // Deck 3 had 10 questions: 7 correct, 2 incorrect and 1 not answered. The percentages
            // are passed in as text: 7 of 9 answered is 77.78, and 7 of 10 is 70.00.
            DB_Util.Insert_New_RTest(first, 3, 10, 7, 2, 1, "77.78", "70.00");
            int second = DB_Util.Set_Next_RandomTest_Number();
            DB_Util.Insert_New_RTest(second, 3, 5, 5, 0, 0, "100.00", "100.00");

            var results = DB_Util.Get_List_Of_Random_Test_Results_for_this_deck(3);
            // Results come back newest first, so results[1] is the first test.
            Assert.Equal(new[] { second, first }, results.Select(r => r.id));
            Assert.Equal(new object[] { 10, 7, 2, 1, "77.78" }, new object[] { results[1].totalqstns,
                results[1].numcorrect, results[1].numincorrect, results[1].numnotanswered, results[1].pcntcorrectanswered });
            // As Grid_RT_Options_Control reads the date.
            DateTime added = DateTime.Parse(results[0].added, CultureInfo.InvariantCulture);
            // The added time is set when the row is written, so it must lie within five minutes of
            // now.
            Assert.True(Math.Abs((DateTime.Now - added).TotalMinutes) < 5);

            DB_Util.Delete_This_Random_Test_Result_For_This_Deck(3, first);
            Assert.Equal(second, DB_Util.Get_List_Of_Random_Test_Results_for_this_deck(3).Single().id);
        }

        [Fact]
        public void Random_test_totals_and_percentages_are_saved_as_the_test_control_finishes()
        {
            // The control's own RT_Finished_Save_Results, on a control whose screen is not built:
            // 3 correct and 1 incorrect of 5 questions.
            MainWindow.deckid = 4;
            MainWindow.Number_Of_Cards = 5;
            // GetUninitializedObject makes the control without running any constructor, so none of
            // its screen is built and only the fields set here hold values.
            var rtt = (Grid_RT_Test_Control)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Grid_RT_Test_Control));
            rtt.RT_Number_Correct = 3;
            rtt.RT_Number_Incorrect = 1;
            rtt.RT_Number_Not_Graded = 1;
            // The row is read back under deck 4, the MainWindow.deckid set above.
            rtt.RT_Finished_Save_Results();

            // Nothing graded gives 0.00 % rather than a division by zero.
            rtt.RT_Number_Correct = 0;
            rtt.RT_Number_Incorrect = 0;
            rtt.RT_Number_Not_Graded = 5;
            rtt.RT_Finished_Save_Results();

            var results = DB_Util.Get_List_Of_Random_Test_Results_for_this_deck(4);
            // results[1] is the first save: 3 correct of 4 graded is 75.00 %, and 3 correct of 5
            // questions is 60.00 %.
            Assert.Equal(new object[] { 5, 3, 1, 1, "75.00 %", "60.00 %" }, new object[] { results[1].totalqstns,
                results[1].numcorrect, results[1].numincorrect, results[1].numnotanswered, results[1].pcntcorrectanswered, results[1].pcntcorrecttotal });
            Assert.Equal(new[] { "0.00 %", "0.00 %" }, new[] { results[0].pcntcorrectanswered, results[0].pcntcorrecttotal });
        }

        [Fact]
        public void Trial_bookkeeping_counts_checks_and_marks_one_and_done()
        {
            Assert.Equal("false", DB_Util.Get_test_force_bu_general_error());
            // Three starts as Retrieve_and_Set_Trial_Status stores them, each finding the clock
            // set back; entry 7 is added again while there are fewer than 7 rows.
            for (int start = 0; start < 3; start++)
            {
                if (DB_Util.Get_recordcount_tdts() < 7)
                {
                    // Entry 7, flagged true, goes in on each of the three starts, as the three
                    // expected true rows show.
                    DB_Util.Insert_trial_datetime(7, DateTime.Now.ToString(), "true", "startup");
                }
                int max_entry = DB_Util.Get_max_entry();
                // Parses the time of the latest entry, which was written with
                // DateTime.Now.ToString() in the current culture; Convert.ToDateTime reads it back
                // in that same culture and throws if it cannot.
                Convert.ToDateTime(DB_Util.Get_maxentry_datetime(max_entry));
                DB_Util.Insert_trial_datetime(max_entry + 1, DateTime.Now.ToString(), "false", "startup");
            }
            // Each start adds entry 7 and then max + 1, so the max entry goes 8, 9, 10.
            Assert.Equal(10, DB_Util.Get_max_entry());
            Assert.Equal(3, DB_Util.Get_number_Of_trial_compares("true"));
            Assert.Equal(3, DB_Util.Get_number_Of_trial_compares("false"));

            Assert.NotEqual("oneanddone", DB_Util.Get_burlington());
            DB_Util.burlingtons_done();
            Assert.Equal("oneanddone", DB_Util.Get_burlington());
        }

        [Fact]
        public void Tree_flags_and_sort_order_are_saved_and_read_back()
        {
            Assert.Equal("I", DB_Util.Get_Tree_Sort_Setting());
            int deck = Add_Deck();
            int course = DB_Util.Get_List_Of_Courses().Single().ID;
            int term = DB_Util.Get_List_Of_Terms("I").Single().ID;

            // As the shutdown steps SD1 to SD4 save them.
            DB_Util.Update_All_Terms_Tree_Settings_To_False();
            DB_Util.Update_All_Course_Tree_Settings_To_False();
            DB_Util.Update_All_Deck_Tree_Settings_To_False();
            DB_Util.Update_Deck_Tree_IsSelected_Settings(deck);
            DB_Util.Update_Course_Tree_IsExpanded_Settings(course);
            DB_Util.Update_Terms_Tree_IsExpanded_Settings(term);
            DB_Util.Update_Library_Tree_IsExpanded_Settings(0);
            DB_Util.Update_Tree_Sort_Setting("D");

            // As startup reads them back.
            Term library = DB_Util.Get_List_Of_Libraries().Single();
            Assert.Equal(new[] { "true", "false" }, new[] { library.IsExpanded, library.IsSelected });
            Term saved_term = DB_Util.Get_List_Of_Terms("I").Single();
            Assert.Equal(new[] { "true", "false" }, new[] { saved_term.IsExpanded, saved_term.IsSelected });
            Course saved_course = DB_Util.Get_List_Of_Courses().Single();
            Assert.Equal(new[] { "true", "false" }, new[] { saved_course.IsExpanded, saved_course.IsSelected });
            Deck saved_deck = DB_Util.Get_List_Of_Decks().Single();
            // The deck is saved selected but not expanded, while the other three levels are
            // expanded but not selected.
            Assert.Equal(new[] { "false", "true" }, new[] { saved_deck.IsExpanded, saved_deck.IsSelected });
            Assert.Equal("D", DB_Util.Get_Tree_Sort_Setting());
        }

        [Fact]
        public void Tree_finds_the_first_term_course_and_deck_each_at_its_own_level()
        {
            int deck = Add_Deck();
            Term term = DB_Util.Get_List_Of_Terms(string.Empty).Single();
            Course course = DB_Util.Get_List_Of_Courses().Single();

            // As Load_decks_from_db_into_decks_list: each item is keyed by the ID the database gave.
            NavModel nav = new NavModel();
            // The library is its own top item, with id 0 and no parent; each further item is added
            // under its parent.
            NavCategory lib = new NavCategory("Library", 0.ToString(), null, "N", 0, null);
            nav.Categories.Add(lib);
            NavCategory term_item = new NavCategory(term.Name, term.ID.ToString(), lib, "T", term.ID, null);
            lib.SubCategories.Add(term_item);
            NavCategory course_item = new NavCategory(course.Name, course.ID.ToString(), term_item, "C", course.ID, null);
            term_item.SubCategories.Add(course_item);
            course_item.SubCategories.Add(new NavCategory("Deck", deck.ToString(), course_item, "D", deck, "A", 0));

            // Each lookup by database ID must give the item of that level: T, C or D.
            Assert.Equal("T", nav.TryFindCategoryByID(term.ID).TVI_Type);
            Assert.Equal("C", nav.TryFindCategoryByID(course.ID).TVI_Type);
            Assert.Equal("D", nav.TryFindCategoryByID(deck).TVI_Type);
        }

        [Fact]
        public void Integrity_check_fails_on_a_damaged_database()
        {
            // Startup step BU4 and shutdown step SD6 pass only on "ok", as the seed gives; garbage
            // over the second page, a table's b-tree page, must not give it.
            Assert.Equal("ok", DB_Util.Run_Integrity_Check().Message);
            Assert.Equal("ok", DB_Util.Run_Quick_Check().Message);
            // The path is kept and the connection closed so that the file can be written directly
            // and then opened afresh.
            string path = DB_Util.conn.FileName;
            DB_Util.conn.Close();
            using (System.IO.FileStream file = System.IO.File.OpenWrite(path))
            {
                file.Position = 4096;
                file.Write(Enumerable.Repeat((byte)0xFF, 64).ToArray(), 0, 64);
            }
            // The damaged file is opened on a new connection, with the path in quotes so a path
            // with spaces still works.
            DB_Util.conn = new System.Data.SQLite.SQLiteConnection("data source=\"" + path + "\"");
            DB_Util.conn.Open();
            Assert.NotEqual("ok", DB_Util.Run_Integrity_Check().Message);
        }

        [Fact]
        public void Duplicate_names_are_refused_whatever_the_case()
        {
            Add_Deck();
            // Add_Deck() made Term, Course and Deck, and each lookup matches them in any letter
            // case.
            Assert.True(DB_Util.Does_Term_Exist("TERM"));
            Assert.True(DB_Util.Does_Course_Exist("course"));
            Assert.True(DB_Util.Does_Deck_Exist("dEcK"));
            // Each lookup searches only its own level, so a course's name does not count as a
            // term.
            Assert.False(DB_Util.Does_Term_Exist("Course"));
            Assert.False(DB_Util.Does_Course_Exist("Deck"));
            Assert.False(DB_Util.Does_Deck_Exist("Term"));
        }

        [Fact]
        public void Deck_codes_never_repeat()
        {
            DB_Util.Set_Next_Deck_Code("Y");
            book.Populate_Number_Book();
            // After Y and Z the codes go on with two letters, AA and AB.
            string[] codes = Enumerable.Range(0, 4).Select(i => book.Generate_New_Deck_Code()).ToArray();
            Assert.Equal(new[] { "Y", "Z", "AA", "AB" }, codes);
            DB_Util.Set_Next_Deck_Code("AZZ");
            book.Populate_Number_Book();
            // After AZZ comes BAA, and the stored next code has moved on to BAB.
            Assert.Equal("AZZ", book.Generate_New_Deck_Code());
            Assert.Equal("BAA", book.Generate_New_Deck_Code());
            Assert.Equal("BAB", DB_Util.Populate_Number_Book().DeckCode);
        }
    }
}
