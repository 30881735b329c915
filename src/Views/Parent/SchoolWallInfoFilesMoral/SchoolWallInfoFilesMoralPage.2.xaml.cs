using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.ViewModels;
using MELVILIN.ViewModels.Parent;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Share;
using Plugin.Share.Abstractions;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Parent.SchoolWallInfoFilesMoral
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SchoolWallInfoFilesMoralPage : ContentView
	{
		public SchoolWallInfoFilesMoralPage ()
		{
			InitializeComponent ();                 
        }

       

        /// <summary>
        /// The view model's displaTabofMoralNews callback is reassigned on every binding context
        /// change, so only the current view model can enable or disable the tabs. A binding context
        /// of another type makes the cast throw.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            ((SchoolWallInfoFilesMoralPageViewModel)BindingContext).displaTabofMoralNews = (display) =>
            {
                // True enables tab switching; false disables it.
                if (display == true)
                {
                    tab.IsEnabled = true;
                }
                else
                {
                    tab.IsEnabled = false;
                }

            };


        }
    }
}
