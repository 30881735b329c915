/*
 * Grid subclass whose children and layout come entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StdTitleBar : Grid
    {
        public StdTitleBar()
        {
            // Without this call, the children declared in XAML are never created.
            InitializeComponent();
        }
    }
}
