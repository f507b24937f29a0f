using System.Windows;
using AlneVia.common_code.stringfiles;

namespace AlneVia
{
    /// <summary>
    /// The deck tiles that open a full-screen mode, and the random test, which runs in the form of
    /// the self-assessment mode: an options panel with past results, then the test itself.
    /// </summary>
    public partial class MainWindow : Window
    {
        private void Button_AED_Cards_Click(object sender, RoutedEventArgs e) { AED_Master_Cardlist(); }
        private void Button_Manual_Mode_Click(object sender, RoutedEventArgs e) { Manual_and_Automatic_Mode_Start("M"); }
        private void Button_Auto_Mode_Click(object sender, RoutedEventArgs e) { Manual_and_Automatic_Mode_Start("A"); }
        private void Button_SA_Test_Click(object sender, RoutedEventArgs e) { Self_Assessment_Method(); }
        private void Button_Random_Test_Click(object sender, RoutedEventArgs e) { Random_Test_Method(); }

        /// <summary>
        /// The trial and activation check before a mode opens; false means the caller closes the
        /// program.
        /// </summary>
        private bool CTAS(string calledFrom)
        {
            return Check_Trial_Activation_Status(calledFrom);
        }

        private void Random_Test_Method()
        {
            if (CTAS("Random Test") == false)
            {
                Close();
                return;
            }

            Enable_Grid_Left_And_Show_Deck_Options(false);
            Animate_Tree_And_Homepage("Hide");

            Setup_FS_Header(strings_mw.random_test_header);
            Setup_FS_TCD_Names_And_Colors();

            Current_Help_Topic = "RT_results.htm";

            // The test area stays hidden and disabled until a test starts; btnRT_Close_Click reads
            // its IsEnabled state to choose between ending a test and leaving the mode.
            Run_Control_Learning_Mode_Animation("Hide", RTT_Control.Grid_RT_Test.Name, RTT_Control);
            Util_Animation.Enable_Grid(RTT_Control.Grid_RT_Test, false);

            RTO_Control.RT_Populate_Number_of_Questions_Combobox_etc();
            RTO_Control.RT_Retrieve_and_Display_RT_Results();
            Run_Control_Learning_Mode_Animation("Show", RTO_Control.Grid_RT_Options.Name, RTO_Control);
            Util_Animation.Enable_Grid(RTO_Control.Grid_RT_Options, true);

            Run_Control_Learning_Mode_Animation("Show", Grid_Random_Method.Name, this);
            Run_Control_Learning_Mode_Animation("Show", Grid_Full_Screen_Header.Name, this);
            Run_TCD_Animation("Show", Grid_Full_Screen_TCD);

            Util_Animation.Enable_Grid(Grid_Random_Method, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_TCD, true);

            Control_FS_Close_Button(Visibility.Visible, btnRT_Close_Click, true);
            Program_Close_Button_Disable();
            Set_mnu_items_about__options_and_updates_isenabled(false);

            RTO_Control.btn_RT_Start_Test.Click += btn_RT_Start_Test_Click;
        }

        private void btn_RT_Start_Test_Click(object sender, RoutedEventArgs e)
        {
            Run_Control_Learning_Mode_Animation("Hide", RTO_Control.Grid_RT_Options.Name, RTO_Control);
            Util_Animation.Enable_Grid(RTO_Control.Grid_RT_Options, false);

            Current_Help_Topic = "RT_test.htm";

            // The value chosen is the number of questions; 0 ("All") takes the whole deck.
            RTT_Control.Open_RTT_Control_Setup((int)RTO_Control.cb_rt_number_questions.SelectedValue);

            // The test buttons are hooked on every start and unhooked when the test ends.
            Hook_RT_Test_Buttons(true);

            Run_Control_Learning_Mode_Animation("Show", RTT_Control.Grid_RT_Test.Name, RTT_Control);
            Util_Animation.Enable_Grid(RTT_Control.Grid_RT_Test, true);
        }

        private void Hook_RT_Test_Buttons(bool hook)
        {
            if (hook)
            {
                RTT_Control.btnRT_Show_Answer.Click += btnRT_Show_Answer_Click;
                RTT_Control._Answer.Click += btnRT_Show_Answer_Click;
                RTT_Control.rb_RT_Correct.Click += rb_RT_Correct_Click;
                RTT_Control.rb_RT_Incorrect.Click += rb_RT_Incorrect_Click;
                RTT_Control.btnRTFirst.Click += btnRTFirst_Click;
                RTT_Control.btnRTPrev.Click += btnRTPrev_Click;
                RTT_Control.btnRTNext.Click += btnRTNext_Click;
                RTT_Control.btnRTLast.Click += btnRTLast_Click;
            }
            else
            {
                RTT_Control.btnRT_Show_Answer.Click -= btnRT_Show_Answer_Click;
                RTT_Control._Answer.Click -= btnRT_Show_Answer_Click;
                RTT_Control.rb_RT_Correct.Click -= rb_RT_Correct_Click;
                RTT_Control.rb_RT_Incorrect.Click -= rb_RT_Incorrect_Click;
                RTT_Control.btnRTFirst.Click -= btnRTFirst_Click;
                RTT_Control.btnRTPrev.Click -= btnRTPrev_Click;
                RTT_Control.btnRTNext.Click -= btnRTNext_Click;
                RTT_Control.btnRTLast.Click -= btnRTLast_Click;
            }
        }

        private void btnRT_Show_Answer_Click(object sender, RoutedEventArgs e) { RTT_Control.RT_Button_Show_Answer_Was_Clicked(); }
        private void rb_RT_Correct_Click(object sender, RoutedEventArgs e) { RTT_Control.rb_RT_Correct_Was_Clicked(); }
        private void rb_RT_Incorrect_Click(object sender, RoutedEventArgs e) { RTT_Control.rb_RT_Incorrect_Was_Clicked(); }
        private void btnRTFirst_Click(object sender, RoutedEventArgs e) { RTT_Control.RTMove_First(); }
        private void btnRTPrev_Click(object sender, RoutedEventArgs e) { RTT_Control.RTMove_Prev(); }
        private void btnRTNext_Click(object sender, RoutedEventArgs e) { RTT_Control.RTMove_Next(); }
        private void btnRTLast_Click(object sender, RoutedEventArgs e) { RTT_Control.RTMove_Last(); }

        private void btnRT_Close_Click(object sender, RoutedEventArgs e)
        {
            // While a test runs, the close button ends it: the results are saved and the options
            // panel comes back with them listed. Only a click from the options panel leaves the
            // mode.
            if (RTT_Control.Grid_RT_Test.IsEnabled)
            {
                RTT_Control.RT_Finished_Save_Results();
                RTT_Control.RT_Update_card_id_setting();

                Run_Control_Learning_Mode_Animation("Hide", RTT_Control.Grid_RT_Test.Name, RTT_Control);
                Util_Animation.Enable_Grid(RTT_Control.Grid_RT_Test, false);
                Hook_RT_Test_Buttons(false);

                Current_Help_Topic = "RT_results.htm";

                RTO_Control.RT_Populate_Number_of_Questions_Combobox_etc();
                RTO_Control.RT_Retrieve_and_Display_RT_Results();
                Run_Control_Learning_Mode_Animation("Show", RTO_Control.Grid_RT_Options.Name, RTO_Control);
                Util_Animation.Enable_Grid(RTO_Control.Grid_RT_Options, true);
                return;
            }

            RTO_Control.btn_RT_Start_Test.Click -= btn_RT_Start_Test_Click;

            Help_Screen_Close(Grid_Random_Method, this, btnRT_Close_Click);
        }
    }
}
