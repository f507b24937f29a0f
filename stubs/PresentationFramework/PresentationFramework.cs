// Stand-in for the few members of WPF's PresentationFramework that the data layer touches, for
// the tests under Mono only (Mono has no WPF, and a method that names a missing type cannot run
// at all). MessageBox.Show writes the message to the error output instead of showing a box and
// answers OK; Window is an empty base so MainWindow's static fields can be reached. On Windows
// the real assembly is used.
namespace System.Windows
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1
    }

    public sealed class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.Error.WriteLine(messageBoxText);
            return MessageBoxResult.OK;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            Console.Error.WriteLine(caption + ": " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }

    public class Window
    {
    }
}

// Mono lays out a class's fields before any of its members can be used, so each WPF type that a
// field of MainWindow or of the random test's control is declared with needs a name here;
// nothing of them is used.
namespace System.Windows.Controls
{
    public class UserControl { }
    public class Border { }
    public class Button { }
    public class ComboBox { }
    public class Grid { }
    public class GroupBox { }
    public class Image { }
    public class Label { }
    public class Menu { }
    public class MenuItem { }
    public class ProgressBar { }
    public class RadioButton { }
    public class ScrollViewer { }
    public class Separator { }
    public class StackPanel { }
    public class TextBlock { }
    public class TextBox { }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard { }
}

namespace System.Windows.Shapes
{
    public class Line { }
    public class Rectangle { }
}
