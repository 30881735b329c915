/*
 * Builds one list row for the school files page: a white four-column grid holding a delete icon,
 * the item's title, a file-type icon and a narrow accent strip. The grid is wrapped in a grey
 * border grid and a padded root grid, and the result is returned as a ListViewTemplateCell.
 * Tapping the row sends the item's FileLocation to the OpenFileCmd of the binding context of the
 * element named "mainContent". Tapping the delete icon sends the item's Title to the
 * DeleteSchoolDocument of the binding context of "BusyIndicator2". Both elements are looked up
 * through FindReference in parentValues, so that field must be set before this method runs.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.SchoolWallInfoFilesMoral
{
	public partial class SchoolWallInfoFilesMoralPage : ContentView
	{
		private sealed partial class ListItemTemplateFactory
		{
			/// <summary>The page the rows are built for, as XamlC hands it: its names.</summary>
			internal object[] parentValues;

			/// <summary>
			/// Creates a new set of views on every call, so rows never share controls.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var contentGrid = new Grid
				{
					BackgroundColor = Color.White,
					RowSpacing = 0
				};
				// The title column gets whatever width is left after the fixed 35, 35 and 4 unit
				// columns and the grid's spacing.
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });

				// This binding's source is the named page element rather than the row, which lets
				// the row reach a command on the page's view model; FileLocation still binds
				// against the row's item.
				var openFileTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				openFileTap.SetBinding(TapGestureRecognizer.CommandProperty,
					new Binding("BindingContext.OpenFileCmd", source: FindReference("mainContent")));
				openFileTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));
				contentGrid.GestureRecognizers.Add(openFileTap);

				// Delete button
				var deleteLayout = new StackLayout
				{
					Margin = new Thickness(5, 0, 5, 0),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(deleteLayout, 0);

				// This recognizer sits on the delete icon's own layout, so it covers only column
				// 0, not the whole row.
				var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
					new Binding("BindingContext.DeleteSchoolDocument", source: FindReference("BusyIndicator2")));
				deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Title"));
				deleteLayout.GestureRecognizers.Add(deleteTap);

				var deleteLabel = new Label
				{
					IsVisible = true,
					FontSize = 18,
					HorizontalTextAlignment = TextAlignment.Center,
					Text = "\uF014",
					TextColor = Color.FromRgb(255, 0, 0),
					VerticalTextAlignment = TextAlignment.Center
				};
				// Taken as a dynamic resource, so the font follows the "FontAwesome" resource
				// wherever that is defined.
				deleteLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
				deleteLayout.Children.Add(deleteLabel);
				contentGrid.Children.Add(deleteLayout);

				// Title
				var titleLayout = new StackLayout
				{
					Margin = new Thickness(5),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(titleLayout, 1);

				var titleLabel = new Label
				{
					FontSize = 13,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
				titleLayout.Children.Add(titleLabel);
				contentGrid.Children.Add(titleLayout);

				// File type icon
				var iconLayout = new StackLayout
				{
					Margin = new Thickness(5, 0, 0, 5),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(iconLayout, 2);

				var iconLabel = new Label
				{
					FontSize = 20,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromRgb(0, 0, 0),
					VerticalTextAlignment = TextAlignment.Center
				};
				iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
				iconLabel.SetBinding(Label.TextProperty, new Binding("IconText"));
				iconLayout.Children.Add(iconLabel);
				contentGrid.Children.Add(iconLayout);

				// Accent strip
				var accentGrid = new Grid
				{
					BackgroundColor = Color.FromRgb(250, 178, 93)
				};
				Grid.SetColumn(accentGrid, 3);
				contentGrid.Children.Add(accentGrid);

				// The 1-unit padding lets this grey background show around the white content grid
				// as a thin outline.
				var borderGrid = new Grid
				{
					Padding = new Thickness(1),
					BackgroundColor = Color.FromRgb(228, 228, 228),
					ColumnSpacing = 0,
					RowSpacing = 0
				};
				borderGrid.Children.Add(contentGrid);

				// There is no bottom padding, so the gap between stacked rows comes from each
				// row's 4-unit top padding.
				var rootGrid = new Grid
				{
					Padding = new Thickness(4, 4, 4, 0),
					BackgroundColor = Color.FromRgb(245, 245, 245),
					HeightRequest = 50,
					RowSpacing = 0
				};
				rootGrid.Children.Add(borderGrid);

				return new ListViewTemplateCell { View = rootGrid };
			}

			/// <summary>
			/// Returns the first element found under the given name, or null when parentValues is
			/// null or no entry has a match.
			/// </summary>
			private object FindReference(string name)
			{
				if (parentValues == null)
					return null;

				foreach (var parent in parentValues)
				{
					// Entries that are not Elements are skipped, since only Elements support
					// lookup by name.
					if (parent is Element element)
					{
						var found = element.FindByName<object>(name);
						if (found != null)
							return found;
					}
				}
				return null;
			}
		}
	}
}
