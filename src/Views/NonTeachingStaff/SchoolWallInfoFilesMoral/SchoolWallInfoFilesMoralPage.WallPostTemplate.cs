/*
 * Builds, in code, the view tree for one wall post card and returns its outermost Grid. The card
 * has three nested layers: a padded WhiteSmoke grid, a grey grid whose 1-unit padding draws a
 * frame, and a white grid split into a text column, a 60-wide avatar column and a 4-wide colored
 * strip. The text column stacks the Body text above a three-column row holding a delete icon,
 * PostedBy and PostedTime. Every binding except the delete command resolves against the
 * BindingContext the tree inherits; the command comes from root.BusyIndicator3's BindingContext.
 * Each call builds a new tree, so nothing is shared between cards.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;

namespace MELVILIN.Views.NonTeachingStaff.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        private sealed partial class WallTemplateLoader
        {
            /// <summary>
            /// Returns object, though the value is always the Grid built below, with no
            /// BindingContext of its own set.
            /// </summary>
            internal object LoadDataTemplate()
            {
                #region DataTemplate
                Grid mainGrid = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.WhiteSmoke,
                    RowSpacing = 0,
                };

                // The white child fills this grid inside its 1-unit padding, so only a 1-unit ring
                // of #e4e4e4 stays visible around the card.
                Grid DetailsGeneralGrid = new Grid
                {
                    Padding=1,
                    BackgroundColor=Color.FromHex("#e4e4e4"),
                    ColumnSpacing=0,
                    RowSpacing=0                    
                };

                Grid mainGridInner = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0,
                };

                // The star column takes what the two fixed columns leave; on a 360-wide grid the
                // text column gets 360 - 60 - 4 = 296.
                mainGridInner.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                mainGridInner.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
                mainGridInner.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });


                Grid mainContentGrid = new Grid
                {
                    Margin = new Thickness(10, 10, 10, 10),                    
                };
                // No row is set, so the content sits in row 0 next to the avatar and the strip.
                Grid.SetColumn(mainContentGrid, 0);

                StackLayout mainStacklayout = new StackLayout
                {
                    VerticalOptions=LayoutOptions.FillAndExpand
                };

                // End alignment on the stack plus End text alignment on the label right-aligns the
                // body text.
                StackLayout bodyStackLayout = new StackLayout
                {
                    HorizontalOptions=LayoutOptions.End
                };

                Label MoralName = new Label
                {
                    FontSize = Convert.ToDouble(13),
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                };
                // The path has no source, so "Body" is read from the post object the card inherits
                // as its context.
                MoralName.SetBinding(Label.TextProperty, new Binding("Body"));
                bodyStackLayout.Children.Add(MoralName);                
                mainStacklayout.Children.Add(bodyStackLayout);

                Grid miniMainGrid = new Grid
                {
                    Margin=new Thickness(0,10,0,10)
                };

                // Three equal star columns, each a third of the text column's width.
                miniMainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                miniMainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                miniMainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                StackLayout deleteSchoolWallInfo = new StackLayout
                {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                };
                Grid.SetColumn(deleteSchoolWallInfo, 0);
                var deleteSchoolWallInfoGesture = new TapGestureRecognizer();
                // The DeleteSchoolWall command is read from the page's BusyIndicator3
                // BindingContext, not from the post, which lets every card call the same
                // screen-level command.
                deleteSchoolWallInfoGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteSchoolWall",
                      source: root.BusyIndicator3));
                // Unlike the command, the parameter has no source, so it is this card's own ID,
                // which tells the shared command which post to act on.
                deleteSchoolWallInfoGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));
                deleteSchoolWallInfoGesture.NumberOfTapsRequired = 1;
                deleteSchoolWallInfo.GestureRecognizers.Add(deleteSchoolWallInfoGesture);

                Label DeleteForum = new Label
                {
                    FontSize = Convert.ToDouble(18),
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    Text = "\uf014",
                    TextColor = Color.FromHex("#ff0000"),
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
                };
                // The icon shows only when IsMine is true; the tap recognizer is on the enclosing
                // StackLayout, not on this label.
                DeleteForum.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMine"));
                // A dynamic resource looks up the "FontAwesome" key in the resource dictionaries
                // and follows later changes to that key.
                DeleteForum.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                deleteSchoolWallInfo.Children.Add(DeleteForum);
                miniMainGrid.Children.Add(deleteSchoolWallInfo);

                StackLayout editSchoolWallInfo = new StackLayout
                {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(editSchoolWallInfo, 1);

                Label EditForum = new Label
                {
                    FontSize = Convert.ToDouble(12),
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
                };
                // Column 1 shows the PostedBy value of the post.
                EditForum.SetBinding(Label.TextProperty, new Binding("PostedBy"));
                editSchoolWallInfo.Children.Add(EditForum);
                miniMainGrid.Children.Add(editSchoolWallInfo);

                StackLayout PostedTimeWallStack = new StackLayout
                {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.End
                };
                // PostedTime takes the last of the three columns, right-aligned.
                Grid.SetColumn(PostedTimeWallStack, 2);

                Label postedTime = new Label
                {
                    FontSize = Convert.ToDouble(12),
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
                };
                postedTime.SetBinding(Label.TextProperty, new Binding("PostedTime"));
                PostedTimeWallStack.Children.Add(postedTime);
                miniMainGrid.Children.Add(PostedTimeWallStack);

                mainStacklayout.Children.Add(miniMainGrid);
                mainContentGrid.Children.Add(mainStacklayout);
                mainGridInner.Children.Add(mainContentGrid);


                // DownsampleToViewSize decodes the image at roughly the 50x50 requested size
                // instead of full resolution.
                CachedImage ImgForumView = new CachedImage
                {
                    Margin = new Thickness(5),
                    Aspect = Aspect.AspectFill,
                    DownsampleToViewSize = true,
                    HeightRequest = 50,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50
                };
                Grid.SetRow(ImgForumView, 0);
                Grid.SetColumn(ImgForumView, 1);

                // Uses the path-string overload, so the source is again the card's inherited
                // context.
                ImgForumView.SetBinding(CachedImage.SourceProperty, "UserImage");
                // Crops the avatar to a circle with a 5-unit #c5c5c5 ring.
                ImgForumView.Transformations.Add(new CircleTransformation
                {
                    BorderHexColor = "#c5c5c5",
                    BorderSize = 5
                });
                mainGridInner.Children.Add(ImgForumView);

                // Fills the 4-wide third column with an orange-tone accent strip along the card's
                // right edge.
                Grid myBorderView = new Grid
                {
                    BackgroundColor=Color.FromRgb(250,178,93)
                };
                Grid.SetColumn(myBorderView, 2);
                                
                mainGridInner.Children.Add(myBorderView);
                // Nesting order matters: the white grid inside the grey grid produces the frame,
                // and the grey grid inside mainGrid takes the outer padding.
                DetailsGeneralGrid.Children.Add(mainGridInner);
                mainGrid.Children.Add(DetailsGeneralGrid);

                #endregion DataTemplate

                // Only the outer grid is returned; every other element is reachable only as its
                // descendant.
                return mainGrid;
            }
        }
    }
}
