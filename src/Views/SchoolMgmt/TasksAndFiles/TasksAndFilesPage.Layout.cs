/*
 * Builds a two-tab view in code, one tab for tasks and one for files, bound to an auto-wired view
 * model. Each tab puts its list under a busy indicator and swaps it with a "no data" label through
 * a negated binding.
 */
using MELVILIN.Converters;
using Prism.Mvvm;
using Syncfusion.XForms.TabView;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.TasksAndFiles
{
	public partial class TasksAndFilesPage : ContentView
	{
		private Grid mainContent;
		private SfTabView tab;
		private RadBusyIndicator BusyIndicator;
		private RadListView listView;
		private RadBusyIndicator LoadingImageBusyIndicator;
		private Label LoadingImageLabel;
		private RadBusyIndicator BusyIndicator21;
		private RadListView listView2;

		/// <summary>
		/// Assigns every field above, so they are null until this runs.
		/// </summary>
		private void InitializeComponent()
		{
			var inverter = new NegateBooleanConverter();
			Resources = new ResourceDictionary();
			Resources.Add("inverter", inverter);
			SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
			ViewModelLocator.SetAutowireViewModel(this, true);
			NavigationPage.SetHasNavigationBar(this, false);

			var pageBackground = Color.FromHex("#F5F5F5");
			var addButtonColor = Color.FromHex("#DC7803");
			var fontCairo = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"];

			mainContent = new Grid
			{
				Padding = new Thickness(0, 0, 0, 0),
				BackgroundColor = pageBackground,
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

			// Tasks tab
			var tasksHeaderTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			tasksHeaderTap.Tapped += TabTaped1;
			var tasksHeader = new Grid();
			tasksHeader.GestureRecognizers.Add(tasksHeaderTap);
			tasksHeader.Children.Add(new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "الاعمال",
				VerticalTextAlignment = TextAlignment.Center
			});

			var tasksPage = new Grid();
			tasksPage.RowDefinitions.Add(new RowDefinition { Height = 30 });
			tasksPage.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			var tasksToolbar = new Grid
			{
				Padding = new Thickness(4, 4, 4, 0),
				BackgroundColor = pageBackground,
				RowSpacing = 0
			};
			Grid.SetRow(tasksToolbar, 0);
			tasksToolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = 100 });
			tasksToolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var addTaskButton = new RadButton
			{
				Padding = new Thickness(0),
				BackgroundColor = addButtonColor,
				BorderRadius = 10,
				CommandParameter = "AddToDoListPage",
				FontFamily = fontCairo,
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
				HeightRequest = 30,
				Text = "اضافة",
				TextColor = Color.White
			};
			addTaskButton.SetBinding(Button.CommandProperty, "NavigateCmd");
			tasksToolbar.Children.Add(addTaskButton);
			tasksPage.Children.Add(tasksToolbar);

			BusyIndicator = new RadBusyIndicator
			{
				AnimationContentHeightRequest = 70,
				AnimationContentWidthRequest = 70,
				AnimationType = AnimationType.Animation9
			};
			Grid.SetRow(BusyIndicator, 1);
			BusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
			BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

			var tasksContent = new Grid();

			var noTasksGrid = new Grid();
			noTasksGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForTasks", converter: inverter));
			noTasksGrid.Children.Add(new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "لا يوجد بيانات",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			});
			tasksContent.Children.Add(noTasksGrid);

			var tasksListGrid = new Grid();
			tasksListGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForTasks");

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
					BorderLocation = Location.None,
					BorderWidth = 0
				},
				ItemTemplate = new DataTemplate(new TaskCellTemplate().LoadDataTemplate),
				ItemSwipeContentTemplate = CreateTaskActionsTemplate()
			};
			listView.SetBinding(RadListView.ItemsSourceProperty, "MyWorkListList");
			tasksListGrid.Children.Add(listView);
			tasksContent.Children.Add(tasksListGrid);

			BusyIndicator.Content = tasksContent;
			tasksPage.Children.Add(BusyIndicator);

			tab.Items.Add(new SfTabItem
			{
				HeaderContent = tasksHeader,
				Content = tasksPage
			});

			// Files tab
			var filesHeaderTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			filesHeaderTap.Tapped += TabTaped2;
			var filesHeader = new Grid();
			filesHeader.GestureRecognizers.Add(filesHeaderTap);
			filesHeader.Children.Add(new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "الملفات",
				VerticalTextAlignment = TextAlignment.Center
			});

			var filesPage = new Grid();
			filesPage.RowDefinitions.Add(new RowDefinition { Height = 30 });
			filesPage.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			var filesToolbar = new Grid
			{
				Padding = new Thickness(4, 4, 4, 0),
				BackgroundColor = pageBackground,
				RowSpacing = 0
			};
			Grid.SetRow(filesToolbar, 0);
			filesToolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = 100 });
			filesToolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var addFileButton = new RadButton
			{
				Padding = new Thickness(0),
				BackgroundColor = addButtonColor,
				BorderRadius = 10,
				FontFamily = fontCairo,
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
				HeightRequest = 30,
				Text = "اضافة",
				TextColor = Color.White
			};
			Grid.SetColumn(addFileButton, 0);
			addFileButton.Clicked += addDoc_Click;
			filesToolbar.Children.Add(addFileButton);

			var loadingGrid = new Grid();
			Grid.SetColumn(loadingGrid, 1);

			LoadingImageBusyIndicator = new RadBusyIndicator
			{
				AnimationContentHeightRequest = 30,
				AnimationContentWidthRequest = 30,
				AnimationType = AnimationType.Animation7
			};
			LoadingImageBusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");

			LoadingImageLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			var loadingLabelGrid = new Grid();
			loadingLabelGrid.Children.Add(LoadingImageLabel);
			LoadingImageBusyIndicator.Content = loadingLabelGrid;
			loadingGrid.Children.Add(LoadingImageBusyIndicator);
			filesToolbar.Children.Add(loadingGrid);
			filesPage.Children.Add(filesToolbar);

			BusyIndicator21 = new RadBusyIndicator
			{
				AnimationContentHeightRequest = 70,
				AnimationContentWidthRequest = 70,
				AnimationType = AnimationType.Animation9
			};
			Grid.SetRow(BusyIndicator21, 1);
			BusyIndicator21.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
			BusyIndicator21.SetBinding(RadBusyIndicator.IsBusyProperty, "IsFilesBusy");

			var filesContent = new Grid();

			var noFilesGrid = new Grid();
			noFilesGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereFilesData", converter: inverter));
			noFilesGrid.Children.Add(new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "لا يوجد بيانات",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			});
			filesContent.Children.Add(noFilesGrid);

			var filesListGrid = new Grid();
			filesListGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereFilesData");

			listView2 = new RadListView
			{
				Margin = new Thickness(0, 0, 0, 0),
				BackgroundColor = Color.Transparent,
				SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None,
				ItemStyle = new ListViewItemStyle
				{
					BorderLocation = Location.None,
					BorderWidth = 0
				},
				ItemTemplate = new DataTemplate(LoadDataTemplate)
			};
			listView2.SetBinding(RadListView.ItemsSourceProperty, "FilesList");
			filesListGrid.Children.Add(listView2);
			filesContent.Children.Add(filesListGrid);

			BusyIndicator21.Content = filesContent;
			filesPage.Children.Add(BusyIndicator21);

			tab.Items.Add(new SfTabItem
			{
				HeaderContent = filesHeader,
				Content = filesPage
			});

			mainContent.Children.Add(tab);
			// The lists are named as a XAML page names its x:Name elements, so they can be reached by name.
			Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
			Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
			names.RegisterName("listView", listView);
			names.RegisterName("listView2", listView2);

			Content = mainContent;
		}
	}
}
