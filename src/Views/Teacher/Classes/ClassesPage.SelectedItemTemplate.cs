/*
 * Builds in code the view cell for one page entry: a white row with a grey border, showing the
 * item's bound page name, with an icon column and an orange accent strip at the right edge. Each
 * call creates a new cell tree, nesting the content grid inside a border grid inside a padded
 * outer grid.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Classes
{
    public partial class ClassesPage : Xamarin.Forms.ContentView
    {
        private static ViewCell CreatePageItemCell()
        {
            var iconLabel = new Label
            {
                FontSize = 18d,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "",
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The font family comes from the dynamic resource keyed "FontAwesome", so the icon
            // label's text renders with whatever font that resource holds at run time.
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var iconStack = new StackLayout
            {
                Margin = new Thickness(5d, 0d, 5d, 0d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconStack, 0);
            iconStack.Children.Add(iconLabel);

            var nameLabel = new Label
            {
                FontSize = 13d,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path resolves against the cell's BindingContext, so the bound item must expose a
            // PageName property for the label to show text.
            nameLabel.SetBinding(Label.TextProperty, new Binding("PageName"));

            var nameStack = new StackLayout
            {
                Margin = new Thickness(5d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(nameStack, 1);
            nameStack.Children.Add(nameLabel);

            var accentStrip = new Grid
            {
                BackgroundColor = Color.FromHex("#FAB25D")
            };
            Grid.SetColumn(accentStrip, 2);

            var contentGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0d
            };
            // Column widths are 0, star and 4 units: the icon column gets no width, the name fills
            // the rest and the accent strip is a fixed 4-unit bar.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0d) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4d) });
            contentGrid.Children.Add(iconStack);
            contentGrid.Children.Add(nameStack);
            contentGrid.Children.Add(accentStrip);

            // The 1-unit padding lets this grid's grey background show around the white content
            // grid as a thin border.
            var borderGrid = new Grid
            {
                Padding = new Thickness(1d),
                BackgroundColor = Color.FromHex("#E4E4E4"),
                ColumnSpacing = 0d,
                RowSpacing = 0d
            };
            borderGrid.Children.Add(contentGrid);

            // Padding of 4 at the top and sides but none at the bottom leaves a 4-unit gap above
            // each row's border.
            var outerGrid = new Grid
            {
                Padding = new Thickness(4d, 4d, 4d, 0d),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HeightRequest = 50d,
                RowSpacing = 0d
            };
            outerGrid.Children.Add(borderGrid);

            return new ViewCell { View = outerGrid };
        }
    }
}
