// Stand-in helper for Telerik UI for Xamarin's RadListView: turns the list's ItemTemplate or
// ItemTemplateSelector into row views for Xamarin.Forms' BindableLayout. Templates whose root is a
// cell (ViewCell, ListViewTemplateCell) yield the cell's View; a missing template shows the item's text.
// A list with swipe content shows it under each item's view.
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls
{
    internal sealed class RowTemplateSelector : DataTemplateSelector
    {
        static readonly DataTemplate TextRow = new DataTemplate(() =>
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, ".");
            return label;
        });

        readonly Func<DataTemplate> template;
        readonly Func<DataTemplateSelector> selector;
        readonly Func<DataTemplate> swipe;
        readonly ConditionalWeakTable<DataTemplate, DataTemplate> rows = new ConditionalWeakTable<DataTemplate, DataTemplate>();

        public RowTemplateSelector(Func<DataTemplate> template, Func<DataTemplateSelector> selector, Func<DataTemplate> swipe = null)
        {
            this.template = template;
            this.selector = selector;
            this.swipe = swipe;
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            DataTemplate chosen = selector() ?? template();
            while (chosen is DataTemplateSelector inner)
                chosen = inner.SelectTemplate(item, container);
            if (chosen == null) return TextRow;
            return rows.GetValue(chosen, t => new DataTemplate(() => WithSwipe(RowView(t.CreateContent()))));
        }

        // The swipe content, when there is one, shows under the item's view, as if swiped open.
        View WithSwipe(View row)
        {
            var content = swipe?.Invoke();
            return content == null ? row : new StackLayout { Spacing = 0, Children = { row, RowView(content.CreateContent()) } };
        }

        internal static View RowView(object content)
        {
            switch (content)
            {
                case View view:
                    return view;
                case ViewCell cell:
                    var cellView = cell.View;
                    cell.View = null; // the row is the cell's view alone; it gets the list as parent
                    return cellView ?? new ContentView();
                default:
                    return new Label { Text = content?.ToString() };
            }
        }
    }
}
