/*
 * Xamarin.Forms view whose layout and named elements come from its paired XAML file.
 */
using System;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.Email
{
    public partial class EmailPage : ContentView
    {
        public EmailPage()
        {
            // Must run before any element declared in the XAML is used.
            InitializeComponent();
        }

        private async void WebContent_OnContentLoaded(object sender, EventArgs e)
        {
        }
    }
}
