/*
 * Picks the row template for a worry list item by comparing its ItemTemplate string with four
 * fixed names. An exact match returns the template property of the same name, and any other value
 * falls back to Template1. The templates are supplied by whoever configures the selector.
 */
using MELVILIN.Models;
using Xamarin.Forms;

namespace MELVILIN.Views.NonTeachingStaff.MyWorry
{
    public class CustomWorryListTemplateSelector : DataTemplateSelector
    {

        /// <summary>
        /// Template1 is also the fallback, so it should always be set.
        /// </summary>
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }
        public DataTemplate Template4 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The `as` cast gives null for items that are not WorryList.
            WorryList worryItem = item as WorryList;
            if (worryItem.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (worryItem.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (worryItem.ItemTemplate == "Template3")
            {
                return Template3;
            }
            else if (worryItem.ItemTemplate == "Template4")
            {
                return Template4;
            } else return  Template1; 
        }
    }
}
