/*
 * Builds, in code, the visual tree of one news card whose elements bind to an item's Image,
 * PublishDate, Title, Description and IsMoreDetailsVisible properties. The card has a fixed-height
 * picture row and an auto-sized details row. The picture, the date badge and a dark title strip
 * are layered in the same cell of the first row. IsMoreDetailsVisible switches between the title
 * strip over the picture and the details row that holds the full title and description.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentView
    {
        private object LoadNewsItemTemplate()
        {
            // Outer grey frame: the 12-unit top padding and the missing bottom padding leave one
            // gap above each card.
            var root = new Grid
            {
                Padding = new Thickness(8, 12, 8, 0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                RowSpacing = 0
            };

            // The one-unit padding insets the children inside the white card background.
            var card = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.White,
                RowSpacing = 0
            };
            // This height matches the image's HeightRequest, so the picture fills this row.
            card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(195) });
            card.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var imageArea = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#E4E4E4")
            };
            Grid.SetRow(imageArea, 0);

            // AspectFill crops the image to cover the whole row, and downsampling decodes it at
            // view size rather than at full resolution.
            var image = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                DownsampleToViewSize = true,
                HeightRequest = 195
            };
            image.SetBinding(CachedImage.SourceProperty, "Image");
            imageArea.Children.Add(image);

            // The bookmark graphic and the date label share this grid's single cell, so the label
            // is drawn over the graphic at the top-left, 10 units below the picture's top edge.
            var dateBadge = new Grid
            {
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };

            // The converter turns the file name into an image source once, when the template is
            // built.
            var bookmark = new SvgCachedImage
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                Source = (Xamarin.Forms.ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("bookmark2.svg"),
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 110
            };
            dateBadge.Children.Add(bookmark);

            var dateLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 12,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            dateLabel.SetBinding(Label.TextProperty, "PublishDate");
            dateBadge.Children.Add(dateLabel);
            imageArea.Children.Add(dateBadge);

            // The lookup tries the view's own resources first and then the application's
            // resources. If neither has the key, inverter stays null and the binding below gets no
            // converter.
            object inverter;
            if (!Resources.TryGetValue("inverter", out inverter) && Application.Current != null)
                Application.Current.Resources.TryGetValue("inverter", out inverter);

            var titleOverlay = new Grid
            {
                BackgroundColor = Color.Black,
                HeightRequest = 27,
                Opacity = 0.77,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.End
            };
            // With the inverter, the strip shows only while IsMoreDetailsVisible is false, so the
            // short title covers the picture whenever the details row is hidden.
            titleOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMoreDetailsVisible", converter: inverter as IValueConverter));

            var overlayTitle = new Label
            {
                Margin = new Thickness(10, 0, 10, 0),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            overlayTitle.SetBinding(Label.TextProperty, "Title");
            titleOverlay.Children.Add(overlayTitle);
            // Added after the image and the badge, so the strip is drawn on top of both, anchored
            // to the bottom of the row.
            imageArea.Children.Add(titleOverlay);
            card.Children.Add(imageArea);

            var detailsArea = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0
            };
            Grid.SetRow(detailsArea, 1);
            // Bound directly to the flag, the opposite of the title strip, so the full title and
            // the description appear only when details are requested.
            detailsArea.SetBinding(VisualElement.IsVisibleProperty, "IsMoreDetailsVisible");

            var detailsContent = new Grid
            {
                Padding = new Thickness(10, 5, 10, 5),
                RowSpacing = 0
            };
            detailsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Fixed 4-unit spacer row between the title (row 0) and the description (row 2).
            detailsContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4) });
            detailsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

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
                TextColor = Color.FromHex("#888888")
            };
            descriptionLabel.SetBinding(Label.TextProperty, "Description");
            descriptionStack.Children.Add(descriptionLabel);
            detailsContent.Children.Add(descriptionStack);

            detailsArea.Children.Add(detailsContent);
            card.Children.Add(detailsArea);
            root.Children.Add(card);
            // The caller receives the outer frame as a plain object.
            return root;
        }
    }
}
