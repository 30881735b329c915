/*
 * Part of the MyWorryPage content view, whose layout is built from its XAML file when
 * InitializeComponent runs.
 */
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.MyWorry {
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\SchoolMgmt\\MyWorry\\MyWorryPage.xaml")]
	public partial class MyWorryPage : global::Xamarin.Forms.ContentView {
		global::Xamarin.Forms.StackLayout topic;

		private static readonly Color CaptionColor = Color.FromRgb(57, 138, 255);
		
		/// <summary>
		/// LoadFromXaml locates this type's XAML and applies it to this view at run time, and the
		/// #line directive attributes any errors to that XAML file.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Generated code.")]
		private void InitializeComponent() {
			#line 1 "Views\SchoolMgmt\MyWorry\MyWorryPage.xaml"
this.LoadFromXaml(typeof(MyWorryPage));
			#line default
		}

	}
}
