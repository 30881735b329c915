using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.NonTeachingStaff.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentView
    {
    }
}
