/*
 * Picks one of three data templates for each RSSFeedItem by comparing the item's ItemTemplate
 * string with the names Template1, Template2 and Template3.
 */
using Xamarin.Forms;

// Models
using MELVILIN.Models;

namespace MELVILIN.Views.Teacher.Home
{
    public class CustomRssItemTemplateSelector : DataTemplateSelector
    {
        public CustomRssItemTemplateSelector()
        {
        }

        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }

        protected override DataTemplate OnSelectTemplate(
            object item, BindableObject container)
        {
            RSSFeedItem itemTemplate = item as RSSFeedItem;

            if (itemTemplate.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else if (itemTemplate.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else if (itemTemplate.ItemTemplate == "Template3")
            {
                return Template3;
            }

            // Any other string, including null, falls back to Template1.
            return Template1;
        }
    }
}
