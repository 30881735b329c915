/*
 * Builds one timetable row's view tree in code. The row is a three-column grid: subject and
 * teacher labels on the left, a timeline marker over a vertical line in a narrow middle column,
 * and a session label on the right. All text and the marker colour come from bindings, so they
 * fill in from the BindingContext the row receives later. Each call builds a fresh tree, and no
 * state is shared between calls.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.TableAndSubject
{
	public partial class TableAndSubjectPage : ContentView
	{
		private sealed partial class kp
		{
			/// <summary>
			/// Returns the root Grid typed as object. Bindings are set by property path only; a
			/// path missing from the row's data leaves that property at its default.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Grid rootGrid = new Grid();
				rootGrid.BackgroundColor = new Color(0.9607843160629272, 0.9607843160629272, 0.9607843160629272, 1.0);
				// The fixed 75-unit height bounds the star rows below, which share whatever height
				// the Auto rows leave.
				rootGrid.HeightRequest = 75.0;

				// Columns 0 and 2 keep the default star width, so they split the space left after
				// the fixed 20-unit middle column equally.
				ColumnDefinition colD = new ColumnDefinition();
				ColumnDefinition colD_Pri = new ColumnDefinition();
				ColumnDefinition colD_Stt = new ColumnDefinition();
				rootGrid.ColumnDefinitions.Add(colD);
				colD_Pri.Width = new GridLength(20.0);
				rootGrid.ColumnDefinitions.Add(colD_Pri);
				rootGrid.ColumnDefinitions.Add(colD_Stt);

				Grid subjectColumn = new Grid();
				Grid.SetColumn(subjectColumn, 0);

				Grid subjectGrid = new Grid();
				subjectGrid.RowSpacing = 0.0;
				RowDefinition rowD_Pri = new RowDefinition();
				RowDefinition rowD_Sec = new RowDefinition();
				RowDefinition rowD_Stt = new RowDefinition();
				rowD_Pri.Height = GridLength.Auto;
				subjectGrid.RowDefinitions.Add(rowD_Pri);
				rowD_Sec.Height = GridLength.Auto;
				subjectGrid.RowDefinitions.Add(rowD_Sec);
				// The star row takes the leftover height, which keeps the subject and teacher rows
				// packed at the top.
				rowD_Stt.Height = GridLength.Star;
				subjectGrid.RowDefinitions.Add(rowD_Stt);

				StackLayout subjectStack = new StackLayout();
				Grid.SetRow(subjectStack, 0);
				// End options plus End text alignment push the subject text against the right
				// edge, beside the timeline column.
				subjectStack.HorizontalOptions = LayoutOptions.End;
				Label subjectLabel = new Label();
				subjectLabel.FontSize = 13.0;
				subjectLabel.HorizontalTextAlignment = TextAlignment.End;
				subjectLabel.SetBinding(Label.TextProperty, "SubjectArabicName");
				subjectLabel.TextColor = Color.Black;
				subjectLabel.VerticalOptions = LayoutOptions.Start;
				subjectStack.Children.Add(subjectLabel);
				subjectGrid.Children.Add(subjectStack);

				StackLayout teacherStack = new StackLayout();
				Grid.SetRow(teacherStack, 1);
				teacherStack.HorizontalOptions = LayoutOptions.End;
				Label teacherLabel = new Label();
				teacherLabel.FontSize = 13.0;
				teacherLabel.HorizontalTextAlignment = TextAlignment.End;
				teacherLabel.SetBinding(Label.TextProperty, "TeacherName");
				teacherLabel.TextColor = Color.Gray;
				teacherLabel.VerticalOptions = LayoutOptions.Start;
				teacherStack.Children.Add(teacherLabel);
				subjectGrid.Children.Add(teacherStack);

				StackLayout spacerStack = new StackLayout();
				Grid.SetRow(spacerStack, 2);
				spacerStack.HorizontalOptions = LayoutOptions.End;
				Grid spacerGrid = new Grid();
				spacerGrid.HeightRequest = 20.0;
				spacerStack.Children.Add(spacerGrid);
				subjectGrid.Children.Add(spacerStack);

				subjectColumn.Children.Add(subjectGrid);
				rootGrid.Children.Add(subjectColumn);

				// The Auto marker row is sized by the glyph, and the star line row fills the rest.
				// The line therefore runs from under the marker to the bottom of the row.
				Grid timelineGrid = new Grid();
				Grid.SetColumn(timelineGrid, 1);
				timelineGrid.RowSpacing = 0.0;
				RowDefinition markerRow = new RowDefinition();
				RowDefinition lineRow = new RowDefinition();
				markerRow.Height = GridLength.Auto;
				timelineGrid.RowDefinitions.Add(markerRow);
				lineRow.Height = GridLength.Star;
				timelineGrid.RowDefinitions.Add(lineRow);

				Grid lineGrid = new Grid();
				Grid.SetRow(lineGrid, 1);
				lineGrid.RowSpacing = 0.0;
				BoxView lineBox = new BoxView();
				lineBox.Margin = new Thickness(0.0);
				lineBox.BackgroundColor = new Color(0.9803921580314636, 0.6980392336845398, 0.364705890417099, 1.0);
				lineBox.HorizontalOptions = LayoutOptions.Center;
				lineBox.VerticalOptions = LayoutOptions.Fill;
				lineBox.WidthRequest = 3.0;
				lineGrid.Children.Add(lineBox);
				timelineGrid.Children.Add(lineGrid);

				Grid markerGrid = new Grid();
				Grid.SetRow(markerGrid, 0);
				markerGrid.RowSpacing = 0.0;
				Label markerLabel = new Label();
				// The font family comes from a dynamic resource keyed "FontAwesome", so it follows
				// changes to that resource. The glyph text below depends on this font.
				markerLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
				markerLabel.FontSize = 15.0;
				markerLabel.HorizontalOptions = LayoutOptions.Center;
				markerLabel.Text = "\uF10C";
				// This path walks through MasterVM from each row item, so every item must expose
				// that chain for the marker to take the primary colour.
				markerLabel.SetBinding(Label.TextColorProperty, "MasterVM.studentSetting.PrimaryColor");
				markerLabel.VerticalOptions = LayoutOptions.Start;
				markerLabel.VerticalTextAlignment = TextAlignment.Start;
				markerGrid.Children.Add(markerLabel);
				timelineGrid.Children.Add(markerGrid);

				rootGrid.Children.Add(timelineGrid);

				Grid sessionGrid = new Grid();
				// The session label sits in the right-hand star column with default alignment.
				Grid.SetColumn(sessionGrid, 2);
				Label sessionLabel = new Label();
				sessionLabel.FontSize = 13.0;
				sessionLabel.SetBinding(Label.TextProperty, "SessionAr");
				sessionLabel.TextColor = Color.Black;
				sessionGrid.Children.Add(sessionLabel);
				rootGrid.Children.Add(sessionGrid);

				return rootGrid;
			}
		}
	}
}
