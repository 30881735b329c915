/*
 * Forwards the view's pull-to-refresh event to the refresh command on its bound view model.
 */
using System;
using Xamarin.Forms;
using MELVILIN.Views.StudentV2;

namespace MELVILIN.Views.StudentV2.Exam
{
    public partial class ExamPage : ContentView
    {
        public ExamPage()
        {
            InitializeComponent();
        }

       
        /// <summary>
        /// Requires BindingContext to be an ExamPageViewModel when refreshing, or the cast throws.
        /// </summary>
        async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            ((ExamPageViewModel)BindingContext).RefreshCmd.Execute();
        }
    }
}
