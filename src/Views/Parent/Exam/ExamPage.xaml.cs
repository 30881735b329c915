/*
 * Xamarin.Forms exam view whose pull-to-refresh event forwards to the bound view model's
 * RefreshCmd.
 */
using System;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.Exam
{
    public partial class ExamPage : ContentView
    {
        public ExamPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast requires BindingContext to be an ExamPageViewModel; any other type throws
        /// InvalidCastException.
        /// </summary>
        async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            ((ExamPageViewModel)this.BindingContext).RefreshCmd.Execute();
        }

    }
}
