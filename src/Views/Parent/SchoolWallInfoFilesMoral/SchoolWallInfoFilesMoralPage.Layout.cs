/*
 * Builds the page in code as four tabs, each a busy indicator over a no-data label and a
 * pull-to-refresh list, shown or hidden by one bound boolean and its negation; key elements are
 * then registered by name for the row loaders.
 */
using MELVILIN.Converters;
using Prism.Mvvm;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.TabView;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Primitives;
using MELVILIN.Views.StudentV2.SchoolWallInfoFilesMoral;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using iOSPage = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace MELVILIN.Views.Parent.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        Grid mainContent;
        SfTabView tab;
        /// <summary>
        /// All four indicators bind the same IsBusy, so they spin together.
        /// </summary>
        RadBusyIndicator BusyIndicator1, BusyIndicator2, BusyIndicator3, BusyIndicator4;
        SfPullToRefresh pullToRefreshMoral, pullToRefreshFiles, pullToRefreshWall, pullToRefreshInfo;
        RadListView listView1, listView2;
        Syncfusion.ListView.XForms.SfListView listView3;

        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            var resources = new ResourceDictionary();
            resources.Add("inverter", inverter);
            Resources = resources;

            SetValue(iOSPage.UseSafeAreaProperty, true);
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)false);
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            mainContent = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = new Color(0.9607843160629272d, 0.9607843160629272d, 0.9607843160629272d, 1d),
                RowSpacing = 0d
            };

            tab = new SfTabView();
            tab.SetValue(SfTabView.TabHeaderBackgroundColorProperty, Color.White);
            tab.SetValue(SfTabView.VisibleHeaderCountProperty, (int?)4);

            var selectionIndicatorSettings = new SelectionIndicatorSettings();
            selectionIndicatorSettings.SetValue(SelectionIndicatorSettings.PositionProperty, SelectionIndicatorPosition.Bottom);
            selectionIndicatorSettings.SetValue(SelectionIndicatorSettings.StrokeThicknessProperty, 2d);
            selectionIndicatorSettings.SetValue(SelectionIndicatorSettings.ColorProperty, new Color(0.3333333432674408d, 0.7333333492279053d, 0.8235294222831726d, 1d));
            tab.SetValue(SfTabView.SelectionIndicatorSettingsProperty, selectionIndicatorSettings);

            // Values tab
            var moralTab = new SfTabItem();
            var moralHeaderTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            moralHeaderTap.Tapped += TabTaped1;
            var moralHeader = new Grid();
            moralHeader.GestureRecognizers.Add(moralHeaderTap);
            moralHeader.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "القيم",
                VerticalTextAlignment = TextAlignment.Center
            });
            moralTab.SetValue(SfTabItem.HeaderContentProperty, moralHeader);

            BusyIndicator1 = new RadBusyIndicator();
            BusyIndicator1.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator1.SetValue(RadBusyIndicator.AnimationContentHeightRequestProperty, 70d);
            BusyIndicator1.SetValue(RadBusyIndicator.AnimationContentWidthRequestProperty, 70d);
            BusyIndicator1.SetValue(RadBusyIndicator.AnimationTypeProperty, Telerik.XamarinForms.Primitives.AnimationType.Animation9);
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

            var moralList = new Grid();
            moralList.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForMoral");

            pullToRefreshMoral = new SfPullToRefresh();
            pullToRefreshMoral.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsMoralRefreshing");
            pullToRefreshMoral.SetValue(SfPullToRefresh.ProgressBackgroundColorProperty, new Color(0.25882354378700256d, 0.545098066329956d, 0.7921568751335144d, 1d));
            pullToRefreshMoral.SetValue(SfPullToRefresh.RefreshContentHeightProperty, 50d);
            pullToRefreshMoral.SetValue(SfPullToRefresh.RefreshContentWidthProperty, 50d);
            pullToRefreshMoral.Refreshing += pullToRefreshMoral_Refreshing;
            pullToRefreshMoral.SetValue(SfPullToRefresh.TransitionModeProperty, TransitionType.Push);

            listView1 = new RadListView();
            listView1.SetValue(View.MarginProperty, new Thickness(0, 0, 0, 0));
            listView1.SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
            listView1.SetBinding(RadListView.ItemsSourceProperty, "MoralValueList");
            listView1.SetValue(RadListView.SelectionModeProperty, Telerik.XamarinForms.DataControls.ListView.SelectionMode.None);
            var moralItemStyle = new ListViewItemStyle();
            moralItemStyle.SetValue(ListViewItemStyle.BorderLocationProperty, Telerik.XamarinForms.Common.Location.None);
            moralItemStyle.SetValue(ListViewItemStyle.BorderWidthProperty, 0d);
            listView1.SetValue(FormsListViewControlBase.ItemStyleProperty, moralItemStyle);

            var moralSelector = new CustomSchoolMoralTemplateSelector();
            var moralTemplate1 = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)moralTemplate1).LoadTemplate = new DataTemplateLoader
            {
                root = this,
                parentValues = new object[] { moralTemplate1, moralSelector, listView1, pullToRefreshMoral, moralList, moralContent, BusyIndicator1, moralTab, tab, mainContent, this }
            }.LoadDataTemplate;
            moralSelector.Template1 = moralTemplate1;
            var moralTemplate2 = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)moralTemplate2).LoadTemplate = new DataTemplateLoader
            {
                root = this,
                parentValues = new object[] { moralTemplate2, moralSelector, listView1, pullToRefreshMoral, moralList, moralContent, BusyIndicator1, moralTab, tab, mainContent, this }
            }.LoadDataTemplate;
            moralSelector.Template2 = moralTemplate2;
            var moralTemplate3 = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)moralTemplate3).LoadTemplate = new DataTemplateLoader
            {
                root = this,
                parentValues = new object[] { moralTemplate3, moralSelector, listView1, pullToRefreshMoral, moralList, moralContent, BusyIndicator1, moralTab, tab, mainContent, this }
            }.LoadDataTemplate;
            moralSelector.Template3 = moralTemplate3;
            listView1.SetValue(FormsListViewControlBase.ItemTemplateSelectorProperty, moralSelector);

            pullToRefreshMoral.SetValue(SfPullToRefresh.PullableContentProperty, listView1);
            moralList.Children.Add(pullToRefreshMoral);
            moralContent.Children.Add(moralList);
            BusyIndicator1.SetValue(RadBusyIndicator.ContentProperty, moralContent);
            moralTab.SetValue(SfTabItem.ContentProperty, BusyIndicator1);
            tab.Items.Add(moralTab);

            // Files tab
            var filesTab = new SfTabItem();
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
            filesTab.SetValue(SfTabItem.HeaderContentProperty, filesHeader);

            BusyIndicator2 = new RadBusyIndicator();
            BusyIndicator2.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator2.SetValue(RadBusyIndicator.AnimationContentHeightRequestProperty, 70d);
            BusyIndicator2.SetValue(RadBusyIndicator.AnimationContentWidthRequestProperty, 70d);
            BusyIndicator2.SetValue(RadBusyIndicator.AnimationTypeProperty, Telerik.XamarinForms.Primitives.AnimationType.Animation9);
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

            var filesList = new Grid();
            filesList.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForFiles");

            pullToRefreshFiles = new SfPullToRefresh();
            pullToRefreshFiles.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsFilesRefreshing");
            pullToRefreshFiles.SetValue(SfPullToRefresh.ProgressBackgroundColorProperty, new Color(0.25882354378700256d, 0.545098066329956d, 0.7921568751335144d, 1d));
            pullToRefreshFiles.SetValue(SfPullToRefresh.RefreshContentHeightProperty, 50d);
            pullToRefreshFiles.SetValue(SfPullToRefresh.RefreshContentWidthProperty, 50d);
            pullToRefreshFiles.Refreshing += pullToRefreshFiles_Refreshing;
            pullToRefreshFiles.SetValue(SfPullToRefresh.TransitionModeProperty, TransitionType.Push);

            listView2 = new RadListView();
            listView2.SetValue(View.MarginProperty, new Thickness(0, 0, 0, 0));
            listView2.SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
            listView2.SetBinding(RadListView.ItemsSourceProperty, "SchoolDocumentList");
            listView2.SetValue(RadListView.SelectionModeProperty, Telerik.XamarinForms.DataControls.ListView.SelectionMode.None);
            var filesItemStyle = new ListViewItemStyle();
            filesItemStyle.SetValue(ListViewItemStyle.BorderLocationProperty, Telerik.XamarinForms.Common.Location.None);
            filesItemStyle.SetValue(ListViewItemStyle.BorderWidthProperty, 0d);
            listView2.SetValue(FormsListViewControlBase.ItemStyleProperty, filesItemStyle);

            var filesSelector = new CustomSchoolFilesTemplateSelector();
            var filesTemplate1 = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)filesTemplate1).LoadTemplate = new DataTemplateLoader
            {
                root = this,
                parentValues = new object[] { filesTemplate1, filesSelector, listView2, pullToRefreshFiles, filesList, filesContent, BusyIndicator2, filesTab, tab, mainContent, this }
            }.LoadDataTemplate;
            filesSelector.Template1 = filesTemplate1;
            var filesTemplate2 = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)filesTemplate2).LoadTemplate = new DataTemplateLoader
            {
                root = this,
                parentValues = new object[] { filesTemplate2, filesSelector, listView2, pullToRefreshFiles, filesList, filesContent, BusyIndicator2, filesTab, tab, mainContent, this }
            }.LoadDataTemplate;
            filesSelector.Template2 = filesTemplate2;
            var filesTemplate3 = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)filesTemplate3).LoadTemplate = new DataTemplateLoader
            {
                root = this,
                parentValues = new object[] { filesTemplate3, filesSelector, listView2, pullToRefreshFiles, filesList, filesContent, BusyIndicator2, filesTab, tab, mainContent, this }
            }.LoadDataTemplate;
            filesSelector.Template3 = filesTemplate3;
            listView2.SetValue(FormsListViewControlBase.ItemTemplateSelectorProperty, filesSelector);

            pullToRefreshFiles.SetValue(SfPullToRefresh.PullableContentProperty, listView2);
            filesList.Children.Add(pullToRefreshFiles);
            filesContent.Children.Add(filesList);
            BusyIndicator2.SetValue(RadBusyIndicator.ContentProperty, filesContent);
            filesTab.SetValue(SfTabItem.ContentProperty, BusyIndicator2);
            tab.Items.Add(filesTab);

            // Wall tab
            var wallTab = new SfTabItem();
            var wallHeaderTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            wallHeaderTap.Tapped += TabTaped3;
            var wallHeader = new Grid();
            wallHeader.GestureRecognizers.Add(wallHeaderTap);
            wallHeader.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "الحائط",
                VerticalTextAlignment = TextAlignment.Center
            });
            wallTab.SetValue(SfTabItem.HeaderContentProperty, wallHeader);

            BusyIndicator3 = new RadBusyIndicator();
            BusyIndicator3.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator3.SetValue(RadBusyIndicator.AnimationContentHeightRequestProperty, 70d);
            BusyIndicator3.SetValue(RadBusyIndicator.AnimationContentWidthRequestProperty, 70d);
            BusyIndicator3.SetValue(RadBusyIndicator.AnimationTypeProperty, Telerik.XamarinForms.Primitives.AnimationType.Animation9);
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

            var wallList = new Grid();
            wallList.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForWall");

            pullToRefreshWall = new SfPullToRefresh();
            pullToRefreshWall.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsWallRefreshing");
            pullToRefreshWall.SetValue(SfPullToRefresh.ProgressBackgroundColorProperty, new Color(0.25882354378700256d, 0.545098066329956d, 0.7921568751335144d, 1d));
            pullToRefreshWall.SetValue(SfPullToRefresh.RefreshContentHeightProperty, 50d);
            pullToRefreshWall.SetValue(SfPullToRefresh.RefreshContentWidthProperty, 50d);
            pullToRefreshWall.Refreshing += pullToRefreshWall_Refreshing;
            pullToRefreshWall.SetValue(SfPullToRefresh.TransitionModeProperty, TransitionType.Push);

            listView3 = new Syncfusion.ListView.XForms.SfListView();
            listView3.SetValue(Syncfusion.ListView.XForms.SfListView.AutoFitModeProperty, Syncfusion.ListView.XForms.AutoFitMode.Height);
            listView3.SetValue(Syncfusion.ListView.XForms.SfListView.ItemSizeProperty, 100d);
            listView3.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "SchoolWallList");
            var wallTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)wallTemplate).LoadTemplate = new RowTemplateFactory
            {
                root = this,
                parentValues = new object[] { wallTemplate, listView3, pullToRefreshWall, wallList, wallContent, BusyIndicator3, wallTab, tab, mainContent, this }
            }.LoadDataTemplate;
            listView3.SetValue(Syncfusion.ListView.XForms.SfListView.ItemTemplateProperty, wallTemplate);

            pullToRefreshWall.SetValue(SfPullToRefresh.PullableContentProperty, listView3);
            wallList.Children.Add(pullToRefreshWall);
            wallContent.Children.Add(wallList);
            BusyIndicator3.SetValue(RadBusyIndicator.ContentProperty, wallContent);
            wallTab.SetValue(SfTabItem.ContentProperty, BusyIndicator3);
            tab.Items.Add(wallTab);

            // About the school tab
            var infoTab = new SfTabItem();
            var infoHeaderTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            infoHeaderTap.Tapped += TabTaped4;
            var infoHeader = new Grid();
            infoHeader.GestureRecognizers.Add(infoHeaderTap);
            infoHeader.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "عن المدرسة",
                VerticalTextAlignment = TextAlignment.Center
            });
            infoTab.SetValue(SfTabItem.HeaderContentProperty, infoHeader);

            BusyIndicator4 = new RadBusyIndicator();
            BusyIndicator4.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator4.SetValue(RadBusyIndicator.AnimationContentHeightRequestProperty, 70d);
            BusyIndicator4.SetValue(RadBusyIndicator.AnimationContentWidthRequestProperty, 70d);
            BusyIndicator4.SetValue(RadBusyIndicator.AnimationTypeProperty, Telerik.XamarinForms.Primitives.AnimationType.Animation9);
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

            var infoList = new Grid();
            infoList.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForSchoolInfo");

            pullToRefreshInfo = new SfPullToRefresh();
            pullToRefreshInfo.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsInfoRefreshing");
            pullToRefreshInfo.SetValue(SfPullToRefresh.ProgressBackgroundColorProperty, new Color(0.25882354378700256d, 0.545098066329956d, 0.7921568751335144d, 1d));
            pullToRefreshInfo.SetValue(SfPullToRefresh.RefreshContentHeightProperty, 50d);
            pullToRefreshInfo.SetValue(SfPullToRefresh.RefreshContentWidthProperty, 50d);
            pullToRefreshInfo.Refreshing += pullToRefreshInfo_Refreshing;
            pullToRefreshInfo.SetValue(SfPullToRefresh.TransitionModeProperty, TransitionType.Push);

            var infoOuter = new Grid
            {
                Padding = new Thickness(8, 12, 8, 12),
                BackgroundColor = new Color(0.9607843160629272d, 0.9607843160629272d, 0.9607843160629272d, 1d),
                HeightRequest = 75d,
                RowSpacing = 0d
            };
            var infoBorder = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = new Color(0.8941176533699036d, 0.8941176533699036d, 0.8941176533699036d, 1d),
                ColumnSpacing = 0d,
                RowSpacing = 0d
            };
            var infoCard = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0d
            };
            var aboutLabel = new Label { HorizontalTextAlignment = TextAlignment.End };
            aboutLabel.SetBinding(Label.TextProperty, "schoolAbout.AboutAr");
            var aboutStack = new StackLayout { Margin = new Thickness(20, 10, 20, 10) };
            aboutStack.Children.Add(aboutLabel);
            var aboutScroll = new ScrollView { Content = aboutStack };
            infoCard.Children.Add(aboutScroll);
            infoBorder.Children.Add(infoCard);
            infoOuter.Children.Add(infoBorder);

            pullToRefreshInfo.SetValue(SfPullToRefresh.PullableContentProperty, infoOuter);
            infoList.Children.Add(pullToRefreshInfo);
            infoContent.Children.Add(infoList);
            BusyIndicator4.SetValue(RadBusyIndicator.ContentProperty, infoContent);
            infoTab.SetValue(SfTabItem.ContentProperty, BusyIndicator4);
            tab.Items.Add(infoTab);

            mainContent.Children.Add(tab);
            Content = mainContent;

            // The row loaders find mainContent by name, and the phone names these elements.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("mainContent", mainContent);
            nameScope.RegisterName("tab", tab);
            nameScope.RegisterName("listView1", listView1);
            nameScope.RegisterName("listView2", listView2);
            nameScope.RegisterName("listView3", listView3);
            nameScope.RegisterName("pullToRefreshMoral", pullToRefreshMoral);
            nameScope.RegisterName("pullToRefreshFiles", pullToRefreshFiles);
            nameScope.RegisterName("pullToRefreshWall", pullToRefreshWall);
            nameScope.RegisterName("pullToRefreshInfo", pullToRefreshInfo);
        }
    }
}
