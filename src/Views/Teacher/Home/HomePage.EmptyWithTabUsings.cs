using MELVILIN.Extensions;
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
