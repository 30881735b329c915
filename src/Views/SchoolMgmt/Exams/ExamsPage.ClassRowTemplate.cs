/*
 * Builds the visual row for one list item in code and wraps it in a ViewCell. Nested grids produce
 * the look: a light grey outer frame, a 1-unit grey border, and a white content grid with an icon
 * column, a name column bound to PageName, and an orange stripe on the right.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.Exams
{
	public partial class ExamsPage : ContentView
	{
		private sealed class DataTemplateLoader
		{
			/// <summary>
			/// Each call creates a new, independent set of views, so rows never share view
			/// instances.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var iconLabel = new Label
				{
					FontSize = 18d,
					HorizontalTextAlignment = TextAlignment.Center,
					Text = "\uF0B2",
					TextColor = Color.FromHex("#000000"),
					VerticalTextAlignment = TextAlignment.Center
				};
				// Because the font is looked up through the dynamic resource key, it follows
				// whatever "FontAwesome" resolves to at runtime.
				iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

				var iconLayout = new StackLayout
				{
					Margin = new Thickness(5d, 0d, 5d, 0d),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				// Column 0 is defined with width 0, so this icon is laid out but takes no visible
				// width.
				Grid.SetColumn(iconLayout, 0);
				iconLayout.Children.Add(iconLabel);

				var nameLabel = new Label
				{
					FontSize = 13d,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The binding has no explicit Source, so it resolves against the cell's
				// BindingContext, which is the row item.
				nameLabel.SetBinding(Label.TextProperty, new Binding("PageName"));

				var nameLayout = new StackLayout
				{
					Margin = new Thickness(5d),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(nameLayout, 1);
				nameLayout.Children.Add(nameLabel);

				var accentStripe = new Grid
				{
					BackgroundColor = Color.FromHex("#FAB25D")
				};
				Grid.SetColumn(accentStripe, 2);

				var contentGrid = new Grid
				{
					BackgroundColor = Color.White,
					RowSpacing = 0d
				};
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0d) });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4d) });
				contentGrid.Children.Add(iconLayout);
				contentGrid.Children.Add(nameLayout);
				contentGrid.Children.Add(accentStripe);

				// The 1-unit padding lets this grid's #E4E4E4 background show around the white
				// content grid as a border.
				var borderGrid = new Grid
				{
					Padding = new Thickness(1d),
					BackgroundColor = Color.FromHex("#E4E4E4"),
					ColumnSpacing = 0d,
					RowSpacing = 0d
				};
				borderGrid.Children.Add(contentGrid);

				// There is no bottom padding, so consecutive 50-unit rows are separated only by
				// each row's 4-unit top gap.
				var outerGrid = new Grid
				{
					Padding = new Thickness(4d, 4d, 4d, 0d),
					BackgroundColor = Color.FromHex("#F5F5F5"),
					HeightRequest = 50d,
					RowSpacing = 0d
				};
				outerGrid.Children.Add(borderGrid);

				return new ViewCell
				{
					View = outerGrid
				};
			}
		}
	}
}
