/*
 * Builds Telerik list view item templates whose cells each hold an empty Grid, with one fresh name
 * scope shared by that cell and its grid.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.StudentV2.SchoolWallInfoFilesMoral
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SchoolWallInfoFilesMoralPage : ContentView
	{
		private static DataTemplate CreateFirstItemTemplate ()
		{
			// The factory lambda runs each time the template creates a cell, so no grid or scope
			// is reused between cells.
			return new DataTemplate (() => CreateTemplateCell ());
		}

		private static DataTemplate CreateSecondItemTemplate ()
		{
			return new DataTemplate (() => CreateTemplateCell ());
		}

		private static ListViewTemplateCell CreateTemplateCell ()
		{
			var grid = new Grid ();
			var cell = new ListViewTemplateCell ();
			var nameScope = new Xamarin.Forms.Internals.NameScope ();
			Xamarin.Forms.Internals.NameScope.SetNameScope (cell, nameScope);
			Xamarin.Forms.Internals.NameScope.SetNameScope (grid, nameScope);
			cell.View = grid;
			return cell;
		}
	}
}
