/*
 * A modal unlock dialog that builds a Major.Minor.Build version string from the running assembly
 * when it opens. Typed input in the key box is filtered so only digits, ASCII letters and dots get
 * through, and spaces are blocked in a separate key handler. Activate closes the dialog with true
 * only when the trimmed entry equals a fixed prefix joined to that version string.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Media;

namespace AlneVia
{
    /// <summary>
    /// Interaction logic for APW.xaml
    /// </summary>
    public partial class APW : Window
    {
        /// <summary>
        /// Built by appending, so it holds the version only after get_program_version has run,
        /// which the constructor does once.
        /// </summary>
        private string assembly_version_text = string.Empty;

        public APW()
        {
            InitializeComponent();

            // Must run before any Activate click, because the key comparison depends on this text.
            get_program_version();

            tbUnlockKey.Focus();
        }

        /// <summary>
        /// id the program version from its .dll file
        /// </summary>
        public void get_program_version()
        {
            assembly_version_text += System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major;
            assembly_version_text += "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor;
            assembly_version_text += "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build;
        }

        private void tbUnlockKey_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Empty text has no first character for Not_allowable_character to index, so it is
            // rejected here first.
            if (e.Text == string.Empty)
            {
                e.Handled = true;
                return;
            }

            if (Not_allowable_character(e.Text))
            {
                e.Handled = true;
            }
        }

        private static bool Not_allowable_character(string Textinput)
        {
                int a = 0;

                if (!int.TryParse(Textinput.ToString(), out a))
                {
                    // Codes 97–122 and 65–90 are ASCII lower and upper case letters, and 46 is the
                    // dot, so for example '_' (95) falls outside all three and is rejected.
                    if (Textinput[0] < 97 || Textinput[0] > 122) // a -> z
                    {
                        if (Textinput[0] < 65 || Textinput[0] > 90) // A -> Z
                        {
                            if (Textinput[0] != 46) // .
                            {
                                return true;
                            }
                        }
                    }
                }

            return false;
        }

        private void tbUnlockKey_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void btn_Activate_Click(object sender, RoutedEventArgs e)
        {
            // Trim ignores surrounding whitespace, but the comparison is case-sensitive, and
            // setting DialogResult closes the window and returns that value from ShowDialog.
            if (tbUnlockKey.Text.Trim() == "STYM" + assembly_version_text)
            {
                DialogResult = true;
            }
            else
            {
                DialogResult = false;
            }
        }

        private void btn_APW_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
