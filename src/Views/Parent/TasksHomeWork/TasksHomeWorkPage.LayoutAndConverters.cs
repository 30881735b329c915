/*
 * Builds a two-tab view in code: a tasks tab and a homework tab, each with a busy indicator around
 * an empty-data label and a pull-to-refresh list bound to the auto-wired view model. In each tab,
 * one boolean decides between the list and the empty label, and the negating converter flips it
 * for the label. Item templates get the page as root. The two converters look up values in the
 * application's property store by a string key.
 */
using Prism.Navigation;
using Syncfusion.SfNavigationDrawer.XForms;
using Syncfusion.XForms.TabView;
using System;
using Syncfusion.SfPullToRefresh.XForms;
using Plugin.Share;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MELVILIN.Converters;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;

namespace MELVILIN.Views.Parent.TasksHomeWork
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TasksHomeWorkPage : ContentView
    {
        private Grid mainContent;
        private SfTabView tab;
        private RadBusyIndicator BusyIndicator;
        private SfPullToRefresh pullToRefreshTasks;
        private RadListView listView;
        private RadBusyIndicator BusyIndicator1;
        private SfListView hlistView1;
        private DataTemplate ItemTemplate;
        /// <summary>
        /// Binds to the same IsTasksRefreshing property as pullToRefreshTasks, so both tabs show
        /// and end refreshing together.
        /// </summary>
        private SfPullToRefresh pullToRefreshHomeWork;
        private SfListView listView1;

        /// <summary>
        /// The "inverter" resource has to be added before it is read back from Resources further
        /// down.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("inverter", new NegateBooleanConverter());
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var inverter = (IValueConverter)Resources["inverter"];
            var pageBackground = Color.FromHex("#F5F5F5");
            var refreshColor = Color.FromHex("#428BCA");

            mainContent = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = pageBackground,
                RowSpacing = 0
            };

            tab = new SfTabView
            {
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

            var tasksContent = new Grid();
            tasksContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            tasksContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var addBar = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = pageBackground,
                IsVisible = false,
                RowSpacing = 0
            };
            Grid.SetRow(addBar, 0);
            addBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            addBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var addButton = new RadButton
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#DC7803"),
                BorderRadius = 10,
                CommandParameter = "AddToDoListPage",
                FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"],
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                HeightRequest = 30,
                Text = "اضافة",
                TextColor = Color.White
            };
            addButton.SetBinding(Button.CommandProperty, "NavigateCmd");
            addBar.Children.Add(addButton);
            tasksContent.Children.Add(addBar);

            BusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = Telerik.XamarinForms.Primitives.AnimationType.Animation9
            };
            Grid.SetRow(BusyIndicator, 1);
            BusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

            var tasksBody = new Grid();

            var tasksEmpty = new Grid();
            tasksEmpty.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForTasks", converter: inverter));
            tasksEmpty.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            tasksBody.Children.Add(tasksEmpty);

            var tasksList = new Grid();
            tasksList.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForTasks");

            pullToRefreshTasks = new SfPullToRefresh
            {
                ProgressBackgroundColor = refreshColor,
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop
            };
            pullToRefreshTasks.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsTasksRefreshing");
            pullToRefreshTasks.Refreshing += pullToRefreshTasks_Refreshing;

            listView = new RadListView
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                IsItemSwipeEnabled = false,
                SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None,
                SwipeOffset = new Thickness(120, 0, 120, 0),
                SwipeThreshold = 100,
                ItemStyle = new Telerik.XamarinForms.DataControls.ListView.ListViewItemStyle
                {
                    BorderLocation = Telerik.XamarinForms.Common.Location.None,
                    BorderWidth = 0
                },
                ItemTemplate = new DataTemplate(new TasksItemTemplate { root = this }.LoadDataTemplate),
                ItemSwipeContentTemplate = new DataTemplate(new TasksSwipeTemplate { root = this }.LoadDataTemplate)
            };
            listView.SetBinding(RadListView.ItemsSourceProperty, "MyWorkListList");

            pullToRefreshTasks.PullableContent = listView;
            tasksList.Children.Add(pullToRefreshTasks);
            tasksBody.Children.Add(tasksList);
            BusyIndicator.Content = tasksBody;
            tasksContent.Children.Add(BusyIndicator);

            tab.Items.Add(new SfTabItem { HeaderContent = tasksHeader, Content = tasksContent });

            // Homework tab
            var homeWorkHeader = new Grid();
            var homeWorkHeaderTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            homeWorkHeaderTap.Tapped += TabTaped2;
            homeWorkHeader.GestureRecognizers.Add(homeWorkHeaderTap);
            homeWorkHeader.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "الواجبات",
                VerticalTextAlignment = TextAlignment.Center
            });

            BusyIndicator1 = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = Telerik.XamarinForms.Primitives.AnimationType.Animation9
            };
            BusyIndicator1.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator1.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

            var homeWorkBody = new Grid();

            var homeWorkEmpty = new Grid();
            homeWorkEmpty.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForMyHomeWork", converter: inverter));
            homeWorkEmpty.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            homeWorkBody.Children.Add(homeWorkEmpty);

            var homeWorkList = new Grid();
            homeWorkList.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForMyHomeWork");
            homeWorkList.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            homeWorkList.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var subjectsBar = new Grid
            {
                BackgroundColor = Color.FromHex("#E5E5E5"),
                IsVisible = false
            };
            Grid.SetRow(subjectsBar, 0);

            ItemTemplate = new DataTemplate(new SubjectItemTemplate { root = this }.LoadDataTemplate);

            hlistView1 = new SfListView
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                IsScrollBarVisible = false,
                ItemSize = 100,
                Orientation = Syncfusion.ListView.XForms.Orientation.Horizontal,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                VerticalOptions = LayoutOptions.Center,
                ItemTemplate = ItemTemplate,
                SelectedItemTemplate = new DataTemplate(new SelectedSubjectItemTemplate { root = this }.LoadDataTemplate)
            };
            Grid.SetRow(hlistView1, 0);
            hlistView1.SetBinding(SfListView.ItemsSourceProperty, "SubjectList");
            hlistView1.SetBinding(SfListView.SelectedItemProperty, "SelectedSubject");
            subjectsBar.Children.Add(hlistView1);
            homeWorkList.Children.Add(subjectsBar);

            pullToRefreshHomeWork = new SfPullToRefresh
            {
                ProgressBackgroundColor = refreshColor,
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop
            };
            Grid.SetRow(pullToRefreshHomeWork, 1);
            pullToRefreshHomeWork.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsTasksRefreshing");
            pullToRefreshHomeWork.Refreshing += pullToRefreshHomeWork_Refreshing;

            listView1 = new SfListView
            {
                AutoFitMode = AutoFitMode.Height,
                ItemSize = 100,
                ItemTemplate = new DataTemplate(new HomeworkRowTemplate { root = this }.LoadDataTemplate)
            };
            listView1.SetBinding(SfListView.ItemsSourceProperty, "MyHomeWorkListList");

            pullToRefreshHomeWork.PullableContent = listView1;
            homeWorkList.Children.Add(pullToRefreshHomeWork);
            homeWorkBody.Children.Add(homeWorkList);
            BusyIndicator1.Content = homeWorkBody;

            tab.Items.Add(new SfTabItem { HeaderContent = homeWorkHeader, Content = BusyIndicator1 });

            mainContent.Children.Add(tab);
            Content = mainContent;

            // The phone finds the lists and their pull-to-refresh by these names.
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("listView", listView);
            nameScope.RegisterName("listView1", listView1);
            nameScope.RegisterName("pullToRefreshTasks", pullToRefreshTasks);
            nameScope.RegisterName("pullToRefreshHomeWork", pullToRefreshHomeWork);
        }

    }

    #region converters
    public class KeyIdConverterForImage : IValueConverter
    {
        /// <summary>
        /// Returns whatever the app's Properties holds under the string key. It returns null for a
        /// null value or a missing key, and the cast throws for a non-string value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                object obj;
                (Application.Current as App).Properties.TryGetValue((string)value, out obj);

                return obj;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class KeyIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                object obj;
                (Application.Current as App).Properties.TryGetValue((string)value, out obj);
                // A missing key (obj is null) yields Transparent; unboxing to Color throws when
                // the stored value is not a Color.
                return obj == null ? Color.Transparent : (Color)obj;
            }
            // A null key also gives Transparent, so this converter always returns a Color.
            return Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    
    #endregion
}
