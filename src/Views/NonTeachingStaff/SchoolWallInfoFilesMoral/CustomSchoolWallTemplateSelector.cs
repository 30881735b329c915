/*
 * Chooses which of three data templates renders each SchoolWall item in a list, based on the
 * item's ItemTemplate string. The templates themselves are set on the three properties wherever
 * the selector is declared.
 */
using Xamarin.Forms;

using MELVILIN.Models;

namespace MELVILIN.Views.NonTeachingStaff.SchoolWallInfoFilesMoral
{
    public class CustomSchoolWallTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items must be SchoolWall. Matching is exact and case-sensitive, and any unmatched
            // value, null included, gets Template1.
            SchoolWall temp = item as SchoolWall;

            // Return the appropriate Template
            if (temp.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (temp.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (temp.ItemTemplate == "Template3")
            {
                return Template3;
            }
            else return Template1;
        }
    }
}
