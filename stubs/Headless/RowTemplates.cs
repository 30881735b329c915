// The phone stand-in's part of the list stand-ins (RadListView, SfListView): turns a list's
// templates into row views for Xamarin.Forms' BindableLayout. A template that is a
// DataTemplateSelector picks per item; a template whose root is a cell (ViewCell,
// ListViewTemplateCell) yields the cell's View; a missing template shows the item's text. A list
// with swipe content shows it under each item's view, as if swiped open.
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Headless
{
    public sealed class RowTemplateSelector : DataTemplateSelector
    {
        static readonly DataTemplate TextRow = new DataTemplate(() =>
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, ".");
            return label;
        });

        readonly Func<object, DataTemplate> template;
        readonly Func<DataTemplate> swipe;
        readonly ConditionalWeakTable<DataTemplate, DataTemplate> rows = new ConditionalWeakTable<DataTemplate, DataTemplate>();

        public RowTemplateSelector(Func<object, DataTemplate> template, Func<DataTemplate> swipe = null)
        {
            this.template = template;
            this.swipe = swipe;
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var chosen = template(item);
            while (chosen is DataTemplateSelector inner)
                chosen = inner.SelectTemplate(item, container);
            if (chosen == null) return TextRow;
            return rows.GetValue(chosen, t => new DataTemplate(() => WithSwipe(RowView(t.CreateContent()))));
        }

        View WithSwipe(View row)
        {
            var content = swipe?.Invoke();
            return content == null ? row : new StackLayout { Spacing = 0, Children = { row, RowView(content.CreateContent()) } };
        }

        public static View RowView(object content)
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
