/*
 * Builds in code a two-tab teacher view for tasks and files, each a list inside a busy indicator.
 * The spinning, colour and empty-data message of each bind to the autowired view model. Swiping
 * between tabs is off, so header taps select the tab.
 */
using FFImageLoading;
using MELVILIN.Converters;
using MELVILIN.Models;
using MELVILIN.ViewModels;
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
        Grid mainContent;
        SfTabView tab;
        RadListView listView;
        RadListView listView2;
        RadBusyIndicator BusyIndicator;
        RadBusyIndicator BusyIndicator21;
        RadBusyIndicator LoadingImageBusyIndicator;
        Label LoadingImageLabel;

        private sealed partial class ca
        {
            /// <summary>
            /// Holds this page as its only element, set when the tasks swipe template is created.
            /// </summary>
            internal object[] parentValues;
        }

        private sealed partial class cb
        {
            /// <summary>
            /// Holds this page as its only element, set when the files row template is created.
            /// </summary>
            internal object[] parentValues;
        }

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
            var fontCairo = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"];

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
                ItemTemplate = new DataTemplate(LoadDataTemplate),
                ItemSwipeContentTemplate = new DataTemplate(new ca { parentValues = new object[] { this } }.LoadDataTemplate)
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
                ItemTemplate = new DataTemplate(new cb { parentValues = new object[] { this } }.LoadDataTemplate)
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

            // The named elements, as the XAML compiler registers them: the row templates find
            // mainContent and BusyIndicator21 by name.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            foreach (var (name, element) in new (string, object)[] { ("mainContent", mainContent), ("tab", tab), ("listView", listView), ("listView2", listView2), ("BusyIndicator", BusyIndicator), ("BusyIndicator21", BusyIndicator21), ("LoadingImageBusyIndicator", LoadingImageBusyIndicator), ("LoadingImageLabel", LoadingImageLabel) })
                names.RegisterName(name, element);

            Content = mainContent;
        }

        public void TabTaped1(object sender, EventArgs args)
        {
            // Index 0 is the tasks tab, the first item added.
            tab.SelectedIndex = 0;
        }
        public void TabTaped2(object sender, EventArgs args)
        {
            // Index 1 is the files tab, added second.
            tab.SelectedIndex = 1;
        }

        async void ImagesslideImages_PositionChanged(object sender, EventArgs e)
{
}
    }
}
