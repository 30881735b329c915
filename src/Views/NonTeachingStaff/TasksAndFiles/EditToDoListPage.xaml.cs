/*
 * Code-behind for a XAML-compiled ContentView whose layout and controls all come from its markup.
 */
using MELVILIN.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.NonTeachingStaff.TasksAndFiles
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditToDoListPage : ContentView
	{
		public EditToDoListPage()
		{
			// Builds the XAML-defined controls; named elements stay null until this call runs.
			InitializeComponent();
		}
	}
}
