/*
 * Code-behind for a survey view whose layout is defined in XAML, not in code.
 */
using Prism;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Survey
{
    public partial class SurveyPage : ContentView
    {
        public SurveyPage()
        {
            // Builds the elements declared in the paired XAML, so named fields exist only after
            // this call.
            InitializeComponent();
        }

    }
}
