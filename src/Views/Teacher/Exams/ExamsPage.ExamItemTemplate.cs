/*
 * Builds the row template for a Telerik list view of exams. Each row is a fixed-height cell with
 * four columns: a tappable delete icon, a display-only icon, a right-aligned "Title : Modified"
 * line, and a thin colored bar. Nested grids supply the outer padding and a one-unit border. The
 * delete tap takes its command from BusyIndicator's binding context and its parameter from the row
 * item's ID.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Exams
{
    public partial class ExamsPage : ContentView
    {
        /// <summary>
        /// The factory lambda runs once per realized cell, so every row gets its own controls and
        /// gesture recognizer rather than sharing instances.
        /// </summary>
        private DataTemplate CreateExamItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Giving BusyIndicator as the binding source makes the path resolve against that
                // control's BindingContext instead of the row item, so the command comes from
                // outside the list data.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteCalendar", source: BusyIndicator));
                // With no source, this binding reads ID from the row item, so the command receives
                // the identifier of the tapped row.
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));

                var deleteIcon = new Label
                {
                    IsVisible = true,
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF014",
                    TextColor = new Color(1, 0, 0, 1),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The glyph in Text only renders as intended if the "FontAwesome" resource key
                // resolves to a font; as a dynamic resource it follows later changes to that
                // resource.
                deleteIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

                var deleteStack = new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(deleteStack, 0);
                // The tap is attached to the stack, not the label, so the container's area
                // including its margin responds.
                deleteStack.GestureRecognizers.Add(deleteTap);
                deleteStack.Children.Add(deleteIcon);

                var calendarIcon = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF073",
                    TextColor = new Color(0, 0, 0, 1),
                    VerticalTextAlignment = TextAlignment.Center
                };
                calendarIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

                var calendarStack = new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(calendarStack, 1);
                // This column has no gesture recognizer and is display only.
                calendarStack.Children.Add(calendarIcon);

                var titleLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

                var separatorLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = ":",
                    VerticalTextAlignment = TextAlignment.Center
                };

                var modifiedLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                modifiedLabel.SetBinding(Label.TextProperty, new Binding("Modified"));

                // Right-aligned within the star column, so long titles push toward the icons
                // rather than the accent bar.
                var infoStack = new StackLayout
                {
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.End,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(infoStack, 2);
                infoStack.Children.Add(titleLabel);
                infoStack.Children.Add(separatorLabel);
                infoStack.Children.Add(modifiedLabel);

                var accentBar = new Grid
                {
                    BackgroundColor = Color.FromHex("#FAB25D")
                };
                // Column 3 is 4 units wide, making this a narrow strip along the right edge.
                Grid.SetColumn(accentBar, 3);

                var contentGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                // For a 360-wide row: root padding leaves 352, border padding 350, then the fixed
                // 74 and three default 6-unit column gaps leave 258 for the info column.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
                contentGrid.Children.Add(deleteStack);
                contentGrid.Children.Add(calendarStack);
                contentGrid.Children.Add(infoStack);
                contentGrid.Children.Add(accentBar);

                // The one-unit padding lets this gray background show around the white content
                // grid, drawing a border.
                var borderGrid = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromHex("#E4E4E4"),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                borderGrid.Children.Add(contentGrid);

                // Padding of 4 on top and sides but 0 at the bottom spaces consecutive rows by 4
                // units; HeightRequest 50 includes this padding.
                var rootGrid = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    HeightRequest = 50,
                    RowSpacing = 0
                };
                rootGrid.Children.Add(borderGrid);

                // The template must return this Telerik cell type, with the layout assigned as its
                // View.
                return new ListViewTemplateCell { View = rootGrid };
            });
        }
    }
}
