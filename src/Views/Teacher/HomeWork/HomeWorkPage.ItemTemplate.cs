/*
 * Builds the data template for the page list, producing one cell per item whose label shows the
 * item's PageName. Nested grids create the look: an outer grid with padding, a grey grid whose
 * padding shows as a border, and a content grid holding an icon column, a name column and an
 * accent stripe.
 */
namespace MELVILIN.Views.Teacher.HomeWork
{
    using FFImageLoading.Forms;
    using FFImageLoading.Svg.Forms;

    using MELVILIN.Models;

    using Syncfusion.ListView.XForms;
    using Syncfusion.SfPullToRefresh.XForms;
    using Syncfusion.XForms.TabView;

    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration;
    using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

    using Telerik.XamarinForms.DataControls.ListView;
    using Telerik.XamarinForms.Input;

    using MELVILIN.ViewModels;

    public partial class HomeWorkPage
    {
        /// <summary>
        /// Each call returns a new template, and the factory lambda runs once per cell created, so
        /// each cell gets its own view tree.
        /// </summary>
        private DataTemplate CreatePageItemTemplate()
        {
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
                // The font is looked up by resource key rather than set directly, so the label
                // follows the "FontAwesome" resource wherever it is defined.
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
                // The path resolves against the cell's BindingContext, which is the list item, so
                // the item needs a PageName property.
                nameLabel.SetBinding(Label.TextProperty, "PageName");

                var nameStack = new StackLayout
                {
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(nameStack, 1);
                nameStack.Children.Add(nameLabel);

                // The accent bar has no children; its background fills the 4-unit third column as
                // a stripe on the right edge.
                var accentBar = new Grid
                {
                    BackgroundColor = Color.FromRgb(250, 178, 93)
                };
                Grid.SetColumn(accentBar, 2);

                var contentGrid = new Grid
                {
                    BackgroundColor = Color.FromRgb(247, 247, 247),
                    RowSpacing = 0
                };
                // The icon column has an absolute width of 0, so the name column takes all the
                // width except the 4-unit stripe.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
                contentGrid.Children.Add(iconStack);
                contentGrid.Children.Add(nameStack);
                contentGrid.Children.Add(accentBar);

                // The 1-unit padding exposes this grey background around contentGrid as a border.
                var borderGrid = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromRgb(228, 228, 228),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                borderGrid.Children.Add(contentGrid);

                // With a request of 50 and a top padding of 4, the border grid gets 46 units. The
                // 1-unit border leaves 44 for the content.
                var outerGrid = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromRgb(245, 245, 245),
                    HeightRequest = 50,
                    RowSpacing = 0
                };
                outerGrid.Children.Add(borderGrid);

                return new ViewCell { View = outerGrid };
            });
        }
    }
}
