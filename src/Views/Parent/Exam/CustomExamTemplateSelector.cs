/*
 * Picks one of three row templates for a list of MyTeacher items by reading each item's
 * ItemTemplate text, so a row's layout is controlled by changing that string.
 */
using MELVILIN.Models;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.Exam
{
    public class CustomExamTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {

            var feedItem = item as MyTeacher;
            if (feedItem.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (feedItem.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (feedItem.ItemTemplate == "Template3")
            {
                return Template3;
            }

            // Any other text, including null, falls back to Template1.
            return Template1;
        }
    }
}
