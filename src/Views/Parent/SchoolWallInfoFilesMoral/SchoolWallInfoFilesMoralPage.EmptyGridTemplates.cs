/*
 * Defines two private list item templates for the page, each producing a Telerik list view cell
 * whose content is an empty Grid.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Parent.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        /// <summary>
        /// The factory lambda builds a new cell and Grid each time the template is instantiated.
        /// </summary>
        private DataTemplate ListItemTemplateFirst { get; } = new DataTemplate(() =>
            new ListViewTemplateCell
            {
                View = new Grid()
            });

        /// <summary>
        /// Builds the same empty layout as the first template.
        /// </summary>
        private DataTemplate ListItemTemplateSecond { get; } = new DataTemplate(() =>
            new ListViewTemplateCell
            {
                View = new Grid()
            });
    }
}
