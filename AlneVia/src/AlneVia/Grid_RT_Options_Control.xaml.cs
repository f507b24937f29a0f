/*
 * Lists the random test results saved for the deck in MainWindow.deckid and prepares the
 * question-count choices for starting a new test. Results come from DB_Util into the static
 * RTResults list, are copied into the static _rtresults ObservableCollection, and that collection
 * becomes the list view's DataContext. Deleting selected rows removes them by id in the database
 * and then reloads the whole list. Both collections are static, so every instance of this control
 * shares them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using AlneVia.common_code.classes;
using RT_result = AlneVia.common_code.classes.RT_result;

namespace AlneVia
{
    /// <summary>
    /// Interaction logic for Grid_RT_Options_Control.xaml
    /// </summary>
    public partial class Grid_RT_Options_Control
    {
        internal static List<RT_result> RTResults = new List<RT_result>();

// ReSharper disable once InconsistentNaming
        internal static ObservableCollection<RT_result> _rtresults = new ObservableCollection<RT_result>();

        public Grid_RT_Options_Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Deletes every selected result by its id for the current deck, then reloads and
        /// redisplays the list once after the loop.
        /// </summary>
        private void btn_RT_Delete_Test_Result_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in RT_Results_View.SelectedItems)
            {
                var rtr = item as RT_result;
                DB_Util.Delete_This_Random_Test_Result_For_This_Deck(MainWindow.deckid, rtr.id);
            }
            RT_Retrieve_and_Display_RT_Results();
        }

        private void RT_Results_View_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The delete button is enabled only while at least one row is selected.
            btn_RT_Delete_Test_Result.IsEnabled = RT_Results_View.SelectedItems.Count > 0;
        }

        public void RT_Retrieve_and_Display_RT_Results()
        {
            // Clear empties the previous list object, and the next line replaces the reference
            // with the list returned for the deck.
            RTResults.Clear();
            RTResults = DB_Util.Get_List_Of_Random_Test_Results_for_this_deck(MainWindow.deckid);
            RT_Load_rtresults();
            // The same ObservableCollection is assigned on each reload, so the Clear and Add calls
            // in RT_Load_rtresults raise its change notifications.
            RT_Results_View.DataContext = _rtresults;
        }

        private static void RT_Load_rtresults()
        {
            _rtresults.Clear();
            if (RTResults.Count <= 0) return;
            for (var j = 0; j <= RTResults.Count - 1; j++)
            {
                var rtr = new RT_result {id = RTResults[j].id, added = RTResults[j].added};
                // The stored added string is parsed with the invariant culture into dateadded;
                // DateTime.Parse throws if the text is not a recognisable date.
                rtr.dateadded = System.DateTime.Parse(RTResults[j].added, System.Globalization.CultureInfo.InvariantCulture);
                rtr.totalqstns = RTResults[j].totalqstns;
                rtr.numcorrect = RTResults[j].numcorrect;
                rtr.numincorrect = RTResults[j].numincorrect;
                rtr.numnotanswered = RTResults[j].numnotanswered;
                rtr.pcntcorrectanswered = RTResults[j].pcntcorrectanswered;
                rtr.pcntcorrecttotal = RTResults[j].pcntcorrecttotal;
                _rtresults.Add(rtr);
            }
        }


        public void RT_Populate_Number_of_Questions_Combobox_etc()
        {
            var numberofcards = DB_Util.Get_Number_Of_Cards_In_This_Deck(MainWindow.deckid);
            var cbNewArrayList = new ArrayList();
            // "All" (value 0) comes before one entry per card; with 3 cards the choices are All,
            // 1, 2, 3, and SelectedIndex 0 picks All.
            cbNewArrayList.Add(new New_Q_A_Time("All", 0));

            for (var j = 1; j <= numberofcards; j++)
            {
                cbNewArrayList.Add(new New_Q_A_Time(j.ToString(), j));
            }

            cb_rt_number_questions.DataContext = cbNewArrayList;
            cb_rt_number_questions.DisplayMemberPath = "TextValue";
            cb_rt_number_questions.SelectedValuePath = "ListValue";

            cb_rt_number_questions.SelectedIndex = 0;

            if (numberofcards == 1)
                lbl_rt_cards_available.Content = numberofcards + " card is available for testing";
            else
                lbl_rt_cards_available.Content = numberofcards + " cards are available for testing";

            // With zero cards only "All" is listed, and both the start button and the combobox are
            // disabled.
            if (numberofcards > 0)
            {
                btn_RT_Start_Test.IsEnabled = true;
                cb_rt_number_questions.IsEnabled = true;
            }
                
            else
            {
                btn_RT_Start_Test.IsEnabled = false;
                cb_rt_number_questions.IsEnabled = false;
            }
                
        }
    }
}
