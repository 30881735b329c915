/*
 * Code-behind for a notifications view that hands pull-to-refresh and list taps to commands on its
 * view model.
 */
using System;
using Xamarin.Forms;
using Syncfusion.ListView.XForms;

namespace MELVILIN.Views.Parent.NotifacationsParent
{
    public partial class NotificationsParentPage : ContentView
    {
        public NotificationsParentPage()
        {
            InitializeComponent();

        }



        /// <summary>
        /// The BindingContext must already be a NotificationsParentPageViewModel when refresh
        /// fires, or the cast throws.
        /// </summary>
        private async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            ((NotificationsParentPageViewModel)BindingContext).RefreshCmd.Execute();
        }

        private void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // An exception from the cast or the command is caught and dropped, so a failed tap
            // does nothing.
            try
            {
                // Only record rows navigate; other row kinds are ignored.
                if (e.ItemType == ItemType.Record)
                {
                    ((NotificationsParentPageViewModel)BindingContext).NavigateCmdnotifications.Execute(e.ItemData as Models.Notificationslist);
                }
            }
            catch (Exception)
            {
            }
        }


    }
}
