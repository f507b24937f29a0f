/*
 * Declares the handler signature for routed tree-item events, whose payload type T must be a
 * reference type.
 */
namespace Tornevan.Tree.BasicLayout
{
    public delegate void RoutedTreeItemEventHandler<T>(object sender, RoutedTreeItemEventArgs<T> e) where T : class;
}
