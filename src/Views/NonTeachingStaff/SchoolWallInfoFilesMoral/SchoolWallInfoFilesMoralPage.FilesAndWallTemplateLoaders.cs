/*
 * Nested helper types build the visual content for list item templates. FilesTemplateLoader2 and
 * FilesTemplateLoader3 each return a Telerik ListViewTemplateCell whose view is an empty Grid.
 * WallTemplateLoader declares only fields here. Each loader carries a reference to the owning page
 * and an object array.
 */
using MELVILIN.Interfaces;
using MELVILIN.Models;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls.ListView;


using Syncfusion.SfNavigationDrawer.XForms;
using Telerik.XamarinForms.Expander;
using Telerik.XamarinForms.Primitives;
using Syncfusion.SfPullToRefresh.XForms;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.InputControls;

namespace MELVILIN.Views.NonTeachingStaff.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        private sealed class FilesTemplateLoader2
        {
            internal object[] parentValues;
            internal SchoolWallInfoFilesMoralPage root;

            /// <summary>
            /// Every call creates a new Grid and a new cell, so no view instance is shared between
            /// list items. The result is typed as object, so callers receive the cell untyped.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                var cell = new ListViewTemplateCell
                {
                    View = grid
                };
                return cell;
            }
        }

        private sealed class FilesTemplateLoader3
        {
            internal object[] parentValues;
            internal SchoolWallInfoFilesMoralPage root;

            /// <summary>
            /// This works the same way as FilesTemplateLoader2: the Grid has no children, rows or
            /// columns, so the returned cell has empty content.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                var cell = new ListViewTemplateCell
                {
                    View = grid
                };
                return cell;
            }
        }

        private sealed partial class WallTemplateLoader
        {
            /// <summary>
            /// These are the same two fields the files loaders declare: the owning page and an
            /// object array.
            /// </summary>
            internal object[] parentValues;
            internal SchoolWallInfoFilesMoralPage root;
        }
    }
}
