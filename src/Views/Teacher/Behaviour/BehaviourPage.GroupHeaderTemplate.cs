/*
 * Builds the template for group header rows, in which each header is a grey grid that shows the
 * group's Key above a thin white divider line.
 */
using MELVILIN.ViewModels;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Behaviour
{
    public partial class BehaviourPage : ContentView
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory lambda runs each time a header is created, so every header gets its own
            // grid, label and divider instead of sharing one set of views.
            return new DataTemplate(() =>
            {
                var headerGrid = new Grid
                {
                    BackgroundColor = Color.FromHex("#E4E4E4")
                };
                // The rows have fixed heights of 30 for the text and 1 for the divider, so each
                // header is 31 units tall whatever the font size.
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var keyLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The path resolves against the cell's binding context, so that object needs a Key
                // property or the label stays blank.
                keyLabel.SetBinding(Label.TextProperty, new Binding("Key"));
                Grid.SetRow(keyLabel, 0);
                headerGrid.Children.Add(keyLabel);

                // The 20-unit left and right margins inset the line from both edges.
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

                // The grid is wrapped in a ViewCell because list templates have to return a Cell.
                return new ViewCell { View = headerGrid };
            });
        }
    }
}
