/*
 * Picks one of three list-item templates for a WorryList by comparing its ItemTemplate string with
 * the literal names "Template1" to "Template3"; any other value falls back to Template1.
 */
using MELVILIN.Models;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.TasksHomeWork
{
    public class CustomWorryListTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// These are set by the consumer, and an unassigned template is returned as null.
        /// </summary>
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            WorryList wl = item as WorryList;
            if (wl.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (wl.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (wl.ItemTemplate == "Template3")
            {
                return Template3;
            }
            else
                return Template1;

        }
    }
}
