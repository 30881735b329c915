/*
 * Builds a list row template in code, with two tappable, colored icon buttons at the row's left
 * edge. CreateSwipeTemplate makes a root grid whose first column holds a two-column button strip.
 * CreateSwipeButton builds each button and wires its tap to a command found on mainContent's
 * binding context, passing the row item's ID.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.StudentV2.TasksHomeWork
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TasksHomeWorkPage : ContentView
    {
        private DataTemplate CreateSwipeTemplate()
        {
            // The factory runs for each row it creates, so every row gets its own grids and
            // gesture recognizers instead of sharing view instances.
            return new DataTemplate(() =>
            {
                var buttons = new Grid();
                // The strip sits in the root's 120-unit first column, and its two 50-unit columns
                // use 100 of that width.
                Grid.SetColumn(buttons, 0);
                buttons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                buttons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                buttons.Children.Add(CreateSwipeButton(0, Color.FromHex("#009EDA"), "BindingContext.DeleteCMD", "\uF1F8"));
                buttons.Children.Add(CreateSwipeButton(1, Color.FromHex("#DC595F"), "BindingContext.EditTaskCMD", "\uF044"));

                var root = new Grid { Padding = new Thickness(4, 4, 4, 0) };
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                root.Children.Add(buttons);
                return root;
            });
        }

        private View CreateSwipeButton(int column, Color background, string commandPath, string icon)
        {
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The explicit source makes the path resolve against mainContent's BindingContext
            // rather than the row item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: mainContent));
            // This binding has no source, so ID is read from the row's own binding context and
            // becomes the command argument.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));

            var label = new Label
            {
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = icon,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var content = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            content.Children.Add(label);

            var button = new Grid
            {
                BackgroundColor = background,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(button, column);
            // The recognizer is on the whole colored cell, so a tap anywhere in it fires the
            // command, not only a tap on the glyph.
            button.GestureRecognizers.Add(tap);
            button.Children.Add(content);
            return button;
        }
    }
}
