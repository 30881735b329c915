/*
 * Builds the cell template for group headers in a grouped list: a light grey grid with the group's
 * Key centred in a 30-unit row, above a 1-unit row holding a white line inset from both sides.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.StudentV2.TableAndSubject{
	public partial class TableAndSubjectPage : ContentView{
		private static DataTemplate CreateGroupHeaderTemplate(){
			// The factory lambda runs for each header cell created, so every header gets its own
			// grid, label and separator.
			return new DataTemplate (() => {
				var grid = new Grid{
					BackgroundColor = Color.FromRgba (0.8941176533699036, 0.8941176533699036, 0.8941176533699036, 1d)
				};
				grid.RowDefinitions.Add (new RowDefinition{ Height = new GridLength (30) });
				grid.RowDefinitions.Add (new RowDefinition{ Height = new GridLength (1) });

				var keyLabel = new Label{
					FontSize = Device.GetNamedSize (NamedSize.Micro, typeof (Label)),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				// Resolves against the header's binding context, which must expose a Key property.
				keyLabel.SetBinding (Label.TextProperty, new Binding ("Key"));
				Grid.SetRow (keyLabel, 0);
				grid.Children.Add (keyLabel);

				var separator = new BoxView{
					Margin = new Thickness (20d, 0d, 20d, 0d),
					BackgroundColor = Color.White,
					HeightRequest = 1d,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetRow (separator, 1);
				grid.Children.Add (separator);

				return new ViewCell{ View = grid };
			});
		}
	}
}
