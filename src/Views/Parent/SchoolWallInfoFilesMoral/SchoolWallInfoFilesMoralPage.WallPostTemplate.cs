/*
 * Builds the visual tree for one wall-post row as a grey-framed white card. Text fills the left
 * column, a round avatar sits in the middle and a thin orange strip runs down the right edge. The
 * views read their values through bindings to Body, PostedBy, PostedTime and UserImage, which
 * resolve against whatever binding context the returned view receives. Each call to
 * LoadDataTemplate creates a new tree, so rows never share view instances.
 */
using MELVILIN.Views.Parent;

using FFImageLoading.Forms;
using FFImageLoading.Transformations;

using Prism.Navigation;
using Syncfusion.ListView.XForms;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Parent.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        private sealed partial class RowTemplateFactory
        {
            internal object[] parentValues;

            internal SchoolWallInfoFilesMoralPage root;

            internal object LoadDataTemplate ()
            {
                // Padding has no bottom, so stacked rows are separated only by each row's 4-unit
                // top padding.
                var rootGrid = new Grid
                {
                    Padding = new Thickness (4, 4, 4, 0),
                    BackgroundColor = Color.FromRgb (245, 245, 245),
                    RowSpacing = 0
                };

                // The 1-unit padding lets this darker background show around the white card as a
                // thin border.
                var borderGrid = new Grid
                {
                    Padding = new Thickness (1),
                    BackgroundColor = Color.FromRgb (228, 228, 228),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };

                var cardGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                // With a 360-wide row, root padding leaves 352, the border leaves 350, and the 60
                // and 4 fixed columns leave 286 for this star column; the content margin then
                // leaves 266 for text.
                cardGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
                cardGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (60) });
                cardGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4) });

                // The margin keeps text 10 units from every card edge.
                var contentGrid = new Grid
                {
                    Margin = new Thickness (10, 10, 10, 10)
                };
                Grid.SetColumn (contentGrid, 0);

                var contentStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // End alignment pushes both the stack and its text to the right side of the text
                // column.
                var bodyStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End
                };

                var bodyLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                bodyLabel.SetBinding (Label.TextProperty, "Body");
                bodyStack.Children.Add (bodyLabel);
                contentStack.Children.Add (bodyStack);

                var footerGrid = new Grid
                {
                    Margin = new Thickness (0, 10, 0, 10)
                };
                // Both columns default to one star each, so the footer splits into equal halves.
                footerGrid.ColumnDefinitions.Add (new ColumnDefinition ());
                footerGrid.ColumnDefinitions.Add (new ColumnDefinition ());

                // End alignment places the author name against the right edge of the left half,
                // next to the time.
                var postedByStack = new StackLayout
                {
                    Margin = new Thickness (0),
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn (postedByStack, 0);

                var postedByLabel = new Label
                {
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                postedByLabel.SetBinding (Label.TextProperty, "PostedBy");
                postedByStack.Children.Add (postedByLabel);
                footerGrid.Children.Add (postedByStack);

                var postedTimeStack = new StackLayout
                {
                    Margin = new Thickness (0),
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn (postedTimeStack, 1);

                var postedTimeLabel = new Label
                {
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                postedTimeLabel.SetBinding (Label.TextProperty, "PostedTime");
                postedTimeStack.Children.Add (postedTimeLabel);
                footerGrid.Children.Add (postedTimeStack);

                contentStack.Children.Add (footerGrid);
                contentGrid.Children.Add (contentStack);
                cardGrid.Children.Add (contentGrid);

                // The image is fixed at 50 by 50, and DownsampleToViewSize has it decoded at about
                // that size rather than at full resolution.
                var userImage = new CachedImage
                {
                    Margin = new Thickness (5),
                    Aspect = Aspect.AspectFill,
                    DownsampleToViewSize = true,
                    HeightRequest = 50,
                    WidthRequest = 50,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow (userImage, 0);
                Grid.SetColumn (userImage, 1);
                userImage.SetBinding (CachedImage.SourceProperty, "UserImage");
                // The circle transformation crops the avatar to a circle with a 5-unit grey ring.
                userImage.Transformations.Add (new CircleTransformation
                {
                    BorderHexColor = "#c5c5c5",
                    BorderSize = 5
                });
                cardGrid.Children.Add (userImage);

                // This grid has no children and holds only its colour; it fills the 4-wide column
                // for the card's full height and forms the accent strip.
                var accentGrid = new Grid
                {
                    BackgroundColor = Color.FromRgb (250, 178, 93)
                };
                Grid.SetColumn (accentGrid, 2);
                cardGrid.Children.Add (accentGrid);

                // Nesting order sets the layering: card inside border inside the padded root,
                // which is returned as the row's view.
                borderGrid.Children.Add (cardGrid);
                rootGrid.Children.Add (borderGrid);
                return rootGrid;
            }
        }
    }
}
