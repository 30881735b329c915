/*
 * Two private static factories each return a DataTemplate whose cells are Telerik list view
 * template cells showing only an empty Grid, so items render blank.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.SchoolWallInfoFilesMoral
{
	public partial class SchoolWallInfoFilesMoralPage : ContentView
	{
		private static DataTemplate ListItemTemplateFactory2()
		{
			// The lambda runs each time the template creates content, so every cell gets its own
			// new Grid.
			return new DataTemplate(() => new ListViewTemplateCell
			{
				View = new Grid()
			});
		}

		private static DataTemplate ListItemTemplateFactoryCopy()
		{
			return new DataTemplate(() => new ListViewTemplateCell
			{
				View = new Grid()
			});
		}
	}
}
