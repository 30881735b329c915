/*
 * Builds in code the view tree for one department announcement card. The top part is an image with
 * a bookmark SVG and publish date over it, plus a dark title strip; below it is a details area
 * with the title, the description and a delete action. LoadDataTemplate binds most views to the
 * item's own properties. The delete command and the delete row's visibility bind instead to the
 * binding context of an element named "MainGrd", which is found through parentValues. FindResource
 * and FindReference both walk parentValues, so that array must be assigned before LoadDataTemplate
 * runs, or the foreach loops throw a NullReferenceException.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

namespace MELVILIN.Views.NonTeachingStaff.Home
{
	public partial class HomePage : ContentView
	{
        private sealed partial class AnnouncementItemTemplate
        {
            /// <summary>
            /// Ancestor objects searched in array order when resolving resources and named
            /// elements; the first ancestor that yields a match wins.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // Looked up once and used as the binding source for both delete bindings, so those
                // bindings read the page's context rather than the announcement item.
                var MainGrd = FindReference("MainGrd");

                // Height 195 matches the fixed 195-unit first row of the card grid.
                // DownsampleToViewSize decodes the picture at the view's size rather than at full
                // resolution.
                var AnnouncementImage = new CachedImage()
                {
                    Aspect = Aspect.AspectFill,
                    DownsampleToViewSize = true,
                    HeightRequest = 195,
                };
                AnnouncementImage.SetBinding(CachedImage.SourceProperty, "Image");

                var PublishDateLabel = new Label()
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 12,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center
                };
                PublishDateLabel.SetBinding(Label.TextProperty, "PublishDate");

                var ImageTitleLabel = new Label()
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = Color.FromRgb(255, 255, 255),
                    VerticalTextAlignment = TextAlignment.Center
                };
                ImageTitleLabel.SetBinding(Label.TextProperty, "Title");

                var ImageTitleGrd = new Grid()
                {
                    BackgroundColor = Color.FromRgb(0, 0, 0),
                    HeightRequest = 27,
                    Opacity = 0.77,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.End,
                    Children =
                    {
                        ImageTitleLabel
                    }
                };
                // The strip's visibility passes IsMoreDetailsVisible through the converter stored
                // under the key "inverter". DataGrd binds the same property with no converter.
                ImageTitleGrd.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMoreDetailsVisible", converter: (IValueConverter)FindResource("inverter")));

                // This grid has no row or column definitions, so every child shares one cell and
                // they overlap. Later children draw on top: the image is the backdrop, the
                // bookmark and date sit at the top-left, and the title strip sits at the bottom
                // because of VerticalOptions End.
                var ImageAnnouncementGrd = new Grid()
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.FromRgb(228, 228, 228),
                    Children =
                    {
                        AnnouncementImage,
                        new Grid()
                        {
                            Margin = new Thickness(0, 10, 0, 0),
                            BackgroundColor = Color.Transparent,
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.Start,
                            Children =
                            {
                                new SvgCachedImage()
                                {
                                    // The SVG and PublishDateLabel share the single cell of this
                                    // inner grid, so the date text lies over the bookmark graphic.
                                    BackgroundColor = Color.Transparent,
                                    HorizontalOptions = LayoutOptions.Start,
                                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("bookmark2.svg"),
                                    VerticalOptions = LayoutOptions.Start,
                                    WidthRequest = 110,
                                },
                                PublishDateLabel
                            }
                        },
                        ImageTitleGrd
                    }
                };
                // Row 0 of the card grid is fixed at 195 units, the same height as the image.
                Grid.SetRow(ImageAnnouncementGrd, 0);

                var TitleLabel = new Label()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromRgb(0, 0, 0)
                };
                TitleLabel.SetBinding(Label.TextProperty, "Title");

                var TitleStack = new StackLayout()
                {
                    HeightRequest = 35,
                    Children =
                    {
                        TitleLabel
                    }
                };
                // The details grid has four rows: title (Auto), a 4-unit spacer, description
                // (Auto), and the 40-unit delete row.
                Grid.SetRow(TitleStack, 0);

                var DescriptionLabel = new Label()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromRgb(136, 136, 136)
                };
                DescriptionLabel.SetBinding(Label.TextProperty, "Description");

                var DescriptionStack = new StackLayout()
                {
                    Margin = new Thickness(0, 0, 0, 10),
                    HeightRequest = 90,
                    Children =
                    {
                        DescriptionLabel
                    }
                };
                // Row 2 leaves row 1 empty as the 4-unit gap under the title.
                Grid.SetRow(DescriptionStack, 2);

                var DeleteTapGesture = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };
                // The path starts with "BindingContext." because the source is MainGrd itself, so
                // the command is taken from MainGrd's context and not from this item.
                DeleteTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteDepartmentAnnouncment", source: MainGrd));
                // The command receives the item's Title string as its parameter, not the item
                // object.
                DeleteTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Title");

                var DeleteAnnouncementGrd = new Grid()
                {
                    HeightRequest = 30,
                    GestureRecognizers =
                    {
                        DeleteTapGesture
                    },
                    Children =
                    {
                        new Label()
                        {
                            FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment = TextAlignment.Center,
                            Text = "حذف الاعلان",
                            TextColor = Color.Red,
                            VerticalTextAlignment = TextAlignment.Center
                        }
                    }
                };
                // Row 3 has a fixed height of 40, which leaves 10 units around this 30-unit tap
                // area.
                Grid.SetRow(DeleteAnnouncementGrd, 3);
                // Visibility comes from MainGrd's context, so every card shows or hides its delete
                // action together instead of per item.
                DeleteAnnouncementGrd.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsShowDepartmentAddAnnouncementCmdVisible", source: MainGrd));

                var DataGrd = new Grid()
                {
                    BackgroundColor = Color.FromRgb(255, 255, 255),
                    RowSpacing = 0,
                    Children =
                    {
                        new Grid()
                        {
                            // The inner grid carries the padding, so DataGrd's white background
                            // reaches the card edges while the text stays inset.
                            Padding = new Thickness(10, 5, 10, 5),
                            RowSpacing = 0,
                            RowDefinitions =
                            {
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = new GridLength(4) },
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = new GridLength(40) },
                            },
                            Children =
                            {
                                TitleStack,
                                DescriptionStack,
                                DeleteAnnouncementGrd
                            }
                        }
                    }
                };
                // Row 1 of the card grid is Auto-sized, so its height follows the title and
                // description content.
                Grid.SetRow(DataGrd, 1);
                // Details are shown only when the item's IsMoreDetailsVisible is true.
                DataGrd.SetBinding(VisualElement.IsVisibleProperty, "IsMoreDetailsVisible");

                // The grey outer padding of 8 at the sides and 12 on top separates cards. The
                // inner 1-unit padding shows the white inner background as a thin frame around the
                // image.
                return new Grid()
                {
                    Padding = new Thickness(8, 12, 8, 0),
                    BackgroundColor = Color.FromRgb(245, 245, 245),
                    RowSpacing = 0,
                    Children =
                    {
                        new Grid()
                        {
                            Padding = new Thickness(1),
                            BackgroundColor = Color.FromRgb(255, 255, 255),
                            RowSpacing = 0,
                            RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(195) },//0) Image Announcement
                                new RowDefinition { Height = GridLength.Auto }//1) DataGrd
                            },
                            Children =
                            {
                                ImageAnnouncementGrd,
                                DataGrd
                            }
                        }
                    }
                };
            }

            /// <summary>
            /// Checks each ancestor's own ResourceDictionary first and falls back to the
            /// application-wide dictionary only if none of them holds the key.
            /// </summary>
            object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // Entries that are not VisualElements, or that have no Resources, are skipped
                    // rather than failing the search.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// Returns the first element registered under the name in any ancestor's name scope, or
            /// null when no scope knows it.
            /// </summary>
            object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        // The null-conditional skips ancestors that have no name scope attached.
                        var value = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (value != null)
                            return value;
                    }
                }
                return null;
            }
        }
    }
}
