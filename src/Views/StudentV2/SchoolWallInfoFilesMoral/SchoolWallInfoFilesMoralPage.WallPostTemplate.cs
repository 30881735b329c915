/*
 * Builds, in code, the view for one wall post row: the post body, a footer with poster and time
 * side by side, a round poster picture and a thin coloured strip at the trailing edge, all inside
 * a grey frame. Each call to LoadDataTemplate creates new views. They are bound by property name
 * to the row's binding context, so the item must expose Body, PostedBy, PostedTime and UserImage.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
namespace MELVILIN.Views.StudentV2.SchoolWallInfoFilesMoral
{
	public partial class SchoolWallInfoFilesMoralPage : ContentView
	{
		private sealed partial class PostRowTemplate
		{
			internal object[] parentValues;
			internal SchoolWallInfoFilesMoralPage root;

			/// <summary>
			/// Nests rootGrid, then borderGrid, then contentGrid, which holds the text column, the
			/// picture and the strip, and returns the outermost grid.
			/// </summary>
			internal object LoadDataTemplate ()
			{
				var bodyLabel = new Label
				{
					FontSize = 13,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				bodyLabel.SetBinding (Label.TextProperty, new Binding ("Body"));

				var bodyStack = new StackLayout
				{
					HorizontalOptions = LayoutOptions.End
				};
				bodyStack.Children.Add (bodyLabel);

				var postedByLabel = new Label
				{
					FontSize = 12,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				postedByLabel.SetBinding (Label.TextProperty, new Binding ("PostedBy"));

				var postedByStack = new StackLayout
				{
					Margin = new Thickness (0),
					HorizontalOptions = LayoutOptions.End
				};
				// Column 0 of the footer's two columns; the time stack goes in column 1.
				Grid.SetColumn (postedByStack, 0);
				postedByStack.Children.Add (postedByLabel);

				var postedTimeLabel = new Label
				{
					FontSize = 12,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				postedTimeLabel.SetBinding (Label.TextProperty, new Binding ("PostedTime"));

				var postedTimeStack = new StackLayout
				{
					Margin = new Thickness (0),
					HorizontalOptions = LayoutOptions.End
				};
				Grid.SetColumn (postedTimeStack, 1);
				postedTimeStack.Children.Add (postedTimeLabel);

				var footerGrid = new Grid
				{
					Margin = new Thickness (0, 10, 0, 10)
				};
				// Both columns use the default star width, so poster and time share the footer
				// width equally.
				footerGrid.ColumnDefinitions.Add (new ColumnDefinition ());
				footerGrid.ColumnDefinitions.Add (new ColumnDefinition ());
				footerGrid.Children.Add (postedByStack);
				footerGrid.Children.Add (postedTimeStack);

				var textStack = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				textStack.Children.Add (bodyStack);
				textStack.Children.Add (footerGrid);

				var textGrid = new Grid
				{
					Margin = new Thickness (10, 10, 10, 10)
				};
				// Column 0 of contentGrid is its star column, so the text gets whatever width the
				// two fixed columns leave.
				Grid.SetColumn (textGrid, 0);
				textGrid.Children.Add (textStack);

				// A 50 by 50 picture with a margin of 5 on each side needs 60 units, exactly the
				// fixed width of its column.
				var userImage = new CachedImage
				{
					Margin = new Thickness (5),
					Aspect = Aspect.AspectFill,
					DownsampleToViewSize = true,
					HeightRequest = 50,
					WidthRequest = 50,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetRow (userImage, 0);
				Grid.SetColumn (userImage, 1);
				userImage.SetBinding (CachedImage.SourceProperty, new Binding ("UserImage"));
				userImage.Transformations.Add (new CircleTransformation
				{
					BorderHexColor = "#c5c5c5",
					BorderSize = 5
				});

				// This grid has no children; its background alone paints the 4-wide strip.
				var markerGrid = new Grid
				{
					BackgroundColor = Color.FromRgb (250, 178, 93)
				};
				Grid.SetColumn (markerGrid, 2);

				var contentGrid = new Grid
				{
					BackgroundColor = Color.White,
					RowSpacing = 0
				};
				// contentGrid keeps its default ColumnSpacing, so the star column loses that
				// spacing as well as the fixed 60 and 4.
				contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (60) });
				contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4) });
				contentGrid.Children.Add (textGrid);
				contentGrid.Children.Add (userImage);
				contentGrid.Children.Add (markerGrid);

				// The padding of 1 lets this grey background show as a one-unit border around the
				// white contentGrid.
				var borderGrid = new Grid
				{
					Padding = new Thickness (1),
					BackgroundColor = Color.FromRgb (228, 228, 228),
					ColumnSpacing = 0,
					RowSpacing = 0
				};
				borderGrid.Children.Add (contentGrid);

				// There is no bottom padding, so stacked rows are separated only by the next row's
				// top padding of 4.
				var rootGrid = new Grid
				{
					Padding = new Thickness (4, 4, 4, 0),
					BackgroundColor = Color.FromRgb (245, 245, 245),
					RowSpacing = 0
				};
				rootGrid.Children.Add (borderGrid);

				return rootGrid;
			}
		}
	}
}
