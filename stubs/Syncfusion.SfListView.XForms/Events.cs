// Stand-in for Syncfusion's SfListView event data and delegates (namespace Syncfusion.ListView.XForms),
// with the members the app reads and writes.
using System;
using System.Collections.Generic;

namespace Syncfusion.ListView.XForms
{
    public delegate void ItemTappedEventHandler(object sender, ItemTappedEventArgs e);

    public delegate void QueryItemSizeEventHandler(object sender, QueryItemSizeEventArgs e);

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData, ItemType itemType)
        {
            ItemData = itemData;
            ItemType = itemType;
        }

        /// <summary>The tapped row's item.</summary>
        public object ItemData { get; }

        /// <summary>The same item, under the other name the app reads.</summary>
        public object DataItem => ItemData;

        public ItemType ItemType { get; }
    }

    public class QueryItemSizeEventArgs : EventArgs
    {
        /// <summary>The row's position in the list.</summary>
        public int Index { get; internal set; }

        public object ItemData { get; internal set; }

        /// <summary>The row's height; a handler sets it and Handled.</summary>
        public double ItemSize { get; set; }

        public bool Handled { get; set; }
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }

        public IList<object> RemovedItems { get; }
    }

    public class ListViewLoadedEventArgs : EventArgs
    {
    }

    /// <summary>Only named as a handler's parameter type by the app; never raised here (groups don't expand or collapse).</summary>
    public class GroupExpandCollapseChangingEventArgs : EventArgs
    {
    }

    /// <summary>Only named as a handler's parameter type by the app; never raised here (no swiping).</summary>
    public class SwipeStartedEventArgs : EventArgs
    {
    }
}
