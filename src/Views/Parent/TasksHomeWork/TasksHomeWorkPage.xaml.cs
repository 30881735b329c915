/*
 * Creates its view model from the master page's view model, switches between two tabs on tap, and
 * passes each pull-to-refresh to the matching refresh command.
 */
using System;
using Xamarin.Forms;
using MELVILIN.Views.Parent.ParentMaster;

namespace MELVILIN.Views.Parent.TasksHomeWork
{
    public partial class TasksHomeWorkPage : ContentView
    {
        public TasksHomeWorkPage(ParentMasterPageViewModel masterVm)
        {
            InitializeComponent();

            // Both refresh handlers cast BindingContext to this view model type, so replacing it
            // with another type makes them throw.
            BindingContext = new TasksHomeWorkPageViewModel(masterVm);
        }

        void TabTaped1(System.Object sender, System.EventArgs e)
        {
            // Index 0 selects the first tab and index 1 the second.
            tab.SelectedIndex = 0;
        }

        void TabTaped2(System.Object sender, System.EventArgs e)
        {
            tab.SelectedIndex = 1;
        }

        async void pullToRefreshTasks_Refreshing(object sender, EventArgs args)
        {
            ((TasksHomeWorkPageViewModel)this.BindingContext).RefreshTasksCmd.Execute();
        }
        async void pullToRefreshHomeWork_Refreshing(object sender, EventArgs args)
        {
            ((TasksHomeWorkPageViewModel)this.BindingContext).RefreshHomeWorkCmd.Execute();
        }
    }
}
