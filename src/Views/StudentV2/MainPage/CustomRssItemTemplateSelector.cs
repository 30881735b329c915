/*
 * Chooses the data template for each RSS row from the row's ItemTemplate text. The view model
 * changes this text to switch rows between the compact and expanded layouts.
 */
using MELVILIN.Models;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.MainPage
{
    public class CustomRssItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var post = item as RSSFeedItem;

            // Unknown or null values fall through to Template1, the same layout the expand
            // commands use.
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
