/*
 * Builds the department view's file list. The constructor binds the page to a shared department
 * view model, loads the XAML, then gives FilesListView a template that creates one tappable row
 * per file. Each row nests a four-column grid inside two padded grids. The row shows a fixed
 * glyph, the bound Title and IconText, and a colored strip at the right edge. Tapping a row runs
 * OpenFileCmd with that item's FileLocation.
 */
using MELVILIN.Classes.Manager;
using MELVILIN.Views.Common;
using MELVILIN.Views.StudentV2.ELearning;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Department
{
    public partial class DepartmentPage : ContentView
    {
        public DepartmentPage()
        {
            // The context is assigned before InitializeComponent, so bindings created while the
            // XAML loads already see Statics.DepartmentVm.
            BindingContext = Statics.DepartmentVm;
            InitializeComponent();

            // The list calls this factory for each cell it creates, so every row gets its own
            // grids, labels and gesture recognizer.
            FilesListView.ItemTemplate = new DataTemplate(() =>
            {
                // The column widths are 0, star, 35 and 4. The zero-width first column gives its
                // content no room. The title fills whatever width is left, 35 units hold the
                // IconText glyph, and 4 units hold the colored strip. The outer grid has a 1-unit
                // padding over a gray background, which draws a thin border around the white cell.
                // The outermost grid pads 4 units on top and sides and asks for a height of 50.
                Grid layoutCellContent = new Grid
                     {
                         BackgroundColor = Color.White,
                         RowSpacing = 0,
                         ColumnDefinitions =
                             {
                                 new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("0") },
                                 new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                                 new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("35") },
                                 new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("4") },
                             }
                     },
                     layoutContainer = new Grid
                     {
                         Padding = new Thickness(1),
                         BackgroundColor = Color.FromRgb(228, 228, 228),
                         ColumnSpacing = 0,
                         RowSpacing = 0,
                     },
                     layoutViewContainer = new Grid
                     {
                         Padding = new Thickness(4, 4, 4, 0),
                         BackgroundColor = Color.FromRgb(245, 245, 245),
                         RowSpacing = 0,
                         HeightRequest = 50,
                     },
                     layoutAdditionalView = new Grid
                     {
                         BackgroundColor = Color.FromRgb(250, 178, 93),
                     };

                TapGestureRecognizer openFileGest = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // Source is detailsContent, so the path reaches OpenFileCmd on that element's
                // context rather than on the file item the row is bound to.
                openFileGest.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = detailsContent, Path = "BindingContext.OpenFileCmd" });
                // This binding has no Source, so it resolves against the row's own item and passes
                // that item's FileLocation to the command.
                openFileGest.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding { Path = "FileLocation" });
                // The gesture is attached to the whole cell grid, so a tap on any part of the row
                // fires it.
                layoutCellContent.GestureRecognizers.Add(openFileGest);

                // The glyph is a constant rather than a binding, so it is identical for every row.
                Label fileIconLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF0B2",
                    TextColor = Color.FromRgba(0, 0, 0, 1.0),
                    VerticalTextAlignment = TextAlignment.Center,
                };
                // A dynamic resource looks up "FontAwesome" by key and follows it if the resource
                // is replaced later.
                fileIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

                Label titleLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                titleLabel.SetBinding(Label.TextProperty, new Binding { Path = "Title" });

                Label iconTextLabel = new Label
                {
                    FontSize = 20,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromRgba(0, 0, 0, 1.0),
                    VerticalTextAlignment = TextAlignment.Center
                };
                iconTextLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                // Unlike the fixed glyph, this icon comes from each item's IconText.
                iconTextLabel.SetBinding(Label.TextProperty, new Binding { Path = "IconText" });

                // The second argument to Children.Add is the column index, here 0.
                layoutCellContent.Children.Add(new StackLayout
                {
                    Children =
                {
                    fileIconLabel
                },
                    Margin = new Thickness(5, 0, 5, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                }, 0);
                layoutCellContent.Children.Add(new StackLayout
                {
                    Children =
                    {
                        titleLabel
                    },
                    Margin = new Thickness(5),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                }, 1);
                layoutCellContent.Children.Add(new StackLayout
                {
                    Children =
                    {
                        iconTextLabel
                    },
                    Margin = new Thickness(5, 0, 5, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                }, 2);
                layoutCellContent.Children.Add(layoutAdditionalView, 3);

                // The nesting order puts the white cell inside the gray border grid, and the
                // border grid inside the padded light panel.
                layoutContainer.Children.Add(layoutCellContent);
                layoutViewContainer.Children.Add(layoutContainer);

                // RadListView expects its own template cell type, so the nested grid becomes that
                // cell's View.
                ListViewTemplateCell cell = new ListViewTemplateCell { View = layoutViewContainer };
                return cell;
            });

        }

    }
}
