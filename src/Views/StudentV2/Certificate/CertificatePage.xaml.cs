/*
 * Code-behind for a XAML view that builds its components and passes pull-to-refresh events to the
 * bound view model's refresh command.
 */
using System;
using Xamarin.Forms;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

namespace MELVILIN.Views.StudentV2.Certificate
{
	public partial class CertificatePage : ContentView
	{         

		public CertificatePage ()
		{
			InitializeComponent ();
		}
		

		/// <summary>
		/// BindingContext must be a CertificatePageViewModel before a refresh fires, or the cast
		/// throws.
		/// </summary>
		async void  pullToRefresh_Refreshing (object sender, EventArgs args)
		{
			((CertificatePageViewModel)BindingContext).RefreshCmd.Execute();
		}
	}
}
