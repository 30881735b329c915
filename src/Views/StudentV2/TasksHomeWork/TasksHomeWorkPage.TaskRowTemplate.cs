/*
 * Builds, in code, the template cell that shows one task in a Telerik list view: a white card with
 * a thin gray border, holding the title, the date and the finished value, plus a colored strip on
 * its right edge. Each call returns a new cell and a new set of views. Bindings resolve against
 * the item bound to the cell, using its Title, DateAr, Finished and TaskColor properties.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.TasksHomeWork
{
    public partial class TasksHomeWorkPage : ContentView
    {
        private static ListViewTemplateCell CreateTaskItemCell()
        {
            var titleLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The title goes in row 0 of contentGrid, the row that takes the height left after the
            // fixed details row.
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

            var titleStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(titleStack, 0);
            titleStack.Children.Add(titleLabel);

            var dateLabel = new Label
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            dateLabel.SetBinding(Label.TextProperty, new Binding("DateAr"));

            var dateStack = new StackLayout
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.End
            };
            // The date and finished stacks split detailsGrid into two equal columns, with the date
            // on the left.
            Grid.SetColumn(dateStack, 0);
            dateStack.Children.Add(dateLabel);

            var finishedLabel = new Label
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            finishedLabel.SetBinding(Label.TextProperty, new Binding("Finished"));
            // This shares TaskColor with the status icon, so the finished value and the icon
            // always show the same color.
            finishedLabel.SetBinding(Label.TextColorProperty, new Binding("TaskColor"));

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
            // A horizontal stack lays out children in the order they are added, so the value is
            // placed left of the fixed caption.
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
            // Worked height: 120 requested minus the outer grid's 4 top padding and the border's
            // 1+1 leaves 114. This grid's 10+10 margin leaves 94, so the title row gets 94 − 40 =
            // 54. The detailsGrid margin leaves 20 of its 40.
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
            // A dynamic resource looks up the font family by key in the app resources and follows
            // later changes to it. Without that font, the glyph code shows as an ordinary
            // character.
            statusIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            statusIconLabel.SetBinding(Label.TextColorProperty, new Binding("TaskColor"));

            var statusIconGrid = new Grid
            {
                IsVisible = false
            };
            Grid.SetColumn(statusIconGrid, 1);
            statusIconGrid.Children.Add(statusIconLabel);

            var sideStripGrid = new Grid
            {
                BackgroundColor = Color.FromRgb(250, 178, 93)
            };
            Grid.SetColumn(sideStripGrid, 2);

            var rowGrid = new Grid
            {
                RowSpacing = 0
            };
            Grid.SetRow(rowGrid, 0);
            // Column 0 takes whatever width is left after the fixed 5 and 4 columns, which hold
            // the status icon and the side strip.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            rowGrid.Children.Add(contentGrid);
            rowGrid.Children.Add(statusIconGrid);
            rowGrid.Children.Add(sideStripGrid);

            var cardGrid = new Grid
            {
                BackgroundColor = Color.White
            };
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            cardGrid.Children.Add(rowGrid);

            var borderGrid = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromRgb(228, 228, 228),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            borderGrid.Children.Add(cardGrid);

            var outerGrid = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = Color.FromRgb(245, 245, 245),
                HeightRequest = 120,
                RowSpacing = 0
            };
            outerGrid.Children.Add(borderGrid);

            return new ListViewTemplateCell
            {
                View = outerGrid
            };
        }
    }
}
