/*
 * Builds the item template for a homework list, where each item becomes a card of five
 * caption-and-value rows whose values bind by property name to the item.
 * CreateAssignmentDetailsTemplate stacks rows from CreateDetailRow with a CreateRowSeparator line
 * between each pair, then wraps the stack in nested grids for the white card, its grey outline and
 * the outer spacing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.StudentV2.TasksHomeWork
{
    public partial class TasksHomeWorkPage : ContentView
    {
        internal static DataTemplate CreateAssignmentDetailsTemplate()
        {
            // The factory runs once per templated item, so each item gets a fresh view tree; the
            // helpers also return new views on every call, since one view cannot sit in two
            // parents.
            return new DataTemplate(() =>
            {
                var rows = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                // Add order is the vertical order, so separators alternate with rows: five rows
                // take four separators, and nothing follows the last row.
                rows.Children.Add(CreateDetailRow("الواجب", "AssignmentTitle"));
                rows.Children.Add(CreateRowSeparator());
                rows.Children.Add(CreateDetailRow("تاريخ", "SubmittedDate"));
                rows.Children.Add(CreateRowSeparator());
                rows.Children.Add(CreateDetailRow("الحالة", "AssignmentStatusAr"));
                rows.Children.Add(CreateRowSeparator());
                rows.Children.Add(CreateDetailRow("النتيجة", "Score"));
                rows.Children.Add(CreateRowSeparator());
                rows.Children.Add(CreateDetailRow("التعليق", "TeacherComments"));

                var card = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                card.Children.Add(rows);

                // The 1-unit padding over a grey background leaves a 1-unit grey frame around the
                // white card.
                var border = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromRgb(228, 228, 228),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                border.Children.Add(card);

                // With zero bottom padding, the next card's 4-unit top padding alone separates
                // stacked cards, giving a 4-unit gap rather than 8.
                var root = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromRgb(245, 245, 245),
                    RowSpacing = 0
                };
                root.Children.Add(border);
                return root;
            });
        }

        /// <summary>
        /// Column 0 takes whatever width is left after the fixed 8-unit colon and 90-unit caption
        /// columns. The value therefore sits at the left and the caption at the right, and
        /// Grid.SetColumn, not add order, decides this.
        /// </summary>
        private static Grid CreateDetailRow(string caption, string valuePath)
        {
            var row = new Grid();
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90) });

            var captionLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = caption,
                VerticalTextAlignment = TextAlignment.Center
            };
            var captionHolder = new StackLayout
            {
                Margin = new Thickness(3),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            captionHolder.Children.Add(captionLabel);
            Grid.SetColumn(captionHolder, 2);
            row.Children.Add(captionHolder);

            var colonLabel = new Label
            {
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ":",
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            var colonHolder = new StackLayout
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            colonHolder.Children.Add(colonLabel);
            Grid.SetColumn(colonHolder, 1);
            row.Children.Add(colonHolder);

            var valueLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path resolves against the item's binding context, and a path that names no
            // property leaves the label empty instead of throwing.
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            var valueHolder = new StackLayout
            {
                Margin = new Thickness(3),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            valueHolder.Children.Add(valueLabel);
            Grid.SetColumn(valueHolder, 0);
            row.Children.Add(valueHolder);

            return row;
        }

        /// <summary>
        /// The divider matches the outer background colour and is inset 20 units on each side, so
        /// it shows as a faint line that stops short of the card edges.
        /// </summary>
        private static BoxView CreateRowSeparator()
        {
            return new BoxView
            {
                Margin = new Thickness(20, 0, 20, 0),
                BackgroundColor = Color.FromRgb(245, 245, 245),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }
    }
}
