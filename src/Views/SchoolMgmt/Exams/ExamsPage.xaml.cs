/*
 * Code-behind for a view that shows classes in one list and exams in another, passing user events
 * to the ExamsPageViewModel held in BindingContext. The constructor assigns the row templates.
 * Pull-to-refresh, tapping a row and changing the picker each cast BindingContext to that view
 * model, so it must be set before those events fire.
 */
using MELVILIN.Models;
using System;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using MELVILIN.Views.SchoolMgmt.Classes;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;

namespace MELVILIN.Views.SchoolMgmt.Exams
{
    public partial class ExamsPage : ContentView
    {
        public ExamsPage()
        {
            InitializeComponent();
            // The group header, the class rows, the selected class's row and the exam rows are the page's own builders.
            listView6.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            listView6.ItemTemplate = new DataTemplate(new DataTemplateLoader().LoadDataTemplate);
            // A selected row is drawn from its own template, not from the one used for unselected
            // class rows.
            listView6.SelectedItemTemplate = new DataTemplate(CreatePageHeaderCell);
            listView.ItemTemplate = new DataTemplate(new ExamRowTemplate().LoadDataTemplate);
        }
        private async void pullToRefreshSubjects_Refreshing(object sender, EventArgs args)
		{
            var vm = (ExamsPageViewModel)this.BindingContext;

            vm.RefreshSubjectsCmd.Execute();


        }
		private void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
		{
			try
			{
				// Only record rows select a subject; taps on group headers or other item types do
				// nothing.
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
            // Grouping is cleared before the awaited reload and added back by ClassName
            // afterwards, so the newly loaded classes are grouped once loading finishes.
            listView6.DataSource.GroupDescriptors.Clear();
            await ((ExamsPageViewModel)this.BindingContext).LoadDataForSelectedClass();
            
            listView6.DataSource.GroupDescriptors.Add(new Syncfusion.DataSource.GroupDescriptor() { PropertyName = "ClassName" });
        }
    }
}
