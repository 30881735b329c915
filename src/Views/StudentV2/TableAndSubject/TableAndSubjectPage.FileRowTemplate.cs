/*
 * Builds the visual tree for one file row of a Telerik list view: a fixed glyph, the bound Title
 * and a bound IconText glyph side by side in a white grid with an orange right strip, framed by a
 * grey one-unit border inside a 50-high padded row. LoadDataTemplate finds the owning
 * TableAndSubjectPage among parentValues and binds a single-tap gesture on the content grid to
 * OpenFileCmd from the binding context of the element named detailsContent, passing the row item's
 * FileLocation. parentValues must be set before LoadDataTemplate runs for that lookup to find the
 * page.
 */
using System.Linq;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.TableAndSubject
{
	public partial class TableAndSubjectPage : ContentView
	{
		private sealed partial class RowTemplateFactory
		{
			/// <summary>
			/// Values from enclosing scopes; only the first TableAndSubjectPage among them is used.
			/// </summary>
			internal object[] parentValues;

			internal object LoadDataTemplate()
			{
				// Null when parentValues is null or holds no page, and then the command binding
				// gets a null source.
				var page = parentValues?.OfType<TableAndSubjectPage>().FirstOrDefault();

				var openFileTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				// The command comes from the details element's binding context, not from the row
				// item, while the parameter below binds to the row item itself.
				openFileTap.SetBinding(TapGestureRecognizer.CommandProperty,
					new Binding("BindingContext.OpenFileCmd", source: page?.FindByName<Element>("detailsContent")));
				openFileTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));

				var fileIconLabel = new Label
				{
					FontSize = 18,
					HorizontalTextAlignment = TextAlignment.Center,
					Text = "\uF0B2",
					TextColor = Color.FromHex("#000000"),
					VerticalTextAlignment = TextAlignment.Center
				};
				// Icon labels take their font from the FontAwesome resource, so a change to that
				// resource reaches existing rows.
				fileIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

				var fileIconStack = new StackLayout
				{
					Margin = new Thickness(5, 0, 5, 0),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(fileIconStack, 0);
				fileIconStack.Children.Add(fileIconLabel);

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
				Grid.SetColumn(titleStack, 1);
				titleStack.Children.Add(titleLabel);

				var itemIconLabel = new Label
				{
					FontSize = 20,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#000000"),
					VerticalTextAlignment = TextAlignment.Center
				};
				itemIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
				itemIconLabel.SetBinding(Label.TextProperty, new Binding("IconText"));

				var itemIconStack = new StackLayout
				{
					Margin = new Thickness(5, 0, 5, 0),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(itemIconStack, 2);
				itemIconStack.Children.Add(itemIconLabel);

				var edgeStrip = new Grid { BackgroundColor = Color.FromHex("#FAB25D") };
				Grid.SetColumn(edgeStrip, 3);

				var contentGrid = new Grid
				{
					BackgroundColor = Color.White,
					RowSpacing = 0
				};
				// Column widths are 0 for the file icon, so it takes no width, the rest for the
				// title, 35 for the item icon and 4 for the edge strip.
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
				// The tap sits on the whole content grid, so a tap anywhere inside the border
				// opens the file.
				contentGrid.GestureRecognizers.Add(openFileTap);
				contentGrid.Children.Add(fileIconStack);
				contentGrid.Children.Add(titleStack);
				contentGrid.Children.Add(itemIconStack);
				contentGrid.Children.Add(edgeStrip);

				// The padding of 1 lets the grey background show around the white content as a
				// border.
				var borderGrid = new Grid
				{
					Padding = new Thickness(1),
					BackgroundColor = Color.FromHex("#E4E4E4"),
					ColumnSpacing = 0,
					RowSpacing = 0
				};
				borderGrid.Children.Add(contentGrid);

				var rowGrid = new Grid
				{
					Padding = new Thickness(4, 4, 4, 0),
					BackgroundColor = Color.FromHex("#F5F5F5"),
					HeightRequest = 50,
					RowSpacing = 0
				};
				rowGrid.Children.Add(borderGrid);

				// The padded outer grid becomes the cell's view; top padding of 4 with none at the
				// bottom spaces stacked rows apart.
				return new ListViewTemplateCell { View = rowGrid };
			}
		}
	}
}
