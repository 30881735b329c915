/*
 * A reusable Xamarin.Forms view whose layout lives in XAML compiled at build time; this code only
 * loads that layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using MELVILIN.ViewModels;
using MELVILIN.Models;
using Syncfusion.ListView.XForms;
using ImageCircle.Forms.Plugin.Abstractions;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Primitives;

namespace MELVILIN.Views.StudentV2.AttendanceReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyPage : ContentView
    {
        public SurveyPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs,
            // so any new constructor code belongs after it.
            InitializeComponent();
        }
    }
}
