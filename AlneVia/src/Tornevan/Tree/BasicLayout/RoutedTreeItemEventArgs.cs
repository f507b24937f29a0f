namespace Tornevan.Tree.BasicLayout
{
    using System;
    using System.Windows;

    /// <summary>
    /// Raised when the tree's selected item changes; the handler reads the tree's SelectedItem.
    /// </summary>
    public class RoutedTreeItemEventArgs<T> : RoutedEventArgs where T : class
    {
        public RoutedTreeItemEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((RoutedTreeItemEventHandler<T>)genericHandler)(genericTarget, this);
        }
    }
}
