/*
 * Builds the row template for the subject list: a fixed-height cell with the item's PageName
 * centred on a light background, a one-unit grey frame and an orange strip on its right edge. The
 * DataTemplate runs its factory once for each cell it creates, so rows never share view instances.
 * Views nest from the outside in: a padded outer grid, the border grid, then a three-column
 * content grid.
 */
using Xamarin.Forms;
using Telerik.XamarinForms.DataControls.ListView;

using Telerik.XamarinForms.DataControls.ListView.Commands;

using MELVILIN.Models;

namespace MELVILIN.Views.SchoolMgmt.Subject
{
    public partial class SubjectPage : ContentView
    {
        private DataTemplate CreateSubjectItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var iconLabel = new Label
                {
                    FontSize = 18d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF0B2",
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The font family is resolved by resource key, so it follows whatever the app
                // resources define under FontAwesome and updates if that resource changes.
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
                    FontSize = 13d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The binding resolves against each row's BindingContext; an item without PageName
                // leaves the label empty instead of throwing.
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
                    BackgroundColor = Color.FromHex("#FAB25D")
                };
                Grid.SetColumn(accentStrip, 2);

                var contentGrid = new Grid
                {
                    BackgroundColor = Color.FromHex("#F7F7F7"),
                    RowSpacing = 0
                };
                // Column 0 has zero width, so the icon layout placed there gets no horizontal
                // space; column 1 takes the remaining width and column 2 is a fixed 4 units for
                // the accent strip.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
                contentGrid.Children.Add(iconLayout);
                contentGrid.Children.Add(nameLayout);
                contentGrid.Children.Add(accentStrip);

                // The 1-unit padding over a grey background leaves a grey frame visible around the
                // content grid.
                var borderGrid = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromHex("#E4E4E4"),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                borderGrid.Children.Add(contentGrid);

                // Padding on the top and sides but not the bottom means stacked rows are separated
                // by each row's own 4-unit top gap; the 50-unit height includes this padding.
                var outerGrid = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    HeightRequest = 50d,
                    RowSpacing = 0
                };
                outerGrid.Children.Add(borderGrid);

                return new ViewCell { View = outerGrid };
            });
        }
    }
}
