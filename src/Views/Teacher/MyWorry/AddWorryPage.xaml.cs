/*
 * A Xamarin.Forms view whose constructor only builds its layout from XAML.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.MyWorry
{
    public partial class AddWorryPage : ContentView
    {
        public AddWorryPage()
        {
            InitializeComponent();
        }
	}
}
