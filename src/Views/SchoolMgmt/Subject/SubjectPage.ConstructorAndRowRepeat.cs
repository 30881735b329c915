/*
 * Defines a content view whose compiled XAML is loaded in the constructor, with a public
 * collection of Prism navigation pages that starts empty. A static helper builds a DataTemplate of
 * ViewCell rows that show a bound PageName label between an icon column and an accent bar, nested
 * inside border and spacing grids.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MELVILIN.Views.SchoolMgmt.Subject
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SubjectPage : ContentView
	{
		public ObservableCollection<Prism.Services.INavigationPage> NavPageInstance { get; set; }
		public SubjectPage ()
		{
			// Loads the compiled XAML before the collection is set, so the collection is assigned
			// after the XAML has been applied.
			InitializeComponent ();
            this.NavPageInstance = new ObservableCollection<Prism.Services.INavigationPage>();

        }

        private static DataTemplate CreateSubjectItemTemplate()
        {
            // The factory lambda runs once for each cell the list creates, so every row gets its
            // own set of controls.
            return new DataTemplate(() =>
            {
                var iconLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF0B2",
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource keeps the font family in step if the "FontAwesome" resource
                // changes later.
                iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

                var iconStack = new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconStack, 0);
                iconStack.Children.Add(iconLabel);

                var nameLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path resolves against each row's BindingContext, so bound items need a
                // PageName property.
                nameLabel.SetBinding(Label.TextProperty, "PageName");

                var nameStack = new StackLayout
                {
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(nameStack, 1);
                nameStack.Children.Add(nameLabel);

                var accentBar = new Grid
                {
                    BackgroundColor = Color.FromHex("#FAB25D")
                };
                Grid.SetColumn(accentBar, 2);

                var contentGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                // A zero-width first column gives the icon stack no room.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // A fixed 4-unit column pins the accent bar to the right edge, while the star
                // column gets all remaining width.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
                contentGrid.Children.Add(iconStack);
                contentGrid.Children.Add(nameStack);
                contentGrid.Children.Add(accentBar);

                // The 1-unit padding over a grey background shows as a thin border around the
                // white content grid.
                var borderGrid = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromHex("#E4E4E4"),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                borderGrid.Children.Add(contentGrid);

                // Padding is 4 on the top and sides and 0 at the bottom, so consecutive rows are 4
                // units apart. Each row requests a height of 50.
                var outerGrid = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    HeightRequest = 50,
                    RowSpacing = 0
                };
                outerGrid.Children.Add(borderGrid);

                return new ViewCell { View = outerGrid };
            });
        }
    }
}
