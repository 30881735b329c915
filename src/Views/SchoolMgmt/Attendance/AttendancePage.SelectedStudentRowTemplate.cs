/*
 * Builds a list item template that shows each item's PageName centred on a light grey background,
 * with an orange strip along the right edge, a thin grey border and a FontAwesome glyph. The
 * layers nest from the inside out: the icon and name stacks and the accent strip sit in a
 * three-column content grid, which is wrapped in a border grid, which is wrapped in an outer grid
 * that sets the row height.
 */
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.SfPullToRefresh.XForms;
using MELVILIN.Converters;
using Syncfusion.SfListView.XForms;
using MELVILIN.Models;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms;
using Telerik.XamarinForms.DataControls.ListView;

namespace MELVILIN.Views.SchoolMgmt.Attendance
{
    public partial class AttendancePage : ContentView
    {
        /// <summary>
        /// Static, so the template reads no page state and can be shared.
        /// </summary>
        private static DataTemplate CreatePageNameItemTemplate()
        {
            // The factory lambda runs again for each cell the list creates, so every row gets its
            // own set of views.
            return new DataTemplate(() =>
            {
                var iconLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF0B2",
                    TextColor = Color.FromHex("#000000"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // This is a dynamic resource lookup, so the font follows the "FontAwesome"
                // resource and changes if that resource is replaced.
                iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

                var iconStack = new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconStack, 0);
                iconStack.Children.Add(iconLabel);

                var nameLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Resolved against each row's BindingContext, so an item without PageName shows
                // empty text.
                nameLabel.SetBinding(Label.TextProperty, "PageName");

                var nameStack = new StackLayout
                {
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(nameStack, 1);
                nameStack.Children.Add(nameLabel);

                var accentGrid = new Grid
                {
                    BackgroundColor = Color.FromHex("#FAB25D")
                };
                Grid.SetColumn(accentGrid, 2);

                var contentGrid = new Grid
                {
                    BackgroundColor = Color.FromHex("#F7F7F7"),
                    RowSpacing = 0
                };
                // The icon column has an absolute width of zero, so the star column gives the name
                // all the width left after the 4-unit accent strip.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
                contentGrid.Children.Add(iconStack);
                contentGrid.Children.Add(nameStack);
                contentGrid.Children.Add(accentGrid);

                // The 1-unit padding lets this grid's colour show around the content grid as its
                // border.
                var borderGrid = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromHex("#E4E4E4"),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                borderGrid.Children.Add(contentGrid);

                // There is top and side padding but none at the bottom, so the 4-unit gap between
                // rows comes only from each row's top padding.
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
