using MELVILIN.Converters;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.TabView;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using TelerikListView = Telerik.XamarinForms.DataControls.ListView;

namespace MELVILIN.Views.StudentV2.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        Grid mainContent;
        SfTabView tab;
        RadBusyIndicator BusyIndicator1;
        RadBusyIndicator BusyIndicator2;
        RadBusyIndicator BusyIndicator3;
        RadBusyIndicator BusyIndicator4;
        SfPullToRefresh pullToRefreshMoral;
        SfPullToRefresh pullToRefreshFiles;
        SfPullToRefresh pullToRefreshWall;
        SfPullToRefresh pullToRefreshInfo;
        RadListView listView1;
        RadListView listView2;
        Syncfusion.ListView.XForms.SfListView listView3;

        /// <summary>
        /// Builds the four tabs in order and registers names only at the end. File rows look up
        /// "mainContent" when each row is built, not while this runs.
        /// </summary>
        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("inverter", inverter);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(Prism.Mvvm.ViewModelLocator.AutowireViewModelProperty, (bool?)false);
            NavigationPage.SetHasNavigationBar(this, false);

            var lightGray = Color.FromRgb(245, 245, 245);
            var progressColor = Color.FromRgb(66, 139, 202);

            mainContent = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = lightGray,
                RowSpacing = 0
            };

            tab = new SfTabView
            {
                TabHeaderBackgroundColor = Color.White,
                VisibleHeaderCount = 4,
                SelectionIndicatorSettings = new SelectionIndicatorSettings
                {
                    Position = SelectionIndicatorPosition.Top,
                    StrokeThickness = 2,
                    Color = Color.FromRgb(85, 187, 210)
                }
            };

            // Values tab
            var moralTabItem = new SfTabItem();
            var moralHeader = new Grid();
            var moralTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            moralTap.Tapped += TabTaped1;
            moralHeader.GestureRecognizers.Add(moralTap);
            moralHeader.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "القيم",
                VerticalTextAlignment = TextAlignment.Center
            });
            moralTabItem.HeaderContent = moralHeader;

            BusyIndicator1 = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = AnimationType.Animation9
            };
            BusyIndicator1.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator1.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

            var moralContent = new Grid();
            var moralNoData = new Grid();
            moralNoData.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForMoral", converter: inverter));
            moralNoData.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            moralContent.Children.Add(moralNoData);

            var moralListGrid = new Grid();
            moralListGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForMoral");

            pullToRefreshMoral = new SfPullToRefresh
            {
                ProgressBackgroundColor = progressColor,
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop
            };
            pullToRefreshMoral.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsMoralRefreshing");
            pullToRefreshMoral.Refreshing += pullToRefreshMoral_Refreshing;

            listView1 = new RadListView
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                SelectionMode = TelerikListView.SelectionMode.None,
                ItemStyle = new TelerikListView.ListViewItemStyle
                {
                    BorderLocation = Location.None,
                    BorderWidth = 0
                }
            };
            listView1.SetBinding(RadListView.ItemsSourceProperty, "MoralValueList");

            var moralSelector = new CustomSchoolMoralTemplateSelector();

            var moralLoader1 = new FileRowTemplate { root = this };
            var moralTemplate1 = new DataTemplate(moralLoader1.LoadDataTemplate);
            moralLoader1.parentValues = new object[] { moralTemplate1, moralSelector, listView1, pullToRefreshMoral, moralListGrid, moralContent, BusyIndicator1, moralTabItem, tab, mainContent, this };
            moralSelector.Template1 = moralTemplate1;

            var moralLoader2 = new FileRowTemplate { root = this };
            var moralTemplate2 = new DataTemplate(moralLoader2.LoadDataTemplate);
            moralLoader2.parentValues = new object[] { moralTemplate2, moralSelector, listView1, pullToRefreshMoral, moralListGrid, moralContent, BusyIndicator1, moralTabItem, tab, mainContent, this };
            moralSelector.Template2 = moralTemplate2;

            var moralLoader3 = new FileRowTemplate { root = this };
            var moralTemplate3 = new DataTemplate(moralLoader3.LoadDataTemplate);
            moralLoader3.parentValues = new object[] { moralTemplate3, moralSelector, listView1, pullToRefreshMoral, moralListGrid, moralContent, BusyIndicator1, moralTabItem, tab, mainContent, this };
            moralSelector.Template3 = moralTemplate3;

            listView1.ItemTemplateSelector = moralSelector;
            pullToRefreshMoral.PullableContent = listView1;
            moralListGrid.Children.Add(pullToRefreshMoral);
            moralContent.Children.Add(moralListGrid);
            BusyIndicator1.Content = moralContent;
            moralTabItem.Content = BusyIndicator1;
            tab.Items.Add(moralTabItem);

            // Files tab
            var filesTabItem = new SfTabItem();
            var filesHeader = new Grid();
            var filesTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            filesTap.Tapped += TabTaped2;
            filesHeader.GestureRecognizers.Add(filesTap);
            filesHeader.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "الملفات",
                VerticalTextAlignment = TextAlignment.Center
            });
            filesTabItem.HeaderContent = filesHeader;

            BusyIndicator2 = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = AnimationType.Animation9
            };
            BusyIndicator2.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator2.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

            var filesContent = new Grid();
            var filesNoData = new Grid();
            filesNoData.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForFiles", converter: inverter));
            filesNoData.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            filesContent.Children.Add(filesNoData);

            var filesListGrid = new Grid();
            filesListGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForFiles");

            pullToRefreshFiles = new SfPullToRefresh
            {
                ProgressBackgroundColor = progressColor,
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop
            };
            pullToRefreshFiles.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsFilesRefreshing");
            pullToRefreshFiles.Refreshing += pullToRefreshFiles_Refreshing;

            listView2 = new RadListView
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                SelectionMode = TelerikListView.SelectionMode.None,
                ItemStyle = new TelerikListView.ListViewItemStyle
                {
                    BorderLocation = Location.None,
                    BorderWidth = 0
                }
            };
            listView2.SetBinding(RadListView.ItemsSourceProperty, "SchoolDocumentList");

            var filesSelector = new CustomSchoolFilesTemplateSelector();

            var filesLoader1 = new FileRowTemplate { root = this };
            var filesTemplate1 = new DataTemplate(filesLoader1.LoadDataTemplate);
            filesLoader1.parentValues = new object[] { filesTemplate1, filesSelector, listView2, pullToRefreshFiles, filesListGrid, filesContent, BusyIndicator2, filesTabItem, tab, mainContent, this };
            filesSelector.Template1 = filesTemplate1;

            var filesLoader2 = new FileRowTemplate { root = this };
            var filesTemplate2 = new DataTemplate(filesLoader2.LoadDataTemplate);
            filesLoader2.parentValues = new object[] { filesTemplate2, filesSelector, listView2, pullToRefreshFiles, filesListGrid, filesContent, BusyIndicator2, filesTabItem, tab, mainContent, this };
            filesSelector.Template2 = filesTemplate2;

            var filesLoader3 = new FileRowTemplate { root = this };
            var filesTemplate3 = new DataTemplate(filesLoader3.LoadDataTemplate);
            filesLoader3.parentValues = new object[] { filesTemplate3, filesSelector, listView2, pullToRefreshFiles, filesListGrid, filesContent, BusyIndicator2, filesTabItem, tab, mainContent, this };
            filesSelector.Template3 = filesTemplate3;

            listView2.ItemTemplateSelector = filesSelector;
            pullToRefreshFiles.PullableContent = listView2;
            filesListGrid.Children.Add(pullToRefreshFiles);
            filesContent.Children.Add(filesListGrid);
            BusyIndicator2.Content = filesContent;
            filesTabItem.Content = BusyIndicator2;
            tab.Items.Add(filesTabItem);

            // Wall tab
            var wallTabItem = new SfTabItem();
            var wallHeader = new Grid();
            var wallTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            wallTap.Tapped += TabTaped3;
            wallHeader.GestureRecognizers.Add(wallTap);
            wallHeader.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "الحائط",
                VerticalTextAlignment = TextAlignment.Center
            });
            wallTabItem.HeaderContent = wallHeader;

            BusyIndicator3 = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = AnimationType.Animation9
            };
            BusyIndicator3.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator3.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

            var wallContent = new Grid();
            var wallNoData = new Grid();
            wallNoData.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForWall", converter: inverter));
            wallNoData.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            wallContent.Children.Add(wallNoData);

            var wallListGrid = new Grid();
            wallListGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForWall");

            pullToRefreshWall = new SfPullToRefresh
            {
                ProgressBackgroundColor = progressColor,
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop
            };
            pullToRefreshWall.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsWallRefreshing");
            pullToRefreshWall.Refreshing += pullToRefreshWall_Refreshing;

            listView3 = new Syncfusion.ListView.XForms.SfListView
            {
                AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.Height,
                ItemSize = 100
            };
            listView3.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "SchoolWallList");

            var wallLoader = new PostRowTemplate { root = this };
            var wallTemplate = new DataTemplate(wallLoader.LoadDataTemplate);
            wallLoader.parentValues = new object[] { wallTemplate, listView3, pullToRefreshWall, wallListGrid, wallContent, BusyIndicator3, wallTabItem, tab, mainContent, this };
            listView3.ItemTemplate = wallTemplate;

            pullToRefreshWall.PullableContent = listView3;
            wallListGrid.Children.Add(pullToRefreshWall);
            wallContent.Children.Add(wallListGrid);
            BusyIndicator3.Content = wallContent;
            wallTabItem.Content = BusyIndicator3;
            tab.Items.Add(wallTabItem);

            // About school tab
            var infoTabItem = new SfTabItem();
            var infoHeader = new Grid();
            var infoTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            infoTap.Tapped += TabTaped4;
            infoHeader.GestureRecognizers.Add(infoTap);
            infoHeader.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "عن المدرسة",
                VerticalTextAlignment = TextAlignment.Center
            });
            infoTabItem.HeaderContent = infoHeader;

            BusyIndicator4 = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = AnimationType.Animation9
            };
            BusyIndicator4.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator4.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

            var infoContent = new Grid();
            var infoNoData = new Grid();
            infoNoData.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForSchoolInfo", converter: inverter));
            infoNoData.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            infoContent.Children.Add(infoNoData);

            var infoDataGrid = new Grid();
            infoDataGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForSchoolInfo");

            pullToRefreshInfo = new SfPullToRefresh
            {
                ProgressBackgroundColor = progressColor,
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop
            };
            pullToRefreshInfo.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsInfoRefreshing");
            pullToRefreshInfo.Refreshing += pullToRefreshInfo_Refreshing;

            var infoOuter = new Grid
            {
                Padding = new Thickness(8, 12, 8, 12),
                BackgroundColor = lightGray,
                HeightRequest = 75,
                RowSpacing = 0
            };
            var infoBorder = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromRgb(228, 228, 228),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            var infoInner = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0
            };
            var infoScroll = new ScrollView();
            var infoStack = new StackLayout { Margin = new Thickness(20, 10, 20, 10) };
            var aboutLabel = new Label { HorizontalTextAlignment = TextAlignment.End };
            aboutLabel.SetBinding(Label.TextProperty, "schoolAbout.AboutAr");
            infoStack.Children.Add(aboutLabel);
            infoScroll.Content = infoStack;
            infoInner.Children.Add(infoScroll);
            infoBorder.Children.Add(infoInner);
            infoOuter.Children.Add(infoBorder);

            pullToRefreshInfo.PullableContent = infoOuter;
            infoDataGrid.Children.Add(pullToRefreshInfo);
            infoContent.Children.Add(infoDataGrid);
            BusyIndicator4.Content = infoContent;
            infoTabItem.Content = BusyIndicator4;
            tab.Items.Add(infoTabItem);

            mainContent.Children.Add(tab);
            Content = mainContent;

            // The names the fields stand for, as the page's XAML registered them; the file rows
            // find mainContent's view model by name.
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("mainContent", mainContent);
            nameScope.RegisterName("tab", tab);
            nameScope.RegisterName("pullToRefreshMoral", pullToRefreshMoral);
            nameScope.RegisterName("pullToRefreshFiles", pullToRefreshFiles);
            nameScope.RegisterName("pullToRefreshWall", pullToRefreshWall);
            nameScope.RegisterName("pullToRefreshInfo", pullToRefreshInfo);
            nameScope.RegisterName("listView1", listView1);
            nameScope.RegisterName("listView2", listView2);
            nameScope.RegisterName("listView3", listView3);
        }
    }
}
