/*
 * Code-behind for the main page, whose constructor just loads the XAML-defined layout.
 */
using MELVILIN.Helpers;
using MELVILIN.Models;
using MELVILIN.ViewModels;
using Prism.Mvvm;
using Xamarin.Forms;

namespace MELVILIN.Views
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
