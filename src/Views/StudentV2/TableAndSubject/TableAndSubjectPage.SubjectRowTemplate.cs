/*
 * Builds a DataTemplate whose factory creates a ViewCell for a title row. The row is a white
 * three-column grid: an icon column, a centered title bound to PageTitleAr, and a 4-unit orange
 * accent bar on the right. That grid sits inside a grey grid with 1 unit of padding and then an
 * outer padded frame 50 units tall. The factory lambda runs for each cell the template creates, so
 * each cell gets its own control tree.
 */
using MELVILIN.Models;
using Prism.AppModel;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.StudentV2.TableAndSubject
{
    public partial class TableAndSubjectPage : ContentView
	{
		internal static DataTemplate CreatePageTitleTemplate ()
		{
			return new DataTemplate (() =>
			{
				var iconLabel = new Label
				{
					FontSize = 18,
					HorizontalTextAlignment = TextAlignment.Center,
					Text = "\uF0B2",
					TextColor = Color.FromHex ("#000000"),
					VerticalTextAlignment = TextAlignment.Center
				};
				// The font comes from the dynamic resource key "FontAwesome", so the glyph shows
				// as intended only when an app resource with that key supplies the font.
				iconLabel.SetDynamicResource (Label.FontFamilyProperty, "FontAwesome");

				var iconLayout = new StackLayout
				{
					Margin = new Thickness (5, 0, 5, 0),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn (iconLayout, 0);
				iconLayout.Children.Add (iconLabel);

				var titleLabel = new Label
				{
					FontSize = 13,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The path resolves against the cell's BindingContext, which is the list item, so
				// the item must expose PageTitleAr.
				titleLabel.SetBinding (Label.TextProperty, "PageTitleAr");

				var titleLayout = new StackLayout
				{
					Margin = new Thickness (5),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn (titleLayout, 1);
				titleLayout.Children.Add (titleLabel);

				var accentBar = new Grid
				{
					BackgroundColor = Color.FromHex ("#FAB25D")
				};
				Grid.SetColumn (accentBar, 2);

				var contentGrid = new Grid
				{
					BackgroundColor = Color.White,
					RowSpacing = 0
				};
				// Column 0 has an absolute width of 0, so the icon layout placed there gets no
				// horizontal space, while the title fills the star column.
				contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0) });
				contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4) });
				contentGrid.Children.Add (iconLayout);
				contentGrid.Children.Add (titleLayout);
				contentGrid.Children.Add (accentBar);

				// The 1-unit padding lets this grid's #E4E4E4 background show around the white
				// content grid as a thin border.
				var borderGrid = new Grid
				{
					Padding = new Thickness (1),
					BackgroundColor = Color.FromHex ("#E4E4E4"),
					ColumnSpacing = 0,
					RowSpacing = 0
				};
				borderGrid.Children.Add (contentGrid);

				// The padding is 4 on the left, top and right and 0 at the bottom.
				var outerGrid = new Grid
				{
					Padding = new Thickness (4, 4, 4, 0),
					BackgroundColor = Color.FromHex ("#F5F5F5"),
					HeightRequest = 50,
					RowSpacing = 0
				};
				outerGrid.Children.Add (borderGrid);

				return new ViewCell { View = outerGrid };
			});
		}
	}
}
