using MELVILIN.Constants;
using MELVILIN.Helpers;
using MELVILIN.Services;
using MELVILIN.TeacherViewModels;
using MELVILIN.ViewModels;
using Plugin.Connectivity;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Exams
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamsPage : ContentView
    {
    }
}
