using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Home
{
	public partial class HomePage : ContentView
	{
	}
}
