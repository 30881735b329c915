/*
 * Code-behind for a compiled XAML content view, adding nothing beyond loading its markup.
 */
namespace MELVILIN.Views.SchoolMgmt.TasksAndFiles
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditToDoListPage : ContentView
    {
        public EditToDoListPage()
        {
            // Without this call the XAML-declared content is never created.
            InitializeComponent();
        }
    }
}
