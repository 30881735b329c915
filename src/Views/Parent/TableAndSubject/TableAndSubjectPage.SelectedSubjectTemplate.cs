/*
 * Builds a DataTemplate for a header row made of an icon label, a title bound to the item's
 * PageTitleAr property and a narrow colored strip on the right. The template runs its factory once
 * for each cell it creates, so every cell gets its own view tree. Nested grids add a one-unit
 * border and a four-unit outer inset with no bottom inset.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.TableAndSubject
{
    [DesignTimeVisible (false)]
    public partial class TableAndSubjectPage : ContentView
    {
        private static DataTemplate CreatePageTitleTemplate ()
        {
            // The template calls this lambda each time it creates a cell, so no view objects are
            // shared between cells.
            return new DataTemplate (() =>
            {
                var iconLabel = new Label
                {
                    FontSize = 18d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF0B2",
                    TextColor = Color.FromRgb (0, 0, 0),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The font family is looked up dynamically through the "FontAwesome" resource key,
                // so it follows changes to that resource, and the icon text needs that font to
                // render.
                iconLabel.SetDynamicResource (Label.FontFamilyProperty, "FontAwesome");

                var iconStack = new StackLayout
                {
                    Margin = new Thickness (5d, 0d, 5d, 0d),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The column index takes effect only after the stack is added to contentGrid,
                // which defines the three columns below.
                Grid.SetColumn (iconStack, 0);
                iconStack.Children.Add (iconLabel);

                var titleLabel = new Label
                {
                    FontSize = 13d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The binding resolves against the cell's BindingContext, which is the item being
                // displayed.
                titleLabel.SetBinding (Label.TextProperty, new Binding ("PageTitleAr"));

                var titleStack = new StackLayout
                {
                    Margin = new Thickness (5d),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn (titleStack, 1);
                titleStack.Children.Add (titleLabel);

                var accentStrip = new Grid
                {
                    BackgroundColor = Color.FromHex ("#FAB25D")
                };
                // This puts the strip in the 4-unit column, so it shows as a 4-wide colored bar
                // along the row.
                Grid.SetColumn (accentStrip, 2);

                var contentGrid = new Grid
                {
                    BackgroundColor = Color.FromHex ("#F7F7F7"),
                    RowSpacing = 0d
                };
                contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0d) });
                // The star column gets the width left after the fixed 0-unit and 4-unit columns
                // and the column spacing.
                contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
                contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4d) });
                contentGrid.Children.Add (iconStack);
                contentGrid.Children.Add (titleStack);
                contentGrid.Children.Add (accentStrip);

                // A padding of 1 over a darker background shows as a one-unit border around
                // contentGrid.
                var borderGrid = new Grid
                {
                    Padding = new Thickness (1d),
                    BackgroundColor = Color.FromHex ("#E4E4E4"),
                    ColumnSpacing = 0d,
                    RowSpacing = 0d
                };
                borderGrid.Children.Add (contentGrid);

                // With no bottom padding, rows are separated only by the 4-unit top inset, and
                // each row asks for a height of 50.
                var outerGrid = new Grid
                {
                    Padding = new Thickness (4d, 4d, 4d, 0d),
                    BackgroundColor = Color.FromHex ("#F5F5F5"),
                    HeightRequest = 50d,
                    RowSpacing = 0d
                };
                outerGrid.Children.Add (borderGrid);

                return new ViewCell { View = outerGrid };
            });
        }
    }
}
