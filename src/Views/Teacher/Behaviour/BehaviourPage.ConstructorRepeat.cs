/*
 * Gives the partial BehaviourPage view a parameterless constructor that only builds its compiled
 * XAML layout.
 */
using MELVILIN.ViewModels.Teacher.Behaviour;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.DataControls.ListView;
using Syncfusion.ListView.XForms;
using MELVILIN.Models.Teacher;
using MELVILIN.Models.Common;

namespace MELVILIN.Views.Teacher.Behaviour
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BehaviourPage : ContentView
    {
        public BehaviourPage()
        {
            // Must run before any named XAML element is used, since those fields stay null until
            // it creates them.
            InitializeComponent();
        }
    }
}
