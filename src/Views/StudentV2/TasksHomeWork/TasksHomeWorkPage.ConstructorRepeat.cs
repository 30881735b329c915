/*
 * Builds this content view by loading its XAML-defined layout when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MELVILIN.Views.StudentV2.TasksHomeWork
{
    public partial class TasksHomeWorkPage : ContentView
    {
        public TasksHomeWorkPage()
        {
            // Loads the XAML layout and sets its named element fields, so it must precede their
            // use.
            InitializeComponent();
        }
    }
}
