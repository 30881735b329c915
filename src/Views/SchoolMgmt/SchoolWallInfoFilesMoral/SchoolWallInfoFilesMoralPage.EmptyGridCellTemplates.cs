using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.SchoolWallInfoFilesMoral {
	// Learn more about making custom code visible in the Xamarin.Forms previewer
	// by visiting https://aka.ms/xamarinforms-previewer
	public partial class SchoolWallInfoFilesMoralPage : ContentView {
		private static DataTemplate CreateGridCellTemplate() {
			// The factory runs for each cell the list creates, so every row gets its own empty
			// Grid; one view can't have two parents.
			return new DataTemplate(() => new ListViewTemplateCell {
				View = new Grid()
			});
		}

		private static DataTemplate CreateGridCellTemplateAlt() {
			return new DataTemplate(() => new ListViewTemplateCell {
				View = new Grid()
			});
		}
	}
}
