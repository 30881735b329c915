/*
 * Two DataTemplateSelector subclasses pick one of three templates assigned from outside, using the
 * ItemTemplate string on each item. One handles timetable items and the other handles teacher
 * items. Both fall back to Template1 when the string matches none of the three names.
 */
using MELVILIN.Models;

using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.TableAndSubject
{
    public class CustomTableAndSubjectTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item,
           BindableObject container)
        {
            var movie = item as StudentTimeTable;
            // Matching is exact and case-sensitive, so "template2" or an empty value falls through
            // to Template1.
            if (movie.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (movie.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (movie.ItemTemplate == "Template3")
            {
                return Template3;
            }
            return Template1;
        }
    }
    public class CustomTeacherTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item,
           BindableObject container)
        {
            // Applies the same selection rules as the timetable selector to teacher items.
            var movie = item as MyTeacher;
            if (movie.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (movie.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (movie.ItemTemplate == "Template3")
            {
                return Template3;
            }

            return Template1;
        }
    }
}
