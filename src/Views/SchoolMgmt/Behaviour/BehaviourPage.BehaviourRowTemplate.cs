/*
 * Builds the view for one row of a Telerik list: three equal-width centred labels bound to the row
 * item's CategoryAr, BehaviorAr and MonthAr properties, then a narrow coloured strip. These sit in
 * a white grid framed by a grey one-unit border. The framed grid sits in a padded outer grid of
 * fixed height, which is wrapped in a ListViewTemplateCell.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Behaviour
{
    public partial class BehaviourPage : ContentView
    {
        private sealed partial class BehaviourRowTemplate
        {
            internal object LoadDataTemplate() {
                // The three Star columns split equally whatever width is left after the fixed
                // 4-unit column and the grid's column spacing.
                ColumnDefinition columnDefinition = new ColumnDefinition { Width = GridLength.Star };
                ColumnDefinition columnDefinition2 = new ColumnDefinition { Width = GridLength.Star };
                ColumnDefinition columnDefinition3 = new ColumnDefinition { Width = GridLength.Star };
                ColumnDefinition columnDefinition4 = new ColumnDefinition { Width = new GridLength(4) };

                Label label = new Label
                {
                    FontSize = 13d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path is resolved against the cell's BindingContext, so the row item must
                // expose this property for the label to show text.
                label.SetBinding(Label.TextProperty, "CategoryAr");
                StackLayout stackLayout = new StackLayout
                {
                    Margin = new Thickness(5d, 0d, 5d, 0d),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // Grid.Column is an attached property, so setting it before the layout joins grid2
                // still places it in column 0.
                Grid.SetColumn(stackLayout, 0);
                stackLayout.Children.Add(label);

                Label label2 = new Label
                {
                    FontSize = 13d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label2.SetBinding(Label.TextProperty, "BehaviorAr");
                // Unlike its neighbours, this column keeps a 5-unit margin on all four sides, not
                // just left and right.
                StackLayout stackLayout2 = new StackLayout
                {
                    Margin = new Thickness(5d),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(stackLayout2, 1);
                stackLayout2.Children.Add(label2);

                Label label3 = new Label
                {
                    FontSize = 13d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label3.SetBinding(Label.TextProperty, "MonthAr");
                StackLayout stackLayout3 = new StackLayout
                {
                    Margin = new Thickness(5d, 0d, 5d, 0d),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(stackLayout3, 2);
                stackLayout3.Children.Add(label3);

                Grid grid = new Grid
                {
                    BackgroundColor = Color.FromHex("#FAB25D")
                };
                // This empty grid is the fourth, 4-unit column, so its background shows as a thin
                // vertical bar at the row's end.
                Grid.SetColumn(grid, 3);

                Grid grid2 = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0d
                };
                // The add order fixes the column indices 0 to 3 that the SetColumn calls above
                // refer to.
                grid2.ColumnDefinitions.Add(columnDefinition);
                grid2.ColumnDefinitions.Add(columnDefinition2);
                grid2.ColumnDefinitions.Add(columnDefinition3);
                grid2.ColumnDefinitions.Add(columnDefinition4);
                // No RowDefinitions are given, so every child goes in one row that fills the
                // grid's height.
                grid2.Children.Add(stackLayout);
                grid2.Children.Add(stackLayout2);
                grid2.Children.Add(stackLayout3);
                grid2.Children.Add(grid);

                // The one-unit padding lets this grey background show around grid2 as a border.
                Grid grid3 = new Grid
                {
                    Padding = new Thickness(1d),
                    BackgroundColor = Color.FromHex("#E4E4E4"),
                    ColumnSpacing = 0d,
                    RowSpacing = 0d
                };
                grid3.Children.Add(grid2);

                // With no bottom padding, rows stack 4 units apart. Of the 50-unit height, 4 goes
                // to top padding and 2 to the border, leaving 44 for the content.
                Grid grid4 = new Grid
                {
                    Padding = new Thickness(4d, 4d, 4d, 0d),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    HeightRequest = 50d,
                    RowSpacing = 0d
                };
                grid4.Children.Add(grid3);

                // The built view tree becomes the cell's content, and the cell is returned typed
                // as object.
                ListViewTemplateCell templateCell = new ListViewTemplateCell();
                templateCell.View = grid4;
                return templateCell;
            }
        }
    }
}
