/*
 * Builds the list cell for one page item. The cell shows the item's page name, centered in a white
 * row with a narrow colored strip at its right edge. That row sits inside a one-unit gray frame
 * and a padded light background. The controls are built from the inside out: labels, then their
 * stack layouts, the content grid, the border, the container, and finally the ViewCell. The name
 * is read from the `PageName` property of whatever object the cell is bound to.
 */
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.HomeWork
{
    public partial class HomeWorkPage : ContentView
    {

        /// <summary>
        /// Each call creates a fresh set of controls, so every row gets its own views rather than
        /// sharing instances.
        /// </summary>
        private static ViewCell CreatePageItemCell()
        {
            var iconLabel = new Label
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uF0B2",
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The font family comes from a dynamic resource keyed `FontAwesome`. The glyph
            // therefore depends on that resource being defined, and it follows later changes to
            // it.
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var iconLayout = new StackLayout
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // The column is set as an attached property now, but it only takes effect once the
            // layout is added to the content grid.
            Grid.SetColumn(iconLayout, 0);
            iconLayout.Children.Add(iconLabel);

            var nameLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path is resolved against the cell's binding context; if that object has no
            // `PageName`, the label stays blank.
            nameLabel.SetBinding(Label.TextProperty, "PageName");

            var nameLayout = new StackLayout
            {
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(nameLayout, 1);
            nameLayout.Children.Add(nameLabel);

            var accent = new Grid
            {
                BackgroundColor = Color.FromHex("#FAB25D")
            };
            Grid.SetColumn(accent, 2);

            var content = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0
            };
            // The first column has zero width, so the icon takes no space. The name fills the
            // remaining width, and the accent strip is 4 units wide.
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            content.Children.Add(iconLayout);
            content.Children.Add(nameLayout);
            content.Children.Add(accent);

            // The 1-unit padding lets this gray background show as a frame around the white
            // content.
            var border = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromHex("#E4E4E4"),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            border.Children.Add(content);

            // With no bottom padding, stacked rows are separated by 4 units of light background
            // taken from each row's top padding.
            var container = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HeightRequest = 50,
                RowSpacing = 0
            };
            container.Children.Add(border);

            return new ViewCell { View = container };
        }
    }
}
