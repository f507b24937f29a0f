using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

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
