/*
 * Builds, in code, the cell template for one file row of a Telerik list view: a tappable delete
 * glyph, the file title, a file-type glyph, and a narrow orange strip, nested inside border and
 * spacing grids. Each tap recognizer takes its command from the page's binding context through
 * BusyIndicator21, and its parameter from the row's own data item.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.TasksAndFiles
{
    public partial class TasksAndFilesPage : ContentView
    {
        /// <summary>
        /// Each call builds a new view tree with its own recognizers and returns it wrapped in a
        /// ListViewTemplateCell, typed as object.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command binding's source is BusyIndicator21, so "BindingContext.DeleteDocument"
            // resolves against the page's context rather than the row. The parameter binding has
            // no source, so it resolves against the row item and passes its Title.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteDocument", source: BusyIndicator21));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Title"));

            var deleteLabel = new Label
            {
                FontSize = 18d,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uf014",
                TextColor = Color.FromRgb(255, 0, 0),
                VerticalTextAlignment = TextAlignment.Center
            };
            // The font family is looked up by the resource key "FontAwesome" at runtime, so the
            // glyph in Text depends on that resource being defined.
            deleteLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var deleteLayout = new StackLayout
            {
                Margin = new Thickness(5d, 0d, 5d, 0d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = { deleteLabel }
            };
            deleteLayout.GestureRecognizers.Add(deleteTap);
            // Goes in the first 35-unit column of contentGrid.
            Grid.SetColumn(deleteLayout, 0);

            var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Both the title and the icon call OpenFileCmd with the item's FileLocation, so
            // tapping either one opens the same file.
            titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenFileCmd", source: BusyIndicator21));
            titleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));

            var titleLabel = new Label
            {
                FontSize = 13d,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

            var titleLayout = new StackLayout
            {
                Margin = new Thickness(5d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = { titleLabel }
            };
            titleLayout.GestureRecognizers.Add(titleTap);
            Grid.SetColumn(titleLayout, 1);

            var iconTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            iconTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenFileCmd", source: BusyIndicator21));
            iconTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));

            var iconLabel = new Label
            {
                FontSize = 20d,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromRgb(0, 0, 0),
                VerticalTextAlignment = TextAlignment.Center
            };
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            // The glyph comes from each item's IconText, which is drawn with the same FontAwesome
            // resource.
            iconLabel.SetBinding(Label.TextProperty, new Binding("IconText"));

            var iconLayout = new StackLayout
            {
                Margin = new Thickness(5d, 0d, 5d, 0d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = { iconLabel }
            };
            iconLayout.GestureRecognizers.Add(iconTap);
            Grid.SetColumn(iconLayout, 2);

            var accentGrid = new Grid { BackgroundColor = Color.FromRgb(250, 178, 93) };
            // Fills the 4-unit last column as a colored accent strip on the row's right edge.
            Grid.SetColumn(accentGrid, 3);

            // The title column gets what the fixed columns leave. ColumnSpacing is not set here,
            // so Grid's default of 6 applies. At 300 units wide the title gets 300 − 74 − 3×6 =
            // 208.
            var contentGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0d,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(35d) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(35d) },
                    new ColumnDefinition { Width = new GridLength(4d) }
                }
            };
            contentGrid.Children.Add(deleteLayout);
            contentGrid.Children.Add(titleLayout);
            contentGrid.Children.Add(iconLayout);
            contentGrid.Children.Add(accentGrid);

            // The 1-unit padding lets the gray background show around the white contentGrid as a
            // border.
            var borderGrid = new Grid
            {
                Padding = new Thickness(1d),
                BackgroundColor = Color.FromRgb(228, 228, 228),
                ColumnSpacing = 0d,
                RowSpacing = 0d
            };
            borderGrid.Children.Add(contentGrid);

            // Top padding with no bottom padding leaves a 4-unit gap above each row. Of the
            // 50-unit height, 46 remains, and 44 of that is left for the content inside the
            // border.
            var rowGrid = new Grid
            {
                Padding = new Thickness(4d, 4d, 4d, 0d),
                BackgroundColor = Color.FromRgb(245, 245, 245),
                HeightRequest = 50d,
                RowSpacing = 0d
            };
            rowGrid.Children.Add(borderGrid);

            return new ListViewTemplateCell { View = rowGrid };
        }
    }
}
