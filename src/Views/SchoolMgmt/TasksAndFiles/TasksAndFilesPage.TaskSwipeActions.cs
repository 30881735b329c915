/*
 * Builds the row template for task swipe actions: a fixed-width strip of two coloured tiles, each
 * showing an icon glyph and running a page-level command when tapped. CreateTaskActionsTemplate
 * lays out the strip, and CreateActionButton builds each tile. Each tile's command comes from
 * mainContent's binding context, while its parameter is the ID of the row item the template is
 * bound to.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.TasksAndFiles
{
    public partial class TasksAndFilesPage : ContentView
    {
        private DataTemplate CreateTaskActionsTemplate()
        {
            return new DataTemplate(() =>
            {
                // The first column has a fixed width of 120 for the action strip, and the star
                // column takes the rest. The padding leaves the bottom edge at zero.
                var root = new Grid { Padding = new Thickness(4, 4, 4, 0) };
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var actionsGrid = new Grid();
                Grid.SetColumn(actionsGrid, 0);
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

                // The first argument is the column inside actionsGrid, so the two tiles sit side
                // by side in the 50-wide columns.
                actionsGrid.Children.Add(CreateActionButton(0, Color.FromHex("#009EDA"), "BindingContext.DeleteCMD", "\uF1F8"));
                actionsGrid.Children.Add(CreateActionButton(1, Color.FromHex("#DC595F"), "BindingContext.EditTaskCMD", "\uF044"));

                root.Children.Add(actionsGrid);
                return root;
            });
        }

        private Grid CreateActionButton(int column, Color background, string commandPath, string glyph)
        {
            var button = new Grid
            {
                BackgroundColor = background,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(button, column);

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Because the source is mainContent, "BindingContext.X" resolves against mainContent's
            // current binding context rather than the row item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: mainContent));
            // This binding has no source, so it uses the inherited row item and passes that item's
            // ID to the command.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));
            button.GestureRecognizers.Add(tap);

            var iconHolder = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var icon = new Label
            {
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = glyph,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            // The font is a dynamic resource keyed "FontAwesome", so it is looked up from the
            // resources at runtime and follows changes to them.
            icon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            iconHolder.Children.Add(icon);
            button.Children.Add(iconHolder);
            return button;
        }
    }
}
