/*
 * Forwards this view's refresh event to the refresh command of its MyWorryPageViewModel binding
 * context.
 */
using Prism.Navigation;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MELVILIN.Services;

namespace MELVILIN.Views.NonTeachingStaff.MyWorry
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyWorryPage : ContentView
    {
        public MyWorryPage()
        {
            InitializeComponent();

        }

        async void pullToRefresh_Refreshing(object sender, System.EventArgs args)
        {

            // A null binding context fails on the next line, and a context of any other type fails
            // this cast.
            var vm = (MyWorryPageViewModel)BindingContext;
            vm.RefreshCmd.Execute();

        }
    }
}
