// Stand-in for the one type of WPF's PresentationCore that a MainWindow field is declared with,
// for the tests under Mono only (see PresentationFramework.cs). On Windows the real assembly is used.
namespace System.Windows.Interop
{
    public class HwndSource { }
}
