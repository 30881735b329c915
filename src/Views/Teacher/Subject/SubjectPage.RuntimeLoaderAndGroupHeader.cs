/*
 * Loads this page's XAML markup at runtime, stores its named controls in fields, and builds the
 * cell used as a list group header. The loader has to run before code reads those fields, because
 * they are assigned here from the loaded markup. The header cell binds to a Key value and stacks a
 * 30-unit label row above a 1-unit divider row.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Subject
{
	public partial class SubjectPage : global::Xamarin.Forms.ContentView
	{
		private void __InitComponentRuntime()
		{
			// LoadFromXaml must come first, because FindByName searches the name scope that the
			// loaded markup creates.
			Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::MELVILIN.Views.Teacher.Subject.SubjectPage));
			// Each lookup asks for the stated control type, and a name missing from the markup
			// leaves its field null.
			mainContent = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "mainContent");
			GridSubjects = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "GridSubjects");
			BusyIndicator2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Telerik.XamarinForms.Primitives.RadBusyIndicator>(this, "BusyIndicator2");
			pullToRefreshSubjects = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>(this, "pullToRefreshSubjects");
			listView6 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "listView6");
			detailsContent = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "detailsContent");
			btnSubMenu = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "btnSubMenu");
			LoadingImageBusyIndicator = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Telerik.XamarinForms.Primitives.RadBusyIndicator>(this, "LoadingImageBusyIndicator");
			LoadingImageLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "LoadingImageLabel");
			BusyIndicator = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Telerik.XamarinForms.Primitives.RadBusyIndicator>(this, "BusyIndicator");
			listView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Telerik.XamarinForms.DataControls.RadListView>(this, "listView");
		}

		// Group header cell: centred group key above a thin white divider.
		private ViewCell CreateGroupHeaderCell()
		{
			var headerLabel = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(headerLabel, 0);
			// The label's Text binds to the Key property of whatever object is in the cell's
			// binding context.
			headerLabel.SetBinding(Label.TextProperty, "Key");

			var divider = new BoxView
			{
				Margin = new Thickness(20, 0, 20, 0),
				BackgroundColor = Color.White,
				HeightRequest = 1,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			// Row 1 is 1 unit tall, which matches the divider's HeightRequest, and the 20-unit
			// side margins keep the line off both edges.
			Grid.SetRow(divider, 1);

			// Every colour channel is about 0.894, which gives a light grey, and the two rows make
			// the header 31 units tall.
			var headerGrid = new Grid
			{
				BackgroundColor = new Color(0.8941176533699036, 0.8941176533699036, 0.8941176533699036, 1),
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(30) },
					new RowDefinition { Height = new GridLength(1) }
				}
			};
			headerGrid.Children.Add(headerLabel);
			headerGrid.Children.Add(divider);

			// Each call builds a new cell and new controls, so headers share no views.
			return new ViewCell { View = headerGrid };
		}
	}
}
