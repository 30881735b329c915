using Xamarin.Forms;
using MELVILIN.Views.StudentV2.Master;

namespace MELVILIN.Views.StudentV2.TasksHomeWork
{
    public partial class TasksHomeWorkPage : ContentView
    {
        /// <summary>
        /// Each page instance builds its own view model around the shared master view model passed
        /// in.
        /// </summary>
        public TasksHomeWorkPage(MasterPageViewModel masterVm)
        {
            InitializeComponent();
            // The rows the other pieces build for the to-do and homework items (the XAML's own
            // templates bind fields and commands these items and view models do not have).
            listView.ItemTemplate = new DataTemplate(CreateTaskItemCell);
            listView.ItemSwipeContentTemplate = CreateSwipeTemplate();
            listView1.ItemTemplate = CreateAssignmentDetailsTemplate();
            BindingContext = new TasksHomeWorkPageViewModel(masterVm);
        }

        void TabTaped1(object sender, System.EventArgs e)
        {
            // Index 0 is the tasks tab, 1 is homework.
            tab.SelectedIndex = 0;
        }

        void TabTaped2(object sender, System.EventArgs e)
        {
            tab.SelectedIndex = 1;
        }

        /// <summary>
        /// Casts BindingContext back to the view model set in the constructor; replacing
        /// BindingContext with another type makes this throw.
        /// </summary>
        private async void pullToRefreshTasks_Refreshing(object sender, System.EventArgs args)
        {
            ((TasksHomeWorkPageViewModel)BindingContext).RefreshTasksCmd.Execute();
        }

        private async void pullToRefreshHomeWork_Refreshing(object sender, System.EventArgs args)
        {
            ((TasksHomeWorkPageViewModel)BindingContext).RefreshHomeWorkCmd.Execute();
        }
    }
}
