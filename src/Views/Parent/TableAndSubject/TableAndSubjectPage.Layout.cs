/*
 * Builds the page's view tree in code. It holds a three-tab view: a teachers list, a grouped
 * subjects list with pull-to-refresh, and a timetable under a weekday bar. A files overlay is
 * stacked above the tabs. Each list sits inside a busy indicator, next to a "no data" label bound
 * to the same boolean through an inverter, so only one of the two shows. All data, flags and
 * commands come from bindings to the autowired view model, and the static helpers build the
 * repeated pieces.
 */
using System;
using MELVILIN.Converters;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.TabView;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.TableAndSubject
{
    public partial class TableAndSubjectPage : ContentView
    {
        SfTabView tab;
        Grid GridTeachers, GridSubjects, GridTable, detailsContent, btnSubMenu;
        /// <summary>
        /// The three tab indicators bind IsBusy; BusyIndicator alone binds IsDetailsBusy and serves
        /// the files overlay.
        /// </summary>
        RadBusyIndicator BusyIndicator, BusyIndicator1, BusyIndicator2, BusyIndicator3;
        SfPullToRefresh pullToRefreshSubjects;
        SfListView listView6;
        RadListView listView;
        /// <summary>
        /// Each frame is filled through the out parameter of CreateDayCell.
        /// </summary>
        Frame dayThursday, dayWednsday, dayTudeday, dayMonday, daySunday;

        /// <summary>
        /// The inverter must be in Resources before CreateNoDataGrid uses it. detailsContent is
        /// added to rootGrid after tab, so it draws over the tabs whenever IsDetailsVisible is
        /// true.
        /// </summary>
        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("inverter", inverter);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            var lightGray = Color.FromHex("#F5F5F5");
            var accent = Color.FromHex("#55BBD2");

            var rootGrid = new Grid { Padding = new Thickness(0), BackgroundColor = lightGray, RowSpacing = 0 };

            tab = new SfTabView
            {
                TabHeaderBackgroundColor = Color.White,
                VisibleHeaderCount = 3,
                SelectionIndicatorSettings = new SelectionIndicatorSettings
                {
                    Position = SelectionIndicatorPosition.Bottom,
                    StrokeThickness = 2,
                    Color = accent
                }
            };

            // Teachers tab
            var teachersItem = new SfTabItem { HeaderContent = CreateTabHeader("المعلمين", TabTaped1) };
            GridTeachers = new Grid();
            BusyIndicator1 = CreateBusyIndicator("IsBusy");
            var teachersContent = new Grid();
            teachersContent.Children.Add(CreateNoDataGrid("IsThereDataForTeachers", inverter));
            var teachersListGrid = new Grid();
            teachersListGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForTeachers");
            var teachersList = new SfListView { AutoFitMode = AutoFitMode.Height, BackgroundColor = lightGray };
            teachersList.SetBinding(SfListView.ItemsSourceProperty, "MyTeacherList");
            teachersList.ItemTemplate = new DataTemplate(new SubjectCardTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate);
            teachersListGrid.Children.Add(teachersList);
            teachersContent.Children.Add(teachersListGrid);
            BusyIndicator1.Content = teachersContent;
            GridTeachers.Children.Add(BusyIndicator1);
            teachersItem.Content = GridTeachers;
            tab.Items.Add(teachersItem);

            // Subjects tab
            var subjectsItem = new SfTabItem { HeaderContent = CreateTabHeader("المواد الدراسية", TabTaped2) };
            var subjectsTab = new Grid();
            GridSubjects = new Grid();
            BusyIndicator2 = CreateBusyIndicator("IsBusy");
            var subjectsContent = new Grid();
            subjectsContent.Children.Add(CreateNoDataGrid("IsThereDataForSubjects", inverter));
            var subjectsListGrid = new Grid();
            subjectsListGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForSubjects");
            pullToRefreshSubjects = new SfPullToRefresh
            {
                ProgressBackgroundColor = Color.FromHex("#428BCA"),
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop
            };
            pullToRefreshSubjects.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsSubjectsRefreshing");
            pullToRefreshSubjects.Refreshing += pullToRefreshSubjects_Refreshing;
            listView6 = new SfListView { Margin = new Thickness(0, 5, 0, 0), AllowGroupExpandCollapse = true };
            listView6.ItemTapped += ListviewSubjects_OnItemTapped;
            listView6.SetBinding(SfListView.ItemsSourceProperty, "StudentSubjectsList");
            var subjectsSource = new Syncfusion.DataSource.DataSource();
            subjectsSource.GroupDescriptors.Add(new Syncfusion.DataSource.GroupDescriptor { PropertyName = "SubjectAr" });
            listView6.DataSource = subjectsSource;
            listView6.GroupHeaderTemplate = new DataTemplate(new xh { root = this, parentValues = new object[] { this } }.LoadDataTemplate);
            listView6.ItemTemplate = new DataTemplate(new xi { root = this, parentValues = new object[] { this } }.LoadDataTemplate);
            listView6.SelectedItemTemplate = new DataTemplate(new xj { root = this, parentValues = new object[] { this } }.LoadDataTemplate);
            pullToRefreshSubjects.PullableContent = listView6;
            subjectsListGrid.Children.Add(pullToRefreshSubjects);
            subjectsContent.Children.Add(subjectsListGrid);
            BusyIndicator2.Content = subjectsContent;
            GridSubjects.Children.Add(BusyIndicator2);
            subjectsTab.Children.Add(GridSubjects);
            subjectsItem.Content = subjectsTab;
            tab.Items.Add(subjectsItem);

            // Timetable tab
            var tableItem = new SfTabItem { HeaderContent = CreateTabHeader("الجدول الدراسي", TabTaped3) };
            GridTable = new Grid();
            GridTable.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            GridTable.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            var daysGrid = new Grid { BackgroundColor = Color.FromHex("#E5E5E5") };
            Grid.SetRow(daysGrid, 0);
            var daysBar = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            daysBar.Children.Add(CreateDayCell("الخميس", "5", "dayThursdayBG", out dayThursday));
            daysBar.Children.Add(CreateDayCell("الاربعاء", "4", "dayWednsdayBG", out dayWednsday));
            daysBar.Children.Add(CreateDayCell("الثلاثاء", "3", "dayTuseDayBG", out dayTudeday));
            daysBar.Children.Add(CreateDayCell("الاثنين", "2", "dayMonDayBG", out dayMonday));
            daysBar.Children.Add(CreateDayCell("الاحد", "1", "daySundDayBG", out daySunday));
            daysGrid.Children.Add(daysBar);
            GridTable.Children.Add(daysGrid);

            BusyIndicator3 = CreateBusyIndicator("IsBusy");
            Grid.SetRow(BusyIndicator3, 1);
            BusyIndicator3.BackgroundColor = lightGray;
            var tableContent = new Grid();
            tableContent.Children.Add(CreateNoDataGrid("IsThereDataForTable", inverter));
            var tableListGrid = new Grid();
            tableListGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForTable");
            var tableList = new SfListView { AutoFitMode = AutoFitMode.Height, BackgroundColor = lightGray, ItemSize = 80 };
            tableList.SetBinding(SfListView.ItemsSourceProperty, "TimeTableList");
            tableList.ItemTemplate = new DataTemplate(new SubjectItemTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate);
            tableListGrid.Children.Add(tableList);
            tableContent.Children.Add(tableListGrid);
            BusyIndicator3.Content = tableContent;
            GridTable.Children.Add(BusyIndicator3);
            tableItem.Content = GridTable;
            tab.Items.Add(tableItem);

            rootGrid.Children.Add(tab);

            // Files details overlay
            detailsContent = new Grid();
            detailsContent.SetBinding(VisualElement.IsVisibleProperty, "IsDetailsVisible");
            var detailsGrid = new Grid { BackgroundColor = lightGray, RowSpacing = 0 };
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            detailsGrid.RowDefinitions.Add(new RowDefinition());

            var headerGrid = new Grid { BackgroundColor = Color.White, ColumnSpacing = 0, RowSpacing = 0 };
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            headerGrid.RowDefinitions.Add(new RowDefinition());
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

            btnSubMenu = new Grid { BackgroundColor = Color.White, IsVisible = true };
            Grid.SetRow(btnSubMenu, 0);
            Grid.SetColumn(btnSubMenu, 0);
            var goBackTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            goBackTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackCmd");
            btnSubMenu.GestureRecognizers.Add(goBackTap);
            var closeLabel = new Label
            {
                Margin = new Thickness(20, 0, 0, 0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Start,
                Text = "\uF00D",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            closeLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            btnSubMenu.Children.Add(closeLabel);
            headerGrid.Children.Add(btnSubMenu);

            headerGrid.Children.Add(CreateHeaderSeparator(1));

            var titleGrid = new Grid();
            Grid.SetRow(titleGrid, 0);
            Grid.SetColumn(titleGrid, 2);
            var titleLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "FilesTitle");
            titleGrid.Children.Add(titleLabel);
            headerGrid.Children.Add(titleGrid);

            headerGrid.Children.Add(CreateHeaderSeparator(3));

            var listDisplayButton = new Grid { BackgroundColor = Color.White, IsVisible = false };
            Grid.SetRow(listDisplayButton, 0);
            Grid.SetColumn(listDisplayButton, 4);
            var listDisplayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            listDisplayTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeListDisplayCmd");
            listDisplayButton.GestureRecognizers.Add(listDisplayTap);
            var listDisplayLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF00A",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            listDisplayLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            listDisplayButton.Children.Add(listDisplayLabel);
            headerGrid.Children.Add(listDisplayButton);

            // The same subject page on a page of its own (NavParam is the subject chosen).
            var openDetailsPageButton = new Button { CommandParameter = "SubjectFilesDetailsPage", Text = "\uF08E" };
            Grid.SetColumn(openDetailsPageButton, 4);
            openDetailsPageButton.SetDynamicResource(Button.FontFamilyProperty, "FontAwesome");
            openDetailsPageButton.SetBinding(Button.CommandProperty, "NavigateCmd");
            headerGrid.Children.Add(openDetailsPageButton);

            var accentLine = new BoxView
            {
                BackgroundColor = accent,
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(accentLine, 1);
            Grid.SetColumn(accentLine, 0);
            Grid.SetColumnSpan(accentLine, 5);
            headerGrid.Children.Add(accentLine);
            detailsGrid.Children.Add(headerGrid);

            BusyIndicator = CreateBusyIndicator("IsDetailsBusy");
            Grid.SetRow(BusyIndicator, 1);
            var filesContent = new Grid();
            filesContent.Children.Add(CreateNoDataGrid("IsThereFilesData", inverter));
            var filesListGrid = new Grid();
            filesListGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereFilesData");
            listView = new RadListView
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None,
                ItemStyle = new Telerik.XamarinForms.DataControls.ListView.ListViewItemStyle
                {
                    BorderLocation = Telerik.XamarinForms.Common.Location.None,
                    BorderWidth = 0
                }
            };
            listView.SetBinding(RadListView.ItemsSourceProperty, "FilesList");
            listView.ItemTemplate = new DataTemplate(new RowTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate);
            filesListGrid.Children.Add(listView);
            filesContent.Children.Add(filesListGrid);
            BusyIndicator.Content = filesContent;
            detailsGrid.Children.Add(BusyIndicator);
            detailsContent.Children.Add(detailsGrid);
            rootGrid.Children.Add(detailsContent);

            Content = rootGrid;

            // The row loaders find tab and detailsContent by name, and the phone names these
            // elements.
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("tab", tab);
            nameScope.RegisterName("detailsContent", detailsContent);
            nameScope.RegisterName("listView6", listView6);
            nameScope.RegisterName("listView", listView);
            nameScope.RegisterName("pullToRefreshSubjects", pullToRefreshSubjects);
        }

        private static Grid CreateTabHeader(string text, EventHandler tapped)
        {
            var header = new Grid();
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Tab headers raise code-behind handlers directly, unlike day cells, which go through
            // a bound command.
            tap.Tapped += tapped;
            header.GestureRecognizers.Add(tap);
            header.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = text,
                VerticalTextAlignment = TextAlignment.Center
            });
            return header;
        }

        private static RadBusyIndicator CreateBusyIndicator(string isBusyPath)
        {
            var indicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = AnimationType.Animation8
            };
            // The spinner color follows this nested view-model path, so it changes with that
            // setting.
            indicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            indicator.SetBinding(RadBusyIndicator.IsBusyProperty, isBusyPath);
            return indicator;
        }

        private static Grid CreateNoDataGrid(string dataPath, IValueConverter inverter)
        {
            var grid = new Grid();
            // The label shows when the bound flag is false. With IsThereDataForTable false, the
            // inverter yields true, so this label shows while the list grid bound to the raw flag
            // hides.
            grid.SetBinding(VisualElement.IsVisibleProperty, new Binding(dataPath, converter: inverter));
            grid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            return grid;
        }

        private static Grid CreateDayCell(string text, string commandParameter, string backgroundPath, out Frame dayFrame)
        {
            var cell = new Grid { BackgroundColor = Color.Transparent, WidthRequest = 60 };
            // This is the value passed to DaySelectedCmd: the callers supply "1" for Sunday
            // through "5" for Thursday.
            var tap = new TapGestureRecognizer { CommandParameter = commandParameter, NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "DaySelectedCmd");
            cell.GestureRecognizers.Add(tap);
            dayFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                CornerRadius = 10,
                HasShadow = false,
                HeightRequest = 26,
                VerticalOptions = LayoutOptions.Center
            };
            // Each day binds its own color path, so the view model can mark the chosen day.
            dayFrame.SetBinding(VisualElement.BackgroundColorProperty, backgroundPath);
            dayFrame.Content = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = text,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            cell.Children.Add(dayFrame);
            return cell;
        }

        private static BoxView CreateHeaderSeparator(int column)
        {
            // The separator starts hidden, leaving the one-unit columns 1 and 3 blank.
            var separator = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            Grid.SetRow(separator, 0);
            Grid.SetColumn(separator, column);
            return separator;
        }
    }
}
