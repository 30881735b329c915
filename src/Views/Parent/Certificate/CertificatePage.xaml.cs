/*
 * Code-behind that builds its XAML layout and passes pull-to-refresh gestures to the bound view
 * model's refresh command.
 */
using Plugin.Share;
using Plugin.Share.Abstractions;
using Prism.Navigation;
using System;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.Certificate
{
    public partial class CertificatePage : ContentView
    {

        public CertificatePage()
        {
            InitializeComponent();
        }



        /// <summary>
        /// BindingContext must already be a CertificatePageViewModel, or the cast or RefreshCmd
        /// access throws.
        /// </summary>
        async void pullToRefresh_Refreshing(System.Object sender, System.EventArgs args)
        {
            ((CertificatePageViewModel)BindingContext).RefreshCmd.Execute();
        }
    }
}
