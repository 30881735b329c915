/*
 * Parameterless constructor for HomePage that only loads the XAML-defined layout and sets no view
 * model.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Home
{
    public partial class HomePage : ContentView
    {
		public HomePage ()
		{
			InitializeComponent();
		}
    }
}
