/*
 * Code-behind for a behaviour report view: it loads its XAML and forwards pull-to-refresh gestures
 * to the bound view model's refresh command.
 */
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.ViewModels;
using System;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.BehaviourReport
{
    public partial class BehaviourReportPage : ContentView
    {
        public BehaviourReportPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must be a BehaviourReportPageViewModel when this fires, or the cast
        /// throws.
        /// </summary>
        async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            ((BehaviourReportPageViewModel)BindingContext).RefreshCmd.Execute();
        }
      }
}
