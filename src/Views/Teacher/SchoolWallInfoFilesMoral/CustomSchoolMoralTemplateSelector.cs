/*
 * Chooses which of three data templates a list uses for each moral-values item by reading its
 * ItemTemplate string; any value other than the three exact names falls back to Template1.
 */
using MELVILIN.Models;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral
{
    public class CustomSchoolMoralTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            MoralValues g = item as MoralValues;
            // The comparisons are exact and case-sensitive, so an item whose ItemTemplate is
            // "TEMPLATE3" takes the Template1 fallback rather than Template3.
            if (g.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (g.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (g.ItemTemplate == "Template3")
            {
                return Template3;
            }
            else return Template1;
        }
    }
}
