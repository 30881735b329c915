/*
 * Code-behind for a XAML-defined ContentView that only loads its compiled markup.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.TasksAndFiles
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddToDoListPage : ContentView
	{
		public AddToDoListPage()
		{
			// Named XAML elements stay null until this runs.
			InitializeComponent();
		}
	}
}
