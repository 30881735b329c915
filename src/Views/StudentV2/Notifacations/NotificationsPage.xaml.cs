/*
 * Code-behind for a notifications view that passes pull-to-refresh and list taps to the
 * NotificationsPageViewModel in BindingContext; any other BindingContext makes the casts throw.
 */
using MELVILIN.Models;
using System;
using Xamarin.Forms;
namespace MELVILIN.Views.StudentV2.Notifacations
{
	public partial class NotificationsPage : ContentView
	{
		public NotificationsPage()
		{
			InitializeComponent();
		}
		private async void pullToRefresh_Refreshing(object sender, EventArgs args)
		{
			((NotificationsPageViewModel)BindingContext).RefreshCmd.Execute();
		}

		void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
		{
			try
			{
				// Taps on other row types are ignored; tapped data that isn't a Notificationslist
				// reaches the command as null.
				if (e.ItemType == Syncfusion.ListView.XForms.ItemType.Record)
				{
					((NotificationsPageViewModel)BindingContext).NavigateCmdnotifications.Execute(e.ItemData as Notificationslist);
				}
			}
			catch (Exception ex)
			{
			}
		}
	}
}
