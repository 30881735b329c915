/*
 * Builds the visual for one row of a Telerik list of files, so that each data item shows a delete
 * icon, its title and a file-type icon inside a bordered box. The item supplies Title, IconText
 * and FileLocation. The two tap commands are found on the view models of mainContent and
 * BusyIndicator1, so those elements must have their BindingContext set before rows are tapped.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        /// <summary>
        /// Creates new recognizers, labels and grids on every call, so no two rows share controls;
        /// returns the cell typed as object.
        /// </summary>
        private object LoadDataTemplate()
        {
            // A single tap anywhere on the white row area opens the file; the binding path reaches
            // through mainContent to its view model, because the cell's own BindingContext is the
            // list item and has no OpenFileCmd.
            var openFileTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            openFileTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenFileCmd", source: mainContent));
            // With no source given, this path is resolved against the row's item, so each row
            // passes its own FileLocation to the open command.
            openFileTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));

            var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The delete command is resolved through BusyIndicator1's BindingContext instead of
            // mainContent's, so both elements must carry the view model that exposes
            // DeleteSchoolDucoment.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteSchoolDucoment", source: BusyIndicator1));
            // The command receives only the item's Title, which the delete sends as the document.
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Title"));

            // Shows a red glyph from the FontAwesome font, so the escaped text only shows as an
            // icon when that font is applied.
            var deleteIconLabel = new Label
            {
                IsVisible = true,
                Text = "\uf1f8",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromRgb(255, 0, 0),
                VerticalTextAlignment = TextAlignment.Center
            };
            // Looks up the font family by resource key when the label is shown, and updates it if
            // the resource changes; if the key is missing, the label keeps the default font.
            deleteIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var titleLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Shows the item's Title centred in the star-sized column, which is the same value the
            // delete command receives.
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

            var fileIconLabel = new Label
            {
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromRgb(0, 0, 0),
                VerticalTextAlignment = TextAlignment.Center
            };
            fileIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            // The icon glyph comes from the item's IconText, so the item chooses the character
            // shown in the FontAwesome font.
            fileIconLabel.SetBinding(Label.TextProperty, new Binding("IconText"));

            // Three nested grids draw the row: the outer light-grey grid puts 4 units of space
            // above and beside each row but none below, the middle grid draws the border, and the
            // inner white grid holds the content and the open-file tap.
            return new Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell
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
                            // The 1-unit padding lets the grey background show as a one-unit frame
                            // around the white grid inside it.
                            Padding = new Thickness(1),
                            BackgroundColor = Color.FromRgb(228, 228, 228),
                            ColumnSpacing = 0,
                            RowSpacing = 0,
                            Children =
                            {
                                new Grid
                                {
                                    // The fixed columns take 35 + 35 + 4 = 74 units and the title
                                    // column takes the rest; for a 360-wide row, 360 - 8 outer
                                    // padding - 2 border = 350, leaving 276 for the title.
                                    BackgroundColor=Color.White,
                                    RowSpacing=0,
                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(35) },
                                        new ColumnDefinition { Width = GridLength.Star },
                                        new ColumnDefinition { Width = new GridLength(35) },
                                        new ColumnDefinition { Width = new GridLength(4) }
                                    },
                                    GestureRecognizers = { openFileTap },
                                    Children =
                                    {
                                        {
                                            new StackLayout
                                            {
                                                // Column 0 carries its own delete recognizer, even
                                                // though it lies inside the white grid that also
                                                // holds the open-file tap.
                                                Margin = new Thickness(5,0,5,0),
                                                HorizontalOptions = LayoutOptions.Center,
                                                VerticalOptions = LayoutOptions.Center,
                                                GestureRecognizers = { deleteTap },
                                                Children =
                                                {
                                                    deleteIconLabel
                                                }
                                            }, 0, 0
                                        },
                                        {
                                            new StackLayout
                                            {
                                                // Centring keeps a title in the middle of column 1
                                                // whether it is short or fills the space.
                                                Margin = new Thickness(5),
                                                HorizontalOptions = LayoutOptions.Center,
                                                VerticalOptions = LayoutOptions.Center,
                                                Children =
                                                {
                                                    titleLabel
                                                }
                                            }, 1, 0
                                        },
                                        {
                                            new StackLayout
                                            {
                                                // The file-type icon sits in the 35-unit column 2,
                                                // mirroring the delete icon in column 0.
                                                Margin = new Thickness(5,0,5,0),
                                                HorizontalOptions = LayoutOptions.Center,
                                                VerticalOptions = LayoutOptions.Center,
                                                Children =
                                                {
                                                    fileIconLabel
                                                }
                                            }, 2, 0
                                        },
                                        {
                                            new Grid
                                            {
                                                // Fills the 4-unit column 3 with an orange colour,
                                                // drawing a narrow strip along the right edge of
                                                // each row.
                                                BackgroundColor = Color.FromRgb(250,178,93)
                                            }, 3, 0
                                        }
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
