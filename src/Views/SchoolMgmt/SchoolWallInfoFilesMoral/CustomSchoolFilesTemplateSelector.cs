/*
 * Picks one of three data templates for each SchoolDocument in a list by matching the item's
 * ItemTemplate string against "Template1", "Template2" and "Template3". The matching template is
 * taken from the selector's own properties.
 */
using Xamarin.Forms;
using MELVILIN.Models;
namespace MELVILIN.Views.SchoolMgmt.SchoolWallInfoFilesMoral
{
    public class CustomSchoolFilesTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {

            SchoolDocument page = item as SchoolDocument;
            // The comparison is exact and case-sensitive, so any other value, including null or
            // "template2", falls through to Template1.
            if (page.ItemTemplate == "Template1")
            { 
                return Template1;
            }
            else if (page.ItemTemplate == "Template2")
            { 
                return Template2;
            }
            else if (page.ItemTemplate == "Template3")
            { 
                return Template3;
            } 
            else
                return Template1;
        }
    }
}
