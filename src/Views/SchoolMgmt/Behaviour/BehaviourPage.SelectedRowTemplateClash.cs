/*
 * Builds one list row for BehaviourPage and returns it as a ViewCell. The row is layered from the
 * outside in: an outer padded grid, a header grid whose padding shows as a thin border, and an
 * inner three-column grid. The inner grid holds an icon, a page name bound to the row's data, and
 * a narrow coloured strip on the right. Every call creates a fresh set of views, so no row shares
 * controls with another.
 */
namespace MELVILIN.Views.SchoolMgmt.Behaviour {
    public partial class BehaviourPage : global::Xamarin.Forms.ContentView {
        
        /// <summary>
        /// Returns object rather than ViewCell so it matches the Func&lt;object&gt; that a
        /// Xamarin.Forms DataTemplate calls once for each row it materialises.
        /// </summary>
        private object LoadDataTemplate() {
            global::Xamarin.Forms.Grid MainPage = new global::Xamarin.Forms.Grid (); global::Xamarin.Forms.Grid HeaderGrid = new global::Xamarin.Forms.Grid (); global::Xamarin.Forms.Grid gridForViewCell = new global::Xamarin.Forms.Grid (); global::Xamarin.Forms.StackLayout stackLayout = new global::Xamarin.Forms.StackLayout (); global::Xamarin.Forms.Label PageBackLabel = new global::Xamarin.Forms.Label (); global::Xamarin.Forms.ColumnDefinition columnDefinition; global::Xamarin.Forms.ColumnDefinition columnDefinition2; global::Xamarin.Forms.ColumnDefinition columnDefinition3; global::Xamarin.Forms.Label PageNameLabel = new global::Xamarin.Forms.Label (); global::Xamarin.Forms.StackLayout PageNameLayout = new global::Xamarin.Forms.StackLayout (); global::Xamarin.Forms.Grid plusMinus = new global::Xamarin.Forms.Grid (); global::Xamarin.Forms.ViewCell viewCell = new global::Xamarin.Forms.ViewCell ();
            // Top padding is 4 on the left, top and right but 0 at the bottom, so stacked rows sit
            // close together instead of having a double 4-unit gap between them.
            MainPage.SetValue(global::Xamarin.Forms.Grid.PaddingProperty, new global::Xamarin.Forms.Thickness (4d, 4, 4, 0));
            // Colour channels are fractions of 255, for example 0.9608 is 245/255, giving a very
            // light grey.
            MainPage.SetValue(global::Xamarin.Forms.Grid.BackgroundColorProperty, new global::Xamarin.Forms.Color (0.9608, 0.9608, 0.9608, 1));
            // The fixed request of 50 keeps every row the same height whatever the length of the
            // bound text.
            MainPage.SetValue(global::Xamarin.Forms.Grid.HeightRequestProperty, 50d);
            MainPage.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 0d);
            // The 1-unit padding lets the slightly darker header background show around
            // gridForViewCell as a one-pixel outline.
            HeaderGrid.SetValue(global::Xamarin.Forms.Grid.PaddingProperty, new global::Xamarin.Forms.Thickness (1));
            HeaderGrid.SetValue(global::Xamarin.Forms.Grid.BackgroundColorProperty, new global::Xamarin.Forms.Color (0.8941, 0.8941, 0.8941, 1));
            HeaderGrid.SetValue(global::Xamarin.Forms.Grid.ColumnSpacingProperty, 0d);
            HeaderGrid.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 0d);
            gridForViewCell.SetValue(global::Xamarin.Forms.Grid.BackgroundColorProperty, new global::Xamarin.Forms.Color (0.9686, 0.9686, 0.9686, 1));
            gridForViewCell.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 0d);
            // Column widths parse through GridLengthTypeConverter: "0" is an absolute zero width,
            // "*" takes all remaining space, and "4" is an absolute 4 units.
            columnDefinition = new global::Xamarin.Forms.ColumnDefinition();
            columnDefinition.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0"));
            gridForViewCell.ColumnDefinitions.Add(columnDefinition);
            columnDefinition2 = new global::Xamarin.Forms.ColumnDefinition();
            columnDefinition2.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
            gridForViewCell.ColumnDefinitions.Add(columnDefinition2);
            columnDefinition3 = new global::Xamarin.Forms.ColumnDefinition();
            columnDefinition3.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("4"));
            gridForViewCell.ColumnDefinitions.Add(columnDefinition3);
            // The icon layout goes into column 0, which was defined with zero width above, and
            // relies only on its margins and centring for placement.
            stackLayout.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            stackLayout.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (5, 0, 5, 0));
            stackLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            stackLayout.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            // The font family comes from a dynamic resource keyed "FontAwesome", so the icon
            // follows any later change to that application resource.
            PageBackLabel.SetDynamicResource(global::Xamarin.Forms.Label.FontFamilyProperty, "FontAwesome");
            PageBackLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 18d);
            PageBackLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
            // The text is a single private-use code point, which renders as a glyph only when the
            // FontAwesome font resolves.
            PageBackLabel.SetValue(global::Xamarin.Forms.Label.TextProperty, "\uF0B2");
            PageBackLabel.SetValue(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color (0, 0, 0, 1));
            PageBackLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
            stackLayout.Children.Add(PageBackLabel);
            gridForViewCell.Children.Add(stackLayout);
            PageNameLayout.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
            PageNameLayout.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (5));
            PageNameLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            PageNameLayout.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            PageNameLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 13d);
            PageNameLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
            // The path "PageName" is resolved against the cell's BindingContext, which the list
            // sets to the row's item, so the label updates when that property raises change
            // notifications.
            PageNameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "PageName");
            PageNameLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
            PageNameLayout.Children.Add(PageNameLabel);
            gridForViewCell.Children.Add(PageNameLayout);
            // Column 2 is 4 units wide, so this empty grid is drawn only as a thin vertical strip
            // in the orange colour (250, 178, 93 out of 255).
            plusMinus.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
            plusMinus.SetValue(global::Xamarin.Forms.Grid.BackgroundColorProperty, new global::Xamarin.Forms.Color (0.9804, 0.698, 0.3647, 1));
            gridForViewCell.Children.Add(plusMinus);
            // Children are added innermost first, and nothing is shown until the outer MainPage
            // grid is assigned to the cell below.
            HeaderGrid.Children.Add(gridForViewCell);
            MainPage.Children.Add(HeaderGrid);
            // Only MainPage becomes the cell's View. The other grids reach the screen through the
            // Children chain built above.
            viewCell.View = MainPage;
            return viewCell;
        }
    }
}
