/*
 * Builds the home content view by loading its XAML-defined layout on construction.
 */
using MELVILIN.Models.SchoolMgmt.Base;
using MELVILIN.ViewModels.SchoolMgmt.Home;
using MELVILIN.Views.SchoolMgmt.Base;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.Home
{
    public partial class HomePage : ContentView
    {
        public HomePage()
        {
            // Creates the elements declared in XAML, so it must run before any named element is
            // used.
            InitializeComponent();
        }
    }
}
