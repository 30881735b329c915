/*
 * Defines two static DataTemplate factories for the page, each building a Telerik
 * ListViewTemplateCell whose view is an empty Grid; both build their cells the same way.
 */
using Xamarin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.DataControls.ListView;

using Syncfusion.SfListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;

using MELVILIN.Models;

namespace MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        private static DataTemplate CreateListCellTemplate()
        {
            // The factory runs each time a cell is created, so each cell gets its own Grid.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                var cell = new ListViewTemplateCell();
                // With no children, the Grid leaves the cell blank.
                cell.View = grid;
                return cell;
            });
        }

        /// <summary>
        /// Builds the same cell shape as CreateListCellTemplate.
        /// </summary>
        private static DataTemplate CreateListCellTemplateAlt()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                var cell = new ListViewTemplateCell();
                cell.View = grid;
                return cell;
            });
        }
    }
}
