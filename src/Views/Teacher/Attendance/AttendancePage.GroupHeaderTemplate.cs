/*
 * Builds the group-header template for the attendance list: a light-grey cell showing the group's
 * Key centred above a thin white separator line.
 */
using Xamarin.Forms;
using Telerik.XamarinForms.DataControls;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.ListView.XForms;
using FFImageLoading.Forms;
using Telerik.XamarinForms.Primitives;
using Syncfusion.SfTabView.XForms;
using Syncfusion.SfNavigationDrawer.XForms;
using Telerik.XamarinForms.Input;
using Akavache;

namespace MELVILIN.Views.Teacher.Attendance
{
    public partial class AttendancePage : ContentView
    {
        private static DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory lambda runs each time a header cell is created, so every header gets its
            // own grid, label and separator.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = Color.FromRgb(228, 228, 228)
                };
                // Both rows have fixed heights, so each header is 31 units tall: 30 for the label
                // and 1 for the line.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var keyLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The "Key" path resolves against the header's binding context, which is the group
                // being shown.
                keyLabel.SetBinding(Label.TextProperty, "Key");
                Grid.SetRow(keyLabel, 0);
                grid.Children.Add(keyLabel);

                // The 20-unit side margins keep the white line from touching the cell's edges.
                var separator = new BoxView
                {
                    Margin = new Thickness(20, 0, 20, 0),
                    BackgroundColor = Color.White,
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(separator, 1);
                grid.Children.Add(separator);

                // The grid is wrapped in a ViewCell because cell-based list templates expect a
                // cell.
                return new ViewCell { View = grid };
            });
        }
    }
}
