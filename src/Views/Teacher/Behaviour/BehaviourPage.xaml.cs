/*
 * Code-behind that hands pull-to-refresh and taps on the subjects list to commands on its
 * BehaviourPageViewModel binding context.
 */
using MELVILIN.Views.Teacher.Classes;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Behaviour
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BehaviourPage : ContentView
    {
        public BehaviourPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws if BindingContext is not a BehaviourPageViewModel.
        /// </summary>
        private async void pullToRefreshSubjects_Refreshing(object sender, EventArgs args)
        {
            ((BehaviourPageViewModel)BindingContext).RefreshSubjectsCmd.Execute();
        }
        private void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // Any exception, including a failed cast, is caught and dropped, so a bad tap does
            // nothing.
            try
            {
                // Only record items select a subject, and non-ClassItem data reaches the command
                // as null.
                if (e.ItemType == ItemType.Record)
                    ((BehaviourPageViewModel)BindingContext).SelectSubjectCmd.Execute(e.ItemData as ClassItem);
            }
            catch (Exception)
            {
            }
        }
    }
}
