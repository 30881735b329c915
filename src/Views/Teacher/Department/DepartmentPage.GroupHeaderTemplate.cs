/*
 * Builds the group-header template for a grouped list: a grey grid with the group's Key centred in
 * a 30-unit row and a thin white divider beneath it.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Department
{
    public partial class DepartmentPage : ContentView
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs for each header cell created, so every header gets its own grid,
            // label and divider instead of sharing view instances.
            return new DataTemplate(() =>
            {
                var headerGrid = new Grid
                {
                    BackgroundColor = Color.FromHex("#E4E4E4")
                };
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
                // This 1-unit row holds only the divider.
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = 1 });

                var headerLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // "Key" resolves at runtime against whatever group object becomes the header's
                // binding context.
                headerLabel.SetBinding(Label.TextProperty, "Key");
                Grid.SetRow(headerLabel, 0);
                headerGrid.Children.Add(headerLabel);

                var divider = new BoxView
                {
                    Margin = new Thickness(20, 0, 20, 0),
                    BackgroundColor = Color.White,
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(divider, 1);
                headerGrid.Children.Add(divider);

                // ListView templates must yield cells, so the grid is wrapped in a ViewCell.
                return new ViewCell { View = headerGrid };
            });
        }
    }
}
