/*
 * Builds the page in code: a header bar above a busy indicator holding either a pull-to-refresh
 * list or a no-data label, chosen by IsThereData.
 */
using Xamarin.Forms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.ListView.XForms;
using Telerik.XamarinForms.Primitives;
using Prism.Mvvm;
using MELVILIN.Converters;

namespace MELVILIN.Views.Parent.PersonalInfo
{
	public partial class PersonalInfoPage : ContentView
	{
		Grid mainContent;
		Grid btnSubMenu;
		SfPullToRefresh pullToRefresh;
		SfListView listView;

		private void InitializeComponent()
		{
			var inverter = new NegateBooleanConverter();
			Resources = new ResourceDictionary();
			Resources.Add("inverter", inverter);
			SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
			ViewModelLocator.SetAutowireViewModel(this, true);
			NavigationPage.SetHasNavigationBar(this, false);

			mainContent = new Grid
			{
				Padding = new Thickness(0, 0, 0, 12),
				BackgroundColor = Color.FromHex("#F5F5F5"),
				RowSpacing = 0
			};
			mainContent.RowDefinitions.Add(new RowDefinition { Height = 48 });
			mainContent.RowDefinitions.Add(new RowDefinition());

			var header = new Grid
			{
				BackgroundColor = Color.White,
				ColumnSpacing = 0,
				RowSpacing = 0
			};
			header.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
			header.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
			header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			header.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
			header.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
			header.RowDefinitions.Add(new RowDefinition());
			header.RowDefinitions.Add(new RowDefinition { Height = 2 });

			btnSubMenu = new Grid
			{
				BackgroundColor = Color.White,
				IsVisible = false
			};
			var subMenuIcon = new Label
			{
				Margin = new Thickness(20, 0, 0, 0),
				FontSize = 20,
				HorizontalOptions = LayoutOptions.Start,
				Text = "\uF142",
				TextColor = Color.Black,
				VerticalOptions = LayoutOptions.Center
			};
			subMenuIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
			btnSubMenu.Children.Add(subMenuIcon);
			header.Children.Add(btnSubMenu, 0, 0);

			var leftSeparator = new BoxView
			{
				Margin = new Thickness(0, 5, 0, 5),
				BackgroundColor = Color.Gray,
				HorizontalOptions = LayoutOptions.End,
				IsVisible = false,
				VerticalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = 1
			};
			header.Children.Add(leftSeparator, 1, 0);

			var titleContainer = new Grid();
			var titleLabel = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				HorizontalOptions = LayoutOptions.Center,
				Text = "البيانات الشخصية",
				VerticalOptions = LayoutOptions.Center
			};
			titleContainer.Children.Add(titleLabel);
			header.Children.Add(titleContainer, 2, 0);

			var rightSeparator = new BoxView
			{
				Margin = new Thickness(0, 5, 0, 5),
				BackgroundColor = Color.Gray,
				HorizontalOptions = LayoutOptions.End,
				IsVisible = false,
				VerticalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = 1
			};
			header.Children.Add(rightSeparator, 3, 0);

			var displayToggle = new Grid
			{
				BackgroundColor = Color.White,
				IsVisible = false
			};
			var displayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			displayTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeListDisplayCmd");
			displayToggle.GestureRecognizers.Add(displayTap);
			var displayIcon = new Label
			{
				Margin = new Thickness(0, 0, 0, 0),
				FontSize = 20,
				HorizontalOptions = LayoutOptions.Center,
				Text = "\uF00A",
				TextColor = Color.Black,
				VerticalOptions = LayoutOptions.Center
			};
			displayIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
			displayToggle.Children.Add(displayIcon);
			header.Children.Add(displayToggle, 4, 0);

			var headerLine = new BoxView
			{
				BackgroundColor = Color.FromHex("#55BBD2"),
				HeightRequest = 2,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = true,
				VerticalOptions = LayoutOptions.End
			};
			header.Children.Add(headerLine, 0, 5, 1, 2);

			mainContent.Children.Add(header, 0, 0);

			var busyIndicator = new RadBusyIndicator
			{
				AnimationContentHeightRequest = 70,
				AnimationContentWidthRequest = 70,
				AnimationType = AnimationType.Animation9
			};
			busyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
			busyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

			var content = new Grid();

			var noDataContainer = new Grid();
			noDataContainer.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereData", converter: inverter));
			var noDataLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "لا يوجد بيانات",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			noDataContainer.Children.Add(noDataLabel);
			content.Children.Add(noDataContainer);

			var listContainer = new Grid();
			listContainer.SetBinding(VisualElement.IsVisibleProperty, "IsThereData");

			pullToRefresh = new SfPullToRefresh
			{
				ProgressBackgroundColor = Color.FromHex("#428BCA"),
				RefreshContentHeight = 50,
				RefreshContentWidth = 50,
				TransitionMode = TransitionType.SlideOnTop
			};
			pullToRefresh.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsRefreshing");
			pullToRefresh.Refreshing += pullToRefresh_Refreshing;

			listView = new SfListView
			{
				AutoFitMode = AutoFitMode.Height,
				ItemSize = 100
			};
			listView.SetBinding(SfListView.ItemsSourceProperty, "ParentInfoList");

			var headerLoader = new yw
			{
				root = this,
				parentValues = new object[] { listView, pullToRefresh, listContainer, content, busyIndicator, mainContent, this }
			};
			listView.HeaderTemplate = new DataTemplate(headerLoader.LoadDataTemplate);

			var itemLoader = new PersonalInfoRowTemplate
			{
				root = this,
				parentValues = new object[] { listView, pullToRefresh, listContainer, content, busyIndicator, mainContent, this }
			};
			listView.ItemTemplate = new DataTemplate(itemLoader.LoadDataTemplate);

			pullToRefresh.PullableContent = listView;
			listContainer.Children.Add(pullToRefresh);
			content.Children.Add(listContainer);

			busyIndicator.Content = content;
			mainContent.Children.Add(busyIndicator, 0, 1);

			Content = mainContent;

			// The phone finds the list and its pull-to-refresh by these names.
			Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
			Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("listView", listView);
			nameScope.RegisterName("pullToRefresh", pullToRefresh);
		}

	}
}
