/*
 * Code-behind for a ContentView, not a Page, whose whole layout and bindings come from its
 * compiled XAML markup.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.TasksAndFiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditToDoListPage : ContentView
    {
        public EditToDoListPage()
        {
            // Builds the XAML children; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
