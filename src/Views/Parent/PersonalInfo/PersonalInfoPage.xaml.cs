/*
 * Compiled XAML view whose pull-to-refresh event runs the bound view model's refresh command.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using Telerik.XamarinForms.Input;

namespace MELVILIN.Views.Parent.PersonalInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalInfoPage : ContentView
    {
        public PersonalInfoPage()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// BindingContext must already be a PersonalInfoPageViewModel, or the cast or the
        /// RefreshCmd access throws.
        /// </summary>
        private async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            ((PersonalInfoPageViewModel)BindingContext).RefreshCmd.Execute();
         
        }
    }
}
