/*
 * Builds the visual tree for one list row and returns it wrapped in a ViewCell, creating a new
 * tree on each call. Three nested grids stack their backgrounds: a light outer frame, a darker
 * one-unit border and a lighter content area. The content area's columns hold an icon, the bound
 * page name and a narrow orange accent strip.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Classes
{
    public partial class ClassesPage : ContentView
    {
        private static object LoadPageItemTemplate()
        {
            // Padding on left, top and right but none at the bottom, so consecutive rows sit
            // directly on each other.
            var outerGrid = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = new Color(0.9607843160629272, 0.9607843160629272, 0.9607843160629272, 1d),
                HeightRequest = 50,
                RowSpacing = 0
            };

            // The one-unit padding leaves a strip of this darker background visible around
            // contentGrid, which acts as its border.
            var borderGrid = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = new Color(0.8941176533699036, 0.8941176533699036, 0.8941176533699036, 1d),
                ColumnSpacing = 0,
                RowSpacing = 0
            };

            var contentGrid = new Grid
            {
                BackgroundColor = new Color(0.9686274528503418, 0.9686274528503418, 0.9686274528503418, 1d),
                RowSpacing = 0
            };
            // Column widths are 0 for the icon, star for the name so it takes the remaining width,
            // and 4 for the accent strip.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });

            var iconStack = new StackLayout
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconStack, 0);

            var iconLabel = new Label();
            // The font comes from a dynamic resource keyed "FontAwesome", so the glyph renders
            // only if that resource is defined.
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            iconLabel.FontSize = 18;
            iconLabel.HorizontalTextAlignment = TextAlignment.Center;
            iconLabel.Text = "\uF0B2";
            iconLabel.TextColor = new Color(0, 0, 0, 1);
            iconLabel.VerticalTextAlignment = TextAlignment.Center;
            iconStack.Children.Add(iconLabel);
            contentGrid.Children.Add(iconStack);

            var nameStack = new StackLayout
            {
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(nameStack, 1);

            var nameLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // The binding resolves against the cell's binding context, so each row item needs a
            // PageName property.
            nameLabel.SetBinding(Label.TextProperty, "PageName");
            nameLabel.VerticalTextAlignment = TextAlignment.Center;
            nameStack.Children.Add(nameLabel);
            contentGrid.Children.Add(nameStack);

            var accentGrid = new Grid
            {
                BackgroundColor = new Color(0.9803921580314636, 0.6980392336845398, 0.364705890417099, 1d)
            };
            // Column 2 is fixed at 4 units wide, so this grid's background forms the accent strip
            // on the right edge.
            Grid.SetColumn(accentGrid, 2);
            contentGrid.Children.Add(accentGrid);

            borderGrid.Children.Add(contentGrid);
            outerGrid.Children.Add(borderGrid);

            return new ViewCell { View = outerGrid };
        }
    }
}
