/*
 * Content view whose layout is declared entirely in its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MELVILIN.Views.NonTeachingStaff.MyWorry {
    public partial class AddWorryPage : ContentView {
        public AddWorryPage() {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
