using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
		#region loadDataTemplate
		/// <summary>
		/// Each read creates a new DataTemplate; both properties yield the file row of
		/// LoadDataTemplate.
		/// </summary>
		private DataTemplate FileRowTemplate => new DataTemplate(LoadDataTemplate);

		private DataTemplate FileListTemplate => new DataTemplate(LoadDataTemplate);
		#endregion
    }
}
