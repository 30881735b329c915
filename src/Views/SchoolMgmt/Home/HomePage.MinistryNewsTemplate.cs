/*
 * Builds, in code, the view tree for one ministry news card: an image with a date badge and a
 * dimmed title bar, plus a details panel with title, description and a tappable link.
 * LoadDataTemplate creates a new tree on each call, and every bound value comes from the row's
 * binding context. Two helpers search parentValues. FindResource supplies a value converter by
 * key, and FindByName supplies the element whose BindingContext holds the link command. Both
 * searches read parentValues, so it must be set before LoadDataTemplate is called.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MELVILIN.Views.SchoolMgmt.Home
{
	public partial class HomePage : ContentView
	{
		private sealed partial class th
		{
			/// <summary>The page the rows are built for, as XamlC hands it: its resources and names.</summary>
			internal object[] parentValues;

			/// <summary>
			/// Returns a new root Grid on every call, so rows never share controls. It binds Image,
			/// PublishDate, Title, Description, Link and IsMoreDetailsVisible on the row's own
			/// binding context.
			/// </summary>
			internal object LoadDataTemplate()
			{
				// The Micro label size is fetched once and reused by the four text labels that use
				// it.
				double microFontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

				Grid root = new Grid
				{
					Padding = new Thickness(8.0, 12.0, 8.0, 0.0),
					BackgroundColor = Color.FromHex("#F5F5F5"),
					RowSpacing = 0.0
				};

				Grid card = new Grid
				{
					Padding = new Thickness(1.0),
					BackgroundColor = Color.White,
					RowSpacing = 0.0
				};
				// Row 0 is fixed at 195, the same as the image's HeightRequest, so the picture
				// fills it exactly. Row 1 is Auto, so its height follows the details panel.
				card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(195.0) });
				card.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				Grid imageGrid = new Grid
				{
					Padding = new Thickness(0.0),
					BackgroundColor = Color.FromHex("#E4E4E4")
				};
				Grid.SetRow(imageGrid, 0);

				CachedImage image = new CachedImage
				{
					Aspect = Aspect.AspectFill,
					DownsampleToViewSize = true,
					HeightRequest = 195.0
				};
				image.SetBinding(CachedImage.SourceProperty, new Binding("Image"));
				imageGrid.Children.Add(image);

				// Added to the same cell as the image after it, so the badge draws over the
				// image's top-left corner. Inside the badge, the SVG is added before the date
				// label, so the label's text sits on top of it.
				Grid dateBadge = new Grid
				{
					Margin = new Thickness(0.0, 10.0, 0.0, 0.0),
					BackgroundColor = Color.Transparent,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Start
				};

				SvgCachedImage bookmark = new SvgCachedImage
				{
					BackgroundColor = Color.Transparent,
					HorizontalOptions = LayoutOptions.Start,
					Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("bookmark2.svg"),
					VerticalOptions = LayoutOptions.Start,
					WidthRequest = 110.0
				};
				dateBadge.Children.Add(bookmark);

				Label dateLabel = new Label
				{
					Margin = new Thickness(10.0, 0.0, 0.0, 0.0),
					FontSize = 12.0,
					TextColor = Color.White,
					VerticalTextAlignment = TextAlignment.Center
				};
				dateLabel.SetBinding(Label.TextProperty, new Binding("PublishDate"));
				dateBadge.Children.Add(dateLabel);
				imageGrid.Children.Add(dateBadge);

				// VerticalOptions End pins this strip to the bottom of the image. The black fill
				// at 0.77 opacity keeps the white title readable over the picture.
				Grid titleBar = new Grid
				{
					BackgroundColor = Color.Black,
					HeightRequest = 27.0,
					Opacity = 0.77,
					RowSpacing = 0.0,
					VerticalOptions = LayoutOptions.End
				};
				// The converter is whatever FindResource returns for the key "inverter". If no
				// resource has that key, the converter is null and IsMoreDetailsVisible is applied
				// without conversion.
				titleBar.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMoreDetailsVisible", converter: FindResource("inverter") as IValueConverter));

				Label titleBarLabel = new Label
				{
					Margin = new Thickness(10.0, 0.0, 10.0, 0.0),
					FontSize = microFontSize,
					HorizontalTextAlignment = TextAlignment.End,
					LineBreakMode = LineBreakMode.NoWrap,
					TextColor = Color.White,
					VerticalTextAlignment = TextAlignment.Center
				};
				titleBarLabel.SetBinding(Label.TextProperty, new Binding("Title"));
				titleBar.Children.Add(titleBarLabel);
				imageGrid.Children.Add(titleBar);
				card.Children.Add(imageGrid);

				Grid detailsGrid = new Grid
				{
					BackgroundColor = Color.White,
					RowSpacing = 0.0
				};
				Grid.SetRow(detailsGrid, 1);
				// Bound to the same flag as the title bar, but without a converter. The two parts
				// therefore read IsMoreDetailsVisible through different paths.
				detailsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMoreDetailsVisible"));

				Grid detailsContent = new Grid
				{
					Padding = new Thickness(10.0, 5.0, 10.0, 5.0),
					RowSpacing = 0.0
				};
				// The four rows are title (Auto), a 4-unit gap, description (Auto) and a 40-unit
				// row for the link.
				detailsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				detailsContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4.0) });
				detailsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				detailsContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40.0) });

				StackLayout titleStack = new StackLayout
				{
					HeightRequest = 35.0
				};
				Grid.SetRow(titleStack, 0);

				Label titleLabel = new Label
				{
					FontSize = microFontSize,
					HorizontalTextAlignment = TextAlignment.End,
					LineBreakMode = LineBreakMode.WordWrap,
					TextColor = Color.Black
				};
				titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
				titleStack.Children.Add(titleLabel);
				detailsContent.Children.Add(titleStack);

				StackLayout descriptionStack = new StackLayout
				{
					Margin = new Thickness(0.0, 0.0, 0.0, 10.0),
					HeightRequest = 70.0
				};
				Grid.SetRow(descriptionStack, 2);

				Label descriptionLabel = new Label
				{
					FontSize = microFontSize,
					HorizontalTextAlignment = TextAlignment.End,
					LineBreakMode = LineBreakMode.WordWrap,
					TextColor = Color.FromHex("#888888")
				};
				descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
				descriptionStack.Children.Add(descriptionLabel);
				detailsContent.Children.Add(descriptionStack);

				Grid linkGrid = new Grid
				{
					HeightRequest = 30.0
				};
				Grid.SetRow(linkGrid, 3);

				TapGestureRecognizer linkTap = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1
				};
				// The command is read from the BindingContext of the element named MainGrd, not
				// from the row. The row passes its own Link as the parameter.
				linkTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenExternalLinkCmd", source: FindByName("MainGrd")));
				linkTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Link"));
				linkGrid.GestureRecognizers.Add(linkTap);

				Label linkLabel = new Label
				{
					FontSize = microFontSize,
					HorizontalTextAlignment = TextAlignment.Center,
					Text = "التفاصيل",
					TextColor = Color.FromHex("#55BBD2"),
					VerticalTextAlignment = TextAlignment.Center
				};
				linkGrid.Children.Add(linkLabel);
				detailsContent.Children.Add(linkGrid);
				detailsGrid.Children.Add(detailsContent);
				card.Children.Add(detailsGrid);
				root.Children.Add(card);
				return root;
			}

			/// <summary>
			/// Searches parentValues in order and returns the first match. For a VisualElement it
			/// checks that element's Resources, and for a ResourceDictionary it checks the
			/// dictionary itself. If neither matches, it falls back to
			/// Application.Current.Resources and finally returns null.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (object parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object elementValue))
						{
							return elementValue;
						}
						if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out object dictionaryValue))
						{
							return dictionaryValue;
						}
					}
				}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
				{
					return appValue;
				}
				return null;
			}

			/// <summary>
			/// Checks the name scope of each BindableObject in parentValues, in order, and returns
			/// the first non-null hit. It returns null when parentValues is null or no scope knows
			/// the name.
			/// </summary>
			private object FindByName(string name)
			{
				if (parentValues != null)
				{
					foreach (object parent in parentValues)
					{
						if (parent is BindableObject bindable)
						{
							INameScope scope = NameScope.GetNameScope(bindable);
							object found = scope?.FindByName(name);
							if (found != null)
							{
								return found;
							}
						}
					}
				}
				return null;
			}
		}
	}
}
