/*
 * Builds the visual for one document row in code and wraps it in a Telerik list cell. Each row has
 * a delete icon, the document title, a file icon and a thin accent bar, inside a one-unit border.
 * The title and icon read properties of the row's own item. The commands and the delete icon's
 * visibility come from the view model on detailsContent instead.
 */
using FFImageLoading.Forms;
using MELVILIN.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace MELVILIN.Views.SchoolMgmt.Classes
{
    public partial class ClassesPage : ContentView
    {
        /// <summary>
        /// Makes a new element tree on each call, so every cell gets its own controls and gesture
        /// recognizers. The object is a ListViewTemplateCell whose View is the root grid.
        /// </summary>
        private object CreateDocumentCell()
        {
            var deleteLabel = new Label
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uF014",
                TextColor = Color.Red,
                VerticalTextAlignment = TextAlignment.Center
            };
            // A dynamic resource follows later changes to the "FontAwesome" entry. If no such
            // entry is found, the label keeps its default font.
            deleteLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The row's BindingContext is the document item, so the command is reached through
            // detailsContent's BindingContext. A plain "DeleteDocument" path would look for it on
            // the item instead.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteDocument", source: detailsContent));
            // The document is identified to DeleteDocument by its Title. Two rows with the same
            // title pass the same parameter.
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Title"));

            var deleteStack = new StackLayout
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(deleteStack, 0);
            // Hiding the delete column does not free its space, because column 0 has a fixed width
            // of 35.
            deleteStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsAddCommandVisible", source: detailsContent));
            deleteStack.GestureRecognizers.Add(deleteTap);
            deleteStack.Children.Add(deleteLabel);

            var titleLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

            var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Tapping the title and tapping the icon both run OpenFileCmd with the item's
            // FileLocation, so either target opens the same file.
            titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenFileCmd", source: detailsContent));
            titleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));

            var titleStack = new StackLayout
            {
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleStack, 1);
            titleStack.GestureRecognizers.Add(titleTap);
            titleStack.Children.Add(titleLabel);

            var iconLabel = new Label
            {
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            iconLabel.SetBinding(Label.TextProperty, new Binding("IconText"));

            var iconTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            iconTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenFileCmd", source: detailsContent));
            iconTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));

            var iconStack = new StackLayout
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconStack, 2);
            iconStack.GestureRecognizers.Add(iconTap);
            iconStack.Children.Add(iconLabel);

            var accentBar = new Grid
            {
                BackgroundColor = Color.FromRgb(250, 178, 93)
            };
            Grid.SetColumn(accentBar, 3);

            var contentGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0
            };
            // The widths are 35, star, 35 and 4. The title column takes whatever width is left
            // after the three fixed columns and the grid's default column spacing.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            contentGrid.Children.Add(deleteStack);
            contentGrid.Children.Add(titleStack);
            contentGrid.Children.Add(iconStack);
            contentGrid.Children.Add(accentBar);

            // The one-unit padding lets this grey background show around the white content grid,
            // so it draws as a border.
            var borderGrid = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromRgb(228, 228, 228),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            borderGrid.Children.Add(contentGrid);

            // There is no bottom padding, so consecutive rows are separated only by the 4-unit top
            // padding of the next row. The 50 height covers the border and the content.
            var rootGrid = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = Color.FromRgb(245, 245, 245),
                HeightRequest = 50,
                RowSpacing = 0
            };
            rootGrid.Children.Add(borderGrid);

            var cell = new ListViewTemplateCell();
            cell.View = rootGrid;
            return cell;
        }
    }
}
