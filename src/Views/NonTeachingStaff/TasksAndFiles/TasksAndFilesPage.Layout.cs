/*
 * Builds the view in code as two tabs, tasks and files, each with a busy indicator over two grids
 * that a single bound flag shows one at a time, once directly and once through the inverting
 * converter.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using MELVILIN.Converters;
using Prism.Mvvm;
using Syncfusion.XForms.TabView;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace MELVILIN.Views.NonTeachingStaff.TasksAndFiles
{
    public partial class TasksAndFilesPage : ContentView
    {
		private Grid mainContent;
		private SfTabView tab;
		private RadBusyIndicator BusyIndicator;
		private RadListView listView;
		/// <summary>
		/// Unlike the other two busy indicators, this one gets no IsBusy binding here.
		/// </summary>
		private RadBusyIndicator LoadingImageBusyIndicator;
		private Label LoadingImageLabel;
		private RadBusyIndicator BusyIndicator21;
		private RadListView listView2;

		private void InitializeComponent()
		{
			var inverter = new NegateBooleanConverter();
			Resources = new ResourceDictionary();
			Resources.Add("inverter", inverter);

			SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
			ViewModelLocator.SetAutowireViewModel(this, true);
			NavigationPage.SetHasNavigationBar(this, false);

			var lightGray = Color.FromHex("#F5F5F5");
			var orange = Color.FromHex("#DC7803");
			var fontCairo = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"];
			var labelMicro = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
			var buttonMicro = Device.GetNamedSize(NamedSize.Micro, typeof(Button));

			mainContent = new Grid
			{
				Padding = new Thickness(0, 0, 0, 0),
				BackgroundColor = lightGray,
				RowSpacing = 0
			};

			tab = new SfTabView
			{
				EnableSwiping = false,
				TabHeaderBackgroundColor = Color.White,
				VisibleHeaderCount = 2,
				SelectionIndicatorSettings = new SelectionIndicatorSettings
				{
					Position = SelectionIndicatorPosition.Bottom,
					StrokeThickness = 2,
					Color = Color.FromHex("#55BBD2")
				}
			};

			// Work tab
			var workHeader = new Grid();
			var workHeaderTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			workHeaderTap.Tapped += TabTaped1;
			workHeader.GestureRecognizers.Add(workHeaderTap);
			workHeader.Children.Add(new Label
			{
				FontSize = labelMicro,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "الاعمال",
				VerticalTextAlignment = TextAlignment.Center
			});

			var workContent = new Grid();
			workContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			workContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			var workToolbar = new Grid
			{
				Padding = new Thickness(4, 4, 4, 0),
				BackgroundColor = lightGray,
				RowSpacing = 0
			};
			Grid.SetRow(workToolbar, 0);
			workToolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
			workToolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var addWorkButton = new RadButton
			{
				Padding = new Thickness(0),
				BackgroundColor = orange,
				BorderRadius = 10,
				CommandParameter = "AddToDoListPage",
				FontFamily = fontCairo,
				FontSize = buttonMicro,
				HeightRequest = 30,
				Text = "إضافة",
				TextColor = Color.White
			};
			addWorkButton.SetBinding(Button.CommandProperty, "NavigateCmd");
			workToolbar.Children.Add(addWorkButton);
			workContent.Children.Add(workToolbar);

			BusyIndicator = new RadBusyIndicator
			{
				AnimationContentHeightRequest = 70,
				AnimationContentWidthRequest = 70,
				AnimationType = AnimationType.Animation9
			};
			Grid.SetRow(BusyIndicator, 1);
			BusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
			BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

			var workBody = new Grid();

			var workNoData = new Grid();
			workNoData.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForTasks", converter: inverter));
			workNoData.Children.Add(new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "لا يوجد بيانات",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			});
			workBody.Children.Add(workNoData);

			var workData = new Grid();
			workData.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForTasks");

			listView = new RadListView
			{
				Margin = new Thickness(0, 0, 0, 0),
				BackgroundColor = Color.Transparent,
				IsItemSwipeEnabled = true,
				SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None,
				SwipeOffset = new Thickness(120, 0, 0, 0),
				SwipeThreshold = 100,
				ItemStyle = new ListViewItemStyle
				{
					BorderLocation = Telerik.XamarinForms.Common.Location.None,
					BorderWidth = 0
				},
				ItemTemplate = new DataTemplate(CreateTaskItemCell),
				ItemSwipeContentTemplate = new DataTemplate(LoadTaskActionsTemplate),
				IsPullToRefreshEnabled = true
			};
			listView.SetBinding(RadListView.ItemsSourceProperty, "MyWorkListList");
			listView.SetBinding(RadListView.PullToRefreshCommandProperty, "RefreshTasksCmd");
			listView.SetBinding(RadListView.IsPullToRefreshActiveProperty, "IsTasksRefreshing");
			workData.Children.Add(listView);
			workBody.Children.Add(workData);

			BusyIndicator.Content = workBody;
			workContent.Children.Add(BusyIndicator);

			tab.Items.Add(new SfTabItem
			{
				HeaderContent = workHeader,
				Content = workContent
			});

			// Files tab
			var filesHeader = new Grid();
			var filesHeaderTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			filesHeaderTap.Tapped += TabTaped2;
			filesHeader.GestureRecognizers.Add(filesHeaderTap);
			filesHeader.Children.Add(new Label
			{
				FontSize = labelMicro,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "الملفات",
				VerticalTextAlignment = TextAlignment.Center
			});

			var filesContent = new Grid();
			filesContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			filesContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			var filesToolbar = new Grid
			{
				Padding = new Thickness(4, 4, 4, 0),
				BackgroundColor = lightGray,
				RowSpacing = 0
			};
			Grid.SetRow(filesToolbar, 0);
			filesToolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
			filesToolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var addDocButton = new RadButton
			{
				Padding = new Thickness(0),
				BackgroundColor = orange,
				BorderRadius = 10,
				FontFamily = fontCairo,
				FontSize = buttonMicro,
				HeightRequest = 30,
				Text = "إضافة",
				TextColor = Color.White
			};
			Grid.SetColumn(addDocButton, 0);
			addDocButton.Clicked += addDoc_Click;
			filesToolbar.Children.Add(addDocButton);

			var loadingHost = new Grid();
			Grid.SetColumn(loadingHost, 1);

			LoadingImageBusyIndicator = new RadBusyIndicator
			{
				AnimationContentHeightRequest = 30,
				AnimationContentWidthRequest = 30,
				AnimationType = AnimationType.Animation7
			};
			LoadingImageBusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");

			var loadingLabelHost = new Grid();
			LoadingImageLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			loadingLabelHost.Children.Add(LoadingImageLabel);
			LoadingImageBusyIndicator.Content = loadingLabelHost;
			loadingHost.Children.Add(LoadingImageBusyIndicator);
			filesToolbar.Children.Add(loadingHost);
			filesContent.Children.Add(filesToolbar);

			BusyIndicator21 = new RadBusyIndicator
			{
				AnimationContentHeightRequest = 70,
				AnimationContentWidthRequest = 70,
				AnimationType = AnimationType.Animation9
			};
			Grid.SetRow(BusyIndicator21, 1);
			BusyIndicator21.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
			BusyIndicator21.SetBinding(RadBusyIndicator.IsBusyProperty, "IsFilesBusy");

			var filesBody = new Grid();

			var filesNoData = new Grid();
			filesNoData.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereFilesData", converter: inverter));
			filesNoData.Children.Add(new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "لا يوجد بيانات",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			});
			filesBody.Children.Add(filesNoData);

			var filesData = new Grid();
			filesData.SetBinding(VisualElement.IsVisibleProperty, "IsThereFilesData");

			listView2 = new RadListView
			{
				Margin = new Thickness(0, 0, 0, 0),
				BackgroundColor = Color.Transparent,
				SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None,
				ItemStyle = new ListViewItemStyle
				{
					BorderLocation = Telerik.XamarinForms.Common.Location.None,
					BorderWidth = 0
				},
				ItemTemplate = new DataTemplate(LoadFileItemTemplate)
			};
			listView2.SetBinding(RadListView.ItemsSourceProperty, "FilesList");
			filesData.Children.Add(listView2);
			filesBody.Children.Add(filesData);

			BusyIndicator21.Content = filesBody;
			filesContent.Children.Add(BusyIndicator21);

			tab.Items.Add(new SfTabItem
			{
				HeaderContent = filesHeader,
				Content = filesContent
			});

			mainContent.Children.Add(tab);

			// The named elements in the page's name scope, as XAML gives them.
			INameScope nameScope = new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("mainContent", mainContent);
			nameScope.RegisterName("tab", tab);
			nameScope.RegisterName("BusyIndicator", BusyIndicator);
			nameScope.RegisterName("listView", listView);
			nameScope.RegisterName("LoadingImageBusyIndicator", LoadingImageBusyIndicator);
			nameScope.RegisterName("LoadingImageLabel", LoadingImageLabel);
			nameScope.RegisterName("BusyIndicator21", BusyIndicator21);
			nameScope.RegisterName("listView2", listView2);
			Content = mainContent;
		}
	}
}
