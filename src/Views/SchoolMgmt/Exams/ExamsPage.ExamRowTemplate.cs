/*
 * Builds in code the visual tree for one row of a Telerik list view and wraps it in a template
 * cell. An icon column, a bound text column and a narrow colored stripe sit in a three-column
 * grid. A gray grid frames that grid as a one-unit border, and a padded outer grid of fixed height
 * holds both. The two text labels read Title and Modified from each row's binding context.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Exams
{
	public partial class ExamsPage : ContentView
	{
		private sealed partial class ExamRowTemplate
		{
			internal object LoadDataTemplate ()
			{
				var iconLabel = new Label {
					FontSize = 18d,
					HorizontalTextAlignment = TextAlignment.Center,
					Text = "\uF073",
					TextColor = Color.Black,
					VerticalTextAlignment = TextAlignment.Center
				};
				// A dynamic resource takes the font family from the resource keyed "FontAwesome"
				// and follows it if it changes; the glyph text needs that font to render as
				// intended.
				iconLabel.SetDynamicResource (Label.FontFamilyProperty, "FontAwesome");

				var iconStack = new StackLayout {
					Margin = new Thickness (5d, 0d, 5d, 0d),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				// Column 0 is the fixed 35-unit column defined on contentGrid below.
				Grid.SetColumn (iconStack, 0);
				iconStack.Children.Add (iconLabel);

				var titleLabel = new Label {
					FontSize = 13d,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The path resolves against the cell's binding context, which is the item the list
				// view assigns to this row.
				titleLabel.SetBinding (Label.TextProperty, "Title");

				var separatorLabel = new Label {
					FontSize = 13d,
					HorizontalTextAlignment = TextAlignment.Center,
					Text = ":",
					VerticalTextAlignment = TextAlignment.Center
				};

				var modifiedLabel = new Label {
					FontSize = 13d,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				modifiedLabel.SetBinding (Label.TextProperty, "Modified");

				// End alignment pushes the "Title : Modified" text to the right side of the star
				// column, next to the stripe.
				var textStack = new StackLayout {
					Margin = new Thickness (5d),
					HorizontalOptions = LayoutOptions.End,
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn (textStack, 1);
				textStack.Children.Add (titleLabel);
				textStack.Children.Add (separatorLabel);
				textStack.Children.Add (modifiedLabel);

				var accentStripe = new Grid {
					BackgroundColor = Color.FromRgb (250, 178, 93)
				};
				Grid.SetColumn (accentStripe, 2);

				var contentGrid = new Grid {
					BackgroundColor = Color.White,
					RowSpacing = 0d
				};
				contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (35d) });
				contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				// Column widths are 35, star and 4, so the star column gets what remains: a
				// 300-wide grid leaves 261 for the text.
				contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4d) });
				contentGrid.Children.Add (iconStack);
				contentGrid.Children.Add (textStack);
				contentGrid.Children.Add (accentStripe);

				// A padding of 1 lets this gray background show around contentGrid as a one-unit
				// border.
				var borderGrid = new Grid {
					Padding = new Thickness (1d),
					BackgroundColor = Color.FromRgb (228, 228, 228),
					ColumnSpacing = 0d,
					RowSpacing = 0d
				};
				borderGrid.Children.Add (contentGrid);

				// The 50-unit height includes the 4-unit top padding and the 1-unit border above
				// and below, which leaves 44 for contentGrid.
				var rootGrid = new Grid {
					Padding = new Thickness (4d, 4d, 4d, 0d),
					BackgroundColor = Color.FromRgb (245, 245, 245),
					HeightRequest = 50d,
					RowSpacing = 0d
				};
				rootGrid.Children.Add (borderGrid);

				// The list view uses this cell for each item, and rootGrid becomes its whole view.
				var cell = new ListViewTemplateCell ();
				cell.View = rootGrid;
				return cell;
			}
		}
	}
}
