/*
 * Builds, in code, the visual tree for one subject card and returns its outermost grid. The card
 * has three columns: a blue tappable email panel on the left, the subject and teacher labels
 * stacked in the middle, and a thin accent bar on the right. A grey outer grid frames it, and a
 * padded root grid holds everything. The labels and the tap's command parameter bind to the item
 * in the card's own binding context. The tap's command instead comes from the element named "tab",
 * which ResolveReference finds through the name scopes of parentValues.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MELVILIN.Views.Parent.TableAndSubject
{
	public partial class TableAndSubjectPage : ContentView
	{
		private sealed partial class SubjectCardTemplate
		{
			/// <summary>
			/// Searched in array order by ResolveReference; it must be non-null before
			/// LoadDataTemplate runs, or the foreach there throws.
			/// </summary>
			internal object[] parentValues;

			internal TableAndSubjectPage root;

			internal object LoadDataTemplate()
			{
				var emailIcon = new Label
				{
					FontSize = 20d,
					HorizontalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					Text = "\uF003",
					TextColor = Color.White,
					VerticalOptions = LayoutOptions.Center
				};
				// The font family is looked up by resource key at runtime, and the glyph text only
				// renders as an icon when that font is applied.
				emailIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

				var emailIconHolder = new Grid
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				emailIconHolder.Children.Add(emailIcon);

				var sendEmailTap = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1
				};
				// The command is read from the "tab" element's binding context, not from the
				// card's item, so every card calls the same command and passes its own
				// TeacherEmail as the parameter.
				sendEmailTap.SetBinding(TapGestureRecognizer.CommandProperty,
					new Binding("BindingContext.ShowSendEmailPnl", source: ResolveReference("tab")));
				sendEmailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("TeacherEmail"));

				var emailPanel = new Grid
				{
					BackgroundColor = Color.FromHex("#009EDA"),
					HorizontalOptions = LayoutOptions.Fill,
					VerticalOptions = LayoutOptions.Fill
				};
				// Covering both rows makes the blue panel fill the full card height in the 60-unit
				// column.
				Grid.SetRow(emailPanel, 0);
				Grid.SetRowSpan(emailPanel, 2);
				Grid.SetColumn(emailPanel, 0);
				emailPanel.GestureRecognizers.Add(sendEmailTap);
				emailPanel.Children.Add(emailIconHolder);

				var subjectLabel = new Label
				{
					FontSize = 13d,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				subjectLabel.SetBinding(Label.TextProperty, new Binding("SubjectAr"));

				var subjectStack = new StackLayout
				{
					Margin = new Thickness(5d),
					HorizontalOptions = LayoutOptions.Center
				};
				Grid.SetRow(subjectStack, 0);
				Grid.SetColumn(subjectStack, 1);
				subjectStack.Children.Add(subjectLabel);

				var teacherLabel = new Label
				{
					FontSize = 13d,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.Black,
					VerticalTextAlignment = TextAlignment.Center
				};
				teacherLabel.SetBinding(Label.TextProperty, new Binding("TeacherName"));

				var teacherStack = new StackLayout
				{
					Margin = new Thickness(5d, 0d, 0d, 5d),
					HorizontalOptions = LayoutOptions.Center
				};
				Grid.SetRow(teacherStack, 1);
				Grid.SetColumn(teacherStack, 1);
				teacherStack.Children.Add(teacherLabel);

				var accentBar = new Grid
				{
					BackgroundColor = Color.FromHex("#FAB25D")
				};
				Grid.SetRowSpan(accentBar, 2);
				Grid.SetColumn(accentBar, 2);

				var card = new Grid
				{
					BackgroundColor = Color.White,
					RowSpacing = 0d
				};
				card.RowDefinitions.Add(new RowDefinition());
				card.RowDefinitions.Add(new RowDefinition());
				// Column widths are 60 fixed, the remainder, and 4 fixed; for example, a 300-wide
				// card leaves 236 for the labels.
				card.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60d) });
				card.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				card.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4d) });
				card.Children.Add(emailPanel);
				card.Children.Add(subjectStack);
				card.Children.Add(teacherStack);
				card.Children.Add(accentBar);

				// The 1-unit padding lets this grey background show as a one-unit outline around
				// the white card.
				var border = new Grid
				{
					Padding = new Thickness(1d),
					BackgroundColor = Color.FromHex("#E4E4E4"),
					ColumnSpacing = 0d,
					RowSpacing = 0d
				};
				border.Children.Add(card);

				// There is no bottom padding, so cards stacked in a list are separated only by
				// each card's 4-unit top padding.
				var root = new Grid
				{
					Padding = new Thickness(4d, 4d, 4d, 0d),
					BackgroundColor = Color.FromHex("#F5F5F5"),
					HeightRequest = 75d,
					RowSpacing = 0d
				};
				root.Children.Add(border);

				return root;
			}

			object ResolveReference(string name)
			{
				// The first parent whose name scope contains the name wins; parents that are not
				// bindable objects or have no scope are skipped, and null is returned when nothing
				// matches.
				foreach (var parent in parentValues)
				{
					var bindable = parent as BindableObject;
					if (bindable == null)
						continue;
					var scope = NameScope.GetNameScope(bindable);
					var found = scope?.FindByName(name);
					if (found != null)
						return found;
				}
				return null;
			}
		}
	}
}
