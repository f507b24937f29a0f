using System;
using System.Windows;

namespace AlneVia
{
    /// <summary>
    /// The program's entry: builds the main window and runs it. The main window's constructor
    /// closes the window itself when another copy is running or startup ends early; such a window
    /// is not shown.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            App app = new App();
            MainWindow window = new MainWindow();
            if (!window.Has_Closed)
            {
                app.Run(window);
            }
        }
    }
}
