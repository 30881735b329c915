/*
 * Builds in code the visual tree for one staff news card, with every view bound by property name
 * to whatever binding context the returned view later receives. CreateStaffItem nests grids into a
 * two-row card. The top row is a 195-high image with a date badge and a dark title strip laid over
 * it. The bottom row holds the title and description text. WithBinding attaches each binding
 * inline so views can sit directly inside collection initializers. The IsMoreDetailsVisible
 * property controls both the strip and the bottom row, the strip through the "inverter" converter
 * and the row directly.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace MELVILIN.Views.NonTeachingStaff.Home
{
	public partial class HomePage : ContentView
	{
	    /// <summary>
	    /// Returns the root Grid typed as object and sets no binding context, so the Image,
	    /// PublishDate, Title, Description and IsMoreDetailsVisible paths only resolve once the
	    /// caller assigns or inherits a context.
	    /// </summary>
	    object CreateStaffItem()
	    {
            // The view's own resources are checked first, and the application-wide dictionary is
            // the fallback. The indexer there expects an "inverter" key to exist, and the later
            // cast requires the value to be an IValueConverter.
            object inverter;
            if (!Resources.TryGetValue("inverter", out inverter))
                inverter = Application.Current.Resources["inverter"];

            // The outer padding leaves a light grey margin on the top and sides but none at the
            // bottom.
            var innerGrid = new Grid
            {
                Padding = new Thickness(8, 12, 8, 0),
                BackgroundColor = Color.FromRgba(245, 245, 245, 255),
                RowSpacing = 0,
                Children =
                {
                    new Grid
                    {
                        // Row 0 is fixed at 195, matching the image's HeightRequest, so the
                        // picture area keeps a constant height. Row 1 is Auto and sizes to the
                        // details grid placed in it below.
                        RowDefinitions =
                        {
                            new RowDefinition {Height = new GridLength(195)},
                            new RowDefinition {Height = GridLength.Auto}
                        },
                        Padding = new Thickness(1),
                        RowSpacing = 0,
                        BackgroundColor = Color.FromRgba(255, 255, 255, 255),
                        Children =
                        {
                            {
                                new Grid
                                {
                                    // Children here have no row or column set, so all of them
                                    // share cell 0,0 and overlap in order. The image sits at the
                                    // back, the badge above it at the top left, and the title
                                    // strip on top at the bottom edge. The grey background shows
                                    // wherever the image leaves the cell uncovered.
                                    BackgroundColor = Color.FromRgba(228, 228, 228, 255),
                                    Padding = new Thickness(0),
                                    Children =
                                    {
                                        WithBinding(new CachedImage
                                        {
                                            Aspect = Aspect.AspectFill,
                                            DownsampleToViewSize = true,
                                            HeightRequest = 195
                                        }, CachedImage.SourceProperty, "Image"),
                                        new Grid
                                        {
                                            Margin = new Thickness(0, 10, 0, 0),
                                            BackgroundColor = Color.Transparent,
                                            HorizontalOptions = LayoutOptions.Start,
                                            VerticalOptions = LayoutOptions.Start,
                                            Children =
                                            {
                                                new SvgCachedImage
                                                {
                                                    // The SVG and the date label are both in a
                                                    // single-cell grid, so the label is drawn over the
                                                    // 110-wide bookmark graphic. The label's 10-unit
                                                    // left margin offsets the text onto the badge, and
                                                    // the white text is meant to sit on the graphic.
                                                    BackgroundColor = Color.Transparent,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    Source = "bookmark2.svg",
                                                    VerticalOptions = LayoutOptions.Start,
                                                    WidthRequest = 110
                                                },
                                                WithBinding(new Label
                                                {
                                                    Margin = new Thickness(10,0,0,0),
                                                    FontSize = 12,
                                                    TextColor = Color.White,
                                                    VerticalTextAlignment = TextAlignment.Center
                                                }, Label.TextProperty, "PublishDate")
                                            }
                                        },
                                        WithBinding(new Grid
                                        {
                                           BackgroundColor = Color.FromRgba(0, 0, 0, 255),
                                           HeightRequest=27,
                                           RowSpacing = 0,
                                           VerticalOptions = LayoutOptions.End,
                                           Opacity = 0.77,
                                           Children =
                                            {
                                                WithBinding(new Label
                                                {
                                                    Margin = new Thickness(10,0,10,0),
                                                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                                                    HorizontalTextAlignment = TextAlignment.End,
                                                    LineBreakMode = LineBreakMode.NoWrap,
                                                    TextColor = Color.FromRgba(255,255,255,255),
                                                    VerticalTextAlignment = TextAlignment.Center
                                                }, Label.TextProperty, "Title")
                                            }
                                        }, VisualElement.IsVisibleProperty, "IsMoreDetailsVisible", (IValueConverter)inverter)
                                    }
                                }, 0, 0
                            },
                            {
                                WithBinding(new Grid
                                {
                                    BackgroundColor = Color.FromRgba(255, 255, 255, 255),
                                    RowSpacing = 0,
                                    Children =
                                    {
                                        new Grid
                                        {
                                            // This grid has three rows: Auto for the title, a
                                            // fixed 4-unit spacer in row 1 that has no child, and
                                            // Auto for the description. The children below are
                                            // placed in rows 0 and 2 through the (view, column,
                                            // row) initializer form.
                                            Padding = new Thickness(10,5,10,5),
                                            RowSpacing = 0,
                                            RowDefinitions =
                                            {
                                                new RowDefinition {Height = GridLength.Auto},
                                                new RowDefinition {Height = new GridLength(4)},
                                                new RowDefinition {Height = GridLength.Auto}
                                            },
                                            Children =
                                            {
                                                {
                                                    new StackLayout
                                                    {
                                                        // The title area is requested at 35 high while its
                                                        // label is allowed to wrap. The same Title binding
                                                        // also feeds the single-line label in the image
                                                        // strip, which shows instead of this row depending
                                                        // on IsMoreDetailsVisible.
                                                        HeightRequest=35,
                                                        Children=
                                                        {
                                                               WithBinding(new Label
                                                                {
                                                                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                                                                    HorizontalTextAlignment = TextAlignment.End,
                                                                    LineBreakMode = LineBreakMode.WordWrap,
                                                                    TextColor = Color.FromRgba(0, 0, 0, 255),
                                                                }, Label.TextProperty, "Title")
                                                            }
                                                    }, 0, 0
                                                },
                                                {
                                                    new StackLayout
                                                    {
                                                        // The description gets a 90-high area and a 10-unit
                                                        // bottom margin. Its mid-grey text and end alignment
                                                        // match the title label above.
                                                        Margin = new Thickness(0,0,0,10),
                                                        HeightRequest=90,
                                                        Children =
                                                        {
                                                             WithBinding(new Label
                                                            {
                                                                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                                                                HorizontalTextAlignment = TextAlignment.End,
                                                                LineBreakMode = LineBreakMode.WordWrap,
                                                                TextColor = Color.FromRgba(136, 136, 136, 255),
                                                            }, Label.TextProperty, "Description")
                                                        }
                                                    }, 0, 2
                                                }
                                            }
                                        }
                                    }
                                }, VisualElement.IsVisibleProperty, "IsMoreDetailsVisible"), 0, 1
                            }
                        }
                    }
                 }
            } ;

            // The same tree is rebuilt on every call, so each returned card has its own view
            // instances and bindings.
            return innerGrid;
        }

        /// <summary>
        /// The method is generic and returns the same instance it was given, so the bound view can
        /// be placed inline where a typed child is expected. The BindableObject constraint is what
        /// makes SetBinding available. When converter is omitted it stays null, and the bound value
        /// reaches the property unconverted.
        /// </summary>
        static T WithBinding<T>(T target, BindableProperty property, string path, IValueConverter converter = null) where T : BindableObject
        {
            // Only the path and converter are supplied, so the binding uses its default mode. The
            // path is resolved against the target's BindingContext, which for these views is
            // inherited from the card root.
            target.SetBinding(property, new Binding(path, converter: converter));
            return target;
        }
	}
}
