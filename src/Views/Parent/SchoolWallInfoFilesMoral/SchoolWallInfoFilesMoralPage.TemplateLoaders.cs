/*
 * Builds the row cells of a Telerik list view inside a Xamarin.Forms ContentView. Each scope class
 * has a LoadDataTemplate method that creates a ListViewTemplateCell whose view is an empty Grid,
 * and it gives the cell and the grid one shared NameScope. ItemTemplateScopeOne and
 * ItemTemplateScopeTwo produce identical cell structures. DataTemplateLoader carries the same
 * parentValues and root fields as the scope classes.
 */
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MELVILIN.Views.Parent.SchoolWallInfoFilesMoral {
    [XamlFilePath("Views\\Parent\\SchoolWallInfoFilesMoral\\SchoolWallInfoFilesMoralPage.xaml")]
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        private sealed class ItemTemplateScopeOne
        {
            public ItemTemplateScopeOne()
            {
            }
            
            internal object[] parentValues;
            
            internal SchoolWallInfoFilesMoralPage root;
            
            /// <summary>
            /// Returns a new cell on every call, so rows never share a cell or grid instance.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Xamarin.Forms.Grid otherGrid = new Xamarin.Forms.Grid();
                Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell obj = new Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell();
                // A fresh NameScope is made for each call, so names registered within one cell's
                // tree stay separate from those of other cells.
                Xamarin.Forms.Internals.NameScope scopeProvider = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(obj, scopeProvider);
                Xamarin.Forms.Internals.NameScope.SetNameScope(otherGrid, scopeProvider);
                // The cell and grid share a scope before the grid is attached, so lookups from
                // either object resolve in the same scope.
                obj.View = otherGrid;
                return obj;
            }
        }

        private sealed class ItemTemplateScopeTwo
        {
            public ItemTemplateScopeTwo()
            {
            }
            
            internal object[] parentValues;
            
            internal SchoolWallInfoFilesMoralPage root;
            
            internal object LoadDataTemplate()
            {
                // Builds the same cell, grid and scope arrangement as ItemTemplateScopeOne.
                Xamarin.Forms.Grid otherGrid = new Xamarin.Forms.Grid();
                Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell obj = new Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell();
                Xamarin.Forms.Internals.NameScope scopeProvider = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(obj, scopeProvider);
                Xamarin.Forms.Internals.NameScope.SetNameScope(otherGrid, scopeProvider);
                obj.View = otherGrid;
                return obj;
            }
        }

        private sealed partial class DataTemplateLoader
        {
            public DataTemplateLoader()
            {
            }
            
            internal object[] parentValues;
            
            internal SchoolWallInfoFilesMoralPage root;
        }
    }
}
