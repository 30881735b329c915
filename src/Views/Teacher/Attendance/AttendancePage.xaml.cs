/*
 * Forwards pull-to-refresh and tap events from the subject list to commands on the
 * AttendancePageViewModel held in BindingContext, which must be set before either event fires.
 */
using System;
using MELVILIN.Views.Teacher.Classes;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Attendance
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AttendancePage : ContentView
	{
		public AttendancePage ()
		{
			InitializeComponent ();
		}

		private async void pullToRefreshSubjects_Refreshing(object sender, EventArgs args)
		{
			var vModel = (AttendancePageViewModel) BindingContext;
			
			vModel.RefreshSubjectsCmd.Execute();
		}
		
		private void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
		{
			try
			{
				// Only data rows select a subject; taps on other row types are ignored.
				if (e.ItemType == ItemType.Record)
				{
					// A tapped item that is not a ClassItem becomes null and is still passed on.
					var subjItem = e.ItemData as ClassItem;
					var vModel = (AttendancePageViewModel) this.BindingContext;

					vModel.SelectSubjectCmd.Execute(subjItem);
				}
			}
			catch (Exception)
			{
				//disregard exception
			}
		}
		
	}
}
