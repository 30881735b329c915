/*
 * Code-behind for a content view whose XAML is compiled at build time; it adds no logic beyond
 * loading that markup.
 */
using Telerik.XamarinForms.DataControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.StudentV2.TableAndSubject
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubjectFilesDetailsPage : ContentView
    {        
        public SubjectFilesDetailsPage()
        {            
            // Builds the elements declared in the XAML; named fields stay null until this runs.
            InitializeComponent();            
        }
    }
}
