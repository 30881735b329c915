/*
 * A Xamarin.Forms view whose pull-to-refresh event hands the refresh work to the bound view
 * model's refresh command.
 */
using MELVILIN.Interfaces;
using Prism.Common;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Parent.BehaviourReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BehaviourReportPage : ContentView
    {
        public BehaviourReportPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The handler assumes the BindingContext is a BehaviourReportPageViewModel: a null context
        /// throws NullReferenceException, and any other type throws InvalidCastException.
        /// </summary>
        private   async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
           
            ((BehaviourReportPageViewModel)this.BindingContext).RefreshCmd.Execute();
        }

    }
}
