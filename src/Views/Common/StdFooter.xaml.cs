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

        private void Help_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the discussion entry's Tapped event; the other two entries use NavigateCmd
        /// instead.
        /// </summary>
        private void Discussion_Clicked(object sender, EventArgs e)
        {

        }

        private void Suggestion_Clicked(object sender, EventArgs e)
        {

        }
    }
}
