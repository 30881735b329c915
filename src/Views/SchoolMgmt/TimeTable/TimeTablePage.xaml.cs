/*
 * Both handlers, pull-to-refresh and picker selection, make the bound TimeTablePageViewModel
 * reload data for the selected class.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.TimeTable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeTablePage : ContentView
    {
        public TimeTablePage()
        {
            InitializeComponent();
        }

        private async void pullToRefreshTable_Refreshing(object sender, System.EventArgs args)
        {
            // The cast requires BindingContext to be a TimeTablePageViewModel; any other object
            // throws InvalidCastException.
            await ((TimeTablePageViewModel)BindingContext).LoadDataForSelectedClass();
        }

        private async void Picker_OnSelectedIndexChanged(object sender, System.EventArgs e)
        {          
            // Changing the picker selection reloads the table for the newly chosen class.
            await ((TimeTablePageViewModel)BindingContext).LoadDataForSelectedClass();
        }
    }
}
