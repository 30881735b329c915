/*
 * Builds, in code, the view for one wall post: nested grids that show a post's body, author and
 * time beside a round user picture, with a colored strip at the right edge. The labels and the
 * image take their values through bindings to Body, PostedBy, PostedTime and UserImage, so the
 * tree shows data only once its BindingContext has those properties. Every view is created inside
 * the method, so each call returns a new, unshared tree.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;

using FFImageLoading.Forms;
using FFImageLoading.Transformations;

using MELVILIN;

namespace MELVILIN.Views.Teacher.Department
{
    public partial class DepartmentPage
    {
        /// <summary>
        /// Returns the outermost grid as object; it is assembled inside-out, with each child added
        /// to its parent before that parent is added upward.
        /// </summary>
        private object LoadDataTemplate()
        {
            // Top, left and right padding of 4 with none at the bottom, so stacked items are
            // separated only by the top gap.
            Grid grid0 = new Grid() { Padding = new Thickness (4, 4, 4, 0), BackgroundColor = Color.FromRgba (245, 245, 245, 255), RowSpacing = 0 };
            // The 1-unit padding on a darker gray lets this grid show around grid2 as a thin
            // border.
            Grid grid1 = new Grid() { Padding = new Thickness (1), BackgroundColor = Color.FromRgba (228, 228, 228, 255), ColumnSpacing = 0, RowSpacing = 0 };
            Grid grid2 = new Grid() { BackgroundColor = Color.White, RowSpacing = 0 };
            // Columns: star width for the text, 60 for the 50-wide image plus its 5 margin on each
            // side, and 4 for the colored strip.
            grid2.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("*") });
            grid2.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("60") });
            grid2.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("4") });
            Grid grid3 = new Grid() { Margin = new Thickness (10, 10, 10, 10) };
            Grid.SetColumn(grid3, 0);
            StackLayout stackLayout0 = new StackLayout() { VerticalOptions = LayoutOptions.FillAndExpand };
            StackLayout stackLayout1 = new StackLayout() { HorizontalOptions = LayoutOptions.End };
            // The converter turns "13" into the double 13; the body text is right-aligned.
            Label label0 = new Label() { FontSize = (double)new FontSizeConverter ().ConvertFromInvariantString ("13"), HorizontalTextAlignment = TextAlignment.End, VerticalTextAlignment = TextAlignment.Center };
            label0.SetBinding(Label.TextProperty, "Body");
            stackLayout1.Children.Add(label0);
            stackLayout0.Children.Add(stackLayout1);
            // A two-column row under the body: author in the star column, time in the fixed
            // 80-wide column.
            Grid grid4 = new Grid() { Margin = new Thickness (0, 10, 0, 10) };
            grid4.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("*") });
            grid4.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("80") });
            StackLayout stackLayout2 = new StackLayout() { Margin = new Thickness (0, 0, 0, 0), HorizontalOptions = LayoutOptions.End };
            Grid.SetColumn(stackLayout2, 0);
            Label label1 = new Label() { FontSize = (double)new FontSizeConverter ().ConvertFromInvariantString ("12"), HorizontalTextAlignment = TextAlignment.End, VerticalTextAlignment = TextAlignment.Center };
            label1.SetBinding(Label.TextProperty, "PostedBy");
            stackLayout2.Children.Add(label1);
            grid4.Children.Add(stackLayout2);
            StackLayout stackLayout3 = new StackLayout() { Margin = new Thickness (0, 0, 0, 0), HorizontalOptions = LayoutOptions.End };
            Grid.SetColumn(stackLayout3, 1);
            Label label2 = new Label() { FontSize = (double)new FontSizeConverter ().ConvertFromInvariantString ("12"), HorizontalTextAlignment = TextAlignment.End, VerticalTextAlignment = TextAlignment.Center };
            label2.SetBinding(Label.TextProperty, "PostedTime");
            stackLayout3.Children.Add(label2);
            grid4.Children.Add(stackLayout3);
            stackLayout0.Children.Add(grid4);
            grid3.Children.Add(stackLayout0);
            grid2.Children.Add(grid3);
            // DownsampleToViewSize decodes the picture at roughly the 50 by 50 request instead of
            // its full size.
            CachedImage cachedImage0 = new CachedImage() { Aspect = Aspect.AspectFill, DownsampleToViewSize = true, HeightRequest = 50, HorizontalOptions = LayoutOptions.Center, Margin = new Thickness (5, 5, 5, 5), VerticalOptions = LayoutOptions.Center, WidthRequest = 50 };
            Grid.SetRow(cachedImage0, 0);
            Grid.SetColumn(cachedImage0, 1);
            // Row 0 and column 1 place the image in grid2's picture column; the source comes from
            // the item's UserImage.
            cachedImage0.SetBinding(CachedImage.SourceProperty, "UserImage");
            {
                // Crops the image to a circle with a gray border of size 5.
                CircleTransformation circleTransformation0 = new CircleTransformation();
                circleTransformation0.BorderHexColor = "#c5c5c5";
                circleTransformation0.BorderSize = 5;
                cachedImage0.Transformations.Add(circleTransformation0);
            }
            grid2.Children.Add(cachedImage0);
            // Column 2 is 4 wide, so this grid is drawn as a narrow colored bar down the right
            // side.
            Grid grid5 = new Grid() { BackgroundColor = Color.FromRgba (250, 178, 93, 255) };
            Grid.SetColumn(grid5, 2);
            grid2.Children.Add(grid5);
            grid1.Children.Add(grid2);
            grid0.Children.Add(grid1);
            // grid0 and grid1 define no rows or columns, so their single child sits in the default
            // cell.
            return grid0;
        }
    }
}
