namespace Tornevan.Tree.BasicLayout
{
    using System;
    using System.Windows;

    /// <summary>
    /// Carries the item selected before and the one selected now; either may be null.
    /// </summary>
    public class RoutedTreeItemEventArgs<T> : RoutedEventArgs where T : class
    {
        public T OldItem { get; private set; }
        public T NewItem { get; private set; }

        public RoutedTreeItemEventArgs(RoutedEvent routedEvent, T oldItem, T newItem)
            : base(routedEvent)
        {
            OldItem = oldItem;
            NewItem = newItem;
        }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((RoutedTreeItemEventHandler<T>)genericHandler)(genericTarget, this);
        }
    }
}
