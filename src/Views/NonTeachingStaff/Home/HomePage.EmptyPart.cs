using MELVILIN.Views.NonTeachingStaff.Home;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.NonTeachingStaff.Home
{
    public partial class HomePage : ContentView
    {
    }
}
