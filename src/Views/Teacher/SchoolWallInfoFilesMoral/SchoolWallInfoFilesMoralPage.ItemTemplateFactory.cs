/*
 * Builds, in code, the row template for a Telerik list view. Each row nests a four-column grid
 * inside a bordered grid, inside a padded outer grid, inside a list cell. The title and icon
 * labels bind to the item's Title and IconText. The delete tap binds its command through
 * "BindingContext.DeleteSchoolWall" and passes the item's ID as the parameter.
 */
using Xamarin.Forms;
using Telerik.XamarinForms.DataControls.ListView;

using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SchoolWallInfoFilesMoralPage : ContentView
	{
		private sealed partial class ItemTemplateFactory
		{
			internal object LoadDataTemplate()
			{
				var deleteTap = new TapGestureRecognizer();
				// The command is taken from the BindingContext property of the binding source, not
				// from the item directly, while the parameter comes straight from the item's ID.
				deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, "BindingContext.DeleteSchoolWall");
				deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ID");
				deleteTap.NumberOfTapsRequired = 1;

				var deleteIcon = new Label
				{
					IsVisible = true,
					FontSize = 18d,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.Red,
					VerticalTextAlignment = TextAlignment.Center
				};
				// Setting the font family as a dynamic resource means the label follows the
				// "FontAwesome" resource if it changes at runtime.
				deleteIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

				var deleteLayout = new StackLayout
				{
					Margin = new Thickness(5d, 0d, 5d, 0d),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(deleteLayout, 0);
				deleteLayout.GestureRecognizers.Add(deleteTap);
				deleteLayout.Children.Add(deleteIcon);

				var titleLabel = new Label
				{
					FontSize = 13d,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				titleLabel.SetBinding(Label.TextProperty, "Title");

				var titleLayout = new StackLayout
				{
					Margin = new Thickness(5d),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(titleLayout, 1);
				titleLayout.Children.Add(titleLabel);

				var fileIcon = new Label
				{
					FontSize = 20d,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.Black,
					VerticalTextAlignment = TextAlignment.Center
				};
				fileIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
				fileIcon.SetBinding(Label.TextProperty, "IconText");

				var iconLayout = new StackLayout
				{
					Margin = new Thickness(5d, 0d, 0d, 5d),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(iconLayout, 2);
				iconLayout.Children.Add(fileIcon);

				var accentBar = new Grid
				{
					BackgroundColor = Color.FromHex("#FAB25D")
				};
				Grid.SetColumn(accentBar, 3);

				var rowGrid = new Grid
				{
					BackgroundColor = Color.White,
					RowSpacing = 0d
				};
				// Column 0 has zero width, so the delete column takes no space in this row. The
				// title column gets whatever remains after the 35-unit icon and 4-unit accent
				// columns. For example, a 300-wide row leaves about 261 for the title, less the
				// grid's default column spacing.
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0d) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35d) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4d) });
				rowGrid.Children.Add(deleteLayout);
				rowGrid.Children.Add(titleLayout);
				rowGrid.Children.Add(iconLayout);
				rowGrid.Children.Add(accentBar);

				// The one-unit padding over a gray background shows as a thin border around the
				// white row grid.
				var borderGrid = new Grid
				{
					Padding = new Thickness(1d),
					BackgroundColor = Color.FromHex("#E4E4E4"),
					ColumnSpacing = 0d,
					RowSpacing = 0d
				};
				borderGrid.Children.Add(rowGrid);

				// Padding is left off the bottom, so stacked rows are separated only by each row's
				// 4-unit top padding, within a fixed height of 50.
				var outerGrid = new Grid
				{
					Padding = new Thickness(4d, 4d, 4d, 0d),
					BackgroundColor = Color.FromHex("#F5F5F5"),
					HeightRequest = 50d,
					RowSpacing = 0d
				};
				outerGrid.Children.Add(borderGrid);

				// The cell is returned typed as object.
				var cell = new ListViewTemplateCell
				{
					View = outerGrid
				};
				return cell;
			}
		}
	}
}
