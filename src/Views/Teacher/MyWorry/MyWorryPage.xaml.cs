/*
 * Forwards this view's pull-to-refresh gesture to the refresh command of its bound view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.MyWorry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyWorryPage : ContentView
    {
        public MyWorryPage()
        {
            InitializeComponent();
        }

        private async void pullToRefresh_Refreshing(object sender, System.EventArgs args)
        {
            // A binding context of another type makes this cast throw, and a null one fails on the
            // next line.
            var vm = (MyWorryPageViewModel)this.BindingContext;
            vm.RefreshCmd.Execute();
        }
    }
}
