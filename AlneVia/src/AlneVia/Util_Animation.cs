using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AlneVia
{
    public static class Util_Animation
    {
        /// <summary>
        /// A disabled grid also stops taking the mouse, so nothing behind a panel reacts to it.
        /// </summary>
        public static void Enable_Grid(Grid The_Grid, bool Enable)
        {
            The_Grid.IsEnabled = Enable;
            The_Grid.IsHitTestVisible = Enable;
        }

        /// <summary>
        /// Fades the grid in ("Show") or out (anything else) within the given scope. The grid only
        /// takes the mouse while it is shown.
        /// </summary>
        public static void Run_Grid_Fade_Animation(string What_To_Do, Grid The_Grid, double TimeToTake, FrameworkElement The_Scope)
        {
            DoubleAnimation fade_DA = new DoubleAnimation();

            if (What_To_Do == "Show")
            {
                fade_DA.From = 0.0;
                fade_DA.To = 1.0;
            }
            else
            {
                fade_DA.From = 1.0;
                fade_DA.To = 0.0;
            }

            fade_DA.Duration = new Duration(TimeSpan.FromSeconds(TimeToTake));
            Storyboard fade_storyboard = new Storyboard();
            fade_storyboard.Children.Add(fade_DA);
            Storyboard.SetTarget(fade_DA, The_Grid);
            Storyboard.SetTargetProperty(fade_DA, new PropertyPath(UIElement.OpacityProperty));
            fade_storyboard.Begin(The_Scope);
            The_Grid.IsHitTestVisible = What_To_Do == "Show";
        }
    }
}
