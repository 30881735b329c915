using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
		#region loadDataTemplate
		/// <summary>
		/// Each read creates a new DataTemplate; both properties yield identical cells with an
		/// empty Grid.
		/// </summary>
		private DataTemplate FileRowTemplate => new DataTemplate(LoadDataTemplate);

		private DataTemplate FileListTemplate => new DataTemplate(LoadDataTemplate);

		private static object LoadDataTemplate()
		{
			return new ListViewTemplateCell
			{
				View = new Grid()
			};
		}
		#endregion
    }
}
