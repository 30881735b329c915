/*
 * Builds the view tree for one timetable row and returns its root grid. LoadDataTemplate creates
 * every element first, then sets properties and nests them. A fixed-height outer grid has three
 * columns: column 0 holds a stacked subject and teacher block, column 1 holds a narrow marker with
 * an icon above a vertical bar, and column 2 holds a session label. All text and the icon colour
 * come from bindings, so they are filled from whatever BindingContext the returned grid later
 * receives. Each call builds a new, independent tree.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Parent.TableAndSubject{
		[XamlFilePath("Views\\Parent\\TableAndSubject\\TableAndSubjectPage.xaml")]
	public partial class TableAndSubjectPage : ContentView{
		private sealed partial class SubjectItemTemplate {
			internal object[] parentValues;

			internal TableAndSubjectPage root;

		/// <summary>
		/// Returns the outer grid typed as object. Elements are created up front but only linked
		/// through the Children.Add calls below, so those calls decide the nesting, not the order
		/// of declaration.
		/// </summary>
		internal object LoadDataTemplate () {
			var colDef1 = new global::Xamarin.Forms.ColumnDefinition ();
			var colDef2 = new global::Xamarin.Forms.ColumnDefinition ();
			var colDef3 = new global::Xamarin.Forms.ColumnDefinition ();
			var rowDef1 = new global::Xamarin.Forms.RowDefinition ();
			var rowDef2 = new global::Xamarin.Forms.RowDefinition ();
			var rowDef3 = new global::Xamarin.Forms.RowDefinition ();
			var label1 = new global::Xamarin.Forms.Label ();
			var stack1 = new global::Xamarin.Forms.StackLayout ();
			var label2 = new global::Xamarin.Forms.Label ();
			var stack2 = new global::Xamarin.Forms.StackLayout ();
			var grid6 = new global::Xamarin.Forms.Grid ();
			var stack3 = new global::Xamarin.Forms.StackLayout ();
			var grid1 = new global::Xamarin.Forms.Grid ();
			var grid2 = new global::Xamarin.Forms.Grid ();
			var rowDef4 = new global::Xamarin.Forms.RowDefinition ();
			var rowDef5 = new global::Xamarin.Forms.RowDefinition ();
			var boxview1 = new global::Xamarin.Forms.BoxView ();
			var grid3 = new global::Xamarin.Forms.Grid ();
			var label3 = new global::Xamarin.Forms.Label ();
			var grid4 = new global::Xamarin.Forms.Grid ();
			var grid5 = new global::Xamarin.Forms.Grid ();
			var label4 = new global::Xamarin.Forms.Label ();
			var grid8 = new global::Xamarin.Forms.Grid ();
			var grid7 = new global::Xamarin.Forms.Grid ();
			 {
				grid7.SetValue (global::Xamarin.Forms.VisualElement.BackgroundColorProperty, new global::Xamarin.Forms.Color (0.96078431606292725, 0.96078431606292725, 0.96078431606292725, 1.0));
				// The row has a fixed height of 75, so the Auto rows in the inner grids must share
				// that height with their star rows.
				grid7.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, 75.0);
				grid7.ColumnDefinitions.Add (colDef1);
				// Only the middle column gets an explicit width of 20. colDef1 and colDef3 keep
				// the default star width, so they split what is left equally. For example, with a
				// 320-wide row and the default column spacing of 6, each side column gets (320 −
				// 20 − 12) / 2 = 144.
				colDef2.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("20"));
				grid7.ColumnDefinitions.Add (colDef2);
				grid7.ColumnDefinitions.Add (colDef3);
				grid2.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
				// Zero row spacing keeps the subject and teacher lines directly on top of each
				// other.
				grid1.SetValue (global::Xamarin.Forms.Grid.RowSpacingProperty, 0.0);
				rowDef1.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("Auto"));
				grid1.RowDefinitions.Add (rowDef1);
				rowDef2.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("Auto"));
				grid1.RowDefinitions.Add (rowDef2);
				// Two Auto rows take the height of their text, and this star row takes whatever is
				// left of the 75.
				rowDef3.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("*"));
				grid1.RowDefinitions.Add (rowDef3);
				stack1.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
				// End placement together with End text alignment pushes the subject text to the
				// trailing edge of column 0.
				stack1.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
				label1.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, 13.0);
				label1.SetValue (global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.End);
				label1.SetBinding (global::Xamarin.Forms.Label.TextProperty, "SubjectArabicName");
				label1.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
				label1.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
				stack1.Children.Add (label1);
				grid1.Children.Add (stack1);
				stack2.SetValue (global::Xamarin.Forms.Grid.RowProperty, 1);
				stack2.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
				label2.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, 13.0);
				label2.SetValue (global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.End);
				label2.SetBinding (global::Xamarin.Forms.Label.TextProperty, "TeacherName");
				label2.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Gray);
				label2.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
				stack2.Children.Add (label2);
				grid1.Children.Add (stack2);
				stack3.SetValue (global::Xamarin.Forms.Grid.RowProperty, 2);
				stack3.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
				// An empty grid 20 high that only reserves space in the third row.
				grid6.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, 20.0);
				stack3.Children.Add (grid6);
				grid1.Children.Add (stack3);
				// grid1 is wrapped in grid2, and only grid2 carries the column index of 0.
				grid2.Children.Add (grid1);
				grid7.Children.Add (grid2);
				// This is the marker column that is 20 wide.
				grid5.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
				grid5.SetValue (global::Xamarin.Forms.Grid.RowSpacingProperty, 0.0);
				rowDef4.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("Auto"));
				grid5.RowDefinitions.Add (rowDef4);
				// The icon row takes the icon's height, and the star row lets the bar stretch over
				// the rest of the row.
				rowDef5.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("*"));
				grid5.RowDefinitions.Add (rowDef5);
				// grid3 is added before grid4 but still appears below it, because placement comes
				// from RowProperty and not from the order of Add calls.
				grid3.SetValue (global::Xamarin.Forms.Grid.RowProperty, 1);
				grid3.SetValue (global::Xamarin.Forms.Grid.RowSpacingProperty, 0.0);
				boxview1.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (0.0));
				boxview1.SetValue (global::Xamarin.Forms.VisualElement.BackgroundColorProperty, new global::Xamarin.Forms.Color (0.98039215803146362, 0.69803923368453979, 0.3647058904170990, 1.0));
				boxview1.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
				// Fill vertically with a width of 3 makes the bar a thin line that runs the full
				// height of its star row.
				boxview1.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Fill);
				boxview1.SetValue (global::Xamarin.Forms.VisualElement.WidthRequestProperty, 3.0);
				grid3.Children.Add (boxview1);
				grid5.Children.Add (grid3);
				grid4.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
				grid4.SetValue (global::Xamarin.Forms.Grid.RowSpacingProperty, 0.0);
				// The font is taken from a resource key, so it follows any runtime change to that
				// resource. The glyph in this label only shows as intended if the resource names a
				// font that contains it.
				label3.SetDynamicResource (global::Xamarin.Forms.Label.FontFamilyProperty, "FontAwesome");
				label3.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, 15.0);
				label3.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
				label3.SetValue (global::Xamarin.Forms.Label.TextProperty, "\uF10C");
				// The icon colour is bound through a nested path, so every segment from MasterVM
				// onward must resolve on the item's context for the colour to apply.
				label3.SetBinding (global::Xamarin.Forms.Label.TextColorProperty, "MasterVM.studentSetting.PrimaryColor");
				label3.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
				label3.SetValue (global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Start);
				grid4.Children.Add (label3);
				grid5.Children.Add (grid4);
				grid7.Children.Add (grid5);
				// The third column holds the session label. It sets no alignment, so it uses the
				// default placement.
				grid8.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 2);
				label4.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, 13.0);
				label4.SetBinding (global::Xamarin.Forms.Label.TextProperty, "SessionAr");
				label4.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
				grid8.Children.Add (label4);
				grid7.Children.Add (grid8);
				// The caller receives the only reference to this tree.
				return grid7;
			}
		}
		}
	}
}
