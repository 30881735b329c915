/*
 * Code-behind for a reusable survey view whose layout is declared in XAML; it adds no logic.
 */
using Prism.Navigation;
using Syncfusion.DataSource;
using Syncfusion.SfNavigationDrawer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MELVILIN.Views.NonTeachingStaff.Survey
{
    public partial class SurveyPage : ContentView
    {
        public SurveyPage()
        {
            // Loads the XAML-declared controls; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
