/*
 * Gives the page two list item templates, each producing a Telerik list cell that holds only an
 * empty Grid.
 */
using Prism.Navigation;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.StudentV2.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        /// <summary>
        /// Each property calls the factory separately, so the two templates are distinct instances.
        /// </summary>
        private DataTemplate FirstListItemTemplate { get; } = CreateGridCellTemplate();

        private DataTemplate SecondListItemTemplate { get; } = CreateGridCellTemplate();

        private static DataTemplate CreateGridCellTemplate()
        {
            // The lambda runs once per cell created, so cells never share a Grid.
            return new DataTemplate(() => new ListViewTemplateCell
            {
                View = new Grid()
            });
        }
    }
}
