/*
 * A Xamarin.Forms content view whose layout is defined in its XAML markup.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.MyHomeWork
{
    public partial class EditToDoListPage : ContentView
    {
        public EditToDoListPage()
        {
            // Loads the controls declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
