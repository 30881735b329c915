// Stand-in for Telerik UI for Xamarin's FormsListViewControlBase, the base of RadListView that owns
// ItemTemplate, ItemTemplateSelector and ItemStyle. Here it is a StackLayout whose rows come from
// ItemsSource through Xamarin.Forms' BindableLayout, one row per item, made from the template;
// changes of an ObservableCollection add and remove rows.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telerik.XamarinForms.DataControls.ListView;
using Headless;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls
{
    public class FormsListViewControlBase : StackLayout
    {
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(FormsListViewControlBase), null,
            propertyChanged: (b, o, n) => ((FormsListViewControlBase)b).RebuildRows());

        public static readonly BindableProperty ItemTemplateSelectorProperty = BindableProperty.Create(
            nameof(ItemTemplateSelector), typeof(DataTemplateSelector), typeof(FormsListViewControlBase), null,
            propertyChanged: (b, o, n) => ((FormsListViewControlBase)b).RebuildRows());

        public static readonly BindableProperty ItemStyleProperty = BindableProperty.Create(
            nameof(ItemStyle), typeof(ListViewItemStyle), typeof(FormsListViewControlBase), null);

        public FormsListViewControlBase()
        {
            Spacing = 0;
            RebuildRows();
        }

        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplateSelector ItemTemplateSelector { get => (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); set => SetValue(ItemTemplateSelectorProperty, value); }
        public ListViewItemStyle ItemStyle { get => (ListViewItemStyle)GetValue(ItemStyleProperty); set => SetValue(ItemStyleProperty, value); }

        /// <summary>The row views on screen, in the order of the items.</summary>
        public IList Rows => new List<View>(Children);

        /// <summary>Gives the rows' source to BindableLayout (derived lists call this when ItemsSource changes).</summary>
        protected void SetRowsSource(IEnumerable items) => BindableLayout.SetItemsSource(this, items);

        /// <summary>The item shown by row <paramref name="index"/>.</summary>
        protected object ItemAt(IEnumerable items, int index)
        {
            var list = items?.Cast<object>().ToList() ?? new List<object>();
            if (index < 0 || index >= list.Count)
                throw new System.ArgumentOutOfRangeException(nameof(index), $"the list has {list.Count} rows");
            return list[index];
        }

        /// <summary>What a row shows under the item (RadListView's swipe content); none here.</summary>
        protected virtual DataTemplate SwipeTemplate => null;

        // A fresh selector makes BindableLayout build every row again with the current templates.
        protected void RebuildRows() =>
            BindableLayout.SetItemTemplateSelector(this, new RowTemplateSelector(item => (DataTemplate)ItemTemplateSelector ?? ItemTemplate, () => SwipeTemplate));
    }
}
