/*
 * A Xamarin.Forms content view whose constructor loads its XAML-declared layout.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.ELearning
{
    public partial class ELearningPage : ContentView
    {
        public ELearningPage()
        {
            InitializeComponent();
        }
    }
}
