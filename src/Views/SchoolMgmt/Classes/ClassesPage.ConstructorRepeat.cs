/*
 * Constructs the classes view, loading its XAML-declared layout.
 */
using MELVILIN.Views.Common;
using Prism.Common;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Classes
{
    public partial class ClassesPage : ContentView
    {
        public ClassesPage()
        {
            // Named XAML elements are null until this call assigns them.
            InitializeComponent();
        }
    }
}
