/*
 * Builds, in code, the visual tree for one news card: a 195-unit image area with a bookmark badge
 * showing the publish date and a dark title strip, above a white area holding the title and
 * description. LoadDataTemplate creates every view fresh on each call and returns the outer grid,
 * with bindings resolved against the item's binding context (Image, PublishDate, Title,
 * Description, IsMoreDetailsVisible). The title strip's visibility passes through a converter
 * found by FindResource, which searches parentValues before falling back to application resources,
 * while the details area binds to the same property directly.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.NonTeachingStaff.Home
{
    [XamlFilePath("Views\\NonTeachingStaff\\Home\\HomePage.xaml")]
    public partial class HomePage : ContentView
    {
        private sealed partial class ItemTemplateLoader
        {
            /// <summary>
            /// Elements searched in array order for resources; when null, lookups go straight to
            /// the application dictionary.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // Computed once per call and shared by the three small labels; the actual size
                // depends on the platform.
                var microFontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

                var coverImage = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    DownsampleToViewSize = true,
                    HeightRequest = 195
                };
                // Height 195 matches the card's first fixed row, and downsampling decodes the
                // bound image at roughly view size rather than full resolution.
                coverImage.SetBinding(CachedImage.SourceProperty, "Image");

                // The SVG source comes from a fixed file name through the converter, and the badge
                // sits in the same cell as the date label, so the date text draws over it.
                var bookmarkImage = new SvgCachedImage
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("bookmark2.svg"),
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 110
                };

                var dateLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 12,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center
                };
                dateLabel.SetBinding(Label.TextProperty, "PublishDate");

                // No row or column definitions, so both children share one cell and overlap in the
                // order added.
                var bookmarkGrid = new Grid
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Children = { bookmarkImage, dateLabel }
                };

                var overlayTitleLabel = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    FontSize = microFontSize,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center
                };
                overlayTitleLabel.SetBinding(Label.TextProperty, "Title");

                // VerticalOptions End pins the strip to the bottom of the image area, and 0.77
                // opacity lets the picture show through behind the title.
                var titleStrip = new Grid
                {
                    BackgroundColor = Color.Black,
                    HeightRequest = 27,
                    Opacity = 0.77,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.End,
                    Children = { overlayTitleLabel }
                };
                // The converter is fetched while the template is being built, so the key must
                // already exist in a parent or application dictionary at that moment.
                titleStrip.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsMoreDetailsVisible", converter: (IValueConverter)FindResource("inverter")));

                // Cover image, badge and strip all share one cell; later children are drawn on top
                // of earlier ones.
                var imageArea = new Grid
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.FromHex("#E4E4E4"),
                    Children = { coverImage, bookmarkGrid, titleStrip }
                };
                Grid.SetRow(imageArea, 0);

                var titleLabel = new Label
                {
                    FontSize = microFontSize,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.Black
                };
                titleLabel.SetBinding(Label.TextProperty, "Title");

                var titleStack = new StackLayout
                {
                    HeightRequest = 35,
                    Children = { titleLabel }
                };
                // Title goes in row 0 and description in row 2 of detailsContent, leaving row 1 as
                // a fixed 4-unit gap between them.
                Grid.SetRow(titleStack, 0);

                var descriptionLabel = new Label
                {
                    FontSize = microFontSize,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromHex("#888888")
                };
                descriptionLabel.SetBinding(Label.TextProperty, "Description");

                var descriptionStack = new StackLayout
                {
                    Margin = new Thickness(0, 0, 0, 10),
                    HeightRequest = 90,
                    Children = { descriptionLabel }
                };
                Grid.SetRow(descriptionStack, 2);

                var detailsContent = new Grid
                {
                    Padding = new Thickness(10, 5, 10, 5),
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = new GridLength(4) },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    Children = { titleStack, descriptionStack }
                };

                var detailsArea = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0,
                    Children = { detailsContent }
                };
                // Placed in the card's second, auto-sized row, directly under the 195-unit image
                // row.
                Grid.SetRow(detailsArea, 1);
                detailsArea.SetBinding(VisualElement.IsVisibleProperty, "IsMoreDetailsVisible");

                var card = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.White,
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(195) },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    Children = { imageArea, detailsArea }
                };

                // The outer grid's 8/12/8 padding on a light grey background leaves a border
                // around the white card, and the card's own 1-unit padding frames its contents.
                return new Grid
                {
                    Padding = new Thickness(8, 12, 8, 0),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    RowSpacing = 0,
                    Children = { card }
                };
            }

            private object FindResource(string key)
            {
                // The first parent whose dictionary holds the key wins, so a nearer element can
                // override the application value.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // Entries that are not visual elements, or that have no resource
                        // dictionary, are skipped.
                        if (parent is VisualElement element && element.Resources != null
                            && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                // Reached when parentValues is null or no parent has the key; the dictionary
                // indexer throws for a key that is missing here too.
                return Application.Current.Resources[key];
            }
        }
    }
}
