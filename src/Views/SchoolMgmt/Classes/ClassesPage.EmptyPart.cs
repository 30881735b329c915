using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.Classes {
    public partial class ClassesPage : ContentView {
    }
}
