/*
 * Two Xamarin.Forms template selectors choose one of three DataTemplates for each bound item,
 * using the string in the item's ItemTemplate property. One handles timetable rows and one handles
 * teacher rows, and both fall back to Template1.
 */
using MELVILIN.Models;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.TableAndSubject
{
    public class CustomTableAndSubjectTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The item must be a StudentTimeTable. For any other type the as-cast gives null and
            // reading ItemTemplate throws. Matching is exact and case-sensitive, so "template2" or
            // null falls through to Template1.
            StudentTimeTable timeTable = item as StudentTimeTable;
            if (timeTable.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (timeTable.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (timeTable.ItemTemplate == "Template3")
            {
                return Template3;
            }
            else
                return Template1;
        }
    }
    public class CustomTeacherTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Same rule as the timetable selector, applied to MyTeacher items: "Template3" returns
            // Template3, and anything unmatched returns Template1.
            MyTeacher parent = item as MyTeacher;
            if (parent.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (parent.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (parent.ItemTemplate == "Template3")
            {
                return Template3;
            }
            else
                return Template1;
        }
    }
}
