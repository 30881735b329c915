using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Login
{
    /// <summary>
    /// The first page: the user says who they are before logging in.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreLogin : ContentPage
    {
        public PreLogin()
        {
            InitializeComponent();
        }
    }
}
