/*
 * Builds the swipe-action view for a task row: a grid with a fixed left column holding two colored
 * tap targets, delete and edit. Each target runs a command taken from mainContent's binding
 * context and passes the row's ID. CreateIconHolder supplies the centered white icon glyph shown
 * inside each target.
 */
namespace MELVILIN.Views.NonTeachingStaff.TasksAndFiles
{
    using Xamarin.Forms;

    public partial class TasksAndFilesPage : ContentView
    {
        /// <summary>
        /// Each call builds a new Grid tree. Padding is 4 on the left, top and right and 0 at the
        /// bottom.
        /// </summary>
        private object LoadTaskActionsTemplate()
        {
            var itemGrid = new Grid
            {
                Padding = new Thickness(4.0, 4.0, 4.0, 0.0)
            };
            // The 120-unit column holds the two 50-unit action cells (100 in total). The star
            // column takes whatever width is left.
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var actionsGrid = new Grid();
            Grid.SetColumn(actionsGrid, 0);
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

            var deleteGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#009EDA"),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(deleteGrid, 0);
            var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command comes from mainContent's BindingContext, not from the row. The parameter
            // binding has no source, so it reads ID from the row's inherited binding context.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteCMD", source: mainContent));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));
            deleteGrid.GestureRecognizers.Add(deleteTap);
            deleteGrid.Children.Add(CreateIconHolder("\uF1F8"));
            actionsGrid.Children.Add(deleteGrid);

            var editGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#DC595F"),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(editGrid, 1);
            var editTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Same pattern as delete, but bound to EditTaskCMD.
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditTaskCMD", source: mainContent));
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));
            editGrid.GestureRecognizers.Add(editTap);
            editGrid.Children.Add(CreateIconHolder("\uF044"));
            actionsGrid.Children.Add(editGrid);

            itemGrid.Children.Add(actionsGrid);
            return itemGrid;
        }

        private static Grid CreateIconHolder(string icon)
        {
            var iconLabel = new Label
            {
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = icon,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            // A dynamic resource keeps the font tied to the "FontAwesome" resource key, so the
            // icon code point renders as a glyph from that font.
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            // The wrapper centers the label inside the filled colored cell.
            var holder = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            holder.Children.Add(iconLabel);
            return holder;
        }
    }
}
