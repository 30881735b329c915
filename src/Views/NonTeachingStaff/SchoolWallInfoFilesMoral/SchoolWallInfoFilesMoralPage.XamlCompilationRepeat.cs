using MELVILIN.Models;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.NonTeachingStaff.SchoolWallInfoFilesMoral
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
    }
}
