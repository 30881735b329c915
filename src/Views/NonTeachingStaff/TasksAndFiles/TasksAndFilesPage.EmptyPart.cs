using MELVILIN.ViewModels;
using Prism.Navigation;
using Syncfusion.SfTabView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.NonTeachingStaff.TasksAndFiles
{
    /// <summary>
    /// TasksAndFilesPage Page.
    /// </summary>
    public partial class TasksAndFilesPage : ContentView
    {
    }
}
