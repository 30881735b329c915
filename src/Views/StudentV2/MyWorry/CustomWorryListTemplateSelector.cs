/*
 * Chooses the row template for a worry list item from its ItemTemplate string, mapping the names
 * "Template1" to "Template3" onto the matching properties.
 */
using Xamarin.Forms;
using MELVILIN.Models;

namespace MELVILIN.Views.StudentV2.MyWorry
{
    public class CustomWorryListTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items are expected to be WorryList; any other ItemTemplate value, including null,
            // falls back to Template1.
            WorryList a = (item as WorryList);

            if (a.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if(a.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (a.ItemTemplate == "Template3")
            {
                return Template3;
            }
            else   return Template1;
            
        }
    }
}
