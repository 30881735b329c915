/*
 * A Xamarin.Forms ContentView whose controls are built from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.TasksAndFiles
{
    public partial class AddToDoListPage : ContentView
    {
        public AddToDoListPage()
        {
            InitializeComponent();
        }
    }
}
