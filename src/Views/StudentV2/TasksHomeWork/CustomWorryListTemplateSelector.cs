/*
 * Picks one of three data templates for each WorryList row by matching its ItemTemplate string
 * against the literal names "Template1" to "Template3". Any other value, including null, falls
 * back to Template1.
 */
using MELVILIN.Models;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.TasksHomeWork
{
    public class CustomWorryListTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }


        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Every bound item must be a WorryList, because the cast result is dereferenced
            // without a null check.
            WorryList vm = item as WorryList;
            if (vm.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (vm.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (vm.ItemTemplate == "Template3")
            {
                return Template3;
            }
            else return Template1;


        }
    }
}
