/*
 * Code-behind for a content view that passes pull-to-refresh gestures on to its view model's
 * refresh command.
 */
using MELVILIN.Views.SchoolMgmt.MyWorry;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.MyWorry
{
    public partial class MyWorryPage : ContentView
    {
        public MyWorryPage()
        {
            // Builds the controls declared in the paired XAML.
            InitializeComponent();
        }

        /// <summary>
        /// The binding context must be a MyWorryPageViewModel, or the cast fails.
        /// </summary>
        private async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            ((MyWorryPageViewModel)BindingContext).RefreshCmd.Execute();
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
    }
}
