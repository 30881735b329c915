using Prism;
using Prism.Navigation;
using Prism.Navigation.Xaml;
using MELVILIN;
using MELVILIN.Helpers;
using MELVILIN.Models;
using MELVILIN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StdMainMenu : StackLayout
	{
	
	}
}
