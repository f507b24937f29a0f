using Microsoft.Win32;

namespace AlneVia
{
    public static class Util_Itunes
    {
        /// <summary>
        /// iTunes counts as installed when its application is registered on the machine, that is
        /// when the class key "iTunes.Application" exists. forceNotInstalled lets the test screen
        /// act as if iTunes were missing.
        /// </summary>
        public static bool Check_is_iTunes_installed(bool forceNotInstalled)
        {
            if (forceNotInstalled)
            {
                return false;
            }
            using (RegistryKey itunes_key = Registry.ClassesRoot.OpenSubKey("iTunes.Application"))
            {
                return itunes_key != null;
            }
        }
    }
}
