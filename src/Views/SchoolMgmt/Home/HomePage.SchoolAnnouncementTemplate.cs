/*
 * Builds, in code, the view tree for one announcement card on the home page: an image area with a
 * date badge and a title strip laid over it, and a details area with title, description and a
 * delete action. LoadDataTemplate creates a fresh tree on each call, binding to the item's Image,
 * PublishDate, Title, Description and IsMoreDetailsVisible. A converter comes from FindResource,
 * and the element named "listViewschool" from FindReference supplies the delete command and its
 * visibility flag. Both helpers search parentValues, so it must be set before LoadDataTemplate
 * runs.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MELVILIN.Views.SchoolMgmt.Home {
    public partial class HomePage : ContentView {
        private sealed partial class AnnouncementCardTemplate {
            /// <summary>The page the rows are built for, as XamlC hands it: its resources and names.</summary>
            internal object[] parentValues;

            /// <summary>
            /// Builds the card from the outside in, adding each child to its parent once
            /// configured, and returns the outer grid as the template root; bound values appear
            /// once the list gives the card an item as its BindingContext.
            /// </summary>
            internal object LoadDataTemplate() {
                // Padding of 8 left, 12 top, 8 right and 0 bottom leaves light gray around each
                // card, so stacked cards are separated by 12 units of gray.
                var cardGrid = new Grid {
                    Padding = new Thickness(8d, 12d, 8d, 0d),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    RowSpacing = 0d
                };

                var contentGrid = new Grid {
                    Padding = new Thickness(1d),
                    BackgroundColor = Color.White,
                    RowSpacing = 0d
                };
                // Row 0 is fixed at 195 units to match the image's HeightRequest; row 1 sizes to
                // the details grid.
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(195d) });
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // imageGrid defines no rows or columns, so the image, date badge and title strip
                // share one cell and draw over each other in the order they are added.
                var imageGrid = new Grid {
                    Padding = new Thickness(0d),
                    BackgroundColor = Color.FromHex("#E4E4E4")
                };
                Grid.SetRow(imageGrid, 0);

                // AspectFill crops the picture to fill the 195-unit row, and DownsampleToViewSize
                // decodes it at the view's size rather than at full resolution.
                var announcementImage = new CachedImage {
                    Aspect = Aspect.AspectFill,
                    DownsampleToViewSize = true,
                    HeightRequest = 195d
                };
                announcementImage.SetBinding(CachedImage.SourceProperty, new Binding("Image"));
                imageGrid.Children.Add(announcementImage);

                var dateGrid = new Grid {
                    Margin = new Thickness(0d, 10d, 0d, 0d),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };

                var bookmarkImage = new SvgCachedImage {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 110d
                };
                // The SVG is set through CachedImage.SourceProperty, which SvgCachedImage
                // inherits; FFImageLoading's converter turns the file name into an image source at
                // build time.
                bookmarkImage.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("bookmark2.svg"));
                dateGrid.Children.Add(bookmarkImage);

                // Shares the cell with the bookmark image, so the 10-unit left margin places the
                // white date text on top of the bookmark shape.
                var publishDateLabel = new Label {
                    Margin = new Thickness(10d, 0d, 0d, 0d),
                    FontSize = 12d,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center
                };
                publishDateLabel.SetBinding(Label.TextProperty, new Binding("PublishDate"));
                dateGrid.Children.Add(publishDateLabel);
                imageGrid.Children.Add(dateGrid);

                // End alignment pins the 27-unit dark strip to the bottom of the image.
                var titleOverlayGrid = new Grid {
                    BackgroundColor = Color.Black,
                    HeightRequest = 27d,
                    Opacity = 0.77d,
                    RowSpacing = 0d,
                    VerticalOptions = LayoutOptions.End
                };
                // Visibility is IsMoreDetailsVisible passed through the resource stored under
                // "inverter"; if that resource is missing or not an IValueConverter, the cast
                // yields null and the flag is applied unconverted.
                titleOverlayGrid.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsMoreDetailsVisible", converter: FindResource("inverter") as IValueConverter));

                var overlayTitleLabel = new Label {
                    Margin = new Thickness(10d, 0d, 10d, 0d),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center
                };
                overlayTitleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                titleOverlayGrid.Children.Add(overlayTitleLabel);
                imageGrid.Children.Add(titleOverlayGrid);
                contentGrid.Children.Add(imageGrid);

                var detailsGrid = new Grid {
                    BackgroundColor = Color.White,
                    RowSpacing = 0d
                };
                Grid.SetRow(detailsGrid, 1);
                // Bound to the same flag as the title strip, but without the converter.
                detailsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMoreDetailsVisible"));

                var detailsLayout = new Grid {
                    Padding = new Thickness(10d, 5d, 10d, 5d),
                    RowSpacing = 0d
                };
                // Row 0 holds the title, row 1 is an empty 4-unit gap, row 2 the description and
                // row 3 the 40-unit delete row.
                detailsLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                detailsLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4d) });
                detailsLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                detailsLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40d) });

                // The title and description panels request fixed heights of 35 and 90 units, so
                // their Auto rows take those sizes rather than the text's full wrapped height.
                var titlePanel = new StackLayout {
                    HeightRequest = 35d
                };
                Grid.SetRow(titlePanel, 0);

                var titleLabel = new Label {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.Black
                };
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                titlePanel.Children.Add(titleLabel);
                detailsLayout.Children.Add(titlePanel);

                var descriptionPanel = new StackLayout {
                    Margin = new Thickness(0d, 0d, 0d, 10d),
                    HeightRequest = 90d
                };
                Grid.SetRow(descriptionPanel, 2);

                var descriptionLabel = new Label {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromHex("#888888")
                };
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
                descriptionPanel.Children.Add(descriptionLabel);
                detailsLayout.Children.Add(descriptionPanel);

                // IsVisible = true is only the starting value; the binding set just below replaces
                // it.
                var deleteGrid = new Grid {
                    HeightRequest = 40d,
                    IsVisible = true
                };
                Grid.SetRow(deleteGrid, 3);
                // Shown to department heads only, as the page's view model decides.
                deleteGrid.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("BindingContext.IsShowDepartmentAddAnnouncementCmdVisible", source: FindReference("listViewschool")));

                // A tap anywhere in the 40-unit row runs the command found on the list view's
                // BindingContext, with the item's Title as the parameter, so the command receives
                // a title rather than the item itself.
                var deleteTap = new TapGestureRecognizer {
                    NumberOfTapsRequired = 1
                };
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DeleteDepartmentAnnouncment", source: FindReference("listViewschool")));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Title"));
                deleteGrid.GestureRecognizers.Add(deleteTap);

                var deleteLabel = new Label {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "حذف الاعلان",
                    TextColor = Color.Red,
                    VerticalTextAlignment = TextAlignment.Center
                };
                deleteGrid.Children.Add(deleteLabel);
                detailsLayout.Children.Add(deleteGrid);
                detailsGrid.Children.Add(detailsLayout);
                contentGrid.Children.Add(detailsGrid);
                cardGrid.Children.Add(contentGrid);
                return cardGrid;
            }

            /// <summary>
            /// Returns the value from the first parent in parentValues that is a VisualElement
            /// holding the key, so earlier entries win; otherwise falls back to the application's
            /// resources, returning null when neither has it or no application exists.
            /// </summary>
            private object FindResource(string key) {
                foreach (var parent in parentValues) {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                object applicationValue = null;
                Application.Current?.Resources?.TryGetValue(key, out applicationValue);
                return applicationValue;
            }

            /// <summary>
            /// Checks each parent's name scope in parentValues order and returns the first element
            /// registered under the name, or null when none matches.
            /// </summary>
            private object FindReference(string name) {
                foreach (var parent in parentValues) {
                    if (parent is BindableObject bindable) {
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }
        }
    }
}
