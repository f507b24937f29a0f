using System.Windows.Controls;

namespace AlneVia
{
    /// <summary>
    /// A ring of dots; its "spinner" storyboard turns it while the update check runs.
    /// </summary>
    public partial class ucSpinnerDotCircle : UserControl
    {
        public ucSpinnerDotCircle()
        {
            InitializeComponent();
        }
    }
}
