/*
 * Builds in code a list cell for one page entry. A label bound to the item's PageName sits inside
 * nested grids that draw a one-unit border, a narrow accent strip on the right and outer padding.
 * The icon column is given no width.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.Exams
{
	public partial class ExamsPage : ContentView
	{
		private static ViewCell CreatePageHeaderCell()
		{
			var iconLabel = new Label
			{
				FontSize = 18,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "\uF0B2",
				TextColor = Color.Black,
				VerticalTextAlignment = TextAlignment.Center
			};
			// The font family comes from a dynamic resource, so the glyph renders with that font
			// only while the app's resources define "FontAwesome".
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
			// The path resolves against the cell's BindingContext, which is each list item.
			nameLabel.SetBinding(Label.TextProperty, "PageName");

			var nameStack = new StackLayout
			{
				Margin = new Thickness(5),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(nameStack, 1);
			nameStack.Children.Add(nameLabel);

			var accentStrip = new Grid
			{
				BackgroundColor = Color.FromHex("#FAB25D")
			};
			Grid.SetColumn(accentStrip, 2);

			var contentGrid = new Grid
			{
				BackgroundColor = Color.FromHex("#F7F7F7"),
				RowSpacing = 0
			};
			// Column 0 is zero wide, so the icon stack gets no space. Column 1 takes the remaining
			// width and column 2 is the fixed 4-unit strip.
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
			contentGrid.Children.Add(iconStack);
			contentGrid.Children.Add(nameStack);
			contentGrid.Children.Add(accentStrip);

			// A padding of 1 lets this grid's background show as a one-unit border around
			// contentGrid.
			var borderGrid = new Grid
			{
				Padding = new Thickness(1),
				BackgroundColor = Color.FromHex("#E4E4E4"),
				ColumnSpacing = 0,
				RowSpacing = 0
			};
			borderGrid.Children.Add(contentGrid);

			// With no bottom padding, stacked cells are separated only by each cell's 4-unit top
			// padding. HeightRequest asks for a 50-unit row.
			var outerGrid = new Grid
			{
				Padding = new Thickness(4, 4, 4, 0),
				BackgroundColor = Color.FromHex("#F5F5F5"),
				HeightRequest = 50,
				RowSpacing = 0
			};
			outerGrid.Children.Add(borderGrid);

			return new ViewCell { View = outerGrid };
		}
	}
}
