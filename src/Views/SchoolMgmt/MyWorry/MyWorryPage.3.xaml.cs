using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.MyWorry {
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\SchoolMgmt\\MyWorry\\MyWorryPage.xaml")]
	public partial class MyWorryPage : global::Xamarin.Forms.ContentView {
		global::Xamarin.Forms.StackLayout topic;

		private static readonly Color CaptionColor = Color.FromRgb(57, 138, 255);
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Generated code.")]
		private void InitializeComponent() {
			#line 1 "Views\SchoolMgmt\MyWorry\MyWorryPage.xaml"
this.LoadFromXaml(typeof(MyWorryPage));
			#line default
		}

		/// <summary>
		/// Builds the card for one concern. Plain bindings here resolve against that item's
		/// properties, so a card shows whatever its item carries.
		/// </summary>
		private object LoadWorryTemplate() {
			var titleLabel = new Label {
				FontSize = 13,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			titleLabel.SetBinding(Label.TextProperty, "Title");
			var titleStack = new StackLayout {
				Padding = new Thickness(0, 0, 10, 0),
				HorizontalOptions = LayoutOptions.End,
				Children = { titleLabel }
			};

			var bodyLabel = new Label {
				FontSize = 13,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center
			};
			bodyLabel.SetBinding(Label.TextProperty, "Body");
			var bodyStack = new StackLayout {
				Padding = new Thickness(0, 0, 10, 0),
				HorizontalOptions = LayoutOptions.End,
				Children = { bodyLabel }
			};

			var responseButton = new RadButton {
				Padding = new Thickness(0),
				BackgroundColor = Color.FromRgb(220, 120, 3),
				HeightRequest = 30,
				Text = "إضافة رد",
				TextColor = Color.White
			};
			responseButton.SetValue(Button.BorderRadiusProperty, 10);
			// The source is the element named BusyIndicator, so GoResponsepage is looked up on
			// that element's BindingContext rather than on the item. The item only supplies the
			// parameter. If no element has that name, the source is null.
			responseButton.SetBinding(Button.CommandProperty,
				new Binding("BindingContext.GoResponsepage", source: this.FindByName<object>("BusyIndicator")));
			responseButton.SetBinding(Button.CommandParameterProperty, "ID");
			object fontFamily;
			// Page resources are checked first, then application resources. If neither defines
			// FontCairo, FontFamily ends up null and the platform default font is used.
			if (!Resources.TryGetValue("FontCairo", out fontFamily) && Application.Current != null)
				Application.Current.Resources.TryGetValue("FontCairo", out fontFamily);
			responseButton.FontFamily = fontFamily as string;
			// Named sizes are resolved for this button, after its font is set.
			responseButton.FontSize = Device.GetNamedSize(NamedSize.Micro, responseButton);

			var emptyLabel = new Label {
				FontSize = 13,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "",
				VerticalTextAlignment = TextAlignment.Center
			};

			// Captions go in column 2 and values in column 1, so each caption sits to the right of
			// its value for right-to-left reading.
			var detailsGrid = new Grid {
				RowSpacing = 1,
				ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition() },
				RowDefinitions = { new RowDefinition(), new RowDefinition(), new RowDefinition(), new RowDefinition(), new RowDefinition() }
			};
			detailsGrid.Children.Add(CreateValueCell(0, "SentTo"));
			detailsGrid.Children.Add(CreateCaptionCell(0, "المـرسل إليـه"));
			detailsGrid.Children.Add(CreateValueCell(1, "CreatedDate"));
			detailsGrid.Children.Add(CreateCaptionCell(1, "تاريـخ الإضافـة"));
			detailsGrid.Children.Add(CreateValueCell(2, "Answered"));
			detailsGrid.Children.Add(CreateCaptionCell(2, "تـم الإجابـة"));
			detailsGrid.Children.Add(CreateValueCell(3, "Answer"));
			detailsGrid.Children.Add(CreateCaptionCell(3, " الإجابـة"));
			// The empty label takes the caption slot in the last row, so the button lines up with
			// the value cells above it.
			detailsGrid.Children.Add(CreateCell(4, 2, LayoutOptions.Center, emptyLabel));
			detailsGrid.Children.Add(CreateCell(4, 1, LayoutOptions.End, responseButton));

			var contentStack = new StackLayout {
				Children = { titleStack, bodyStack, detailsGrid }
			};
			// The content fills the star column, and the 4-unit accent bar sits to its right.
			Grid.SetColumn(contentStack, 0);

			var accentBar = new Grid {
				BackgroundColor = Color.FromRgb(250, 178, 93)
			};
			Grid.SetColumn(accentBar, 1);

			var cardGrid = new Grid {
				BackgroundColor = Color.White,
				RowSpacing = 0,
				ColumnDefinitions = {
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = new GridLength(4) }
				},
				Children = { contentStack, accentBar }
			};

			// A padding of 1 over the gray background leaves a 1-unit border around the white
			// card.
			var borderGrid = new Grid {
				Padding = new Thickness(1),
				BackgroundColor = Color.FromRgb(228, 228, 228),
				ColumnSpacing = 0,
				RowSpacing = 0,
				Children = { cardGrid }
			};

			// Only top and side padding is set, so stacked cards are 4 units apart with no doubled
			// gap.
			return new Grid {
				Padding = new Thickness(4, 4, 4, 0),
				BackgroundColor = Color.FromRgb(245, 245, 245),
				RowSpacing = 0,
				Children = { borderGrid }
			};
		}

		private static StackLayout CreateValueCell(int row, string path) {
			var label = new Label {
				FontSize = 13,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center
			};
			label.SetBinding(Label.TextProperty, path);
			return CreateCell(row, 1, LayoutOptions.End, label);
		}

		private static StackLayout CreateCaptionCell(int row, string text) {
			var label = new Label {
				FontSize = 13,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = text,
				TextColor = CaptionColor,
				VerticalTextAlignment = TextAlignment.Center
			};
			return CreateCell(row, 2, LayoutOptions.Center, label);
		}

		private static StackLayout CreateCell(int row, int column, LayoutOptions horizontalOptions, View content) {
			var cell = new StackLayout {
				Margin = new Thickness(0),
				HorizontalOptions = horizontalOptions,
				Children = { content }
			};
			Grid.SetRow(cell, row);
			Grid.SetColumn(cell, column);
			return cell;
		}
	}
}
