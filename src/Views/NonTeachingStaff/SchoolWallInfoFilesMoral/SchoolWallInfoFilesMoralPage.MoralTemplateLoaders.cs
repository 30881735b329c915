/*
 * Nested helper classes of the page produce list-view cell content on demand. Each
 * LoadDataTemplate call creates a new Telerik ListViewTemplateCell whose view is a new
 * Xamarin.Forms Grid with no children. The cell and its grid get one shared NameScope.
 * DataTemplateFactory carries the same parentValues and root fields as the loaders but defines no
 * loading method.
 */
namespace MELVILIN.Views.NonTeachingStaff.SchoolWallInfoFilesMoral {
    
    
    public partial class SchoolWallInfoFilesMoralPage : global::Xamarin.Forms.ContentView {

        private sealed class MoralTemplateLoader2 {

            internal object[] parentValues;

            internal SchoolWallInfoFilesMoralPage root;

            public MoralTemplateLoader2() {
            }

            /// <summary>
            /// Returns the cell typed as object. A fresh grid and scope are made on every call, so
            /// separate cells never share views or registered names.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Grid data = new global::Xamarin.Forms.Grid();

                global::Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell Cell = new global::Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell();
                global::Xamarin.Forms.Internals.NameScope CellNameScope = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(Cell, CellNameScope);
                // Giving the cell and the grid the same scope means name lookups from either
                // element resolve against one set of names.
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(data, CellNameScope);
                // The childless grid becomes the cell's content, so the cell shows no visible
                // elements.
                Cell.View = data;
                return Cell;
            }
        }

        /// <summary>
        /// Builds the same empty-grid cell as MoralTemplateLoader2.
        /// </summary>
        private sealed class MoralTemplateLoader3 {

            internal object[] parentValues;

            internal SchoolWallInfoFilesMoralPage root;

            public MoralTemplateLoader3() {
            }

            internal object LoadDataTemplate() {
                // As in MoralTemplateLoader2, the grid is created before the cell so it can be
                // given the cell's scope and then assigned as the cell's view.
                global::Xamarin.Forms.Grid data = new global::Xamarin.Forms.Grid();

                global::Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell Cell = new global::Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell();
                global::Xamarin.Forms.Internals.NameScope CellNameScope = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(Cell, CellNameScope);
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(data, CellNameScope);
                Cell.View = data;
                return Cell;
            }
        }

        private sealed class DataTemplateFactory {

            internal object[] parentValues;

            internal SchoolWallInfoFilesMoralPage root;

            public DataTemplateFactory() {
            }
        }
    }
}
