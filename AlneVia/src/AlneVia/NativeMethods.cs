using System;
using System.Runtime.InteropServices;
using AlneVia.common_code.stringfiles;

namespace AlneVia
{
    /// <summary>
    /// The Windows calls the program makes. WM_SHOWME is registered under one name, so the copy
    /// that is already running and a second copy that starts get the same message number.
    /// </summary>
    internal static class NativeMethods
    {
        public static readonly int WM_SHOWME = RegisterWindowMessage(strings_mw.wm_showme);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int RegisterWindowMessage(string message);

        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        [DllImport("user32.dll")]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        public static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr ILCreateFromPathW(string pszPath);

        [DllImport("shell32.dll")]
        public static extern int SHOpenFolderAndSelectItems(IntPtr pidlFolder, uint cidl, IntPtr apidl, uint dwFlags);

        [DllImport("shell32.dll")]
        public static extern void ILFree(IntPtr pidl);
    }
}
