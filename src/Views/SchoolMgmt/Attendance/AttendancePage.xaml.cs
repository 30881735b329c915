/*
 * Handles user actions on an attendance view by forwarding them to its AttendancePageViewModel
 * binding context. Pull-to-refresh runs RefreshSubjectsCmd, and tapping a record runs
 * SelectSubjectCmd with the tapped ClassItem. A picker change reloads class data while listView6
 * grouping is removed.
 */
namespace MELVILIN.Views.SchoolMgmt.Attendance
{
    using MELVILIN.Views.SchoolMgmt.Classes;
    using Syncfusion.DataSource;
    using System;
    using Syncfusion.ListView.XForms;
    using Telerik.XamarinForms.DataControls;
    using Xamarin.Forms;

    public partial class AttendancePage : ContentView
    {
        public AttendancePage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The BindingContext must be an AttendancePageViewModel, or the cast throws.
        /// </summary>
        private async void pullToRefreshSubjects_Refreshing(object sender, EventArgs args)
        {
            ((AttendancePageViewModel)this.BindingContext).RefreshSubjectsCmd.Execute();
        }

        private void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                // Only record rows are forwarded, so taps on group headers or other non-record
                // items do nothing.
                if (e.ItemType == ItemType.Record)
                {
                    ((AttendancePageViewModel)this.BindingContext).SelectSubjectCmd.Execute(e.ItemData as ClassItem);
                }
            }
            catch (Exception)
            {
            }
        }

        private async void Picker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Grouping is cleared before the reload and added back after it finishes, so the list
            // regroups the new data by ClassName.
            this.listView6.DataSource.GroupDescriptors.Clear();

            await ((AttendancePageViewModel)this.BindingContext).LoadDataForSelectedClass();
            
            this.listView6.DataSource.GroupDescriptors.Add(new GroupDescriptor() { PropertyName = "ClassName" });
        }

     
    }
}
