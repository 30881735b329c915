// Stand-in for Telerik UI for Xamarin's list-view helper types (namespace
// Telerik.XamarinForms.DataControls.ListView): the template cell, the item style, the linear layout
// definition, the group descriptor, the selection mode and the tap event data. They hold what the app
// sets; RadListView draws rows from the cell's View only.
using System;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls.ListView
{
    /// <summary>A row template's root: a cell whose View (its content property) is the row.</summary>
    public class ListViewTemplateCell : ViewCell
    {
    }

    public class ListViewItemStyle : BindableObject
    {
        public static readonly BindableProperty BorderLocationProperty = BindableProperty.Create(
            nameof(BorderLocation), typeof(Location), typeof(ListViewItemStyle), Location.None);

        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(
            nameof(BorderWidth), typeof(double), typeof(ListViewItemStyle), 0d);

        public Location BorderLocation { get => (Location)GetValue(BorderLocationProperty); set => SetValue(BorderLocationProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
    }

    /// <summary>The kind of value RadListView.LayoutDefinition takes.</summary>
    public abstract class ListViewLayoutBase : BindableObject
    {
        public static readonly BindableProperty GroupHeaderLengthProperty = BindableProperty.Create(
            nameof(GroupHeaderLength), typeof(double), typeof(ListViewLayoutBase), -1d);

        public double GroupHeaderLength { get => (double)GetValue(GroupHeaderLengthProperty); set => SetValue(GroupHeaderLengthProperty, value); }
    }

    public class ListViewLinearLayout : ListViewLayoutBase
    {
    }

    /// <summary>Groups the list's items by a property (kept; rows are not grouped on screen).</summary>
    public class PropertyGroupDescriptor : BindableObject
    {
        public static readonly BindableProperty PropertyNameProperty = BindableProperty.Create(
            nameof(PropertyName), typeof(string), typeof(PropertyGroupDescriptor), null);

        public string PropertyName { get => (string)GetValue(PropertyNameProperty); set => SetValue(PropertyNameProperty, value); }
    }

    public enum SelectionMode
    {
        None,
        Single,
    }

    /// <summary>What RadListView.ItemTapped hands over: the tapped item.</summary>
    public class ItemTapEventArgs : EventArgs
    {
        public ItemTapEventArgs(object item) { Item = item; }

        public object Item { get; }
    }
}
