/*
 * Builds, in code rather than XAML, the visual used for each item in a list of class pages. Three
 * nested grids do the work: an outer one spaces rows apart, a middle one draws a border, and an
 * inner three-column grid holds an icon, the bound page name and a colored marker strip.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MELVILIN.Models;

using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.DataControls;


using Telerik.XamarinForms.Primitives;
namespace MELVILIN.Views.Teacher.Classes
{
    public partial class ClassesPage : ContentView
    {
        private static DataTemplate CreatePageItemTemplate()
        {
            // The factory delegate runs for every cell the list creates, so each row gets its own
            // views instead of sharing instances.
            return new DataTemplate(() =>
            {
                var iconLabel = new Label
                {
                    FontSize = 18d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF0B2",
                    TextColor = Color.FromHex("#000000"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The font comes from a dynamic resource, so the glyph shows as an icon only when
                // a "FontAwesome" resource is reachable from the cell.
                iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

                var iconLayout = new StackLayout
                {
                    Margin = new Thickness(5d, 0d, 5d, 0d),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconLayout, 0);
                iconLayout.Children.Add(iconLabel);

                var nameLabel = new Label
                {
                    FontSize = 13d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path is resolved against each row's item at runtime, and an item without
                // PageName leaves the label empty.
                nameLabel.SetBinding(Label.TextProperty, new Binding("PageName"));

                var nameLayout = new StackLayout
                {
                    Margin = new Thickness(5d),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(nameLayout, 1);
                nameLayout.Children.Add(nameLabel);

                var marker = new Grid
                {
                    BackgroundColor = Color.FromHex("#FAB25D")
                };
                Grid.SetColumn(marker, 2);

                var contentGrid = new Grid
                {
                    BackgroundColor = Color.FromHex("#F7F7F7"),
                    RowSpacing = 0d
                };
                // Column 0 has zero width, so the icon takes no space, the name fills the star
                // column and the marker is a fixed 4-unit strip on the right.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0d) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4d) });
                contentGrid.Children.Add(iconLayout);
                contentGrid.Children.Add(nameLayout);
                contentGrid.Children.Add(marker);

                // The 1-unit padding lets this grid's gray background show around the content as a
                // border.
                var borderGrid = new Grid
                {
                    Padding = new Thickness(1d),
                    BackgroundColor = Color.FromHex("#E4E4E4"),
                    ColumnSpacing = 0d,
                    RowSpacing = 0d
                };
                borderGrid.Children.Add(contentGrid);

                // With zero bottom padding, consecutive cells are separated only by the next
                // cell's 4-unit top padding.
                var outerGrid = new Grid
                {
                    Padding = new Thickness(4d, 4d, 4d, 0d),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    HeightRequest = 50d,
                    RowSpacing = 0d
                };
                outerGrid.Children.Add(borderGrid);

                return new ViewCell { View = outerGrid };
            });
        }
    }
}
