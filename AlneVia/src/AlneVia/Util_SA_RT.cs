namespace AlneVia
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    // Util - Applies to Study Anywhere and Run Time, fade animation for the caret.
    public static class Util_SA_RT
    {
        /// <summary>
        /// Only the exact, case-sensitive "Show" fades in; any other value, including null, fades
        /// out, so callers need no separate hide keyword.
        /// </summary>
        public static void Run_Caret_Animation(String What_To_Do, System.Windows.Controls.Label The_Caret, double TimeToTake, FrameworkElement Name_Scope_Element)
        {
            // From is set explicitly, so each run restarts at full or zero opacity instead of
            // continuing from the caret's current value.
            DoubleAnimation myDoubleAnimation = new DoubleAnimation();

            /* Use myDoubleAnimation to specify the effect. */
            /* Show animates from 0 to 1, anything else from 1 to 0. */
            if (What_To_Do == "Show")
            {
                myDoubleAnimation.From = 0.0;
                myDoubleAnimation.To = 1.0;
            }
            else
            {
                myDoubleAnimation.From = 1.0;
                myDoubleAnimation.To = 0.0;
            }

            /* Set the duration during which the transition occurs. */
            myDoubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(TimeToTake));

            // Make the animation..
            Storyboard caretStoryboard = new Storyboard();

            // Add the animation.
            caretStoryboard.Children.Add(myDoubleAnimation);

            // Set target of animation.
            Storyboard.SetTargetName(myDoubleAnimation, The_Caret.Name);
            // The target is resolved by name within Name_Scope_Element's name scope, so The_Caret
            // must have a non-empty Name registered there or Begin finds no element to animate.
            Storyboard.SetTargetProperty(
                myDoubleAnimation,
                new PropertyPath(System.Windows.Controls.Label.OpacityProperty)
            );

            // Begin animation.
            caretStoryboard.Begin(Name_Scope_Element);
        }
    }
}
