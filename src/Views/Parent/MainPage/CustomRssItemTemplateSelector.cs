/*
 * Maps each RSSFeedItem in a list to one of three row templates by its ItemTemplate text, which
 * HomePageViewModel sets to "Template1" or "Template3" when it loads, expands, collapses or
 * toggles news rows.
 */
using Xamarin.Forms;
using MELVILIN.Models;

namespace MELVILIN.Views.Parent.MainPage
{
    public class CustomRssItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {

            var feedItem = item as RSSFeedItem;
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

            // Unrecognised or null ItemTemplate text falls back to Template1.
            return Template1;
        }

    }
}
