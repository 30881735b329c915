/*
 * Builds, in code, the list-view cell template for one homework assignment card: three
 * fixed-height rows, each pairing a bound value with a fixed caption, wrapped in a padded border
 * grid and an outer root grid. LoadDataTemplate assembles this nesting and calls CreateInfoRow
 * once per row, which places its parts through CreateCellStack and styles them through
 * CreateCellLabel.
 */
using Telerik.XamarinForms.DataControls.ListView;

using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.HomeWork
{
	public partial class HomeWorkPage : Xamarin.Forms.ContentView
	{
		private static ListViewTemplateCell LoadDataTemplate()
		{
			var contentGrid = new Grid
			{
				BackgroundColor = Color.White,
				RowSpacing = 0
			};
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
			contentGrid.Children.Add(CreateInfoRow(0, "AssignmentTitle", "الواجب"));
			contentGrid.Children.Add(CreateInfoRow(1, "CountTotal", "عدد الطلاب"));
			contentGrid.Children.Add(CreateInfoRow(2, "CountCompletedOrFinal", "عدد الردود"));

			// The 1-unit padding lets this grid's background show around contentGrid as a thin
			// frame.
			var borderGrid = new Grid
			{
				Padding = new Thickness(1),
				BackgroundColor = new Color(0.8941176533699036, 0.8941176533699036, 0.8941176533699036),
				ColumnSpacing = 0,
				RowSpacing = 0
			};
			borderGrid.Children.Add(contentGrid);

			// The three 40-unit rows sum to 120, equal to HeightRequest, but the 4-unit top
			// padding here and the 1-unit border padding above and below leave less than 120 for
			// them.
			var rootGrid = new Grid
			{
				Padding = new Thickness(4, 4, 4, 0),
				BackgroundColor = new Color(0.9607843160629272, 0.9607843160629272, 0.9607843160629272),
				HeightRequest = 120d,
				RowSpacing = 0
			};
			rootGrid.Children.Add(borderGrid);

			return new ListViewTemplateCell { View = rootGrid };
		}

		/// <summary>
		/// valuePath binds against the cell's BindingContext, so it must name a property of the
		/// list item; the value takes the star column and the caption the fixed 100-unit one.
		/// </summary>
		private static Grid CreateInfoRow(int row, string valuePath, string caption)
		{
			var rowGrid = new Grid();
			Grid.SetRow(rowGrid, row);
			rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

			var valueLabel = CreateCellLabel();
			valueLabel.SetBinding(Label.TextProperty, valuePath);
			rowGrid.Children.Add(CreateCellStack(0, valueLabel));

			var captionLabel = CreateCellLabel();
			captionLabel.Text = caption;
			rowGrid.Children.Add(CreateCellStack(1, captionLabel));

			return rowGrid;
		}

		private static StackLayout CreateCellStack(int column, Label label)
		{
			var stack = new StackLayout
			{
				Margin = new Thickness(3),
				HorizontalOptions = LayoutOptions.End,
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center
			};
			// Column 0 or 1 selects the value or caption slot that CreateInfoRow defines.
			Grid.SetColumn(stack, column);
			stack.Children.Add(label);
			return stack;
		}

		private static Label CreateCellLabel()
		{
			return new Label
			{
				FontSize = 13,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
		}
	}
}
