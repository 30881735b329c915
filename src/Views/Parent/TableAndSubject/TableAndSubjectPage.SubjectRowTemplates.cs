/*
 * Builds list-row layouts in code: the first template class assembles a ViewCell holding a glyph
 * label, a title label bound to "PageTitleAr" and a coloured side strip, wrapped in grids that
 * draw a border and a gap. The second template class gets its row by calling
 * CreatePageTitleTemplate and building that template's content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPullToRefresh.XForms;


namespace MELVILIN.Views.Parent.TableAndSubject
{
	public partial class TableAndSubjectPage : ContentView
	{
		private sealed partial class xi
		{
			internal object[] parentValues;

			internal TableAndSubjectPage root;

			internal object LoadDataTemplate ()
			{
				View subjectImageLbl = new Label {
					FontSize = 18,
					HorizontalTextAlignment = TextAlignment.Center,
					Text = "\uF0B2",
					TextColor = Color.Black,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The font family is looked up by resource key and follows any later change to
				// that resource.
				subjectImageLbl.SetDynamicResource (Label.FontFamilyProperty, "FontAwesome");
				View subjectImageContainer = new StackLayout {
					Children = { subjectImageLbl },
					Margin = new Thickness (5, 0, 5, 0),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				View lblSubject = new Label {
					FontSize = 13,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The path is resolved against each row's BindingContext, so row items need a
				// PageTitleAr property for the title to show.
				lblSubject.SetBinding (Label.TextProperty, "PageTitleAr");
				View subjectContainer = new StackLayout {
					Children = { lblSubject },
					Margin = new Thickness (5),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				View highlightView = new Grid {
					BackgroundColor = Color.FromHex ("FAB25D")
				};
				// Column 0 is fixed at zero width, column 2 is a 4-unit strip for the highlight,
				// and column 1 takes all remaining width.
				View containerGrid = new Grid {
					ColumnDefinitions = {
						new ColumnDefinition { Width = new GridLength (0, GridUnitType.Absolute) },
						new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength (4, GridUnitType.Absolute) }
					},
					RowSpacing = 0,
					BackgroundColor = Color.White,
					Children = {
						subjectImageContainer,
						subjectContainer,
						highlightView
					}
				};
				// Children added through the initializer all start in column 0, so these attached
				// values spread them across the columns.
				subjectImageContainer.SetValue (Grid.ColumnProperty, 0);
				subjectContainer.SetValue (Grid.ColumnProperty, 1);
				highlightView.SetValue (Grid.ColumnProperty, 2);
				// The 1-unit padding lets the grey background show as a thin border around the
				// white inner grid.
				View mainContainerGrid = new Grid {
					Padding = 1,
					BackgroundColor = Color.FromHex ("E4E4E4"), 
					ColumnSpacing = 0,
					RowSpacing = 0,
					Children = {
						containerGrid
					}
				};
				// Top and side padding with none at the bottom leaves a 4-unit light gap above
				// each fixed-height row.
				View borderGrid = new Grid {
					HeightRequest = 50,
					BackgroundColor = Color.FromHex ("F5F5F5"),
					Padding = new Thickness(4,4,4,0),
					RowSpacing = 0,
					Children = {
						mainContainerGrid
					}
				};
				ViewCell view = new ViewCell {
					View = borderGrid
				};
				return view;
			}
		}

		private sealed partial class xj
		{
			internal object[] parentValues;

			internal TableAndSubjectPage root;

			public xj ()
			{
			}

			// The selected subject row: the page-title row on a lighter card.
			internal object LoadDataTemplate () => CreatePageTitleTemplate ().CreateContent ();
		}
	}
}
