/*
 * Builds, in code, the view for one wall post: an outer light grey padded grid, a darker grid
 * acting as a border, and a white three-column grid. The columns hold the post texts, a round user
 * photo and a thin accent bar. Labels, the photo and the delete tap bind to the item's Body,
 * PostedBy, PostedTime, IsMine, ID and UserImage. The delete command is taken from the
 * BindingContext of an element named "BusyIndicator3", found through the name scopes of the
 * objects in parentValues.
 */
using FFImageLoading.Forms;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        private sealed partial class TemplateContext
        {
            internal object LoadDataTemplate()
            {
                Grid main = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromRgb(245, 245, 245),
                    RowSpacing = 0
                };
                // The one-unit padding lets this grid's darker background show around the white
                // mainGrid, drawing a thin border.
                Grid backgroundColor = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromRgb(228, 228, 228),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };

                Grid mainGrid = new Grid()
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                // The star column takes what the 60 and 4 columns leave. With the default column
                // spacing of 6, a 300-wide mainGrid gives it 300 - 64 - 12 = 224.
                mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
                mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });

                Grid textsGrid = new Grid
                {
                    Margin = new Thickness(10, 10, 10, 10)
                };
                Grid.SetColumn(textsGrid, 0);

                // Stacks the message body above the row holding the delete glyph, poster name and
                // time.
                StackLayout stackbusy = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                StackLayout stackLabelMessage = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End
                };
                Label tbMessage = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                tbMessage.SetBinding(Label.TextProperty, new Binding("Body"));

                stackLabelMessage.Children.Add(tbMessage);
                stackbusy.Children.Add(stackLabelMessage);

                Grid gridTexts = new Grid
                {
                    Margin = new Thickness(0, 10, 0, 10),
                };

                // Default column definitions are one star each, so the delete glyph, name and time
                // share the row in equal thirds.
                gridTexts.ColumnDefinitions.Add(new ColumnDefinition { });
                gridTexts.ColumnDefinitions.Add(new ColumnDefinition { });
                gridTexts.ColumnDefinitions.Add(new ColumnDefinition { });

                StackLayout deleteSchoolWall = new StackLayout
                {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(deleteSchoolWall, 0);

                object busyIndicator = null;
                // The first object in parentValues whose name scope holds "BusyIndicator3" wins.
                // Objects that are not BindableObject, or that have no scope, are skipped. If none
                // matches, busyIndicator stays null.
                foreach (object parent in parentValues)
                {
                    INameScope scope = parent is BindableObject bindable ? NameScope.GetNameScope(bindable) : null;
                    busyIndicator = scope?.FindByName("BusyIndicator3");
                    if (busyIndicator != null)
                        break;
                }

                var tap_deleteSchoolWall = new TapGestureRecognizer();
                // The command comes from the named element's BindingContext, not from the post.
                // The parameter still comes from the post's ID, so the handler learns which post
                // was tapped.
                tap_deleteSchoolWall.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteSchoolWall", source: busyIndicator));
                tap_deleteSchoolWall.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));
                tap_deleteSchoolWall.NumberOfTapsRequired = 1;
                deleteSchoolWall.GestureRecognizers.Add(tap_deleteSchoolWall);

                Label deleteText = new Label
                {
                    Text = "\uF014",
                    FontSize = 18,
                    TextColor = Color.Red,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The glyph shows only when IsMine is true. The tap recognizer stays attached to
                // the surrounding stack either way.
                deleteText.SetBinding(Label.IsVisibleProperty, new Binding("IsMine"));
                // A dynamic resource lets the font family come from the resource key
                // "FontAwesome". The label follows that resource if it changes.
                deleteText.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                deleteSchoolWall.Children.Add(deleteText);
                gridTexts.Children.Add(deleteSchoolWall);

                StackLayout stackInstructorName = new StackLayout
                {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(stackInstructorName, 1);
                Label instructorNameText = new Label
                {
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                instructorNameText.SetBinding(Label.TextProperty, new Binding("PostedBy"));

                stackInstructorName.Children.Add(instructorNameText);
                gridTexts.Children.Add(stackInstructorName);

                StackLayout stackTime = new StackLayout
                {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(stackTime, 2);

                Label timeText = new Label
                {
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                timeText.SetBinding(Label.TextProperty, new Binding("PostedTime"));
                stackTime.Children.Add(timeText);
                gridTexts.Children.Add(stackTime);

                stackbusy.Children.Add(gridTexts);
                textsGrid.Children.Add(stackbusy);
                mainGrid.Children.Add(textsGrid);

                // DownsampleToViewSize decodes the image near its view size rather than at full
                // resolution.
                CachedImage photo = new CachedImage
                {
                    Margin = new Thickness(5),
                    Aspect = Aspect.AspectFill,
                    DownsampleToViewSize = true,
                    HeightRequest = 50,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(photo, 0);
                // The photo sits in the 60-wide column: its width of 50 plus a margin of 5 on each
                // side is 50 + 10 = 60.
                Grid.SetColumn(photo, 1);

                photo.SetBinding(CachedImage.SourceProperty, new Binding("UserImage"));

                photo.VerticalOptions = LayoutOptions.Center;
                photo.WidthRequest = 50;

                // Crops the image to a circle and draws a 5-unit border in the given hex colour.
                photo.Transformations.Add(new FFImageLoading.Transformations.CircleTransformation
                {
                    BorderHexColor = "#c5c5c5",
                    BorderSize = 5
                });
                mainGrid.Children.Add(photo);

                // Fills the 4-wide last column as a coloured strip along the post's right edge.
                Grid colorBar = new Grid
                {
                    BackgroundColor = Color.FromRgb(250, 178, 93)
                };
                Grid.SetColumn(colorBar, 2);

                mainGrid.Children.Add(colorBar);

                // The nesting order is main, then backgroundColor, then mainGrid, so the outer
                // padding wraps the border, which wraps the content.
                backgroundColor.Children.Add(mainGrid);
                main.Children.Add(backgroundColor);

                // The root grid is returned as object, and the caller uses it as the template's
                // content.
                return main;
            }
        }
    }
}
