/*
 * Builds in code the row template for a Telerik list view of files. Each row is a template cell
 * whose view nests three grids: a light background, a grey one-unit border and a white content
 * area. The content area has four columns holding a fixed file glyph, the item's title, the item's
 * type glyph and an orange colour bar. Tapping the content area runs OpenFileCmd from the binding
 * context of detailsContent and passes the item's FileLocation.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Subject
{
    /// <summary>
    /// Subject Page class.
    /// </summary>
    public partial class SubjectPage : ContentView
    {
        /// <summary>
        /// Load the data template.
        /// </summary>
        /// <returns>UI element.</returns>
        private object LoadDataTemplate()
        {
            // One tap is enough; the recognizer is attached to the white content grid, so a tap on
            // any of its columns opens the file.
            var openFileTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The source is detailsContent, so the command is looked up on the page-level binding
            // context; without it the path would be resolved against the row's file item, which is
            // read here only for the parameter.
            openFileTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenFileCmd", source: detailsContent));
            // This binding has no source, so it resolves against the row's own item.
            openFileTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));

            var fileIconLabel = new Label
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uF0B2",
                TextColor = Color.FromRgba(0, 0, 0, 1.0),
                VerticalTextAlignment = TextAlignment.Center
            };
            // Dynamic resource lookup reads the "FontAwesome" entry from the resources and tracks
            // later changes to it; the escaped character in Text displays as an icon only in that
            // font.
            fileIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var titleLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The title comes from the row item's Title property and changes with it.
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

            var typeIconLabel = new Label
            {
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromRgba(0, 0, 0, 1.0),
                VerticalTextAlignment = TextAlignment.Center,
            };
            typeIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            // Unlike the fixed file glyph, the type glyph is read per item from IconText and uses
            // the same icon font.
            typeIconLabel.SetBinding(Label.TextProperty, new Binding("IconText"));

            var headerIcon = new StackLayout // header icon
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    fileIconLabel
                }
            };
            // Column indices 0 to 3 line up with the four ColumnDefinitions of the white content
            // grid built below.
            Grid.SetColumn(headerIcon, 0);

            var headerTitle = new StackLayout // header title
            {
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    titleLabel
                }
            };
            Grid.SetColumn(headerTitle, 1);

            var typeIcon = new StackLayout // type icon
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    typeIconLabel
                }
            };
            Grid.SetColumn(typeIcon, 2);

            var colourCodeBar = new Grid // colour code bar
            {
                BackgroundColor = Color.FromRgb(250, 178, 93)
            };
            // An empty Grid with only a background colour draws a solid strip that fills the last
            // column.
            Grid.SetColumn(colourCodeBar, 3);

            // The cell's View is the whole row, and HeightRequest fixes it at 50.
            return new ListViewTemplateCell
            {
                View = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromRgb(245, 245, 245),
                    HeightRequest = 50,
                    RowSpacing = 0,
                    Children =
                    {
                        new Grid
                        {
                            // One unit of padding inside the grey grid lets its colour show only
                            // around the white grid's edges, which draws the border. The outer
                            // padding of 4 on the top and sides, with none at the bottom, leaves a
                            // gap between rows.
                            Padding = new Thickness(1),
                            BackgroundColor = Color.FromRgb(228, 228, 228),
                            ColumnSpacing = 0,
                            RowSpacing = 0,
                            Children =
                            {
                                new Grid
                                {
                                    // Column widths are 0, star, 35 and 4: the title column takes
                                    // whatever width is left after the fixed columns and the
                                    // column spacing, and the colour bar is 4 wide.
                                    BackgroundColor = Color.White,
                                    RowSpacing = 0,
                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("0") },
                                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("35") },
                                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("4") }
                                    },
                                    GestureRecognizers =
                                    {
                                        openFileTap
                                    },
                                    Children =
                                    {
                                        headerIcon,
                                        headerTitle,
                                        typeIcon,
                                        colourCodeBar
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }
    }
}
