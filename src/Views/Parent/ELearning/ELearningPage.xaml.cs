/*
 * Declares a reusable view, not a full page, whose layout comes from compiled XAML; the
 * code-behind holds no state or logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Prism.Navigation;
using Prism.Mvvm;

using Telerik.XamarinForms.Primitives;

namespace MELVILIN.Views.Parent.ELearning
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ELearningPage : ContentView
    {
        public ELearningPage()
        {
            // Builds the XAML-declared elements; code that uses named elements must run after this
            // call.
            InitializeComponent();
        }
    }
}
