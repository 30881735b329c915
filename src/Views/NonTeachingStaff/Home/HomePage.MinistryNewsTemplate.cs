/*
 * Builds, in code, the card shown for each item of a news list, with every visual bound to
 * properties of that item. The top of the card is a 195-high cover image bound to Image. A
 * bookmark-style date badge and a dark translucent title strip are laid over the cover. Below it
 * sits a white panel with the title, the description and a tappable details caption. The strip is
 * bound to IsMoreDetailsVisible through the converter stored under the key inverter, and the panel
 * is bound to the same property without it. Tapping the caption runs OpenExternalLinkCmd from
 * MainGrd's binding context, passing the item's Link.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace MELVILIN.Views.NonTeachingStaff.Home
{
    public partial class HomePage : ContentView
    {
        /// <summary>
        /// The factory lambda builds a new view tree each time the template is used, so no view is
        /// shared between items. Each binding path resolves against the item that becomes the
        /// view's BindingContext.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                object inverter;
                // Looks in this view's resources first, then in the application's. If neither
                // holds the key, inverter is null, the "as IValueConverter" cast below yields
                // null, and the strip's binding then runs without a converter.
                if (!Resources.TryGetValue("inverter", out inverter))
                    Application.Current.Resources.TryGetValue("inverter", out inverter);

                // The bookmark graphic, fixed at 110 wide, is the backdrop for the date. Neither
                // child sets a row or column, so the date label draws over the graphic in the same
                // cell.
                var thumbnailImage = new SvgCachedImage
                {
                    BackgroundColor = Color.Transparent,
                    Source = "bookmark2.svg",
                    HorizontalOptions = LayoutOptions.Start,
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
                // No StringFormat is given, so the label shows PublishDate's default text form.
                dateLabel.SetBinding(Label.TextProperty, "PublishDate");

                // The top margin of 10 moves the badge down from the cover's top edge. Start
                // alignment on both axes keeps the badge sized to its content instead of
                // stretching over the cover.
                var dateOverlayGrid = new Grid
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start ,

                    Children =
                {
                    thumbnailImage,
                    dateLabel
                }
                };

                // DownsampleToViewSize makes the image decode at roughly the view's size. The
                // height of 195 matches headerGrid's first row, and AspectFill crops the image to
                // fill that area.
                var coverImage = new CachedImage
                {
                    DownsampleToViewSize = true,
                    HeightRequest = 195,
                    Aspect = Aspect.AspectFill
                };
                coverImage.SetBinding(CachedImage.SourceProperty, "Image");

                var overlayTitleLabel = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center
                };
                overlayTitleLabel.SetBinding(Label.TextProperty, "Title");

                // A black background at 0.77 opacity gives a translucent strip 27 high. End
                // alignment pins it to the bottom of the cover cell that it shares.
                var titleOverlayGrid = new Grid
                {
                    BackgroundColor = Color.FromRgb(0, 0, 0),
                    HeightRequest = 27,
                    Opacity = 0.77,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.End,
                    Children = { overlayTitleLabel }
                };
                titleOverlayGrid.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsMoreDetailsVisible", converter: inverter as IValueConverter));

                // The cover, badge and strip all sit in one cell, so later children draw over
                // earlier ones: cover, then badge, then strip. The grey background shows wherever
                // no image is drawn.
                var thumbnailGrid = new Grid
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    BackgroundColor = Color.FromRgb(228, 228, 228),
                    Children =
                    {
                        coverImage,
                        dateOverlayGrid,
                        titleOverlayGrid
                    }
                };

                // This title label wraps words, while the strip's copy of the title stays on one
                // line.
                var titleLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromRgb(0, 0, 0)
                };
                titleLabel.SetBinding(Label.TextProperty, "Title");

                var descriptionLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromRgb(136,136,136)
                };
                descriptionLabel.SetBinding(Label.TextProperty, "Description");

                var detailsTapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The command is read from MainGrd's BindingContext because the template's own
                // context is the list item. The tap passes the item's Link as the parameter.
                detailsTapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.OpenExternalLinkCmd", source: MainGrd));
                detailsTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Link");

                var detailsGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0,
                    Children =
                    {
                        new Grid
                        {
                            // The rows hold the title (Auto), a 4-unit gap, the description (Auto)
                            // and a 40-high row for the 30-high tap area.
                            Padding = new Thickness(10, 5, 10, 5),
                            RowSpacing = 0,
                            RowDefinitions =
                            {
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = 4  },
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = 40  }
                            },
                            Children =
                            {
                                {
                                    new StackLayout
                                    {
                                        // A fixed height request of 35 reserves space for the
                                        // title. The description's StackLayout below asks for 70
                                        // plus a bottom margin of 10.
                                        HeightRequest = 35,
                                        Children = { titleLabel }
                                    },
                                    0, 0
                                },

                                {
                                    new StackLayout
                                    {
                                        Margin = new Thickness(0, 0, 0, 10),
                                        HeightRequest = 70,
                                        Children = { descriptionLabel }
                                    },
                                    0, 2
                                },

                                {
                                    new Grid
                                    {
                                        // The gesture is attached to the grid, so a tap anywhere
                                        // in its 30-high area fires the command, not only a tap on
                                        // the caption text.
                                        HeightRequest = 30,
                                        GestureRecognizers = { detailsTapGesture },
                                        Children =
                                        {
                                            new Label
                                            {
                                                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                                                HorizontalTextAlignment = TextAlignment.Center,
                                                Text = "التفاصيل",
                                                TextColor = Color.FromRgb(85,187,210),
                                                VerticalTextAlignment = TextAlignment.Center
                                            }
                                        }
                                    },
                                    0, 3
                                }
                            }
                        }
                    }
                };
                // headerGrid's second row is sized Auto, so when this panel is hidden the card
                // shrinks to the cover row alone.
                detailsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsMoreDetailsVisible");

                var headerGrid = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.White,
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition {Height = 195},
                        new RowDefinition {Height = GridLength.Auto}
                    },
                    Children =
                    {
                        { thumbnailGrid, 0, 0 },
                        { detailsGrid, 0, 1 }
                    }
                };

                // The light grey background and padding of 8, 12, 8, 0 frame each white card.
                // Because bottom padding is zero, the gap between cards comes only from the 12 at
                // each card's top.
                var cardGrid = new Grid
                {
                    Padding = new Thickness(8, 12, 8, 0),
                    BackgroundColor = Color.FromRgb(245, 245, 245), 
                    RowSpacing = 0,
                    Children = { headerGrid }
                };

                return cardGrid;
            });
        }
    }
}
