/*
 * Chooses one of four data templates for each list item by comparing the WorryList item's
 * ItemTemplate string against fixed names. Any name that does not match falls back to Template1.
 * The four templates are supplied to the selector as settable properties.
 */
using MELVILIN.Models;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.MyWorry
{
    public class CustomWorryListTemplateSelector : DataTemplateSelector
    {

        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }
        public DataTemplate Template4 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var x = item as WorryList;

            // The comparison is exact, case-sensitive string equality, so "template2" would get
            // Template1.
            if (x.ItemTemplate == "Template1")
                return Template1;
            else if (x.ItemTemplate == "Template2")
                return Template2;
            else if (x.ItemTemplate == "Template3")
                return Template3;
            else if (x.ItemTemplate == "Template4")
                return Template4;
            else
                return Template1;
        }
    }
}
