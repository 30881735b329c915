/*
 * Code-behind for the teacher personal-information view; its constructor only builds the
 * XAML-defined layout through InitializeComponent.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Services;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.PersonalInfo {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalInfoPage : ContentView {
        public PersonalInfoPage() {
            InitializeComponent();
        }
    }
}
