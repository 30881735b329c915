/*
 * Builds the item template for one contact row in code rather than in XAML. Each row binds Name
 * and Mobile from its binding context and lays them out in a four-column grid, with a colon
 * between the two values and an orange strip at the far edge. The factory passed to DataTemplate
 * creates a new view tree each time the template is instantiated. The white content grid is
 * wrapped in a grey grid with 1-unit padding, which forms the border, and that is wrapped in a
 * fixed-height outer grid.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.StudentV2.PersonalInfo
{
    public partial class PersonalInfoPage : ContentView
    {
        private static DataTemplate CreateContactTemplate()
        {
            return new DataTemplate(() =>
            {
                var nameLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The "Name" path is resolved against the row's BindingContext, so each item must
                // expose a Name property for this label to show text.
                nameLabel.SetBinding(Label.TextProperty, "Name");
                var nameLayout = new StackLayout
                {
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                nameLayout.Children.Add(nameLabel);
                // Column 2 is the star-width column, so the name fills the remaining width and End
                // alignment pushes it towards the accent strip.
                Grid.SetColumn(nameLayout, 2);

                var separatorLabel = new Label
                {
                    FontSize = 20,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = ":",
                    TextColor = Color.FromHex("#000000"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                var separatorLayout = new StackLayout
                {
                    Margin = new Thickness(5, 0, 0, 5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                separatorLayout.Children.Add(separatorLabel);
                // Column 1 is the fixed 8-unit gap, so the colon sits between the mobile number
                // and the name.
                Grid.SetColumn(separatorLayout, 1);

                var mobileLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.End,
                    TextColor = Color.FromHex("#000000"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                mobileLabel.SetBinding(Label.TextProperty, "Mobile");
                var mobileLayout = new StackLayout
                {
                    Margin = new Thickness(5, 0, 0, 5),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                mobileLayout.Children.Add(mobileLabel);
                // Column 0 is 100 units wide, and End alignment puts the number against the colon.
                Grid.SetColumn(mobileLayout, 0);

                var accentStrip = new Grid
                {
                    BackgroundColor = Color.FromHex("#FAB25D")
                };
                // Column 3 is only 4 units wide, so the strip shows as a thin orange bar along the
                // row's edge.
                Grid.SetColumn(accentStrip, 3);

                var contentGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                contentGrid.RowDefinitions.Add(new RowDefinition());
                // Column widths are 100, 8, star and 4. With the default column spacing of 6, a
                // 300-wide grid gives the star column 300 - 112 - 18 = 170.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
                contentGrid.Children.Add(nameLayout);
                contentGrid.Children.Add(separatorLayout);
                contentGrid.Children.Add(mobileLayout);
                contentGrid.Children.Add(accentStrip);

                var borderGrid = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromHex("#E4E4E4"),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                borderGrid.Children.Add(contentGrid);

                // HeightRequest fixes each row at 40 units, and the side padding insets the
                // bordered row from the outer background.
                var rootGrid = new Grid
                {
                    Padding = new Thickness(8, 0, 8, 0),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    HeightRequest = 40,
                    RowSpacing = 0
                };
                rootGrid.Children.Add(borderGrid);

                return rootGrid;
            });
        }
    }
}
