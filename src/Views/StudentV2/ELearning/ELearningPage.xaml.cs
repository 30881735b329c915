/*
 * Xamarin.Forms view whose only code builds its layout from the paired XAML.
 */
namespace MELVILIN.Views.StudentV2.ELearning
{
    using Newtonsoft.Json;
    using Prism;
    using Prism.Navigation;
    using Xamarin.Forms;

    public partial class ELearningPage : ContentView
    {
        public ELearningPage()
        {
            // Elements named in the XAML stay null until this call runs.
            InitializeComponent();
        }
    }
}
