/*
 * Builds one home-page card in code. The top row is a 195-unit image area overlaid with a bookmark
 * badge, the publish date and a dark title bar. The bottom row shows the title and description.
 * The image and every label are bound by property name (Image, PublishDate, Title, Description,
 * IsMoreDetailsVisible) to whatever binding context the returned tree gets. IsMoreDetailsVisible
 * drives both the details row, bound directly, and the overlay bar, bound through the converter
 * that FindResource looks up under "inverter". FindResource searches parentValues first, so that
 * array must be filled before LoadDataTemplate runs for element-level resources to be found.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Home
{
    public partial class HomePage : ContentView
    {
        private sealed partial class HomeItemTemplate
        {
            /// <summary>
            /// Elements searched in array order by FindResource; when null, only application
            /// resources are consulted.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Each call builds and returns a new outer Grid with fresh controls; nothing is cached
            /// between calls.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var _rsItem = new Grid()
                {
                    Padding = new Thickness(8, 12, 8, 0),
                    BackgroundColor = Color.WhiteSmoke,
                    RowSpacing = 0
                };

                var _cfCardItem = new Grid()
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                // Row 0 is fixed at 195 to match the image's HeightRequest; row 1 sizes to the
                // details content.
                _cfCardItem.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(195) });
                _cfCardItem.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                var _gImageGridContainer = new Grid()
                {
                    Padding = 0,
                    BackgroundColor = Color.FromRgb(228, 228, 228)
                };
                // This grid has no row definitions, so the image, badge container and title bar
                // all share one cell, with later children drawn on top of earlier ones.
                Grid.SetRow(_gImageGridContainer, 0);

                var _image = new CachedImage()
                {
                    Aspect = Aspect.AspectFill,
                    DownsampleToViewSize = true,
                    HeightRequest = 195
                };
                _image.SetBinding(CachedImage.SourceProperty, "Image");
                _gImageGridContainer.Children.Add(_image);

                var _grdIRecommendContainer = new Grid()
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                // The badge is added before the date label, so the white date text is drawn over
                // the 110-wide badge in the same cell.
                _grdIRecommendContainer.Children.Add(new SvgCachedImage()
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    Source = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("bookmark2.svg") as ImageSource,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 110
                });
                var _publishDate = new Label()
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 12,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center
                };
                _publishDate.SetBinding(Label.TextProperty, "PublishDate");
                _grdIRecommendContainer.Children.Add(_publishDate);
                _gImageGridContainer.Children.Add(_grdIRecommendContainer);

                // With VerticalOptions End and a 27-unit height, the semi-transparent bar sits
                // along the bottom of the 195-unit image.
                var _gPerson = new Grid()
                {
                    BackgroundColor = Color.Black,
                    HeightRequest = 27,
                    Opacity = 0.77,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.End
                };
                // If FindResource returns null, or an object that is not an IValueConverter, the
                // cast gives null. The binding then passes IsMoreDetailsVisible through
                // unconverted.
                _gPerson.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMoreDetailsVisible", converter: FindResource("inverter") as IValueConverter));
                var _barTitle = new Label()
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center
                };
                _barTitle.SetBinding(Label.TextProperty, "Title");
                _gPerson.Children.Add(_barTitle);
                _gImageGridContainer.Children.Add(_gPerson);
                _cfCardItem.Children.Add(_gImageGridContainer);

                var _gDetailsContainer = new Grid()
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                Grid.SetRow(_gDetailsContainer, 1);
                // Bound without a converter, unlike the overlay bar. When this row is hidden, its
                // Auto-height row takes no space and the card shrinks to the image row.
                _gDetailsContainer.SetBinding(VisualElement.IsVisibleProperty, "IsMoreDetailsVisible");

                var _gAgentItemsContainer = new Grid()
                {
                    Padding = new Thickness(10, 5, 10, 5),
                    RowSpacing = 0
                };
                _gAgentItemsContainer.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // Row 1 is an empty fixed 4-unit gap between the title in row 0 and the
                // description in row 2.
                _gAgentItemsContainer.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(4) });
                _gAgentItemsContainer.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                // A fixed height keeps the title area the same size for every item, whatever the
                // length of the wrapped text.
                var _titleStack = new StackLayout()
                {
                    HeightRequest = 35
                };
                Grid.SetRow(_titleStack, 0);
                var _title = new Label()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.Black
                };
                _title.SetBinding(Label.TextProperty, "Title");
                _titleStack.Children.Add(_title);
                _gAgentItemsContainer.Children.Add(_titleStack);

                // A fixed height of 90 plus a 10-unit bottom margin gives each description the
                // same block size.
                var _descriptionStack = new StackLayout()
                {
                    Margin = new Thickness(0, 0, 0, 10),
                    HeightRequest = 90
                };
                Grid.SetRow(_descriptionStack, 2);
                var _description = new Label()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromRgb(136, 136, 136)
                };
                _description.SetBinding(Label.TextProperty, "Description");
                _descriptionStack.Children.Add(_description);
                _gAgentItemsContainer.Children.Add(_descriptionStack);

                _gDetailsContainer.Children.Add(_gAgentItemsContainer);
                _cfCardItem.Children.Add(_gDetailsContainer);
                _rsItem.Children.Add(_cfCardItem);
                return _rsItem;
            }

            /// <summary>
            /// Returns the first value stored under key in the Resources of the VisualElement
            /// entries of parentValues, in array order; entries that are not VisualElements are
            /// skipped. For example, if parentValues is [page, grid] and both hold "inverter", the
            /// page's value wins. Otherwise the lookup falls back to application resources, then
            /// returns null.
            /// </summary>
            object FindResource(string key)
            {
                object value;
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        var element = parent as VisualElement;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
                            return value;
                    }
                }
                // Checked only after every parent misses, so element-level resources override
                // application ones.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }
    }
}
