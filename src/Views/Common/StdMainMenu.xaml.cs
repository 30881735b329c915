/*
 * Code-behind for a StackLayout whose content comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StdMainMenu : StackLayout
    {
        /// <summary>
        /// InitializeComponent builds the children declared in the XAML.
        /// </summary>
        public StdMainMenu()
        { InitializeComponent(); }
    }
}
