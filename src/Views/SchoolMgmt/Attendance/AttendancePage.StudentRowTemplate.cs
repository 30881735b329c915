/*
 * Builds, in code, a list cell for the attendance page that shows a bound page name on a white
 * card with a grey border and an orange accent strip on the right. The static factory nests its
 * views outward: label stacks go into a three-column content grid, which sits in a bordered grid,
 * which sits in a padded outer grid inside the returned ViewCell.
 */
using Prism.Navigation;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.Attendance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendancePage : ContentView
    {
        private static ViewCell CreatePageNameCell()
        {
            var iconLabel = new Label
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uf0b2",
                TextColor = Color.FromHex("#000000"),
                VerticalTextAlignment = TextAlignment.Center
            };
            // The glyph only renders as an icon if the "FontAwesome" resource resolves to an icon
            // font; otherwise the default font draws the character.
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var iconStack = new StackLayout
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Column 0 is declared with zero width below, so the grid gives this stack no
            // horizontal space.
            Grid.SetColumn(iconStack, 0);
            iconStack.Children.Add(iconLabel);

            var pageNameLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Resolved against each row's BindingContext, so every item needs a PageName property
            // for the label to show text.
            pageNameLabel.SetBinding(Label.TextProperty, "PageName");

            var pageNameStack = new StackLayout
            {
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(pageNameStack, 1);
            pageNameStack.Children.Add(pageNameLabel);

            var accentGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#FAB25D")
            };
            Grid.SetColumn(accentGrid, 2);

            var contentGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0
            };
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // Accent strip column: 20 units wide on iOS, 4 on other platforms.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(Device.RuntimePlatform == Device.iOS ? 20 : 4) });
            contentGrid.Children.Add(iconStack);
            contentGrid.Children.Add(pageNameStack);
            contentGrid.Children.Add(accentGrid);

            // The 1-unit padding over the grey background shows as a thin border around the white
            // content grid.
            var borderGrid = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromHex("#E4E4E4"),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            borderGrid.Children.Add(contentGrid);

            // Padding of 4 on top and sides but 0 at the bottom leaves a 4-unit gap above each
            // stacked row.
            var outerGrid = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HeightRequest = 50,
                RowSpacing = 0
            };
            outerGrid.Children.Add(borderGrid);

            // Each call builds a new view tree, so no views are shared between cells.
            return new ViewCell { View = outerGrid };
        }
    }
}
