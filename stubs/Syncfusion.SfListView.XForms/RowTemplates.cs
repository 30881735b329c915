// Stand-in helper for Syncfusion's SfListView: turns the list's ItemTemplate (or, for the selected
// item, SelectedItemTemplate) into row views for Xamarin.Forms' BindableLayout. A template that is a
// DataTemplateSelector picks per item; a template whose root is a ViewCell yields the cell's View; a
// missing template shows the item's text.
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    internal sealed class RowTemplateSelector : DataTemplateSelector
    {
        static readonly DataTemplate TextRow = new DataTemplate(() =>
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, ".");
            return label;
        });

        readonly Func<object, DataTemplate> template;
        readonly ConditionalWeakTable<DataTemplate, DataTemplate> rows = new ConditionalWeakTable<DataTemplate, DataTemplate>();

        public RowTemplateSelector(Func<object, DataTemplate> template)
        {
            this.template = template;
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var chosen = template(item);
            while (chosen is DataTemplateSelector inner)
                chosen = inner.SelectTemplate(item, container);
            if (chosen == null) return TextRow;
            return rows.GetValue(chosen, t => new DataTemplate(() => RowView(t.CreateContent())));
        }

        static View RowView(object content)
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
