/*
 * Builds, in code, one list row: a white strip with a centred name bound to the item's PageName
 * and a thin orange bar on the right, framed by a one-unit grey border on a light grey background.
 * LoadDataTemplate creates new views on each call and keeps no state, so every row gets its own
 * controls.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.Data.Extensions;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.PlatformConfiguration;

namespace MELVILIN.Views.SchoolMgmt.Behaviour
{
    public partial class BehaviourPage : ContentView
    {
        private sealed class PageTemplateFactory
        {
            internal object LoadDataTemplate()
            {
                var iconLabel = new Label
                {
                    FontSize = 18d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF0B2",
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The font is looked up dynamically from the resource keyed FontAwesome, so the
                // glyph follows that resource if it changes.
                iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

                var iconLayout = new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                iconLayout.Children.Add(iconLabel);
                Grid.SetColumn(iconLayout, 0);

                var nameLabel = new Label
                {
                    FontSize = 13d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path is resolved against the cell's binding context, which is the item the
                // row displays.
                nameLabel.SetBinding(Label.TextProperty, new Binding("PageName"));

                var nameLayout = new StackLayout
                {
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                nameLayout.Children.Add(nameLabel);
                Grid.SetColumn(nameLayout, 1);

                var accentBar = new Grid
                {
                    BackgroundColor = Color.FromHex("#FAB25D")
                };
                Grid.SetColumn(accentBar, 2);

                var contentGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0d
                };
                // Column 0 has a fixed width of zero, so the icon layout placed there gets no
                // horizontal space. Column 1 takes all the width left after column 2, which is 4
                // units wide and holds the accent bar.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
                contentGrid.Children.Add(iconLayout);
                contentGrid.Children.Add(nameLayout);
                contentGrid.Children.Add(accentBar);

                // The one-unit padding lets this grid's grey background show around the white
                // content grid, drawing its border.
                var borderGrid = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromHex("#E4E4E4"),
                    ColumnSpacing = 0d,
                    RowSpacing = 0d
                };
                borderGrid.Children.Add(contentGrid);

                // Bottom padding is zero, so stacked rows are separated only by each row's 4-unit
                // top padding. The 50-unit height includes that padding and the border.
                var outerGrid = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    HeightRequest = 50d,
                    RowSpacing = 0d
                };
                outerGrid.Children.Add(borderGrid);

                // A ViewCell is the cell type that list and table views render.
                return new ViewCell { View = outerGrid };
            }
        }
    }
}
