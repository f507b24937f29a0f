using System.Windows.Forms;

namespace AlneVia
{
    public static class FolderBrowserLauncher
    {
        /// <summary>
        /// Shows the folder dialog opened at its SelectedPath; the chosen folder is left in
        /// SelectedPath when the result is OK.
        /// </summary>
        public static DialogResult ShowFolderBrowser(FolderBrowserDialog dialog, IWin32Window owner)
        {
            return dialog.ShowDialog(owner);
        }
    }
}
