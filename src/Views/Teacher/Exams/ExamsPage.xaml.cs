/*
 * Code-behind for an exam view that assigns item and group-header templates to its list views and
 * forwards pull-to-refresh and record taps to commands on its ExamsPageViewModel binding context.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Exams
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamsPage : ContentView
    {
        public ExamsPage()
        {
            // InitializeComponent must run first so the named list views exist before their
            // templates are assigned.
            InitializeComponent();
            ExamsListView.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            listView.ItemTemplate = CreateExamItemTemplate();
        }

        private async void pullToRefreshSubjects_Refreshing(object sender, EventArgs args)
        {
            ((ExamsPageViewModel)BindingContext).RefreshSubjectsCmd.Execute();
        }

        private void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                // Only record rows reach the select command; taps on group headers and other item
                // types are ignored.
                if (e.ItemType == Syncfusion.ListView.XForms.ItemType.Record)
                {
                    ((ExamsPageViewModel)this.BindingContext).SelectSubjectCmd.Execute(e.ItemData as MELVILIN.Views.Teacher.Classes.ClassItem);
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
