using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using AlneVia.common_code.stringfiles;

namespace AlneVia
{
    /// <summary>
    /// The start and close plumbing of the main window: the window source that answers a second
    /// copy, the frozen brushes, and the database steps of startup (BU3, BU4) and shutdown (SD6 to
    /// SD8).
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The version GUID the licensing class is created with.
        /// </summary>
        internal const string WyDayVersionGUID = MW_Const.Global_TA_GUID;

        /// <summary>
        /// True once the window has closed, also when the constructor closed it before it was
        /// shown; a closed window is not shown.
        /// </summary>
        internal bool Has_Closed { get; private set; }

        protected override void OnClosed(EventArgs e)
        {
            Has_Closed = true;
            base.OnClosed(e);
        }

        private void InitializeWindowSource(object sender, EventArgs e)
        {
            hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            hwndSource.AddHook(WndProc);
        }

        /// <summary>
        /// A second copy broadcasts WM_SHOWME before it closes; this copy then comes forward.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == NativeMethods.WM_SHOWME)
            {
                if (WindowState == WindowState.Minimized)
                {
                    WindowState = WindowState.Normal;
                }
                Activate();
                handled = true;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Frozen brushes can be shared by every control and read from the shutdown worker's
        /// thread.
        /// </summary>
        private static void Freeze_ColorBrushes()
        {
            foreach (SolidColorBrush brush in new[]
            {
                MW_Const.LibraryColorBrush, MW_Const.TermColorBrush, MW_Const.CourseColorBrush,
                MW_Const.DeckColorBrush, MW_Const.LighterDeckColorBrush, MW_Const.Lighter_Deck_Blue_HD3_Brush,
                MW_Const.Buy_Button_Color_Brush, MW_Const.Trial_Expired_Color_Brush, MW_Const.CardColorBrush,
                MW_Const.CardCoverBrush, MW_Const.Deck_Blue_HD3_Brush, MW_Const.CloseButtonMouseOverColorBrush,
                MW_Const.CloseButtonDisabledColorBrush
            })
            {
                if (brush.CanFreeze)
                {
                    brush.Freeze();
                }
            }
        }

        /// <summary>
        /// The starting state of the window InitializeComponent builds: every panel that a mode,
        /// an add, edit or delete, or a message shows later starts hidden and out of reach of the
        /// mouse, and the tiles, buttons and menus get their captions.
        /// </summary>
        private void Set_Starting_State()
        {
            // The add, edit and delete panels are shown by their open paths through opacity and
            // hit testing alone, so they start only faded and out of reach of the mouse.
            foreach (Grid panel in new Grid[] { Add_TCD, Edit_TCD, Delete_TCD })
            {
                panel.Opacity = 0;
                panel.IsHitTestVisible = false;
            }
            foreach (Grid panel in new Grid[]
            {
                Grid_Full_Screen_Header, Grid_Full_Screen_TCD, Grid_SA_Level,
                Grid_Random_Method, GAED_Control.Grid_Master_Cardlist, GMA_Control.Grid_Manual_Mode,
                SAL_Control.Grid_SA_Level_Area, SAW_Control.Grid_SA_Work_Area, RTO_Control.Grid_RT_Options,
                RTT_Control.Grid_RT_Test, GAD_Control.Grid_Audio_Deck, GSET_Control.Grid_Settings, GAB_Control.Grid_About,
                GUP_Control.Grid_Update, Grid_Test_Control.Grid_Test, Grid_Video_Control.Grid_Video
            })
            {
                panel.Opacity = 0;
                Util_Animation.Enable_Grid(panel, false);
            }
            foreach (UIElement shown_later in new UIElement[]
            {
                Grid_Message_TCD, Add_Edit_TCD_Info_Message, Grid_For_Closing, Grid_Error_Message, Metro_Close_FS_Button,
                Library_Options_Grid, Term_Options_Grid, Course_Options_Grid, Deck_Options_Grid,
                mnu_sep_db_recovery, mnu_db_recovery
            })
            {
                shown_later.Visibility = Visibility.Collapsed;
            }

            // The tiles show what they do; the mode tiles show their screens' headers.
            Metro_Border_Add_Term_Label.Content = "Add Term";
            Metro_Border_Edit_Term_Label.Content = "Edit Term";
            Metro_Border_Delete_Term_Label.Content = "Delete Term";
            Metro_Border_Add_Course_Label.Content = "Add Course";
            Metro_Border_Edit_Course_Label.Content = "Edit Course";
            Metro_Border_Delete_Course_Label.Content = "Delete Course";
            Metro_Border_Add_Deck_Label.Content = "Add Deck";
            Metro_Border_Edit_Deck_Label.Content = "Edit Deck";
            Metro_Border_Delete_Deck_Label.Content = "Delete Deck";
            Metro_Border_AED_Cards_Label.Content = strings_mw.aed_header;
            Metro_Border_Manual_Mode_Label.Content = strings_mw.study_manually_header;
            Metro_Border_Auto_Mode_Label.Content = strings_mw.study_automatically_header;
            Metro_Border_SA_Test_Label.Content = strings_mw.self_assessment_header;
            Metro_Border_Random_Test_Label.Content = strings_mw.random_test_header;
            Metro_Border_Create_WAV_Label.Content = strings_mw.create_audio_header;

            GLH_Navigate.Content = "Navigate";
            lbl_Sort_Navigator.Content = "Sort";
            rbNoSort.Content = "None";
            rbAscending.Content = "Ascending";
            rbDescending.Content = "Descending";
            lblSearchfor.Content = "Search for a deck";
            btnFindDeck.Content = MW_Const.Find;
            Add_Entry_Info.Content = "\u24D8";
            Edit_Entry_Info.Content = "\u24D8";
            btnAddSave.Content = "Save";
            btnEditSave.Content = "Save";
            btnDeleteDelete.Content = "Delete";
            btnAddCancel.Content = "Cancel";
            btnEditCancel.Content = "Cancel";
            btnDeleteCancel.Content = "Cancel";
            btn_TCD_Msg_OK.Content = "OK";
            btn_Msg_OK.Content = "OK";
            btn_Msg_Help.Content = "Help";
            btnBuyNow_Right.Content = "Buy Now";
            Metro_Close_FS_Button.Content = "Close";
            HPWindow_Width_Label.Content = "Width";
            HPWindow_Height_Label.Content = "Height";
            btn_Window_Size.Content = "Size";
            Trial_test.Content = "\u24D8";
            TopUpArrow.Content = "\u2191";

            mnu_help.Header = "Help";
            mnu_getting_started.Header = "Getting Started";
            mnu_program_options.Header = "Program Options";
            mnu_program_updates.Header = "Check for Updates";
            mnu_purchase.Header = "Purchase";
            mnu_activate.Header = "Activate";
            mnu_deactivate.Header = "Deactivate";
            mnu_about.Header = "About";
            mnu_video_overview.Header = "Overview Video";
            mnu_video_library_overview.Header = "Library Overview Video";
            mnu_video_add_term.Header = "Add a Term Video";
            mnu_test_page.Header = "Test Page";
        }

        private static void Open_DB()
        {
            DB_Util.Get_Connected_SL();
            test_db_connection_error();
        }

        /// <summary>
        /// The connection is closed only if startup got as far as opening it.
        /// </summary>
        private static void Close_DB()
        {
            if (DB_Util.conn != null)
            {
                DB_Util.DB_Close_Connection();
            }
        }

        /// <summary>
        /// The integrity check's result is kept in sqlresult; only "ok" passes.
        /// </summary>
        private static bool DB_Integrity_is_ok()
        {
            test_db_integrity_error();
            sqlresult = DB_Util.Run_Integrity_Check();
            return sqlresult.Message == "ok";
        }

        /// <summary>
        /// The backup's code comes back through backupflag: 0 when it succeeded, -1 to -4 for the
        /// step that failed.
        /// </summary>
        private static bool DB_Backup(ref int backupflag)
        {
            backupflag = DB_Util.Run_DB_Backup();
            return backupflag == 0;
        }

        private static bool DB_Backup_Integrity_is_ok()
        {
            sqlresult = DB_Util.Run_Backup_Integrity_Check();
            return sqlresult.Message == "ok";
        }
    }
}
