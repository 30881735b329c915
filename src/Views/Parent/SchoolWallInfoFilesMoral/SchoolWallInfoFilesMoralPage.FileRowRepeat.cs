/*
 * Builds the cell for each file row of a Telerik list view: a four-column white grid holding a
 * fixed icon, the item's title, a bound type icon and a narrow coloured strip, wrapped in two
 * padded grids that draw a border and the gap between rows. Tapping the row runs OpenFileCmd from
 * the binding context of the element named "mainContent" and passes the row item's FileLocation.
 * FindMainContent finds that element by searching the name scopes of the objects in parentValues,
 * so these must be reachable when LoadDataTemplate runs.
 */
using Telerik.XamarinForms.DataControls.ListView;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MELVILIN.Views.Parent.SchoolWallInfoFilesMoral {
    public partial class SchoolWallInfoFilesMoralPage : ContentView {
        private sealed partial class ListRowTemplate {
            internal object LoadDataTemplate() {
                var fileGrid = new Grid {
                    BackgroundColor = Color.White,
                    RowSpacing = 0d
                };
                // Columns in order: a zero-width first column that holds the file icon, a star
                // column that takes all remaining width for the title, 35 units for the type icon,
                // and a 4-unit strip.
                fileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0d) });
                fileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                fileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35d) });
                fileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4d) });

                var openFileTap = new TapGestureRecognizer();
                // The source is the page element, not the row item, because the cell's binding
                // context is the list item. The path runs through that element's BindingContext,
                // so the command follows it if the context is replaced.
                openFileTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenFileCmd", source: FindMainContent()));
                // No source is given here, so this resolves against the row item, and each tap
                // passes that row's own FileLocation.
                openFileTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));
                openFileTap.NumberOfTapsRequired = 1;
                fileGrid.GestureRecognizers.Add(openFileTap);

                var fileIconLayout = new StackLayout {
                    Margin = new Thickness(5d, 0d, 5d, 0d),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(fileIconLayout, 0);
                var fileIconLabel = new Label {
                    FontSize = 18d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF0B2",
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // As a dynamic resource, the font follows later changes to the "FontAwesome"
                // resource. The glyph text needs that font to show as an icon.
                fileIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                fileIconLayout.Children.Add(fileIconLabel);
                fileGrid.Children.Add(fileIconLayout);

                var titleLayout = new StackLayout {
                    Margin = new Thickness(5d),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(titleLayout, 1);
                var titleLabel = new Label {
                    FontSize = 13d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                titleLayout.Children.Add(titleLabel);
                fileGrid.Children.Add(titleLayout);

                var typeIconLayout = new StackLayout {
                    Margin = new Thickness(5d, 0d, 5d, 0d),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(typeIconLayout, 2);
                var typeIconLabel = new Label {
                    FontSize = 20d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                typeIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                // Unlike the fixed file glyph, this icon comes from the item, so it can differ per
                // row.
                typeIconLabel.SetBinding(Label.TextProperty, new Binding("IconText"));
                typeIconLayout.Children.Add(typeIconLabel);
                fileGrid.Children.Add(typeIconLayout);

                var edgeStrip = new Grid {
                    BackgroundColor = Color.FromHex("#FAB25D")
                };
                Grid.SetColumn(edgeStrip, 3);
                fileGrid.Children.Add(edgeStrip);

                // The 1-unit padding lets the grey background show around the white file grid as a
                // one-unit border.
                var borderGrid = new Grid {
                    Padding = new Thickness(1d),
                    BackgroundColor = Color.FromHex("#E4E4E4"),
                    ColumnSpacing = 0d,
                    RowSpacing = 0d
                };
                borderGrid.Children.Add(fileGrid);

                // Heights work out as follows: 50 requested, minus 4 top and 0 bottom padding,
                // leaves 46 for the border grid. Its 1-unit padding on each side leaves 44 for the
                // file grid. With no bottom padding, the next row's 4-unit top padding forms the
                // gap between rows.
                var rowGrid = new Grid {
                    Padding = new Thickness(4d, 4d, 4d, 0d),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    HeightRequest = 50d,
                    RowSpacing = 0d
                };
                rowGrid.Children.Add(borderGrid);

                var cell = new ListViewTemplateCell();
                cell.View = rowGrid;
                return cell;
            }

            /// <summary>
            /// Walks parentValues in order, skipping objects that are not bindable or have no name
            /// scope. Returns the first element named "mainContent", or null when none matches.
            /// </summary>
            private object FindMainContent() {
                foreach (object parent in parentValues) {
                    var bindable = parent as BindableObject;
                    if (bindable == null)
                        continue;
                    INameScope scope = NameScope.GetNameScope(bindable);
                    object found = scope?.FindByName("mainContent");
                    if (found != null)
                        return found;
                }
                return null;
            }
        }
    }
}
