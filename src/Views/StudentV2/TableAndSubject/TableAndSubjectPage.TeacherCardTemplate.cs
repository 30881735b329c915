/*
 * Builds the visual tree for one teacher entry: a white card holding an email button, a subject
 * line and a teacher name, inside a grey frame and an outer padded grid. The text bindings name no
 * source, so they resolve against whatever BindingContext the returned root inherits. The tap
 * command is instead read from tab's BindingContext. Each call creates a new tree, so no controls
 * are shared between entries.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.TableAndSubject
{
	public partial class TableAndSubjectPage : ContentView
	{
		object LoadDataTemplate ()
		{
			var emailIcon = new Label {
				FontSize = 20,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "\uF003",
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.Center
			};
			// The font family comes from the "FontAwesome" resource key and follows that resource
			// if it changes, so the glyph depends on the font it supplies.
			emailIcon.SetDynamicResource (Label.FontFamilyProperty, "FontAwesome");

			var iconHolder = new Grid {
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			iconHolder.Children.Add (emailIcon);

			var sendEmailTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			// Setting tab as the source takes the command from tab's BindingContext, while the
			// parameter bound below still comes from the entry's own context.
			sendEmailTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.ShowSendEmailPnl", source: tab));
			sendEmailTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("TeacherEmail"));

			var emailButton = new Grid {
				BackgroundColor = Color.FromHex ("#009EDA"),
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill
			};
			Grid.SetRow (emailButton, 0);
			Grid.SetRowSpan (emailButton, 2);
			Grid.SetColumn (emailButton, 0);
			emailButton.GestureRecognizers.Add (sendEmailTap);
			emailButton.Children.Add (iconHolder);

			var subjectLabel = new Label {
				FontSize = 13,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			subjectLabel.SetBinding (Label.TextProperty, new Binding ("SubjectAr"));

			var subjectPanel = new StackLayout {
				Margin = new Thickness (5),
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow (subjectPanel, 0);
			Grid.SetColumn (subjectPanel, 1);
			subjectPanel.Children.Add (subjectLabel);

			var teacherLabel = new Label {
				FontSize = 13,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.Black,
				VerticalTextAlignment = TextAlignment.Center
			};
			teacherLabel.SetBinding (Label.TextProperty, new Binding ("TeacherName"));

			var teacherPanel = new StackLayout {
				Margin = new Thickness (5, 0, 0, 5),
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow (teacherPanel, 1);
			Grid.SetColumn (teacherPanel, 1);
			teacherPanel.Children.Add (teacherLabel);

			var accentBar = new Grid {
				BackgroundColor = Color.FromHex ("#FAB25D")
			};
			Grid.SetRowSpan (accentBar, 2);
			Grid.SetColumn (accentBar, 2);

			var card = new Grid {
				BackgroundColor = Color.White,
				RowSpacing = 0
			};
			card.RowDefinitions.Add (new RowDefinition ());
			card.RowDefinitions.Add (new RowDefinition ());
			// Column 0 is a fixed 60 for the email button, column 2 is a fixed 4 for the accent
			// bar, and the star column takes the rest. ColumnSpacing keeps its default of 6, so a
			// 300-wide card leaves 300 − 60 − 4 − 2×6 = 224 for the text.
			card.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (60) });
			card.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			card.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4) });
			card.Children.Add (emailButton);
			card.Children.Add (subjectPanel);
			card.Children.Add (teacherPanel);
			card.Children.Add (accentBar);

			// The 1-unit padding lets the grey background show as a thin frame around the white
			// card.
			var border = new Grid {
				Padding = new Thickness (1),
				BackgroundColor = Color.FromHex ("#E4E4E4"),
				ColumnSpacing = 0,
				RowSpacing = 0
			};
			border.Children.Add (card);

			// The padding leaves a 4-unit gap above and beside the framed card but none below it.
			var root = new Grid {
				Padding = new Thickness (4, 4, 4, 0),
				BackgroundColor = Color.FromHex ("#F5F5F5"),
				HeightRequest = 75,
				RowSpacing = 0
			};
			root.Children.Add (border);
			return root;
		}
	}
}
