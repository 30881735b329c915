/*
 * Builds in code the item template for a news list. Each item is a white card whose top is a
 * fixed-height image area, with a bookmark badge showing the publish date and a dark translucent
 * title strip laid over it, and whose bottom is a details area with the title and description. The
 * template binds to the item properties Image, PublishDate, Title, Description and
 * IsMoreDetailsVisible. The details area's visibility is bound straight to IsMoreDetailsVisible.
 * The strip's visibility is bound to the same property through the converter that FindConverter
 * looks up under the key "inverter".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Telerik.XamarinForms.DataControls.ListView;
using Prism.Navigation;

namespace MELVILIN.Views.SchoolMgmt.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentView
    {
        /// <summary>
        /// Static, so every card built by the template shares these three colors.
        /// </summary>
        private static readonly Color PageBackgroundColor = Color.FromRgb(0xF5, 0xF5, 0xF5);
        private static readonly Color ImagePlaceholderColor = Color.FromRgb(0xE4, 0xE4, 0xE4);
        private static readonly Color DescriptionTextColor = Color.FromRgb(0x88, 0x88, 0x88);

        private DataTemplate CreateNewsItemTemplate()
        {
            // The factory lambda runs for each realized item, so each item gets its own view tree.
            // The string paths below resolve against that item's BindingContext.
            return new DataTemplate(() =>
            {
                var root = new Grid
                {
                    Padding = new Thickness(8, 12, 8, 0),
                    BackgroundColor = PageBackgroundColor,
                    RowSpacing = 0
                };

                var card = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                // Row 0 is fixed at 195 to match the image's HeightRequest. Row 1 holds the
                // details area.
                card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(195) });
                card.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var imageGrid = new Grid
                {
                    Padding = new Thickness(0),
                    BackgroundColor = ImagePlaceholderColor
                };
                // imageGrid has no row or column definitions, so the image, badge and strip share
                // one cell and overlap. Children added later draw on top, so the image must be
                // added first.
                Grid.SetRow(imageGrid, 0);

                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    DownsampleToViewSize = true,
                    HeightRequest = 195
                };
                image.SetBinding(CachedImage.SourceProperty, "Image");
                imageGrid.Children.Add(image);

                // The bookmark and the date label also share a single cell. The label's left
                // margin of 10 moves the text in over the bookmark graphic.
                var badgeGrid = new Grid
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };

                var bookmark = new SvgCachedImage
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    Source = ImageSource.FromFile("bookmark2.svg"),
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 110
                };
                badgeGrid.Children.Add(bookmark);

                var publishDateLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 12,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center
                };
                publishDateLabel.SetBinding(Label.TextProperty, "PublishDate");
                badgeGrid.Children.Add(publishDateLabel);
                imageGrid.Children.Add(badgeGrid);

                // End vertical placement pins this 27-unit strip to the bottom of the 195-unit
                // image cell instead of stretching it.
                var titleStrip = new Grid
                {
                    BackgroundColor = Color.Black,
                    HeightRequest = 27,
                    Opacity = 0.77,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.End
                };
                // If FindConverter returns null, the binding has no converter, and the strip's
                // visibility then follows IsMoreDetailsVisible directly.
                titleStrip.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsMoreDetailsVisible", converter: FindConverter("inverter")));

                var stripTitleLabel = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center
                };
                stripTitleLabel.SetBinding(Label.TextProperty, "Title");
                titleStrip.Children.Add(stripTitleLabel);
                imageGrid.Children.Add(titleStrip);
                card.Children.Add(imageGrid);

                var detailsGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                Grid.SetRow(detailsGrid, 1);
                // Bound with no converter, unlike the title strip's visibility.
                detailsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsMoreDetailsVisible");

                var detailsContent = new Grid
                {
                    Padding = new Thickness(10, 5, 10, 5),
                    RowSpacing = 0
                };
                // There are three rows: the title, a 4-unit gap, and the description. The gap row
                // has no child.
                detailsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                detailsContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4) });
                detailsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // The fixed height of 35 caps the space for the word-wrapped title.
                var titleStack = new StackLayout { HeightRequest = 35 };
                Grid.SetRow(titleStack, 0);

                var titleLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.Black
                };
                titleLabel.SetBinding(Label.TextProperty, "Title");
                titleStack.Children.Add(titleLabel);
                detailsContent.Children.Add(titleStack);

                // The height request of 90 plus a bottom margin of 10 caps the space for the
                // description.
                var descriptionStack = new StackLayout
                {
                    Margin = new Thickness(0, 0, 0, 10),
                    HeightRequest = 90
                };
                Grid.SetRow(descriptionStack, 2);

                var descriptionLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = DescriptionTextColor
                };
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                descriptionStack.Children.Add(descriptionLabel);
                detailsContent.Children.Add(descriptionStack);

                detailsGrid.Children.Add(detailsContent);
                card.Children.Add(detailsGrid);
                root.Children.Add(card);

                return root;
            });
        }

        /// <summary>
        /// Looks up the key in the view's own Resources first, then in the application's Resources.
        /// A hit in the view shadows the application entry. It returns null when neither holds the
        /// key, or when the stored value is not an IValueConverter, because the "as" cast yields
        /// null.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object value;
            // The null checks let the lookup run before any resource dictionary has been assigned.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            // Application.Current may be null, so the null-conditional access guards this second
            // lookup.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
