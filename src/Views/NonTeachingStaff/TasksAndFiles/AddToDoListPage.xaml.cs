/*
 * A Xamarin.Forms content view whose layout is declared in its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace MELVILIN.Views.NonTeachingStaff.TasksAndFiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddToDoListPage : ContentView
    {
        public AddToDoListPage()
        {
            // Builds the XAML-declared controls, which cannot be reached before this call.
            InitializeComponent();
        }
    }
}
