/*
 * Picks which of three DataTemplates a list row uses, based on a string ItemTemplate property on
 * the bound item. Three selectors with the same logic serve SchoolDocument, MoralValues and
 * SchoolWall items. Each exposes Template1 to Template3 as settable properties, and the framework
 * calls OnSelectTemplate once per item. The strings "Template1", "Template2" and "Template3" map
 * to the property of the same name, and any other value, including null, falls back to Template1.
 */
using MELVILIN.Models;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.SchoolWallInfoFilesMoral
{
    public class CustomSchoolFilesTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {         
            // The cast uses as, so an item that is not a SchoolDocument leaves MyItem null and the
            // ItemTemplate read throws; the list has to hold only SchoolDocument items.
            SchoolDocument MyItem = item as SchoolDocument;

            if (MyItem.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (MyItem.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (MyItem.ItemTemplate == "Template3")
            {
                return Template3;
            }
            else
                return Template1;
        }
    }

    /// <summary>
    /// Same string-to-template mapping as the files selector, applied to MoralValues items.
    /// </summary>
    public class CustomSchoolMoralTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            MoralValues MyItem = item as MoralValues;

            if (MyItem.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (MyItem.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (MyItem.ItemTemplate == "Template3")
            {
                return Template3;
            }
            else
                return Template1;
        }
    }

    /// <summary>
    /// Same mapping again, for SchoolWall items; a non-SchoolWall item makes the as-cast null.
    /// </summary>
    public class CustomSchoolWallTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {         
            SchoolWall MyItem = item as SchoolWall;

            if (MyItem.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (MyItem.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (MyItem.ItemTemplate == "Template3")
            {
                return Template3;
            }
            else
                return Template1;
        }
    }
}
