/*
 * Compiled-XAML content view whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.StudentV2.MyWorry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddWorryPage : ContentView
    {
        public AddWorryPage()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
