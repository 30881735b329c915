using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MELVILIN.Models;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;

namespace MELVILIN.Views.SchoolMgmt.Exams
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamsPage :  ContentView
    {
    }
}
