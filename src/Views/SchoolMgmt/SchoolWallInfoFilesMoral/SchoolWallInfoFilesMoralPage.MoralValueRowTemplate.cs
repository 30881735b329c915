/*
 * Builds, in code, the row cell that a Telerik list view shows for each file entry: a fixed-height
 * outer grid, a one-unit grey border grid and a white four-column content grid holding a delete
 * glyph, the item's title, its icon glyph and a coloured accent strip. The title and icon text
 * bind to the row item, while both tap commands are looked up on the binding contexts of named
 * elements of the page found in parentValues. parentValues must be set before LoadDataTemplate
 * runs, and each call returns a fresh cell.
 */
using MELVILIN.Models;
using Plugin.Share;
using System.Linq;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.SchoolWallInfoFilesMoral
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        private sealed partial class ListItemTemplateBuilder
        {
            /// <summary>The page the rows are built for, as XamlC hands it: its names.</summary>
            internal object[] parentValues;

            /// <summary>
            /// Returns the cell as object so it can serve as the template's content; parentValues
            /// must be non-null here, since OfType throws on a null sequence.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The first SchoolWallInfoFilesMoralPage in parentValues supplies the named
                // elements used as binding sources below. If none is found, page is null and both command bindings get a
                // null source.
                var page = parentValues.OfType<SchoolWallInfoFilesMoralPage>().FirstOrDefault();

                var cell = new ListViewTemplateCell();

                // Padding is 4 on the left, top and right but 0 at the bottom, so adjacent rows
                // are separated by a single grey gap; each row is requested at 50 units high.
                var outerGrid = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromRgb(245, 245, 245),
                    HeightRequest = 50,
                    RowSpacing = 0
                };

                // The single-unit padding lets this darker grey background show as a thin border
                // around the white content grid.
                var borderGrid = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromRgb(228, 228, 228),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };

                var contentGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                // Columns are 35 for delete, star for the title, 35 for the icon and 4 for the
                // accent strip; the title column gets whatever width remains after the 74 fixed
                // units and the column spacing.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });

                var openTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The command is read from the named element's BindingContext rather than the
                // row's, because the row's BindingContext is the list item itself.
                openTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.OpenFileCmd", source: page?.FindByName<object>("mainContent")));
                // The row item's FileLocation becomes the open command's argument.
                openTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));
                contentGrid.GestureRecognizers.Add(openTap);

                var deleteStack = new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // Column 0 holds the delete target, left of the title.
                Grid.SetColumn(deleteStack, 0);

                var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The delete command comes from the BindingContext of the element named
                // BusyIndicator1, and the item's Title is passed as its argument.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DeleteSchoolMoralValues", source: page?.FindByName<object>("BusyIndicator1")));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Title"));
                deleteStack.GestureRecognizers.Add(deleteTap);

                var deleteLabel = new Label
                {
                    IsVisible = true,
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF014",
                    TextColor = Color.FromRgb(255, 0, 0),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource lookup, so the font follows whatever the "FontAwesome"
                // resource key currently resolves to.
                deleteLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                deleteStack.Children.Add(deleteLabel);
                contentGrid.Children.Add(deleteStack);

                var titleStack = new StackLayout
                {
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(titleStack, 1);

                var titleLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The row item's Title is shown centred in the star column.
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                titleStack.Children.Add(titleLabel);
                contentGrid.Children.Add(titleStack);

                var iconStack = new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconStack, 2);

                var iconLabel = new Label
                {
                    FontSize = 20,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromRgb(0, 0, 0),
                    VerticalTextAlignment = TextAlignment.Center
                };
                iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                // The item's IconText is drawn in the same resource font as the delete glyph.
                iconLabel.SetBinding(Label.TextProperty, new Binding("IconText"));
                iconStack.Children.Add(iconLabel);
                contentGrid.Children.Add(iconStack);

                // A 4-unit coloured strip on the right edge of the row, with no content of its
                // own.
                var accentGrid = new Grid
                {
                    BackgroundColor = Color.FromRgb(250, 178, 93)
                };
                Grid.SetColumn(accentGrid, 3);
                contentGrid.Children.Add(accentGrid);

                borderGrid.Children.Add(contentGrid);
                outerGrid.Children.Add(borderGrid);
                // Nesting order is outer grid, then border grid, then content grid; the outer grid
                // becomes the cell's view.
                cell.View = outerGrid;
                return cell;
            }
        }
    }
}
