using MELVILIN.Helpers.Commands;
using MELVILIN.Models;
using System;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using Telerik.XamarinForms.DataControls;
using MELVILIN.Models.Exams;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using MELVILIN.Models.CheckList;
using MELVILIN.Views.SchoolMgmt.Classes;
using MELVILIN.Helpers;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using MELVILIN.Models.Comments;

namespace MELVILIN.Views.SchoolMgmt.Exams
{
    public partial class ExamsPage : ContentView
    {
        public ExamsPage()
        {
            InitializeComponent();
        }
        private async void pullToRefreshSubjects_Refreshing(object sender, EventArgs args)
		{
            // The BindingContext must be an ExamsPageViewModel, or this cast throws.
            var vm = (ExamsPageViewModel)this.BindingContext;

            vm.RefreshSubjectsCmd.Execute();


        }
		private void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
		{
			try
			{
				// Only record taps select a subject; taps on group headers or other item types are
				// ignored.
				if (e.ItemType == ItemType.Record)
				{
					((ExamsPageViewModel)this.BindingContext).SelectSubjectCmd.Execute(e.ItemData as ClassItem);
				}
			}
            catch (Exception)
            {

                
            }
		}

        async void Picker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Grouping is removed before the reload so the list is not regrouped while the class's
            // items are being replaced.
            listView6.DataSource.GroupDescriptors.Clear();
            await ((ExamsPageViewModel)this.BindingContext).LoadDataForSelectedClass();
            
            // Grouping by ClassName is re-added only after the awaited load, so the groups are
            // built from the new class's data.
            listView6.DataSource.GroupDescriptors.Add(new Syncfusion.DataSource.GroupDescriptor() { PropertyName = "ClassName" });
        }
    }
}
