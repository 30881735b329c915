/*
 * Builds, in code, the visual cell for one attendance file row in a Telerik list view: a bordered
 * white grid with the item's Title, a status glyph from IconText and a coloured strip on the
 * right. Tapping the row sends the item's FileLocation to OpenFileCmd on the binding context of
 * the page's detailsContent element. Each call builds new views, so rows share none.
 */
using System.Linq;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Attendance
{
	public partial class AttendancePage : ContentView
	{

		private sealed partial class AttendanceRowTemplate
		{
			/// <summary>
			/// Declared as object, but the value returned is a ListViewTemplateCell wrapping the
			/// outer grid.
			/// </summary>
			internal object LoadDataTemplate()
			{
				// Uses the first AttendancePage found in parentValues; if there is none,
				// detailsContent is null.
				object detailsContent = parentValues
					.OfType<AttendancePage>()
					.Select(page => page.FindByName<object>("detailsContent"))
					.FirstOrDefault();

				var openFileTap = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1
				};
				// The command binds to detailsContent's BindingContext, not the row item, while
				// the parameter below binds to the row item.
				openFileTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenFileCmd", source: detailsContent));
				openFileTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));

				var fileIconLabel = new Label
				{
					FontSize = 18,
					HorizontalTextAlignment = TextAlignment.Center,
					Text = "\uF0B2",
					TextColor = Color.Black,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The glyph shows as an icon only if a resource keyed FontAwesome supplies the
				// font family.
				fileIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

				var fileIconStack = new StackLayout
				{
					Margin = new Thickness(5, 0, 5, 0),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				fileIconStack.Children.Add(fileIconLabel);
				Grid.SetColumn(fileIconStack, 0);

				var titleLabel = new Label
				{
					FontSize = 13,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

				var titleStack = new StackLayout
				{
					Margin = new Thickness(5),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				titleStack.Children.Add(titleLabel);
				Grid.SetColumn(titleStack, 1);

				var statusIconLabel = new Label
				{
					FontSize = 20,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.Black,
					VerticalTextAlignment = TextAlignment.Center
				};
				statusIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
				statusIconLabel.SetBinding(Label.TextProperty, new Binding("IconText"));

				var statusIconStack = new StackLayout
				{
					Margin = new Thickness(5, 0, 5, 0),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				statusIconStack.Children.Add(statusIconLabel);
				Grid.SetColumn(statusIconStack, 2);

				var accentStrip = new Grid
				{
					BackgroundColor = Color.FromHex("#FAB25D")
				};
				Grid.SetColumn(accentStrip, 3);

				var rowGrid = new Grid
				{
					BackgroundColor = Color.White,
					RowSpacing = 0
				};
				// Widths are 0 for the file icon (so it takes no space), the remaining star width
				// for the title, 35 for the status icon and 4 for the strip.
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
				// Placed on the whole row grid, so a tap on any column opens the file.
				rowGrid.GestureRecognizers.Add(openFileTap);
				rowGrid.Children.Add(fileIconStack);
				rowGrid.Children.Add(titleStack);
				rowGrid.Children.Add(statusIconStack);
				rowGrid.Children.Add(accentStrip);

				// The one-unit padding lets this grey background show around the white row as a
				// border.
				var borderGrid = new Grid
				{
					Padding = new Thickness(1),
					BackgroundColor = Color.FromHex("#E4E4E4"),
					ColumnSpacing = 0,
					RowSpacing = 0
				};
				borderGrid.Children.Add(rowGrid);

				// With no bottom padding, rows are separated only by each row's 4-unit top
				// padding.
				var outerGrid = new Grid
				{
					Padding = new Thickness(4, 4, 4, 0),
					BackgroundColor = Color.FromHex("#F5F5F5"),
					HeightRequest = 50,
					RowSpacing = 0
				};
				outerGrid.Children.Add(borderGrid);

				return new ListViewTemplateCell
				{
					View = outerGrid
				};
			}
		}
	}
}
