/*
 * Code-behind for a view that, after loading its compiled XAML, passes each pull-to-refresh
 * gesture to the bound view model's refresh command.
 */
namespace MELVILIN.Views.StudentV2.MyWorry
{
    using Prism.Mvvm;
    using Syncfusion.SfPullToRefresh.XForms;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyWorryPage : ContentView
    {
        public MyWorryPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Relies on the binding context being a MyWorryPageViewModel and leaves the reload work to
        /// its RefreshCmd.
        /// </summary>
        private async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            (this.BindingContext as MyWorryPageViewModel).RefreshCmd.Execute();
        }
    }
}
