/*
 * Picks one of three data templates for a list item from the item's ItemTemplate text, reading the
 * item as a MyTeacher. Any text other than the three known names falls back to Template1.
 */
using Xamarin.Forms;
using Syncfusion.ListView.XForms;
using Syncfusion.DataSource;
using MELVILIN.InfraStructure;
using Plugin.Connectivity;
using MELVILIN.Models;

namespace MELVILIN.Views.StudentV2.Exam
{
    public class CustomExamTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var post = item as MyTeacher;

            // The comparison is exact and case-sensitive, so "template1" or a null value also ends
            // in the Template1 fallback.
            if (post.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (post.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (post.ItemTemplate == "Template3")
            {
                return Template3;
            }
            else
                return Template1;
        }
    }

}
