using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MELVILIN.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StdFooter : Grid
    {
        /// <summary>
        /// Sets no BindingContext, so the inherited one must expose studentSetting.PrimaryColor and
        /// NavigateCmd.
        /// </summary>
        public StdFooter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised by the log-out entry; the hosting master page attaches its LogOut handler.
        /// </summary>
        public event EventHandler LoggingOut;

        private void LogOut_Clicked(object sender, EventArgs e) => LoggingOut?.Invoke(this, e);

        private void Help_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the discussion entry's Tapped event; the suggestions entry uses NavigateCmd and
        /// the log-out entry raises LoggingOut.
        /// </summary>
        private void Discussion_Clicked(object sender, EventArgs e)
        {

        }

        private void Suggestion_Clicked(object sender, EventArgs e)
        {

        }
    }
}
