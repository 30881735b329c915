using MELVILIN.Config;
using MELVILIN.Extensions;
using MELVILIN.ServiceProxies.Teacher;
using MELVILIN.Shared.Teacher;
using MELVILIN.Shared.Teacher.SearchView;
using MELVILIN.Shared.Teacher.SettingRelated;
using MELVILIN.Styles;
using MELVILIN.ViewModels.Teacher;
using MELVILIN.ViewModels.Teacher.Home;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Syncfusion.SfTabView.XForms;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Home
{
	public partial class HomePage : ContentView
	{
	}
}
