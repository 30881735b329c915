/*
 * A Xamarin.Forms content view whose layout is defined by its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.StudentV2.MyHomeWork
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddToDoListPage : ContentView
	{
        public AddToDoListPage()
        {
            // Creates the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
