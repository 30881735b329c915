/*
 * Builds the row template for a Telerik list of files as a four-column grid: a delete glyph, the
 * file's Title, a file-type glyph bound to IconText, and a narrow colored strip. That grid sits
 * inside a bordered grid, which sits inside a padded outer grid. Item-level bindings (Title,
 * FileLocation, IconText) have no source, so they resolve against each row's own item. The tap
 * commands bind through BusyIndicator21's BindingContext instead, so the page-level context
 * supplies them. Delete passes the item's Title, while tapping the title or the icon passes
 * FileLocation to OpenFileCmd.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.DataControls.ListView;

namespace MELVILIN.Views.NonTeachingStaff.TasksAndFiles
{
    public partial class TasksAndFilesPage : ContentView
    {
        /// <summary>
        /// Every call builds a new, independent view tree and cell, so no view is shared between
        /// cells created from separate calls.
        /// </summary>
        private ListViewTemplateCell LoadFileItemTemplate()
        {
            var deleteLabel = new Label
            {
                FontSize = 18d,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uF014",
                TextColor = Color.Red,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The font family is looked up from resources by the key "FontAwesome" and follows
            // later changes to that resource; the glyph in Text displays correctly only in that
            // font.
            deleteLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The delete command receives the row's Title rather than its FileLocation, so it acts
            // on whatever the command does with that title.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteDocument", source: BusyIndicator21));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Title"));

            var deleteStack = new StackLayout
            {
                Margin = new Thickness(5d, 0d, 5d, 0d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // The column indices 0 to 3 used for the four children must match the four column
            // definitions added to rowGrid below.
            Grid.SetColumn(deleteStack, 0);
            deleteStack.GestureRecognizers.Add(deleteTap);
            deleteStack.Children.Add(deleteLabel);

            var titleLabel = new Label
            {
                FontSize = 13d,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

            var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // These are the same command and parameter as iconTap, so tapping the title or the
            // icon opens the same file.
            titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenFileCmd", source: BusyIndicator21));
            titleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));

            var titleStack = new StackLayout
            {
                Margin = new Thickness(5d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleStack, 1);
            titleStack.GestureRecognizers.Add(titleTap);
            titleStack.Children.Add(titleLabel);

            var iconLabel = new Label
            {
                FontSize = 20d,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            iconLabel.SetBinding(Label.TextProperty, new Binding("IconText"));

            var iconTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            iconTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenFileCmd", source: BusyIndicator21));
            iconTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));

            var iconStack = new StackLayout
            {
                Margin = new Thickness(5d, 0d, 5d, 0d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconStack, 2);
            iconStack.GestureRecognizers.Add(iconTap);
            iconStack.Children.Add(iconLabel);

            var accentStrip = new Grid
            {
                BackgroundColor = Color.FromHex("#FAB25D")
            };
            // The strip has no content, so only its background shows, filling the 4-unit column at
            // the right edge.
            Grid.SetColumn(accentStrip, 3);

            var rowGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0d
            };
            // For a 320-wide cell, the outer padding of 4+4 and the border of 1+1 leave 310. The
            // star column then gets what remains after the 35+35+4 fixed units and the default
            // column spacing.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35d) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35d) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4d) });
            rowGrid.Children.Add(deleteStack);
            rowGrid.Children.Add(titleStack);
            rowGrid.Children.Add(iconStack);
            rowGrid.Children.Add(accentStrip);

            // The 1-unit padding lets this grid's gray background show around the white row grid
            // as a thin border.
            var borderGrid = new Grid
            {
                Padding = new Thickness(1d),
                BackgroundColor = Color.FromHex("#E4E4E4"),
                ColumnSpacing = 0d,
                RowSpacing = 0d
            };
            borderGrid.Children.Add(rowGrid);

            // HeightRequest fixes each row at 50. Padding of 4 on the top and sides, with none at
            // the bottom, leaves a 4-unit gap of this background between consecutive rows.
            var outerGrid = new Grid
            {
                Padding = new Thickness(4d, 4d, 4d, 0d),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HeightRequest = 50d,
                RowSpacing = 0d
            };
            outerGrid.Children.Add(borderGrid);

            return new ListViewTemplateCell { View = outerGrid };
        }
    }
}
