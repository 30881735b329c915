/*
 * Builds the item template for a Telerik list of files. Each row is a 50-unit cell: a one-unit
 * grey border around a white grid that shows a red glyph in column 0, the item's Title in column
 * 1, its IconText glyph in column 2 and an orange strip in column 3. The labels bind to the list
 * item, while both tap commands come from the BindingContext of the mainContent and BusyIndicator1
 * elements. A tap on the inner grid passes FileLocation to OpenFileCmd, and column 0 carries its
 * own tap that passes Title to DeleteSchoolDucoment.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MELVILIN.Views.NonTeachingStaff.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        DataTemplate LoadDataTemplate()
        {
            // The lambda builds a new set of controls and recognizers each time the template is
            // instantiated, so no two rows share views.
            return new DataTemplate(() =>
            {
                // The top padding of 4 with no bottom padding leaves a 4-unit grey gap above each
                // row. Of the 50-unit height, 46 is left for borderGrid, and innerGrid gets 44
                // after borderGrid's 1-unit padding.
                Grid mainGrid = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    HeightRequest = 50,
                    RowSpacing = 0
                };

                // The 1-unit padding lets this grey background show around the white innerGrid,
                // which draws a one-unit border.
                Grid borderGrid = new Grid() { Padding = new Thickness(1), BackgroundColor = Color.FromHex("#E4E4E4"), ColumnSpacing = 0, RowSpacing = 0 };
                // The columns are 35 fixed, the remainder for the title, 35 fixed, and 4 for the
                // strip. For example, a 300-wide grid leaves 300 - 35 - 35 - 4 = 226 for the
                // title.
                Grid innerGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0,
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = new GridLength(35)},
                        new ColumnDefinition { Width = new GridLength( 1, GridUnitType.Star) },
                         new ColumnDefinition { Width = new GridLength(35)},
                        new ColumnDefinition { Width = new GridLength(4)}
                    }
                };
                Grid borderRight = new Grid { BackgroundColor = Color.FromHex("#FAB25D") };

                TapGestureRecognizer openTap = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };
                // The command is read through mainContent's BindingContext because the row's own
                // BindingContext is the list item, against which FileLocation, Title and IconText
                // resolve.
                openTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(path: "BindingContext.OpenFileCmd", source: mainContent));
                openTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(path: "FileLocation"));
                innerGrid.GestureRecognizers.Add(openTap);

                Label openLabel = new Label
                {
                    IsVisible = true,
                    Text = "\uf1f8",
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Red,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // As a dynamic resource, the font is looked up under the key FontAwesome in the
                // resources and follows later changes to that entry.
                openLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                StackLayout openStack = new StackLayout
                {
                    Children = {
                        openLabel
                    },
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                openStack.SetValue(Grid.ColumnProperty, 0);
                TapGestureRecognizer deleteTap = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };
                // Tapping column 0 runs DeleteSchoolDucoment with the row's Title. The tap sits on this
                // stack and not on innerGrid, so it only fires inside the first 35-unit column.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteSchoolDucoment", source: BusyIndicator1));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Title"));
                openStack.GestureRecognizers.Add(deleteTap);

                //Title Section
                Label titleLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                titleLabel.SetBinding(Label.TextProperty, "Title");
                // Despite its name, this stack holds the title label in the star-sized column 1,
                // which centers the title within the remaining width.
                StackLayout deleteStack = new StackLayout
                {
                    Children = {
                        titleLabel
                    },
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                deleteStack.SetValue(Grid.ColumnProperty, 1);

                //Icon Section
                Label iconLabel = new Label
                {
                    FontSize = 20,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                // Unlike the fixed glyph in column 0, this glyph changes per item through
                // IconText.
                iconLabel.SetBinding(Label.TextProperty, "IconText");
                StackLayout downLoadStack = new StackLayout
                {
                    Children = {
                        iconLabel
                    },
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                downLoadStack.SetValue(Grid.ColumnProperty, 2);
                //Border Right
                borderRight.SetValue(Grid.ColumnProperty, 3);
                // Each child's column was set with Grid.ColumnProperty before it was added; a
                // child without that setting would land in column 0.
                innerGrid.Children.Add(openStack);
                innerGrid.Children.Add(deleteStack);
                innerGrid.Children.Add(downLoadStack);
                innerGrid.Children.Add(borderRight);

                borderGrid.Children.Add(innerGrid);
                mainGrid.Children.Add(borderGrid);

                // The grid is returned inside a Telerik ListViewTemplateCell rather than as a bare
                // view.
                return new ListViewTemplateCell { View = mainGrid };
            });
        }
    }
}
