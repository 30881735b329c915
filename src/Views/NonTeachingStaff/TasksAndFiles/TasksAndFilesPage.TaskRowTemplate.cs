/*
 * Builds, in code, the visual template for one task row in a Telerik list view and returns it as a
 * template cell. Labels bind to Title, DateAr, Finished and TaskColor on the item behind each row.
 * The views nest from a padded grey root, through a one-unit border grid and a white card, to a
 * three-column row grid. That row grid holds the text area, a hidden status icon and a narrow
 * coloured strip.
 */
using Plugin.Share;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.NonTeachingStaff.TasksAndFiles
{
    public partial class TasksAndFilesPage : ContentView
    {
        /// <summary>
        /// Each call builds a new, unshared view tree. The binding paths resolve against each row's
        /// item, so those property names must match the item's type. A missing property leaves its
        /// label at the default instead of throwing.
        /// </summary>
        private static ListViewTemplateCell CreateTaskItemCell()
        {
            var titleLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");

            var titleStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End
            };
            // Row 0 of contentGrid is the star row, so the title gets whatever height is left
            // after the fixed 40-unit details row.
            Grid.SetRow(titleStack, 0);
            titleStack.Children.Add(titleLabel);

            var dateLabel = new Label
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            dateLabel.SetBinding(Label.TextProperty, "DateAr");

            var dateStack = new StackLayout
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.End
            };
            // The two ColumnDefinitions of detailsGrid have no width set, so they default to star
            // and split the width equally: date on the left, finished status on the right.
            Grid.SetColumn(dateStack, 0);
            dateStack.Children.Add(dateLabel);

            var finishedLabel = new Label
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            finishedLabel.SetBinding(Label.TextProperty, "Finished");
            // TaskColor also colours the status icon, so the finished text and the icon share one
            // colour.
            finishedLabel.SetBinding(Label.TextColorProperty, "TaskColor");

            var finishedCaptionLabel = new Label
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.End,
                Text = "انتهى : ",
                VerticalTextAlignment = TextAlignment.Center
            };

            var finishedStack = new StackLayout
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(finishedStack, 1);
            // A horizontal stack lays children out left to right in insertion order, so the bound
            // value sits left of the fixed caption.
            finishedStack.Children.Add(finishedLabel);
            finishedStack.Children.Add(finishedCaptionLabel);

            var detailsGrid = new Grid
            {
                Margin = new Thickness(0, 10, 0, 10)
            };
            Grid.SetRow(detailsGrid, 1);
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition());
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition());
            detailsGrid.Children.Add(dateStack);
            detailsGrid.Children.Add(finishedStack);

            var contentGrid = new Grid
            {
                Margin = new Thickness(10, 10, 10, 10)
            };
            Grid.SetColumn(contentGrid, 0);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            // With a root height request of 120, paddings and margins, this fixed 40-unit row
            // leaves the title the remaining space.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            contentGrid.Children.Add(titleStack);
            contentGrid.Children.Add(detailsGrid);

            var statusIconLabel = new Label
            {
                Margin = new Thickness(10),
                FontSize = 30,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF111",
                VerticalOptions = LayoutOptions.Center
            };
            // The font family is looked up as a dynamic resource keyed "FontAwesome" and follows
            // changes to that resource. Without it, the glyph renders in the default font.
            statusIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            statusIconLabel.SetBinding(Label.TextColorProperty, "TaskColor");

            // Hidden from the start. Its column is also only 5 units wide.
            var statusIconGrid = new Grid
            {
                IsVisible = false
            };
            Grid.SetColumn(statusIconGrid, 1);
            statusIconGrid.Children.Add(statusIconLabel);

            var accentGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#FAB25D")
            };
            // Column 2 is 4 units wide, so this fills a thin coloured strip on the row's right
            // edge.
            Grid.SetColumn(accentGrid, 2);

            var rowGrid = new Grid
            {
                RowSpacing = 0
            };
            Grid.SetRow(rowGrid, 0);
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            rowGrid.Children.Add(contentGrid);
            rowGrid.Children.Add(statusIconGrid);
            rowGrid.Children.Add(accentGrid);

            var cardGrid = new Grid
            {
                BackgroundColor = Color.White
            };
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            cardGrid.Children.Add(rowGrid);

            // Padding of 1 around the white card leaves a one-unit band of this grey background
            // visible, which appears as a border.
            var borderGrid = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromHex("#E4E4E4"),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            borderGrid.Children.Add(cardGrid);

            // Top padding of 4 and no bottom padding leave a 4-unit gap between consecutive rows,
            // coming from each row's top.
            var rootGrid = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HeightRequest = 120,
                RowSpacing = 0
            };
            rootGrid.Children.Add(borderGrid);

            return new ListViewTemplateCell
            {
                View = rootGrid
            };
        }
    }
}
