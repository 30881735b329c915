/*
 * Builds in code the list cell for one page entry. A label shows the item's PageName, and nested
 * grids wrap it in a gray border, a padded frame and a narrow orange strip on the right. The
 * method creates a new ViewCell on every call.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Department
{
    public partial class DepartmentPage : ContentView
    {
        private static ViewCell CreatePageItemCell()
        {
            var iconLabel = new Label
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uF0B2",
                TextColor = Color.FromRgb(0, 0, 0),
                VerticalTextAlignment = TextAlignment.Center
            };
            // The font is looked up by resource key, so the glyph above only draws as an icon if a
            // resource named "FontAwesome" provides that font, and it follows later changes to
            // that resource.
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var iconLayout = new StackLayout
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconLayout, 0);
            iconLayout.Children.Add(iconLabel);

            var nameLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path is resolved against the cell's BindingContext, which is the list item the
            // cell shows.
            nameLabel.SetBinding(Label.TextProperty, new Binding("PageName"));

            var nameLayout = new StackLayout
            {
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(nameLayout, 1);
            nameLayout.Children.Add(nameLabel);

            var accentStrip = new Grid
            {
                BackgroundColor = Color.FromRgb(250, 178, 93)
            };
            Grid.SetColumn(accentStrip, 2);

            var contentGrid = new Grid
            {
                BackgroundColor = Color.FromRgb(247, 247, 247),
                RowSpacing = 0
            };
            // The columns are 0 wide for the icon, star for the name and 4 for the strip. Column 0
            // gets no width, so the name fills everything except the 4-unit strip.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            contentGrid.Children.Add(iconLayout);
            contentGrid.Children.Add(nameLayout);
            contentGrid.Children.Add(accentStrip);

            // The 1-unit padding leaves this grid's darker background visible around contentGrid,
            // which forms a one-unit border.
            var borderGrid = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromRgb(228, 228, 228),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            borderGrid.Children.Add(contentGrid);

            // The padding has no bottom, so the gap between stacked cells comes only from each
            // cell's 4-unit top padding.
            var outerGrid = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = Color.FromRgb(245, 245, 245),
                HeightRequest = 50,
                RowSpacing = 0
            };
            outerGrid.Children.Add(borderGrid);

            return new ViewCell { View = outerGrid };
        }
    }
}
