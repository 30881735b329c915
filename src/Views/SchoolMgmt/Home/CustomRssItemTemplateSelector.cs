/*
 * Picks the layout for each feed item by matching its ItemTemplate text against "Template1",
 * "Template2" and "Template3", returning the template property of the same name; any other value
 * gets Template1.
 */
using MELVILIN.Models;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Home
{
    public class CustomRssItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
		public DataTemplate Template3 { get; set; }
		

		/// <summary>
		/// Comparisons are exact and case-sensitive, so an item whose ItemTemplate is "template2"
		/// or null falls through to Template1.
		/// </summary>
		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {

            var rssmodel = item as RSSFeedItem;
            if (rssmodel.ItemTemplate == "Template1")
            {
                return Template1;
            }
            else
                if (rssmodel.ItemTemplate == "Template2")
            {
                return Template2;
            }
            else
                if (rssmodel.ItemTemplate == "Template3")
            {
                return Template3;
            }
           
            else return Template1;
        }


    }
}
