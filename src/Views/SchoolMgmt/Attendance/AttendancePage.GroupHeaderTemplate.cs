/*
 * Builds each grouped list header as a light grey grid: a 30-unit row showing the group's Key in
 * small centred text, then a 1-unit row holding an inset white line.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Attendance
{
	public partial class AttendancePage : ContentView
	{
		private static DataTemplate CreateGroupHeaderTemplate ()
		{
			// The lambda runs once per header cell, so no views are shared between headers.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					BackgroundColor = Color.FromRgb(228, 228, 228)
				};
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

				var keyLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				// Resolves against each header's binding context, so group objects need a Key
				// property.
				keyLabel.SetBinding(Label.TextProperty, "Key");
				Grid.SetRow(keyLabel, 0);
				grid.Children.Add(keyLabel);

				var separator = new BoxView
				{
					Margin = new Thickness(20, 0, 20, 0),
					BackgroundColor = Color.White,
					HeightRequest = 1,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetRow(separator, 1);
				grid.Children.Add(separator);

				return new ViewCell { View = grid };
			});
		}
	}
}
