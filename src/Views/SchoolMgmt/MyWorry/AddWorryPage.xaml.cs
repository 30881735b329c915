/*
 * Xamarin.Forms content view whose constructor just builds the layout declared in its paired XAML.
 */
namespace MELVILIN.Views.SchoolMgmt.MyWorry
{
	using System.Xml.Serialization;
	using FFImageLoading.Forms;
	using FFImageLoading.Svg.Forms;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	public partial class AddWorryPage : global::Xamarin.Forms.ContentView
	{
        public AddWorryPage()
		{
			// Builds the XAML-declared elements; named elements stay unset until this call.
			this.InitializeComponent();
		}
	}
}
