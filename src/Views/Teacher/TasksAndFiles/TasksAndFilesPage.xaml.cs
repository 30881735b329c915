using FFImageLoading;
using MELVILIN.Converters;
using MELVILIN.Enums;
using MELVILIN.Models;
using MELVILIN.Models.UserModel;
using MELVILIN.ViewModels;
using MELVILIN.ViewModels.Teacher;
using Plugin.FilePicker;
using Plugin.Media;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using System;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using BusyAnimation = Telerik.XamarinForms.Primitives.AnimationType;
using TelerikListView = Telerik.XamarinForms.DataControls.ListView;

namespace MELVILIN.Views.Teacher.TasksAndFiles
{
    public partial class TasksAndFilesPage : ContentView
    {
        public TasksAndFilesPage()
		{
            InitializeComponent();
        }

        /// <summary>
        /// Builds the whole layout in code; each tab has a fixed 30-unit toolbar row above a busy
        /// indicator that wraps a "no data" note and a list, shown in turn by one boolean and its
        /// negation.
        /// </summary>
        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("inverter", inverter);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var panelColor = Color.FromHex("#F5F5F5");
            var buttonColor = Color.FromHex("#DC7803");
            var fontCairo = (string)Application.Current.Resources["FontCairo"];

            // Tasks tab header
            var tasksHeader = new Grid();
            var tasksHeaderTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tasksHeaderTap.Tapped += TabTaped1;
            tasksHeader.GestureRecognizers.Add(tasksHeaderTap);
            tasksHeader.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "الاعمال",
                VerticalTextAlignment = TextAlignment.Center
            });

            // Tasks tab content
            var tasksContent = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var tasksToolbar = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = panelColor,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(100) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(tasksToolbar, 0);

            var addTaskButton = new RadButton
            {
                Padding = new Thickness(0),
                BackgroundColor = buttonColor,
                CommandParameter = "AddToDoListPage",
                FontFamily = fontCairo,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                HeightRequest = 30,
                Text = "إضافة",
                TextColor = Color.White
            };
            addTaskButton.SetValue(Button.BorderRadiusProperty, 10);
            addTaskButton.SetBinding(Button.CommandProperty, "NavigateCmd");
            tasksToolbar.Children.Add(addTaskButton);
            tasksContent.Children.Add(tasksToolbar);

            BusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = BusyAnimation.Animation9
            };
            Grid.SetRow(BusyIndicator, 1);
            BusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

            var tasksBusyContent = new Grid();

            var noTasksGrid = new Grid();
            noTasksGrid.SetBinding(IsVisibleProperty, new Binding("IsThereDataForTasks", converter: inverter));
            noTasksGrid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            tasksBusyContent.Children.Add(noTasksGrid);

            var tasksListGrid = new Grid();
            tasksListGrid.SetBinding(IsVisibleProperty, "IsThereDataForTasks");
            listView = new RadListView
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                IsItemSwipeEnabled = true,
                SelectionMode = TelerikListView.SelectionMode.None,
                SwipeOffset = new Thickness(120, 0, 0, 0),
                SwipeThreshold = 100,
                ItemStyle = new TelerikListView.ListViewItemStyle
                {
                    BorderLocation = Location.None,
                    BorderWidth = 0
                },
                ItemTemplate = new DataTemplate(new TaskItemTemplate { root = this }.LoadDataTemplate),
                ItemSwipeContentTemplate = new DataTemplate(new TaskSwipeTemplate { root = this }.LoadDataTemplate)
            };
            listView.SetBinding(RadListView.ItemsSourceProperty, "MyWorkListList");
            tasksListGrid.Children.Add(listView);
            tasksBusyContent.Children.Add(tasksListGrid);

            BusyIndicator.Content = tasksBusyContent;
            tasksContent.Children.Add(BusyIndicator);

            var tasksTab = new SfTabItem
            {
                HeaderContent = tasksHeader,
                Content = tasksContent
            };

            // Files tab header
            var filesHeader = new Grid();
            var filesHeaderTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            filesHeaderTap.Tapped += TabTaped2;
            filesHeader.GestureRecognizers.Add(filesHeaderTap);
            filesHeader.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "الملفات",
                VerticalTextAlignment = TextAlignment.Center
            });

            // Files tab content
            var filesContent = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var filesToolbar = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = panelColor,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(100) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(filesToolbar, 0);

            var addDocButton = new RadButton
            {
                Padding = new Thickness(0),
                BackgroundColor = buttonColor,
                FontFamily = fontCairo,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                HeightRequest = 30,
                Text = "إضافة",
                TextColor = Color.White
            };
            Grid.SetColumn(addDocButton, 0);
            addDocButton.SetValue(Button.BorderRadiusProperty, 10);
            addDocButton.Clicked += addDoc_Click;
            filesToolbar.Children.Add(addDocButton);

            var loadingGrid = new Grid();
            Grid.SetColumn(loadingGrid, 1);
            LoadingImageBusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 30,
                AnimationContentWidthRequest = 30,
                AnimationType = BusyAnimation.Animation7
            };
            LoadingImageBusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            var loadingLabelGrid = new Grid();
            LoadingImageLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            loadingLabelGrid.Children.Add(LoadingImageLabel);
            LoadingImageBusyIndicator.Content = loadingLabelGrid;
            loadingGrid.Children.Add(LoadingImageBusyIndicator);
            filesToolbar.Children.Add(loadingGrid);
            filesContent.Children.Add(filesToolbar);

            BusyIndicator21 = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = BusyAnimation.Animation9
            };
            Grid.SetRow(BusyIndicator21, 1);
            BusyIndicator21.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator21.SetBinding(RadBusyIndicator.IsBusyProperty, "IsFilesBusy");

            var filesBusyContent = new Grid();

            var noFilesGrid = new Grid();
            noFilesGrid.SetBinding(IsVisibleProperty, new Binding("IsThereFilesData", converter: inverter));
            noFilesGrid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            filesBusyContent.Children.Add(noFilesGrid);

            var filesListGrid = new Grid();
            filesListGrid.SetBinding(IsVisibleProperty, "IsThereFilesData");
            listView2 = new RadListView
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                SelectionMode = TelerikListView.SelectionMode.None,
                ItemStyle = new TelerikListView.ListViewItemStyle
                {
                    BorderLocation = Location.None,
                    BorderWidth = 0
                },
                ItemTemplate = new DataTemplate(new FileItemTemplate { root = this }.LoadDataTemplate)
            };
            listView2.SetBinding(RadListView.ItemsSourceProperty, "FilesList");
            filesListGrid.Children.Add(listView2);
            filesBusyContent.Children.Add(filesListGrid);

            BusyIndicator21.Content = filesBusyContent;
            filesContent.Children.Add(BusyIndicator21);

            var filesTab = new SfTabItem
            {
                HeaderContent = filesHeader,
                Content = filesContent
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
            tab.Items.Add(tasksTab);
            tab.Items.Add(filesTab);

            mainContent = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = panelColor,
                RowSpacing = 0
            };
            mainContent.Children.Add(tab);

            Content = mainContent;
        }

        /// <summary>
        /// Header taps select tabs because swiping is turned off.
        /// </summary>
        public void TabTaped1(object sender, EventArgs args)
        {
            tab.SelectedIndex = 0;
        }
        public void TabTaped2(object sender, EventArgs args)
        {
            tab.SelectedIndex = 1;
        }

        async void ImagesslideImages_PositionChanged(object sender, EventArgs e)
{
}
private async void addDoc_Click(object sender, EventArgs e)
{
            // This binding reads the user type from this view's own context, while the others read
            // it from the main page's context; only the teacher check uses it.
            var binding = new Binding
            {
                Path = "MasterVM.UserType",
                Source = BindingContext,
                Mode= BindingMode.OneWay
			};

            var usertypebinding = new Binding
            {
                Path = "MasterVM.UserType",
                Source = Application.Current.MainPage.BindingContext,
                Mode = BindingMode.OneWay
            };

			var StudentClassBinding = new Binding
			{
				Path = "MasterVM.FetchedStudent.StudentClass",
				Source = Application.Current.MainPage.BindingContext,
				Mode = BindingMode.OneWay
			};

			StudentClass studentClass;

			// The student's class is read only when the main page context is one of these two view
			// models; otherwise it stays null and the class-type test is skipped.
			if (Application.Current.MainPage.BindingContext is StudentPageViewModel || Application.Current.MainPage.BindingContext is TasksAndFilesViewModel)
			{
				studentClass = (StudentClass)StudentClassBinding.GetSourceValue(StudentClassBinding?.Source, StudentClassBinding?.Path);
			}
			else
			{
				studentClass = null;
			}




			// A student may upload in any context; a lecturer only in a lecturer-student thread;
			// an admin only in back office. The last clause is already covered by the first, since
			// any student passes it.
			if ((UserType)usertypebinding.GetSourceValue(usertypebinding?.Source, usertypebinding?.Path) == UserType.Student 
                || 
                ((UserType)usertypebinding.GetSourceValue(usertypebinding?.Source, usertypebinding?.Path) == UserType.Lecturer 
                && (Application.Current.MainPage.BindingContext as TasksAndFilesViewModel).taskType == TaskType.LecturerStudentThread)
				|| 
				((UserType)usertypebinding.GetSourceValue(usertypebinding?.Source, usertypebinding?.Path) == UserType.Admin 
				&& (Application.Current.MainPage.BindingContext as TasksAndFilesViewModel).taskType == TaskType.BackOffice)
                ||
                ((UserType)usertypebinding.GetSourceValue(usertypebinding?.Source, usertypebinding?.Path) == UserType.Student
                && studentClass!=null && studentClass.StudentClassTypeId == 2))
            {
                var filePickResult = await CrossFilePicker.Current.PickFile();
                if (filePickResult != null)
                {
                    // Integer division floors twice, so a file is refused only at 21 MB or more:
                    // 20.9 MB gives 20 and passes, 21 MB gives 21 and shows the alert.
                    if (filePickResult.DataArray.Length / 1024 / 1024 > 20)
                        await Application.Current.MainPage.DisplayAlert("", AppResources.SelectedFileSizeExceedsLimit, AppResources.OK);
                    else
                        (Application.Current.MainPage.BindingContext as TasksAndFilesViewModel)
                            ?.AddTasksAndFilesCommand.Execute(filePickResult.DataArray);
                }
            }
            else if ((UserType)binding.GetSourceValue(binding?.Source, binding?.Path) == UserType.Teacher)
            {
                var filePickResult = await CrossFilePicker.Current.PickFile();
                if (filePickResult != null)
                {
                    if (filePickResult.DataArray.Length / 1024 / 1024 >20)
                        await Application.Current.MainPage.DisplayAlert("", AppResources.SelectedFileSizeExceedsLimit, AppResources.OK);
                    else
                        (Application.Current.MainPage.BindingContext as TasksAndFilesViewModel)
                            ?.AddTasksAndFilesCommand.Execute(filePickResult.DataArray);
                }
            }
            else if ((UserType)usertypebinding.GetSourceValue(usertypebinding?.Source, usertypebinding?.Path) == UserType.Lecturer)
            {

                var filePickResult = await CrossFilePicker.Current.PickFile();
                if (filePickResult != null)
                {
                    if (filePickResult.DataArray.Length / 1024 / 1024 > 20)
                        await Application.Current.MainPage.DisplayAlert("", AppResources.SelectedFileSizeExceedsLimit, AppResources.OK);
                    else
                        (Application.Current.MainPage.BindingContext as TasksAndFilesViewModel)
                            ?.AddTasksAndFilesCommand.Execute(filePickResult.DataArray);
                }

            }
        }
    }
}
