/*
 * A view built from compiled XAML, a ContentView rather than a Page, with no logic of its own.
 */
using MELVILIN.Controlsx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Parent.AttendanceReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendanceReportPage : ContentView
    {
        public AttendanceReportPage()
        {
            // Builds the child elements from the markup; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
