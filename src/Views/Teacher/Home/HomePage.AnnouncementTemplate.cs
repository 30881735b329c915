/*
 * Builds, in code, the card layout used for each announcement item, and looks up shared resources
 * for it. CreateAnnouncementTemplate returns a DataTemplate whose factory builds one view tree per
 * card: an image header with a date badge and a title strip over it, then a details panel with
 * title, description and a delete action. Item-level bindings resolve against each announcement.
 * The visibility and delete command bind through the element named "MainGrd" to the page's own
 * BindingContext. FindResource supplies the converter for the title strip, searching this view's
 * parent chain and then the application resources.
 */
using System;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Home
{
    public partial class HomePage : ContentView
    {
        // Item template for the announcement cards
        private DataTemplate CreateAnnouncementTemplate()
        {
            // The lambda runs once for each card the list creates, so every card gets its own
            // views. Nothing created here is shared between items.
            return new DataTemplate(() =>
            {
                // mainGrd is the root returned for the item. Its padding has no bottom value, so
                // the top padding of the next card is the only vertical gap between cards.
                var mainGrd = new Grid { Padding = new Thickness(8, 12, 8, 0), BackgroundColor = new Color(0.9607843160629272d, 0.9607843160629272d, 0.9607843160629272d, 1), RowSpacing = 0 };
                var grid2 = new Grid { Padding = new Thickness(1), BackgroundColor = new Color(1d, 1d, 1d, 1), RowSpacing = 0 };
                // The 195 height of row 0 matches the image's HeightRequest, so the header stays
                // fixed while row 1 (Auto) grows or collapses with the details panel.
                var rowDefinition1 = new RowDefinition { Height = new GridLength(195, GridUnitType.Absolute) };
                grid2.RowDefinitions.Add(rowDefinition1);
                var rowDefinition2 = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };
                grid2.RowDefinitions.Add(rowDefinition2);
                // grid3 has no row definitions, so the image, the badge and the title strip all
                // share one cell and are drawn over each other in the order they are added.
                var grid3 = new Grid { Padding = new Thickness(0), BackgroundColor = new Color(0.8941176533699036d, 0.8941176533699036d, 0.8941176533699036d, 1) };
                grid3.SetValue(Grid.RowProperty, 0);
                var cachedImage1 = new FFImageLoading.Forms.CachedImage { Aspect = Aspect.AspectFill, DownsampleToViewSize = true, HeightRequest = 195 };
                cachedImage1.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding { Path = "Image" });
                grid3.Children.Add(cachedImage1);
                // The SVG and the date label sit in the same cell of grid4. The label is added
                // after the image, so it is drawn on top of it.
                var grid4 = new Grid { Margin = new Thickness(0, 10, 0, 0), BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };
                var cachedImage2 = new FFImageLoading.Svg.Forms.SvgCachedImage { BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.Start, Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("bookmark2.svg"), VerticalOptions = LayoutOptions.Start, WidthRequest = 110 };
                grid4.Children.Add(cachedImage2);
                var label1 = new Label { Margin = new Thickness(10, 0, 0, 0), FontSize = 12, TextColor = Color.White, VerticalTextAlignment = TextAlignment.Center };
                label1.SetBinding(Label.TextProperty, new Binding { Path = "PublishDate" });
                grid4.Children.Add(label1);
                grid3.Children.Add(grid4);
                var grid5 = new Grid { BackgroundColor = new Color(0d, 0d, 0d, 1), HeightRequest = 27 };
                // The compact title strip shows or hides by IsMoreDetailsVisible, passed through
                // the "inverter" resource. grid6 binds the same flag directly. FindResource runs
                // each time a card is built, and a missing key gives a null converter.
                grid5.SetBinding(Grid.IsVisibleProperty, new Binding { Converter = (IValueConverter)this.FindResource("inverter"), Path = "IsMoreDetailsVisible" });
                grid5.Opacity = 0.77d;
                grid5.RowSpacing = 0;
                // VerticalOptions End pins the 27-high strip to the bottom of the 195 header.
                grid5.VerticalOptions = LayoutOptions.End;
                var label2 = new Label { Margin = new Thickness(10, 0, 10, 0), FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), HorizontalTextAlignment = TextAlignment.End, LineBreakMode = LineBreakMode.NoWrap };
                label2.SetBinding(Label.TextProperty, new Binding { Path = "Title" });
                label2.TextColor = new Color(1d, 1d, 1d, 1d);
                label2.VerticalTextAlignment = TextAlignment.Center;
                grid5.Children.Add(label2);
                grid3.Children.Add(grid5);
                grid2.Children.Add(grid3);
                var grid6 = new Grid { BackgroundColor = new Color(1d, 1d, 1d, 1), RowSpacing = 0 };
                grid6.SetBinding(Grid.IsVisibleProperty, new Binding { Path = "IsMoreDetailsVisible" });
                grid6.SetValue(Grid.RowProperty, 1);
                // The four rows are: title (Auto), a 4-unit spacer, description (Auto), and a
                // 40-unit row for the delete action.
                var contentGrid = new Grid { Padding = new Thickness(10, 5, 10, 5), RowSpacing = 0 };
                var rowDefinition3 = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };
                contentGrid.RowDefinitions.Add(rowDefinition3);
                var rowDefinition4 = new RowDefinition { Height = new GridLength(4, GridUnitType.Absolute) };
                contentGrid.RowDefinitions.Add(rowDefinition4);
                var rowDefinition5 = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };
                contentGrid.RowDefinitions.Add(rowDefinition5);
                var rowDefinition6 = new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) };
                contentGrid.RowDefinitions.Add(rowDefinition6);
                var stackLayout1 = new StackLayout { HeightRequest = 35 };
                stackLayout1.SetValue(Grid.RowProperty, 0);
                var label3 = new Label { FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), HorizontalTextAlignment = TextAlignment.End, LineBreakMode = LineBreakMode.WordWrap };
                label3.SetBinding(Label.TextProperty, new Binding { Path = "Title" });
                label3.TextColor = new Color(0d, 0d, 0d, 1d);
                stackLayout1.Children.Add(label3);
                contentGrid.Children.Add(stackLayout1);
                var stackLayout2 = new StackLayout { HeightRequest = 90, Margin = new Thickness(0, 0, 0, 10) };
                stackLayout2.SetValue(Grid.RowProperty, 2);
                var label4 = new Label { FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), HorizontalTextAlignment = TextAlignment.End, LineBreakMode = LineBreakMode.WordWrap };
                label4.SetBinding(Label.TextProperty, new Binding { Path = "Description" });
                label4.TextColor = new Color(0.5333333611488342d, 0.5333333611488342d, 0.5333333611488342d, 1d);
                stackLayout2.Children.Add(label4);
                contentGrid.Children.Add(stackLayout2);
                var grid7 = new Grid { HeightRequest = 30 };
                grid7.SetValue(Grid.RowProperty, 3);
                // Source is the element named "MainGrd", so the path reads the page's
                // BindingContext rather than the announcement item. The delete row follows a
                // page-wide flag.
                grid7.SetBinding(Grid.IsVisibleProperty, new Binding { Path = "BindingContext.IsShowDepartmentAddAnnouncementCmdVisible", Source = this.FindByName<Element>("MainGrd") });
                var tapGestureRecognizer1 = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tapGestureRecognizer1.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Path = "BindingContext.DeleteDepartmentAnnouncment", Source = this.FindByName<Element>("MainGrd") });
                // This binding has no Source, so the command parameter is the current item's
                // Title. The delete command therefore identifies the announcement by its title
                // text.
                tapGestureRecognizer1.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding() { Path = "Title" });
                grid7.GestureRecognizers.Add(tapGestureRecognizer1);
                var label5 = new Label { FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, Text = "حذف الاعلان" };
                label5.TextColor = Color.Red;
                label5.VerticalTextAlignment = TextAlignment.Center;
                grid7.Children.Add(label5);
                contentGrid.Children.Add(grid7);
                grid6.Children.Add(contentGrid);
                grid2.Children.Add(grid6);
                mainGrd.Children.Add(grid2);
                return mainGrd;
            });
        }

        /// <summary>
        /// Returns the value stored under key, or null when neither the visual tree nor the
        /// application defines it.
        /// </summary>
        private object FindResource(string key)
        {
            // Walks upward from this view through Parent links. A key defined nearer this view
            // wins over the same key higher up.
            for (Element element = this; element != null; element = element.Parent)
            {
                // Only VisualElement exposes Resources, so other parents in the chain are skipped
                // and the walk continues past them.
                var visual = element as VisualElement;
                if (visual != null && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                    return value;
            }

            object appValue = null;
            // This is the fallback after the tree search. If Application.Current or its Resources
            // is null, the conditional calls skip TryGetValue and appValue stays null.
            Application.Current?.Resources?.TryGetValue(key, out appValue);
            return appValue;
        }
    }
}
