/*
 * Builds the row template for DepartmentPage's list: each row shows the item's PageName in a white
 * cell, with an icon column on the left and a narrow accent strip on the right, framed by a
 * one-unit grey border and spaced from its neighbours by padding.
 */
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Department
{
    public partial class DepartmentPage : ContentView
    {
        private static DataTemplate CreatePageItemTemplate()
        {
            // The factory lambda runs each time a row is created, so every row gets its own views
            // rather than sharing one instance.
            return new DataTemplate(() =>
            {
                var iconLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF0B2",
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The font family is looked up by resource key when the app runs and follows later
                // changes to that resource, so the glyph only renders as intended if a
                // "FontAwesome" font resource is defined.
                iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

                var iconLayout = new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                iconLayout.Children.Add(iconLabel);

                var nameLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The binding path is resolved against each row's BindingContext, which is the
                // list item for that row.
                nameLabel.SetBinding(Label.TextProperty, "PageName");

                var nameLayout = new StackLayout
                {
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                nameLayout.Children.Add(nameLabel);

                var accent = new Grid
                {
                    BackgroundColor = Color.FromHex("#FAB25D")
                };

                var contentGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                // Columns are 0, star and 4 wide, so in a 300-wide content grid the icon column
                // gets 0, the name 296 and the accent strip 4.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
                Grid.SetColumn(iconLayout, 0);
                contentGrid.Children.Add(iconLayout);
                Grid.SetColumn(nameLayout, 1);
                contentGrid.Children.Add(nameLayout);
                Grid.SetColumn(accent, 2);
                contentGrid.Children.Add(accent);

                // The one-unit padding leaves a rim of this grid's grey background visible around
                // the white content grid, and that rim forms the border.
                var borderGrid = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromHex("#E4E4E4"),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                borderGrid.Children.Add(contentGrid);

                // There is no bottom padding, so stacked rows are separated only by each row's
                // 4-unit top padding.
                var outerGrid = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    HeightRequest = 50,
                    RowSpacing = 0
                };
                outerGrid.Children.Add(borderGrid);

                return new ViewCell { View = outerGrid };
            });
        }
    }
}
