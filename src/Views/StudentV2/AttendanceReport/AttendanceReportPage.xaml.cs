/*
 * Code-behind for the XAML-defined attendance report, built as a ContentView for embedding inside
 * other pages.
 */
namespace MELVILIN.Views.StudentV2.AttendanceReport
{
    using MELVILIN.Views.StudentV2.AttendanceReport;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendanceReportPage : ContentView
    {

        public AttendanceReportPage()
        {
            // Builds the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
