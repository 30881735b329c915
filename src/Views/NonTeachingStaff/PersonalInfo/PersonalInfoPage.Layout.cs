/*
 * Builds the personal-information view in code: a grey three-row grid holding a fixed 48-unit
 * header, an auto-sized image bar, and a busy indicator that fills the rest. Inside the busy
 * indicator, the bindable IsThereData switches between a no-data message and a pull-to-refresh
 * list of captioned value rows. All bindings resolve against the view's binding context, which
 * Prism's view-model locator is asked to wire up. The builder methods assign the named fields as
 * they run, so they must finish before InitializeComponent registers those names.
 */
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Syncfusion.SfPullToRefresh;
using Telerik.XamarinForms.Input;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using MELVILIN.Converters;
using Telerik.XamarinForms.Primitives;

namespace MELVILIN.Views.NonTeachingStaff.PersonalInfo
{ 	
	public partial class PersonalInfoPage : ContentView
	{
		/// <summary>
		/// Root grid; it becomes the view's Content and is also registered under its own name.
		/// </summary>
		private Grid mainContent;
		/// <summary>
		/// Assigned by CreateHeader, so it is null until that call runs.
		/// </summary>
		private Grid btnSubMenu;
		/// <summary>
		/// Assigned by CreateImageBar. Its IsBusy is not bound here, unlike BusyIndicator's.
		/// </summary>
		private RadBusyIndicator LoadingImageBusyIndicator;
		private Label LoadingImageLabel;
		private RadBusyIndicator BusyIndicator;
		private SfPullToRefresh pullToRefresh;

		/// <summary>
		/// The converter is both stored in Resources and passed directly to the no-data binding.
		/// Because the no-data grid binds IsThereData through the converter and the data grid binds
		/// it plainly, true shows the list and false shows the message. CreateHeader and
		/// CreateImageBar run before the name-scope registrations, so btnSubMenu and the loading
		/// fields hold real views when registered rather than null.
		/// </summary>
		private void InitializeComponent()
		{
			var inverter = new NegateBooleanConverter();
			Resources = new ResourceDictionary();
			Resources.Add("inverter", inverter);
			SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
			SetValue(Prism.Mvvm.ViewModelLocator.AutowireViewModelProperty, true);
			SetValue(Xamarin.Forms.NavigationPage.HasNavigationBarProperty, false);

			mainContent = new Grid
			{
				Padding = new Thickness(0, 0, 0, 12),
				BackgroundColor = Color.FromHex("#F5F5F5"),
				RowSpacing = 0
			};
			mainContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
			mainContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			mainContent.RowDefinitions.Add(new RowDefinition());

			mainContent.Children.Add(CreateHeader(), 0, 0);
			mainContent.Children.Add(CreateImageBar(), 0, 1);

			var noDataLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "لا يوجد بيانات",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			var noDataContainer = new Grid();
			noDataContainer.SetBinding(IsVisibleProperty, new Binding("IsThereData", converter: inverter));
			noDataContainer.Children.Add(noDataLabel);

			var infoTitle = new StackLayout
			{
				Margin = new Thickness(0, 20, 14, 20),
				HorizontalOptions = LayoutOptions.End
			};
			infoTitle.Children.Add(new Label { Text = "المعلومات الشخصية" });

			var infoList = new StackLayout { Spacing = 0 };
			infoList.Children.Add(infoTitle);
			infoList.Children.Add(CreateInfoRow("الاسم", "studentPersonalInfo.Name"));
			infoList.Children.Add(CreateInfoRow("الرقم المدني", "studentPersonalInfo.CivilId"));
			infoList.Children.Add(CreateInfoRow("القسم", "studentPersonalInfo.Department"));
			infoList.Children.Add(CreateInfoRow("تاريخ الميلاد", "studentPersonalInfo.Dob"));

			pullToRefresh = new SfPullToRefresh
			{
				ProgressBackgroundColor = Color.FromHex("#428BCA"),
				RefreshContentHeight = 50,
				RefreshContentWidth = 50,
				TransitionMode = TransitionType.SlideOnTop,
				PullableContent = infoList
			};
			pullToRefresh.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsRefreshing");
			pullToRefresh.Refreshing += pullToRefresh_Refreshing;

			var dataContainer = new Grid();
			dataContainer.SetBinding(IsVisibleProperty, "IsThereData");
			dataContainer.Children.Add(pullToRefresh);

			var busyContent = new Grid();
			busyContent.Children.Add(noDataContainer);
			busyContent.Children.Add(dataContainer);

			BusyIndicator = new RadBusyIndicator
			{
				AnimationContentHeightRequest = 70,
				AnimationContentWidthRequest = 70,
				AnimationType = AnimationType.Animation9,
				Content = busyContent
			};
			BusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
			BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");
			mainContent.Children.Add(BusyIndicator, 0, 2);

			// The named elements in the page's name scope, as XAML gives them.
			INameScope nameScope = new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("mainContent", mainContent);
			nameScope.RegisterName("btnSubMenu", btnSubMenu);
			nameScope.RegisterName("LoadingImageBusyIndicator", LoadingImageBusyIndicator);
			nameScope.RegisterName("LoadingImageLabel", LoadingImageLabel);
			nameScope.RegisterName("BusyIndicator", BusyIndicator);
			nameScope.RegisterName("pullToRefresh", pullToRefresh);

			Content = mainContent;
		}

		/// <summary>
		/// The five columns are 50, 1, star, 1 and 50 wide. Row 0 takes the remaining height, and
		/// row 1 is a 2-unit strip for the bottom line.
		/// </summary>
		private Grid CreateHeader()
		{
			var header = new Grid
			{
				BackgroundColor = Color.White,
				ColumnSpacing = 0,
				RowSpacing = 0
			};
			header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
			header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
			header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
			header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
			header.RowDefinitions.Add(new RowDefinition());
			header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

			var menuIcon = new Label
			{
				Margin = new Thickness(20, 0, 0, 0),
				FontSize = 20,
				HorizontalOptions = LayoutOptions.Start,
				Text = "\uF142",
				TextColor = Color.Black,
				VerticalOptions = LayoutOptions.Center
			};
			// A dynamic resource is looked up through the element tree by key and follows later
			// changes to that resource.
			menuIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
			// Starts hidden and has no gesture recognizer attached here.
			btnSubMenu = new Grid
			{
				BackgroundColor = Color.White,
				IsVisible = false
			};
			btnSubMenu.Children.Add(menuIcon);
			header.Children.Add(btnSubMenu, 0, 0);

			// A 1-wide divider, hidden, in the 1-unit column between the menu slot and the title.
			header.Children.Add(new BoxView
			{
				Margin = new Thickness(0, 5, 0, 5),
				BackgroundColor = Color.Gray,
				HorizontalOptions = LayoutOptions.End,
				IsVisible = false,
				VerticalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = 1
			}, 1, 0);

			var title = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				HorizontalOptions = LayoutOptions.Center,
				Text = "البيانات الشخصية",
				VerticalOptions = LayoutOptions.Center
			};
			var titleContainer = new Grid();
			titleContainer.Children.Add(title);
			header.Children.Add(titleContainer, 2, 0);

			header.Children.Add(new BoxView
			{
				Margin = new Thickness(0, 5, 0, 5),
				BackgroundColor = Color.Gray,
				HorizontalOptions = LayoutOptions.End,
				IsVisible = false,
				VerticalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = 1
			}, 3, 0);

			var listDisplayButton = new Grid
			{
				BackgroundColor = Color.White,
				IsVisible = false
			};
			// Tapping runs the view model's ChangeListDisplayCmd, although the button itself
			// starts hidden.
			var listDisplayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			listDisplayTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeListDisplayCmd");
			listDisplayButton.GestureRecognizers.Add(listDisplayTap);
			var listDisplayIcon = new Label
			{
				Margin = new Thickness(0),
				FontSize = 20,
				HorizontalOptions = LayoutOptions.Center,
				Text = "\uF00A",
				TextColor = Color.Black,
				VerticalOptions = LayoutOptions.Center
			};
			listDisplayIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
			listDisplayButton.Children.Add(listDisplayIcon);
			header.Children.Add(listDisplayButton, 4, 0);

			// The arguments are left, right, top and bottom. Here 0, 5, 1, 2 spans all five
			// columns within row 1 only, drawing a 2-high line under the whole header.
			header.Children.Add(new BoxView
			{
				BackgroundColor = Color.FromHex("#55BBD2"),
				HeightRequest = 2,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = true,
				VerticalOptions = LayoutOptions.End
			}, 0, 5, 1, 2);

			return header;
		}

		/// <summary>
		/// Two equal star columns: the busy indicator goes on the left (column 0) and the
		/// change-image button on the right (column 1).
		/// </summary>
		private Grid CreateImageBar()
		{
			var imageBar = new Grid();
			imageBar.ColumnDefinitions.Add(new ColumnDefinition());
			imageBar.ColumnDefinitions.Add(new ColumnDefinition());

			// The "FontCairo" application resource is cast to OnPlatform<string> and then
			// converted to string. A missing key or a resource of another type throws here.
			var changeImageButton = new RadButton
			{
				Margin = new Thickness(10, 10, 10, 0),
				BackgroundColor = Color.FromHex("#DC7803"),
				FontFamily = (string)(OnPlatform<string>)Xamarin.Forms.Application.Current.Resources["FontCairo"],
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(RadButton)),
				HeightRequest = 30,
				Text = "تغير الصورة",
				TextColor = Color.White
			};
			changeImageButton.SetValue(RadButton.PaddingProperty, new Thickness(0));
			changeImageButton.SetValue(Button.BorderRadiusProperty, 10);
			// ChangeImage_Click handles the press.
			changeImageButton.Clicked += ChangeImage_Click;
			imageBar.Children.Add(changeImageButton, 1, 0);

			LoadingImageLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			var loadingImageContent = new Grid();
			loadingImageContent.Children.Add(LoadingImageLabel);

			LoadingImageBusyIndicator = new RadBusyIndicator
			{
				AnimationContentHeightRequest = 30,
				AnimationContentWidthRequest = 30,
				AnimationType = AnimationType.Animation7,
				Content = loadingImageContent
			};
			// Shares its color binding with the main BusyIndicator, so both follow the same
			// primary-color setting.
			LoadingImageBusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");

			var loadingImageContainer = new Grid();
			loadingImageContainer.Children.Add(LoadingImageBusyIndicator);
			imageBar.Children.Add(loadingImageContainer, 0, 0);

			return imageBar;
		}

		/// <summary>
		/// Builds one bordered, 40-high row that shows caption and valuePath's bound text. The
		/// columns are star (value), 8 (colon), 110 (caption) and 4 (colored strip), so the caption
		/// sits to the right of the value.
		/// </summary>
		private Grid CreateInfoRow(string caption, string valuePath)
		{
			var row = new Grid
			{
				BackgroundColor = Color.White,
				RowSpacing = 0
			};
			row.RowDefinitions.Add(new RowDefinition());
			row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
			row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
			row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });

			var captionContainer = new StackLayout
			{
				Margin = new Thickness(5),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center
			};
			captionContainer.Children.Add(new Label
			{
				FontSize = 13,
				HorizontalTextAlignment = TextAlignment.End,
				Text = caption,
				VerticalTextAlignment = TextAlignment.Center
			});
			row.Children.Add(captionContainer, 2, 0);

			var colonContainer = new StackLayout
			{
				Margin = new Thickness(5, 0, 0, 5),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			colonContainer.Children.Add(new Label
			{
				FontSize = 20,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = ":",
				TextColor = Color.Black,
				VerticalTextAlignment = TextAlignment.Center
			});
			row.Children.Add(colonContainer, 1, 0);

			var valueLabel = new Label
			{
				FontSize = 13,
				HorizontalTextAlignment = TextAlignment.End,
				TextColor = Color.Black,
				VerticalTextAlignment = TextAlignment.Center
			};
			// The path is resolved against the inherited binding context, for example
			// studentPersonalInfo.Name.
			valueLabel.SetBinding(Label.TextProperty, valuePath);
			var valueContainer = new StackLayout
			{
				Margin = new Thickness(5, 0, 0, 5),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center
			};
			valueContainer.Children.Add(valueLabel);
			row.Children.Add(valueContainer, 0, 0);

			// An empty grid whose only job is to paint the 4-wide accent strip at the row's right
			// edge.
			row.Children.Add(new Grid { BackgroundColor = Color.FromHex("#FAB25D") }, 3, 0);

			// The 1-unit padding over the grey background leaves a 1-unit outline around the white
			// row.
			var border = new Grid
			{
				Padding = new Thickness(1),
				BackgroundColor = Color.FromHex("#E4E4E4"),
				ColumnSpacing = 0,
				RowSpacing = 0
			};
			border.Children.Add(row);

			// The 8-unit side padding insets every row from the screen edges. HeightRequest fixes
			// each row at 40.
			var container = new Grid
			{
				Padding = new Thickness(8, 0, 8, 0),
				BackgroundColor = Color.FromHex("#F5F5F5"),
				HeightRequest = 40,
				RowSpacing = 0
			};
			container.Children.Add(border);

			return container;
		}
	}
}
