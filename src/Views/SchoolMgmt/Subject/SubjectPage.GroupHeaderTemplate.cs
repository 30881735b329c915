/*
 * Builds a header template for a grouped subject list: a grey grid with a small centred label
 * bound to the group's Key in a 30-unit row, above a white divider line in a 1-unit row, wrapped
 * in a ViewCell.
 */
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Subject
{
    public partial class SubjectPage : ContentView
    {
        private DataTemplate CreateSubjectGroupHeaderTemplate()
        {
            // The lambda runs each time a header is created, so every header gets its own grid,
            // label and divider instead of sharing view instances.
            return new DataTemplate(() =>
            {
                var headerGrid = new Grid
                {
                    BackgroundColor = Color.FromHex("#E4E4E4")
                };
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var keyLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The path is resolved against each header's binding context.
                keyLabel.SetBinding(Label.TextProperty, "Key");
                Grid.SetRow(keyLabel, 0);
                headerGrid.Children.Add(keyLabel);

                // The 20-unit side margins keep the line short of both edges, and its 1-unit
                // height matches the second row.
                var separator = new BoxView
                {
                    Margin = new Thickness(20, 0, 20, 0),
                    BackgroundColor = Color.White,
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(separator, 1);
                headerGrid.Children.Add(separator);

                return new ViewCell { View = headerGrid };
            });
        }
    }
}
