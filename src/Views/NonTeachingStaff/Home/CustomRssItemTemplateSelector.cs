/*
 * Picks one of three data templates for each RSS feed item by comparing the item's ItemTemplate
 * string, so a single list can show items in different layouts.
 */
using Xamarin.Forms;
using MELVILIN.Models;

namespace MELVILIN.Views.NonTeachingStaff.Home
{
    public class CustomRssItemTemplateSelector : DataTemplateSelector
    {

        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }

        protected override DataTemplate OnSelectTemplate(
                 object item, BindableObject container)
        {
            var rssItemVM = item as RSSFeedItem;


            // Matching is exact and case-sensitive, and any other value, including null, falls
            // back to Template1.
            if (rssItemVM.ItemTemplate == "Template1")
            {
                return Template1 as DataTemplate;
            }
            else if (rssItemVM.ItemTemplate == "Template2")
            {
                return Template2 as DataTemplate;
            }
            else if (rssItemVM.ItemTemplate == "Template3")
            {
                return Template3 as DataTemplate;
            }
            else
                return Template1;
        }
    }
}
