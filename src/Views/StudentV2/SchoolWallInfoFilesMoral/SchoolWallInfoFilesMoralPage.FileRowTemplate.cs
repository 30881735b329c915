/*
 * Builds in code the view for one row of a Telerik list: a grey outer grid, a one-unit border grid
 * and a white four-column row holding a fixed icon, the item's title, its type icon and an accent
 * stripe. The result is wrapped in a ListViewTemplateCell. Text and the tap parameter bind to the
 * row's own item. The tap command binds through the element named "mainContent", which is looked
 * up on root, so root must be set before LoadDataTemplate runs.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.StudentV2.SchoolWallInfoFilesMoral
{
	public partial class SchoolWallInfoFilesMoralPage : ContentView
	{
		private sealed partial class FileRowTemplate
		{
			internal object[] parentValues;
			/// <summary>
			/// Page searched for "mainContent" when the tap command is bound; a null root makes
			/// LoadDataTemplate throw.
			/// </summary>
			internal SchoolWallInfoFilesMoralPage root;

			internal object LoadDataTemplate ()
			{
				// Padding of 4,4,4,0 leaves a grey margin on the top and sides but none below.
				var outerGrid = new Grid {
					Padding = new Thickness (4, 4, 4, 0),
					BackgroundColor = Color.FromHex ("#F5F5F5"),
					HeightRequest = 50,
					RowSpacing = 0
				};

				// The one-unit padding lets this darker background show as a thin border around
				// the white row.
				var borderGrid = new Grid {
					Padding = new Thickness (1),
					BackgroundColor = Color.FromHex ("#E4E4E4"),
					ColumnSpacing = 0,
					RowSpacing = 0
				};

				var rowGrid = new Grid {
					BackgroundColor = Color.White,
					RowSpacing = 0
				};
				// Columns in order: zero width for the file icon, star width for the title, 35 for
				// the type icon and 4 for the stripe.
				rowGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0) });
				rowGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				rowGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (35) });
				rowGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4) });

				var tapGesture = new TapGestureRecognizer {
					NumberOfTapsRequired = 1
				};
				// An explicit source makes the path resolve on that element's binding context, not
				// on the row item.
				tapGesture.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.OpenFileCmd", source: root.FindByName ("mainContent")));
				// Each tap passes the tapped row item's FileLocation as the command parameter.
				tapGesture.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("FileLocation"));
				rowGrid.GestureRecognizers.Add (tapGesture);

				var fileIconLayout = new StackLayout {
					Margin = new Thickness (5, 0, 5, 0),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn (fileIconLayout, 0);
				var fileIconLabel = new Label {
					FontSize = 18,
					HorizontalTextAlignment = TextAlignment.Center,
					Text = "\uF0B2",
					TextColor = Color.Black,
					VerticalTextAlignment = TextAlignment.Center
				};
				// A dynamic resource makes the label pick up later changes to the "FontAwesome"
				// resource.
				fileIconLabel.SetDynamicResource (Label.FontFamilyProperty, "FontAwesome");
				fileIconLayout.Children.Add (fileIconLabel);
				rowGrid.Children.Add (fileIconLayout);

				var titleLayout = new StackLayout {
					Margin = new Thickness (5),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn (titleLayout, 1);
				var titleLabel = new Label {
					FontSize = 13,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				titleLabel.SetBinding (Label.TextProperty, new Binding ("Title"));
				titleLayout.Children.Add (titleLabel);
				rowGrid.Children.Add (titleLayout);

				var typeIconLayout = new StackLayout {
					Margin = new Thickness (5, 0, 0, 5),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn (typeIconLayout, 2);
				var typeIconLabel = new Label {
					FontSize = 20,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.Black,
					VerticalTextAlignment = TextAlignment.Center
				};
				typeIconLabel.SetDynamicResource (Label.FontFamilyProperty, "FontAwesome");
				typeIconLabel.SetBinding (Label.TextProperty, new Binding ("IconText"));
				typeIconLayout.Children.Add (typeIconLabel);
				rowGrid.Children.Add (typeIconLayout);

				var accentStripe = new Grid {
					BackgroundColor = Color.FromHex ("#FAB25D")
				};
				Grid.SetColumn (accentStripe, 3);
				rowGrid.Children.Add (accentStripe);

				borderGrid.Children.Add (rowGrid);
				outerGrid.Children.Add (borderGrid);

				return new ListViewTemplateCell {
					View = outerGrid
				};
			}
		}
	}
}
