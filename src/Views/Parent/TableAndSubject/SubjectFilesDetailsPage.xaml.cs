/*
 * Reusable content view whose layout comes entirely from its companion XAML; the code-behind only
 * loads it.
 */
using MELVILIN.Models.Parent;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Telerik.XamarinForms.DataControls;

namespace MELVILIN.Views.Parent.TableAndSubject
{
	public partial class SubjectFilesDetailsPage : ContentView
	{
		#region Constructor
		public SubjectFilesDetailsPage()
		{
			// Builds the controls declared in XAML; named elements stay null until this runs.
			InitializeComponent();
		}
		#endregion
	}
}
