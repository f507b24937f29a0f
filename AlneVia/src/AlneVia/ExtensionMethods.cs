using System;
using System.Windows;
using System.Windows.Threading;

namespace AlneVia
{
    public static class ExtensionMethods
    {
        private static readonly Action EmptyDelegate = delegate { };

        /// <summary>
        /// Renders what is pending for the element now, before the caller goes on.
        /// </summary>
        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
    }
}
