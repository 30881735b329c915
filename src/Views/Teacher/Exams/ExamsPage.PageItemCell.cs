/*
 * Builds the list cell for one exam page item: a white row with a thin gray border, a centered
 * page name bound to the item, an icon column and a narrow orange strip on the right. The static
 * factory nests the content grid in a border grid and then a padded outer grid, and returns a
 * ViewCell wrapping them.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Exams{
    public partial class ExamsPage : ContentView{
        private static ViewCell CreatePageItemCell()
        {
            var iconLabel = new Label
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uF0B2",
                TextColor = Color.FromHex("#000000"),
                VerticalTextAlignment = TextAlignment.Center
            };
            // The glyph in Text only shows as an icon when FontFamily comes from the FontAwesome
            // resource, and SetDynamicResource keeps the label in step if that resource changes.
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var iconStack = new StackLayout
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            iconStack.Children.Add(iconLabel);
            Grid.SetColumn(iconStack, 0);

            var nameLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Resolves against the cell's BindingContext, so each row shows the PageName of its
            // own list item.
            nameLabel.SetBinding(Label.TextProperty, new Binding("PageName"));

            var nameStack = new StackLayout
            {
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            nameStack.Children.Add(nameLabel);
            Grid.SetColumn(nameStack, 1);

            var accentStrip = new Grid
            {
                BackgroundColor = Color.FromHex("#FAB25D")
            };
            Grid.SetColumn(accentStrip, 2);

            var contentGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0
            };
            // Column 0 has zero width, so the icon stack placed there gets no room, and the star
            // column gives the name all the width left after the fixed 4-unit strip in column 2.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            contentGrid.Children.Add(iconStack);
            contentGrid.Children.Add(nameStack);
            contentGrid.Children.Add(accentStrip);

            // The 1-unit padding lets this gray background show around the white content grid as a
            // thin border.
            var borderGrid = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromHex("#E4E4E4"),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            borderGrid.Children.Add(contentGrid);

            // Top padding with no bottom padding puts one 4-unit gap above each cell, so stacked
            // rows are spaced apart without doubling the gap.
            var outerGrid = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HeightRequest = 50,
                RowSpacing = 0
            };
            outerGrid.Children.Add(borderGrid);

            return new ViewCell { View = outerGrid };
        }
	}
}
