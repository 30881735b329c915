/*
 * Code-behind for a content view that passes its pull-to-refresh and list item taps to the
 * DepartmentPageViewModel in its BindingContext and awaits each call.
 */
using MELVILIN.ViewModels.Teachers.Department;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Department
{
    public partial class DepartmentPage : ContentView
    {
        public DepartmentPage()
        {
            InitializeComponent();
        }

        async void pullToRefreshSubjects_Refreshing(object sender, EventArgs e)
        {
            var Model = BindingContext as DepartmentPageViewModel;

            // InitializeAsync is called again with null to reload the data.
            await Model.InitializeAsync(null);

            // The spinner is cleared only after the reload has finished.
            pullToRefreshSubjects.IsRefreshing = false;
        }

        async void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {

            var Model = BindingContext as DepartmentPageViewModel;

            // The raw tap event is passed on, so the view model works out which item was tapped.
            await Model.ListviewItemTapped(e);

        }
    }
}
