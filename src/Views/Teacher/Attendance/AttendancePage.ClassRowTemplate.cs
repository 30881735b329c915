/*
 * Builds the attendance page's list row in code: one shared DataTemplate calls a factory that
 * nests three grids in a ViewCell. The outer grid fixes a 50-unit height with a gap above each
 * row. The border grid's grey 1-unit padding shows as an outline around the white content grid,
 * which holds an icon, a bound name and a coloured strip.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Attendance
{
    public partial class AttendancePage : ContentView
    {
        /// <summary>
        /// Static, so all pages share one template; the list calls the factory once per cell, so
        /// each row gets its own views.
        /// </summary>
        private static readonly DataTemplate RowTemplate = new DataTemplate (CreateAttendanceRowCell);

        private static ViewCell CreateAttendanceRowCell ()
        {
            var outerGrid = new Grid
            {
                Padding = new Thickness (4, 4, 4, 0),
                BackgroundColor = Color.FromHex ("#F5F5F5"),
                HeightRequest = 50,
                RowSpacing = 0
            };

            var borderGrid = new Grid
            {
                Padding = new Thickness (1),
                BackgroundColor = Color.FromHex ("#E4E4E4"),
                ColumnSpacing = 0,
                RowSpacing = 0
            };

            var contentGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0
            };
            // A width of 0 gives the icon in column 0 no room; the star column takes whatever
            // width the 4-unit strip column leaves.
            contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0) });
            contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4) });

            var iconStack = new StackLayout
            {
                Margin = new Thickness (5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn (iconStack, 0);

            var iconLabel = new Label
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uF0B2",
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The glyph renders only if the FontAwesome resource resolves to a font containing it;
            // later changes to that resource are picked up.
            iconLabel.SetDynamicResource (Label.FontFamilyProperty, "FontAwesome");
            iconStack.Children.Add (iconLabel);
            contentGrid.Children.Add (iconStack);

            var nameStack = new StackLayout
            {
                Margin = new Thickness (5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn (nameStack, 1);

            var nameLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Text comes from the row item's PageName through the cell's BindingContext.
            nameLabel.SetBinding (Label.TextProperty, "PageName");
            nameStack.Children.Add (nameLabel);
            contentGrid.Children.Add (nameStack);

            var accentStrip = new Grid
            {
                BackgroundColor = Color.FromHex ("#FAB25D")
            };
            Grid.SetColumn (accentStrip, 2);
            contentGrid.Children.Add (accentStrip);

            borderGrid.Children.Add (contentGrid);
            // Each grid sits inside the padding of the grid that holds it, which forms the outline
            // and the gap.
            outerGrid.Children.Add (borderGrid);

            return new ViewCell { View = outerGrid };
        }
    }
}
