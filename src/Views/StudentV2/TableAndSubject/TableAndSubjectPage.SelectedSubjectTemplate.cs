/*
 * Builds, in code, the cell template for a title row: three nested grids layer outer padding, a
 * one-unit border and the content area. The content is an icon, a title bound to the item's
 * PageTitleAr property, and a narrow coloured strip. The method is static and shares no state, so
 * each call returns a new, independent cell.
 */
using MELVILIN.Models;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.StudentV2.TableAndSubject
{
    public partial class TableAndSubjectPage : ContentView
    {
        private static ViewCell CreateTitleCell()
        {
            var outerGrid = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HeightRequest = 50,
                RowSpacing = 0
            };

            // The one-unit padding lets this grid's grey background show around contentGrid, which
            // draws a thin border.
            var borderGrid = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromHex("#E4E4E4"),
                ColumnSpacing = 0,
                RowSpacing = 0
            };

            var contentGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#F7F7F7"),
                RowSpacing = 0
            };
            // The columns are zero, star and four units wide, so the icon column gets no width,
            // the title takes the remaining space, and the last column holds the accent strip.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });

            var iconStack = new StackLayout
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconStack, 0);

            var iconLabel = new Label
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uF0B2",
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            // A dynamic resource looks up the "FontAwesome" key at run time and follows later
            // changes to it.
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            iconStack.Children.Add(iconLabel);
            contentGrid.Children.Add(iconStack);

            var titleStack = new StackLayout
            {
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleStack, 1);

            var titleLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path is resolved against the cell's BindingContext, which is the list item the
            // cell displays.
            titleLabel.SetBinding(Label.TextProperty, "PageTitleAr");
            titleStack.Children.Add(titleLabel);
            contentGrid.Children.Add(titleStack);

            var accentGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#FAB25D")
            };
            Grid.SetColumn(accentGrid, 2);
            contentGrid.Children.Add(accentGrid);

            borderGrid.Children.Add(contentGrid);
            outerGrid.Children.Add(borderGrid);

            // Only the outer grid becomes the cell's view; the other grids are reached through its
            // children.
            return new ViewCell { View = outerGrid };
        }
    }
}
