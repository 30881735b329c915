/*
 * Builds one row of the classes list as a ViewCell whose centred text is bound to each item's
 * PageName. Three nested grids give the look: an outer grid adds spacing, a border grid draws a
 * thin grey frame, and a three-column content grid holds an icon, the name and a coloured strip on
 * the right edge.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Classes
{
	public partial class ClassesPage : global::Xamarin.Forms.ContentView
	{
		/// <summary>
		/// Each call returns a new, separate cell tree, so rows share no views.
		/// </summary>
		private static ViewCell CreateItemCell()
		{
			Label iconLabel = new Label
			{
				FontSize = 18.0,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "\uF0B2",
				TextColor = new Color(0.0, 0.0, 0.0, 1.0),
				VerticalTextAlignment = TextAlignment.Center
			};
			// The font comes from the resource keyed "FontAwesome", so the glyph shows as an icon
			// only if that resource names an icon font.
			iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

			StackLayout iconLayout = new StackLayout
			{
				Margin = new Thickness(5.0, 0.0, 5.0, 0.0),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(iconLayout, 0);
			iconLayout.Children.Add(iconLabel);

			Label nameLabel = new Label
			{
				FontSize = 13.0,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			// The path is resolved against the cell's BindingContext, which is the list item.
			nameLabel.SetBinding(Label.TextProperty, new Binding("PageName"));

			StackLayout nameLayout = new StackLayout
			{
				Margin = new Thickness(5.0),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(nameLayout, 1);
			nameLayout.Children.Add(nameLabel);

			Grid accentStrip = new Grid
			{
				BackgroundColor = new Color(0.9803921580314636, 0.6980392336845398, 0.364705890417099, 1.0)
			};
			Grid.SetColumn(accentStrip, 2);

			Grid contentGrid = new Grid
			{
				BackgroundColor = Color.White,
				RowSpacing = 0.0
			};
			// Column 0 is zero wide, so the icon gets no space. The star column takes all
			// remaining width except the 4-unit strip.
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.0) });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4.0) });
			contentGrid.Children.Add(iconLayout);
			contentGrid.Children.Add(nameLayout);
			contentGrid.Children.Add(accentStrip);

			// The 1-unit padding lets this grey background show around the white content grid as a
			// border.
			Grid borderGrid = new Grid
			{
				Padding = new Thickness(1.0),
				BackgroundColor = new Color(0.8941176533699036, 0.8941176533699036, 0.8941176533699036, 1.0),
				ColumnSpacing = 0.0,
				RowSpacing = 0.0
			};
			borderGrid.Children.Add(contentGrid);

			// There is no bottom padding, so stacked rows are separated only by the next row's
			// 4-unit top gap.
			Grid outerGrid = new Grid
			{
				Padding = new Thickness(4.0, 4.0, 4.0, 0.0),
				BackgroundColor = new Color(0.9607843160629272, 0.9607843160629272, 0.9607843160629272, 1.0),
				HeightRequest = 50.0,
				RowSpacing = 0.0
			};
			outerGrid.Children.Add(borderGrid);

			return new ViewCell
			{
				View = outerGrid
			};
		}
	}
}
