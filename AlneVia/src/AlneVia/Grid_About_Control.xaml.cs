using System;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Win32;
using AlneVia.common_code.stringfiles;

namespace AlneVia
{
    /// <summary>
    /// Interaction logic for Grid_About_Control.xaml: the program's version and release date, the
    /// database version, the activation, the installed voices and the .NET Framework.
    /// </summary>
    public partial class Grid_About_Control : UserControl
    {
        public Grid_About_Control()
        {
            InitializeComponent();
        }

        public void Open_GAB_Control_Setup()
        {
            // The program version and release date are the ones recorded in the database's sys
            // row; the database version is that of the SQLite engine.
            lbl_program_version.Content = string.Format(strings_about.internal_program_version, DB_Util.Get_Version_Record());
            lbl_release_date.Content = string.Format(strings_about.internal_program_release_date, DB_Util.Get_Release_Date_Record());
            lbl_db_version.Content = string.Format(strings_about.db_version, ": " + DB_Util.Get_Current_Version());

            // An empty key means no activation has been stored; the date and time are shown as
            // "date @ time".
            string key = string.Empty;
            string date = string.Empty;
            string time = string.Empty;
            DB_Util.Retrieve_Activation_Data(ref key, ref date, ref time);
            if (key == string.Empty)
            {
                lbl_activation.Content = strings_about.program_not_activated;
                lbl_activation_date.Content = string.Empty;
            }
            else
            {
                lbl_activation.Content = key;
                lbl_activation_date.Content = date + " " + strings_about.at_symbol + " " + time;
            }

            lbl_voices.Content = string.Format(strings_about.voices,
                string.Join(Environment.NewLine, Util_Voices.Util_GetInstalledVoices().Select(v => v.Name)));

            // The installed framework records its version and release number under this key.
            using (RegistryKey ndp = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            {
                if (ndp != null)
                {
                    lbl_net_full_version.Content = string.Format(strings_about.net_full_version, ": " + ndp.GetValue("Version"));
                    lbl_net_release.Content = string.Format(strings_about.release, ndp.GetValue("Release"));
                }
            }
        }
    }
}
