/*
 * Builds the view for one file row in a Telerik list: a fixed-height cell whose nested grids hold
 * an expand glyph, the bound title, bound icon text and a narrow coloured strip. Tapping a row
 * runs OpenFileCmd from the binding context of the page's detailsContent element and passes it the
 * row's FileLocation. parentValues must be set before LoadDataTemplate is called, because that is
 * the only route to the page. Each call builds a fresh set of views, so rows never share controls.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.Subject
{
    public partial class SubjectPage : ContentView
    {
        private sealed partial class FileItemTemplate
        {
            /// <summary>The page the rows are built for, as XamlC hands it: its names.</summary>
            internal object[] parentValues;

            /// <summary>
            /// Returns a new ListViewTemplateCell on every call; the list calls this once per row
            /// it realises.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The null-conditional yields null rather than throwing when parentValues holds no
                // SubjectPage; a null parentValues array itself would still throw in OfType.
                var detailsContent = parentValues.OfType<SubjectPage>().FirstOrDefault()?.FindByName<object>("detailsContent");

                var tapGesture = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };
                // The command comes from detailsContent's BindingContext, not the row's, because
                // the row's own context is the file item, which the Title, IconText and
                // FileLocation bindings below read from.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenFileCmd", source: detailsContent));
                // With no explicit source, this binding resolves against the inherited row item,
                // so each row passes its own FileLocation.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));

                // FontSizeConverter parses the invariant string as a number, so "18" gives 18.0;
                // the same applies to 13 and 20 below.
                var expandLabel = new Label()
                {
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF0B2",
                    TextColor = new Color(0.0, 0.0, 0.0, 1.0),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource is looked up in the resources in scope and re-applied if the
                // "FontAwesome" entry changes later.
                expandLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

                var titleLabel = new Label()
                {
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("13"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Text follows the item's Title property and updates when that property raises
                // change notification.
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

                var iconLabel = new Label()
                {
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("20"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = new Color(0.0, 0.0, 0.0, 1.0),
                    VerticalTextAlignment = TextAlignment.Center
                };
                iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                // The glyph shown is data-driven: the item's IconText is rendered in the same
                // resource font.
                iconLabel.SetBinding(Label.TextProperty, new Binding("IconText"));

                var contentGrid = new Grid()
                {
                    BackgroundColor = (Color)Color.White,
                    RowSpacing = (double)0,
                    ColumnDefinitions =
                    {
                      new ColumnDefinition()
                      {
                        // A width of 0 gives column 0 no space, so the expand glyph placed there
                        // gets zero layout width; the star column takes whatever the 35- and
                        // 4-unit columns leave.
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("0")
                      },
                      new ColumnDefinition()
                      {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")
                      },
                      new ColumnDefinition()
                      {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("35")
                      },
                      new ColumnDefinition()
                      {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("4")
                      }
                    },
                    GestureRecognizers =
                    {
                      tapGesture
                    },
                    Children =
                    {
                      {
                        new StackLayout()
                        {
                          // Thickness arguments are left, top, right, bottom, so this pads only
                          // horizontally.
                          Margin = new Thickness(5.0, 0.0, 5.0, 0.0),
                          HorizontalOptions = LayoutOptions.Center,
                          VerticalOptions = LayoutOptions.Center,
                          Children =
                          {
                            expandLabel
                          }
                        }, 0, 0
                      },
                      {
                        new StackLayout()
                        {
                          // A single value applies 5 units on all four sides.
                          Margin = new Thickness(5.0),
                          HorizontalOptions = LayoutOptions.Center,
                          VerticalOptions = LayoutOptions.Center,
                          Children =
                          {
                            titleLabel
                          }
                        }, 1, 0
                      },
                      {
                        new StackLayout()
                        {
                          // Horizontal-only margin keeps the icon centred in its 35-unit column.
                          Margin = new Thickness(5.0, 0.0, 5.0, 0.0),
                          HorizontalOptions = LayoutOptions.Center,
                          VerticalOptions = LayoutOptions.Center,
                          Children =
                          {
                            iconLabel
                          }
                        }, 2, 0
                      },
                      {
                        new Grid()
                        {
                          // Empty grid whose only job is to fill the 4-unit column with this
                          // colour as a strip at the right edge.
                          BackgroundColor = (Color) new Color(0.9803921580314636, 0.6980392336845398, 0.364705890417099, 1.0)
                        }, 3, 0
                      }
                    }
                };

                // HeightRequest 50 with padding 4 on left, top and right but 0 at the bottom
                // leaves a 4-unit gap above each row.
                var sample = new Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell()
                {
                    View = new Grid()
                    {
                        Padding = new Thickness((double)4, (double)4, (double)4, (double)0),
                        BackgroundColor = (Color)new Color(0.9607843160629272, 0.9607843160629272, 0.9607843160629272, 1.0),
                        HeightRequest = (double)50,
                        RowSpacing = (double)0,
                        Children =
                        {
                          new Grid()
                          {
                            // The 1-unit padding lets this darker grey show around the white
                            // contentGrid as a thin border.
                            Padding = new Thickness((double)1),
                            BackgroundColor = (Color)new Color(0.8941176533699036, 0.8941176533699036, 0.8941176533699036, 1.0),
                            ColumnSpacing = (double)0,
                            RowSpacing = (double)0,
                            Children =
                            {
                              contentGrid
                            }
                          }
                        }
                    }
                };
                // Typed as object because the caller consumes it as a generic template result.
                return sample;
            }
        }
    }
}
