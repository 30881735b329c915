/*
 * Holds paging state for the tasks and files lists, shared across this partial class: page numbers
 * start at 1, and every flag starts false.
 */
using FFImageLoading;

using Prism.Navigation;


using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.DataControls.ListView.Commands;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.TasksAndFiles
{
    public partial class TasksAndFilesPage : ContentView
    {
        /* Tasks */

        internal int tasksCurrentPageNumber = 1;

        /// <summary>
        /// Without an initializer this flag still defaults to false, like the explicitly
        /// initialized flags beside it.
        /// </summary>
        internal bool TasksResetListView;
        internal bool readyToLoadTasks = false;
        internal bool classInfoSet = false;

        /* Files */

        internal int filesCurrentPageNumber = 1;
        internal bool filesResetListView;
        internal bool readyToLoadFiles = false;
    }
}
