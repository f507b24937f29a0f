namespace Tornevan.Tree.BasicLayout
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;

    using AlneVia.common_code.classes;

    /// <summary>
    /// A TreeView that builds one TreeViewItem for every item of the hierarchy, collapsed
    /// branches included, so a node can be found and selected as soon as its item is added. The
    /// subclass supplies keys, children and parent links. A node shows its item's ToString().
    /// </summary>
    public abstract class TreeViewBase<T> : UserControl where T : class
    {
        public static readonly RoutedEvent SelectedItemChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedItemChanged", RoutingStrategy.Bubble, typeof(RoutedTreeItemEventHandler<T>), typeof(TreeViewBase<T>));

        private readonly TreeView tree = new TreeView();
        private readonly List<INotifyCollectionChanged> observed = new List<INotifyCollectionChanged>();
        private IEnumerable<T> items;
        private bool observeChildItems;
        private T selectedItem;

        protected TreeViewBase()
        {
            tree.SelectedItemChanged += Tree_SelectedItemChanged;
            Content = tree;
        }

        public abstract string GetItemKey(T item);

        public abstract Expanded MyGetItemKey(T item);

        public abstract ICollection<T> GetChildItems(T parent);

        public abstract T GetParentItem(T item);

        /// <summary>
        /// Raised whenever SelectedItem changes, by a click or by the setter.
        /// </summary>
        public event RoutedTreeItemEventHandler<T> SelectedItemChanged
        {
            add { AddHandler(SelectedItemChangedEvent, value); }
            remove { RemoveHandler(SelectedItemChangedEvent, value); }
        }

        public TreeView Tree
        {
            get { return tree; }
        }

        /// <summary>
        /// The root items.
        /// </summary>
        public IEnumerable<T> Items
        {
            get { return items; }
            set
            {
                items = value;
                Refresh();
            }
        }

        /// <summary>
        /// When true, adding to or removing from the root items or any child collection updates
        /// the nodes at once.
        /// </summary>
        public bool ObserveChildItems
        {
            get { return observeChildItems; }
            set
            {
                observeChildItems = value;
                Refresh();
            }
        }

        /// <summary>
        /// Null when nothing is selected. Setting an item selects its node; an item with no node
        /// clears the selection.
        /// </summary>
        public T SelectedItem
        {
            get { return selectedItem; }
            set
            {
                TreeViewItem node = TryFindNode(value);
                if (node != null)
                {
                    node.IsSelected = true;
                }
                else
                {
                    TreeViewItem current = tree.SelectedItem as TreeViewItem;
                    if (current != null)
                    {
                        current.IsSelected = false;
                    }
                }
                Set_Selected(node == null ? null : value);
            }
        }

        public TreeViewItem TryFindNodeByKey(string key)
        {
            return TryFindNodeByKey(key, false);
        }

        /// <summary>
        /// Finds the first node, nearest the root, whose item has the key; null when none has.
        /// </summary>
        public TreeViewItem TryFindNodeByKey(string key, bool bringIntoView)
        {
            foreach (TreeViewItem node in All_Nodes())
            {
                if (GetItemKey(Item_Of(node)) == key)
                {
                    if (bringIntoView)
                    {
                        node.BringIntoView();
                    }
                    return node;
                }
            }
            return null;
        }

        public TreeViewItem TryFindNode(T item)
        {
            if (item == null)
            {
                return null;
            }
            foreach (TreeViewItem node in All_Nodes())
            {
                if (Item_Of(node) == item)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// One entry for each expanded node.
        /// </summary>
        public List<Expanded> MyGetTreeLayout()
        {
            List<Expanded> layout = new List<Expanded>();
            foreach (TreeViewItem node in All_Nodes())
            {
                if (node.IsExpanded)
                {
                    layout.Add(MyGetItemKey(Item_Of(node)));
                }
            }
            return layout;
        }

        public void RefreshLayout()
        {
            tree.UpdateLayout();
        }

        /// <summary>
        /// Brings the nodes in line with the items: adds, removes and reorders nodes and renews
        /// their text. Existing nodes are kept, with their expanded state.
        /// </summary>
        public void Refresh()
        {
            foreach (INotifyCollectionChanged collection in observed)
            {
                collection.CollectionChanged -= Items_CollectionChanged;
            }
            observed.Clear();
            Observe(items);
            Fill_Nodes(tree.Items, items);
        }

        private void Fill_Nodes(ItemCollection nodes, IEnumerable<T> children)
        {
            List<T> wanted = children == null ? new List<T>() : new List<T>(children);
            for (int i = nodes.Count - 1; i >= 0; i--)
            {
                if (!wanted.Contains(Item_Of((TreeViewItem)nodes[i])))
                {
                    nodes.RemoveAt(i);
                }
            }
            for (int i = 0; i < wanted.Count; i++)
            {
                TreeViewItem node = null;
                for (int j = i; j < nodes.Count && node == null; j++)
                {
                    if (Item_Of((TreeViewItem)nodes[j]) == wanted[i])
                    {
                        node = (TreeViewItem)nodes[j];
                        if (j != i)
                        {
                            nodes.RemoveAt(j);
                            nodes.Insert(i, node);
                        }
                    }
                }
                if (node == null)
                {
                    node = new TreeViewItem { Tag = wanted[i] };
                    nodes.Insert(i, node);
                }
                string header = wanted[i].ToString();
                if (!Equals(node.Header, header))
                {
                    node.Header = header;
                }
                ICollection<T> grandChildren = GetChildItems(wanted[i]);
                Observe(grandChildren);
                Fill_Nodes(node.Items, grandChildren);
            }
        }

        private void Observe(IEnumerable<T> collection)
        {
            INotifyCollectionChanged observable = collection as INotifyCollectionChanged;
            if (observeChildItems && observable != null)
            {
                observable.CollectionChanged += Items_CollectionChanged;
                observed.Add(observable);
            }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewItem node = tree.SelectedItem as TreeViewItem;
            Set_Selected(node == null ? null : Item_Of(node));
        }

        private void Set_Selected(T item)
        {
            if (item == selectedItem)
            {
                return;
            }
            selectedItem = item;
            RaiseEvent(new RoutedTreeItemEventArgs<T>(SelectedItemChangedEvent));
        }

        /// <summary>
        /// Every node, level by level from the roots.
        /// </summary>
        private IEnumerable<TreeViewItem> All_Nodes()
        {
            Queue<TreeViewItem> pending = new Queue<TreeViewItem>();
            foreach (TreeViewItem root in tree.Items)
            {
                pending.Enqueue(root);
            }
            while (pending.Count > 0)
            {
                TreeViewItem node = pending.Dequeue();
                yield return node;
                foreach (TreeViewItem child in node.Items)
                {
                    pending.Enqueue(child);
                }
            }
        }

        private static T Item_Of(TreeViewItem node)
        {
            return (T)node.Tag;
        }
    }
}
