using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using AlneVia.common_code;
using AlneVia.common_code.stringfiles;

namespace AlneVia
{
    /// <summary>
    /// The help menu's program options, updates and about screens. Each opens full screen in the
    /// form of the video and test pages: the tree and home page hide, one header and close button
    /// serve the screen, and closing restores the home page.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region help_screens

        private void Help_Screen_Open(string Header_Content, string Help_Topic, Grid The_Grid, FrameworkElement The_Control, RoutedEventHandler btnXX_Close_Click)
        {
            Enable_Grid_Left_And_Show_Deck_Options(false);
            Animate_Tree_And_Homepage("Hide");

            Setup_FS_Settings_Header_and_Border(Header_Content, MW_Const.LibraryColorBrush);
            Current_Help_Topic = Help_Topic;

            // The screen's control sits in Grid_Full_Screen_TCD, so that grid is shown with it.
            Run_Control_Learning_Mode_Animation("Show", The_Grid.Name, The_Control);
            Run_Control_Learning_Mode_Animation("Show", Grid_Full_Screen_Header.Name, this);
            Run_TCD_Animation("Show", Grid_Full_Screen_TCD);

            Util_Animation.Enable_Grid(The_Grid, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, true);
            Util_Animation.Enable_Grid(Grid_Full_Screen_TCD, true);

            Control_FS_Close_Button(Visibility.Visible, btnXX_Close_Click, true);
            Program_Close_Button_Disable();
            Set_mnu_items_about__options_and_updates_isenabled(false);
        }

        private void Help_Screen_Close(Grid The_Grid, FrameworkElement The_Control, RoutedEventHandler btnXX_Close_Click)
        {
            Run_Control_Learning_Mode_Animation("Hide", The_Grid.Name, The_Control);
            Run_Control_Learning_Mode_Animation("Hide", Grid_Full_Screen_Header.Name, this);
            Run_TCD_Animation("Hide", Grid_Full_Screen_TCD);

            Util_Animation.Enable_Grid(The_Grid, false);
            Util_Animation.Enable_Grid(Grid_Full_Screen_Header, false);
            Util_Animation.Enable_Grid(Grid_Full_Screen_TCD, false);

            Current_Help_Topic = null;

            Control_FS_Close_Button(Visibility.Collapsed, btnXX_Close_Click, false);
            Program_Close_Button_Enable();
            Set_mnu_items_about__options_and_updates_isenabled(true);

            Animate_Tree_And_Homepage("Show");

            // Show the deck options if the tree entry selected is a deck
            if (Nav_Tree.SelectedItem.TVI_Type == "D")
            {
                Enable_Grid_Left_And_Show_Deck_Options(true);
            }
            else
            {
                Util_Animation.Enable_Grid(Grid_Left, true);
            }
            Nav_Tree.Tree.Focus();
        }

        #endregion

        #region program_options

        private void Open_Settings()
        {
            // The playlist box refuses copy and paste through the handlers set up here.
            Load_Pasting_Handlers();

            Help_Screen_Open(strings_mw.settings_header, Help_Const.Preferences, GSET_Control.Grid_Settings, GSET_Control, btnSettings_Close_Click);
            GSET_Control.Open_GSET_Control_Setup();

            // The reset prompt's answers are hooked while the screen is open.
            GSET_Control.btn_Reset_Msg_Yes.Click += btn_Reset_Msg_Yes_Click;
            GSET_Control.btn_Reset_Msg_No.Click += btn_Reset_Msg_No_Click;
        }

        private void btn_Reset_Msg_Yes_Click(object sender, RoutedEventArgs e) { GSET_Control.Reset_Msg_Yes_Click(); }
        private void btn_Reset_Msg_No_Click(object sender, RoutedEventArgs e) { GSET_Control.Reset_Msg_No_Click(); }

        private void btnSettings_Close_Click(object sender, RoutedEventArgs e)
        {
            // The options on screen, defaults included after a reset, are saved only here.
            GSET_Control.Save_User_Options();

            GSET_Control.btn_Reset_Msg_Yes.Click -= btn_Reset_Msg_Yes_Click;
            GSET_Control.btn_Reset_Msg_No.Click -= btn_Reset_Msg_No_Click;

            Help_Screen_Close(GSET_Control.Grid_Settings, GSET_Control, btnSettings_Close_Click);
        }

        #endregion

        #region program_updates

        private void Show_Update_Screen()
        {
            isUpdaterLoggingAvailable = Log.Create_Updater_Log_File(ref updaterlogfile);

            Help_Screen_Open(strings_mw.updates_header, Help_Const.Program_updates, GUP_Control.Grid_Update, GUP_Control, btnUpdates_Close_Click);
            GUP_Control.Prepare_Update_Screen();

            GUP_Control.btn_Download.Click += btn_Download_Click;
        }

        /// <summary>
        /// Started without the check switches, the updater downloads and installs the update, then
        /// starts the program again with "-fv old -tv new", or "-ue" when the update failed (see
        /// check_for_updates). The program closes so its files can be replaced.
        /// </summary>
        private void btn_Download_Click(object sender, RoutedEventArgs e)
        {
            string updater_program_task = Path.Combine(Util_Misc.Get_exec_path().LocalPath, MW_Const.Global_Updater_Name);
            try
            {
                Process.Start(updater_program_task);
            }
            catch (Exception ex)
            {
                // As when a check fails: the error panel, and the reason in the updater log.
                Log.Write2LogFile(isUpdaterLoggingAvailable, updaterlogfile, "Update error: " + ex.Message);
                GUP_Control.Show_Error_Panel();
                return;
            }
            Log.Write2LogFile(isUpdaterLoggingAvailable, updaterlogfile, "Downloading the update.");

            btnUpdates_Close_Click(sender, e);
            Close();
        }

        private void btnUpdates_Close_Click(object sender, RoutedEventArgs e)
        {
            GUP_Control.btn_Download.Click -= btn_Download_Click;

            Help_Screen_Close(GUP_Control.Grid_Update, GUP_Control, btnUpdates_Close_Click);
        }

        #endregion

        #region about

        private void Show_About_Screen()
        {
            Help_Screen_Open(strings_mw.about_header, Help_Const.About, GAB_Control.Grid_About, GAB_Control, btnAbout_Close_Click);
            GAB_Control.Open_GAB_Control_Setup();
        }

        private void btnAbout_Close_Click(object sender, RoutedEventArgs e)
        {
            Help_Screen_Close(GAB_Control.Grid_About, GAB_Control, btnAbout_Close_Click);
        }

        #endregion
    }
}
