/*
 * Chooses which of three data templates a list uses for each school document by reading its
 * ItemTemplate string; any value other than the three exact names falls back to Template1.
 */
using MELVILIN.Models;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral
{
    public class CustomSchoolFilesTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            SchoolDocument g = item as SchoolDocument;
            // The comparisons are exact and case-sensitive, so a document whose ItemTemplate is
            // "template2" takes the Template1 fallback rather than Template2.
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
