/*
 * Builds in code the list-view cell for one file row, as nested grids: an outer padded light-gray
 * grid, a gray grid whose 1-unit padding shows as a border, and a white inner grid holding all the
 * content. The white grid has four columns sized 0, star, 35 and 4, which hold the file icon, the
 * bound title, the bound status icon and a colored strip. Tapping the white grid runs a command
 * taken from the page's "detailsContent" element, so parentValues must hold the page before
 * LoadDataTemplate is called. Each call returns a new cell.
 */
using System.Linq;

using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Parent.TableAndSubject
{
    public partial class TableAndSubjectPage : ContentView
    {
        private sealed partial class RowTemplate
        {
            /// <summary>
            /// LoadDataTemplate searches this array for a TableAndSubjectPage, and the first match
            /// supplies the command source. If there is no match, page is null and the command
            /// binding is given a null source.
            /// </summary>
            internal object[] parentValues;

            internal TableAndSubjectPage root;

            #region mod3_page_an_page_updates

            /// <summary>
            /// Returns a new ListViewTemplateCell on each call, typed as object. The nested
            /// children are reached again below by index, so the gray grid and the white grid must
            /// stay the first child of their parents.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Outer layer: padding of 4 on every side but the bottom, a light-gray background
                // and a requested height of 50.
                var _data = new ListViewTemplateCell();
                _data.View = new Grid()
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromRgba(245, 245, 245, 255),
                    HeightRequest = 50,
                    RowSpacing = 0,
                };
                ((Grid)_data.View).Children.Add(new Grid
                {
                    Padding = 1,
                    BackgroundColor = Color.FromRgba(228, 228, 228, 255),
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                }, 0, 1, 0, 1);
                (((Grid)((Grid)_data.View).Children[0])).Children.Add(new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0,
                }, 0, 1, 0, 1);
                (((Grid)((Grid)((Grid)_data.View).Children[0]).Children[0])).ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("0"),
                });
                (((Grid)((Grid)((Grid)_data.View).Children[0]).Children[0])).ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*"),
                });
                (((Grid)((Grid)((Grid)_data.View).Children[0]).Children[0])).ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("35"),
                });
                (((Grid)((Grid)((Grid)_data.View).Children[0]).Children[0])).ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("4"),
                });

                // Tapping the row opens its file through the page's command
                var page = parentValues.OfType<TableAndSubjectPage>().FirstOrDefault();
                // Attached to the white inner grid, so a single tap anywhere on that grid fires
                // it.
                var tapGestureGridContent = new TapGestureRecognizer();
                // The path starts at BindingContext of the "detailsContent" element, so
                // OpenFileCmd is read from that element's context rather than from the row's data
                // item.
                tapGestureGridContent.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenFileCmd", source: page?.FindByName<Element>("detailsContent")));
                // This binding has no source, so FileLocation is read from the row's own data item
                // and passed as the command parameter.
                tapGestureGridContent.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));
                tapGestureGridContent.NumberOfTapsRequired = 1;
                (((Grid)((Grid)((Grid)_data.View).Children[0]).Children[0])).GestureRecognizers.Add(tapGestureGridContent);

                // A fixed glyph that reads right only in the font set below. It goes in column 0
                // of the white grid.
                var fileIconLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF0B2",
                    TextColor = Color.FromRgba(0, 0, 0, 255),
                    VerticalTextAlignment = TextAlignment.Center,
                };
                // Bound as a dynamic resource, so the font is looked up under the key
                // "FontAwesome" and follows later changes to that resource.
                fileIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                (((Grid)((Grid)((Grid)_data.View).Children[0]).Children[0])).Children.Add(new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Children = {
                            fileIconLabel,
                        },
                }, 0, 0);

                // Goes in the star column, which takes the width left after the fixed columns.
                var titleLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                // Shows the Title property of the row's data item.
                titleLabel.SetBinding(Label.TextProperty, "Title");
                (((Grid)((Grid)((Grid)_data.View).Children[0]).Children[0])).Children.Add(new StackLayout
                {
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Children = {
                            titleLabel,
                        },
                }, 1, 0);

                // Sits in the 35-wide column, two points larger than the file icon.
                var statusIconLabel = new Label
                {
                    FontSize = 20,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromRgba(0, 0, 0, 255),
                    VerticalTextAlignment = TextAlignment.Center,
                };
                statusIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                // The glyph comes per row from IconText and is drawn in the same FontAwesome
                // resource as the file icon.
                statusIconLabel.SetBinding(Label.TextProperty, "IconText");
                (((Grid)((Grid)((Grid)_data.View).Children[0]).Children[0])).Children.Add(new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Children = {
                            statusIconLabel,
                        },
                }, 2, 0);
                (((Grid)((Grid)((Grid)_data.View).Children[0]).Children[0])).Children.Add(new Grid
                {
                    BackgroundColor = Color.FromRgba(250, 178, 93, 255),
                }, 3, 0);
                // The last child added before this return is the colored strip, which fills the
                // 4-wide column 3 at the right edge of the white grid.
                return _data;
            }

            #endregion
        }
    }
}
