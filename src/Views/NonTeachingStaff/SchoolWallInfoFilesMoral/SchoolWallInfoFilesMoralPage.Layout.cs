/*
 * Builds the page's view tree in code: four tabs, each stacking a busy indicator over a no-data
 * label and a pull-to-refresh list, which swap visibility on one view-model flag through the
 * negating converter. A bound add-to-wall panel sits in the same root grid cell, added last so it
 * draws over the tabs.
 */
using MELVILIN.Converters;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.TabView;
using System;
using System.Linq;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.NonTeachingStaff.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        private Grid mainContent;
        private SfTabView tab;
        private RadBusyIndicator BusyIndicator1;
        private RadBusyIndicator BusyIndicator2;
        private RadBusyIndicator BusyIndicator3;
        private RadBusyIndicator BusyIndicator4;
        private SfPullToRefresh pullToRefreshMoral;
        private SfPullToRefresh pullToRefreshFiles;
        private SfPullToRefresh pullToRefreshWall;
        private SfPullToRefresh pullToRefreshInfo;
        private RadListView listView1;
        private RadListView listView21;
        private SfListView listView3;
        private Grid btnSubMenu;
        private Label lblTitle;

        /// <summary>
        /// Assigns every field above and sets Content last, so none of them may be read before this
        /// runs.
        /// </summary>
        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            Resources = new ResourceDictionary { { "inverter", inverter } };
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)false);
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            var pageBackground = Color.FromHex("#F5F5F5");
            var accentColor = Color.FromHex("#55BBD2");
            var refreshColor = Color.FromHex("#428BCA");
            var buttonColor = Color.FromHex("#DC7803");
            const string noDataText = "لا يوجد بيانات";

            var rootGrid = new Grid { Padding = new Thickness(0), BackgroundColor = pageBackground, RowSpacing = 0 };
            mainContent = new Grid { Padding = new Thickness(0), BackgroundColor = pageBackground, RowSpacing = 0 };

            tab = new SfTabView();
            tab.SetValue(SfTabView.TabHeaderBackgroundColorProperty, Color.White);
            tab.SetValue(SfTabView.VisibleHeaderCountProperty, (int?)4);
            var selectionIndicator = new SelectionIndicatorSettings();
            selectionIndicator.SetValue(SelectionIndicatorSettings.PositionProperty, SelectionIndicatorPosition.Bottom);
            selectionIndicator.SetValue(SelectionIndicatorSettings.StrokeThicknessProperty, 2d);
            selectionIndicator.SetValue(SelectionIndicatorSettings.ColorProperty, accentColor);
            tab.SetValue(SfTabView.SelectionIndicatorSettingsProperty, selectionIndicator);

            // Moral values tab
            var moralTab = new SfTabItem();
            moralTab.SetValue(SfTabItem.HeaderContentProperty, CreateTabHeader("القيم", TabTaped1));
            var moralTabGrid = new Grid();
            moralTabGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            BusyIndicator1 = CreateBusyIndicator(70d, Telerik.XamarinForms.Primitives.AnimationType.Animation8, "IsBusy");
            Grid.SetRow(BusyIndicator1, 0);
            var moralContentGrid = new Grid();
            moralContentGrid.Children.Add(CreateNoDataGrid("IsThereDataForMoral"));
            var moralListGrid = new Grid();
            moralListGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForMoral"));
            pullToRefreshMoral = CreatePullToRefresh("IsMoralRefreshing", pullToRefreshMoral_Refreshing);
            listView1 = new RadListView { Margin = new Thickness(0), BackgroundColor = Color.Transparent };
            listView1.SetBinding(RadListView.ItemsSourceProperty, new Binding("MoralValueList"));
            listView1.SetValue(RadListView.SelectionModeProperty, Telerik.XamarinForms.DataControls.ListView.SelectionMode.None);
            listView1.SetValue(FormsListViewControlBase.ItemStyleProperty, CreateItemStyle());
            var moralSelector = new CustomSchoolMoralTemplateSelector();
            object[] moralParents = { moralSelector, listView1, pullToRefreshMoral, moralListGrid, moralContentGrid, BusyIndicator1, moralTabGrid, moralTab, tab, mainContent, rootGrid, this };
            var moralTemplate1 = new DataTemplate();
            ((IDataTemplate)moralTemplate1).LoadTemplate = LoadDataTemplate().CreateContent;
            moralSelector.Template1 = moralTemplate1;
            var moralTemplate2 = new DataTemplate();
            ((IDataTemplate)moralTemplate2).LoadTemplate = new MoralTemplateLoader2 { parentValues = WithTemplate(moralTemplate2, moralParents), root = this }.LoadDataTemplate;
            moralSelector.Template2 = moralTemplate2;
            var moralTemplate3 = new DataTemplate();
            ((IDataTemplate)moralTemplate3).LoadTemplate = new MoralTemplateLoader3 { parentValues = WithTemplate(moralTemplate3, moralParents), root = this }.LoadDataTemplate;
            moralSelector.Template3 = moralTemplate3;
            listView1.SetValue(FormsListViewControlBase.ItemTemplateSelectorProperty, moralSelector);
            pullToRefreshMoral.SetValue(SfPullToRefresh.PullableContentProperty, listView1);
            moralListGrid.Children.Add(pullToRefreshMoral);
            moralContentGrid.Children.Add(moralListGrid);
            BusyIndicator1.SetValue(RadBusyIndicator.ContentProperty, moralContentGrid);
            moralTabGrid.Children.Add(BusyIndicator1);
            moralTab.SetValue(SfTabItem.ContentProperty, moralTabGrid);
            tab.Items.Add(moralTab);

            // School files tab
            var filesTab = new SfTabItem();
            filesTab.SetValue(SfTabItem.HeaderContentProperty, CreateTabHeader("الملفات", TabTaped2));
            var filesTabGrid = new Grid();
            filesTabGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            BusyIndicator2 = CreateBusyIndicator(70d, Telerik.XamarinForms.Primitives.AnimationType.Animation8, "IsBusy");
            Grid.SetRow(BusyIndicator2, 0);
            var filesContentGrid = new Grid();
            filesContentGrid.Children.Add(CreateNoDataGrid("IsThereDataForFiles"));
            var filesListGrid = new Grid();
            filesListGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForFiles"));
            pullToRefreshFiles = CreatePullToRefresh("IsFilesRefreshing", pullToRefreshFiles_Refreshing);
            listView21 = new RadListView { Margin = new Thickness(0), BackgroundColor = Color.Transparent };
            listView21.SetBinding(RadListView.ItemsSourceProperty, new Binding("SchoolDocumentList"));
            listView21.SetValue(RadListView.SelectionModeProperty, Telerik.XamarinForms.DataControls.ListView.SelectionMode.None);
            listView21.SetValue(FormsListViewControlBase.ItemStyleProperty, CreateItemStyle());
            var filesSelector = new CustomSchoolFilesTemplateSelector();
            object[] filesParents = { filesSelector, listView21, pullToRefreshFiles, filesListGrid, filesContentGrid, BusyIndicator2, filesTabGrid, filesTab, tab, mainContent, rootGrid, this };
            var filesTemplate1 = new DataTemplate();
            ((IDataTemplate)filesTemplate1).LoadTemplate = LoadDataTemplate().CreateContent;
            filesSelector.Template1 = filesTemplate1;
            var filesTemplate2 = new DataTemplate();
            ((IDataTemplate)filesTemplate2).LoadTemplate = new FilesTemplateLoader2 { parentValues = WithTemplate(filesTemplate2, filesParents), root = this }.LoadDataTemplate;
            filesSelector.Template2 = filesTemplate2;
            var filesTemplate3 = new DataTemplate();
            ((IDataTemplate)filesTemplate3).LoadTemplate = new FilesTemplateLoader3 { parentValues = WithTemplate(filesTemplate3, filesParents), root = this }.LoadDataTemplate;
            filesSelector.Template3 = filesTemplate3;
            listView21.SetValue(FormsListViewControlBase.ItemTemplateSelectorProperty, filesSelector);
            pullToRefreshFiles.SetValue(SfPullToRefresh.PullableContentProperty, listView21);
            filesListGrid.Children.Add(pullToRefreshFiles);
            filesContentGrid.Children.Add(filesListGrid);
            BusyIndicator2.SetValue(RadBusyIndicator.ContentProperty, filesContentGrid);
            filesTabGrid.Children.Add(BusyIndicator2);
            filesTab.SetValue(SfTabItem.ContentProperty, filesTabGrid);
            tab.Items.Add(filesTab);

            // School wall tab
            var wallTab = new SfTabItem();
            wallTab.SetValue(SfTabItem.HeaderContentProperty, CreateTabHeader("الحائط", TabTaped3));
            var wallTabGrid = new Grid();
            wallTabGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            wallTabGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            var addButtonGrid = new Grid { Padding = new Thickness(4, 4, 4, 0), BackgroundColor = pageBackground, RowSpacing = 0 };
            Grid.SetRow(addButtonGrid, 0);
            addButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            addButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var openAddButton = CreateButton("اضافة", "OpenAddToWallCmd");
            Grid.SetColumn(openAddButton, 0);
            addButtonGrid.Children.Add(openAddButton);
            wallTabGrid.Children.Add(addButtonGrid);
            BusyIndicator3 = CreateBusyIndicator(70d, Telerik.XamarinForms.Primitives.AnimationType.Animation8, "IsBusy");
            Grid.SetRow(BusyIndicator3, 1);
            var wallContentGrid = new Grid();
            wallContentGrid.Children.Add(CreateNoDataGrid("IsThereDataForWall"));
            var wallListGrid = new Grid();
            wallListGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForWall"));
            pullToRefreshWall = CreatePullToRefresh("IsWallRefreshing", pullToRefreshWall_Refreshing);
            listView3 = new SfListView();
            listView3.SetValue(SfListView.AutoFitModeProperty, Syncfusion.ListView.XForms.AutoFitMode.Height);
            listView3.SetValue(SfListView.ItemSizeProperty, 100d);
            listView3.SetBinding(SfListView.ItemsSourceProperty, new Binding("SchoolWallList"));
            object[] wallParents = { listView3, pullToRefreshWall, wallListGrid, wallContentGrid, BusyIndicator3, wallTabGrid, wallTab, tab, mainContent, rootGrid, this };
            var wallTemplate = new DataTemplate();
            ((IDataTemplate)wallTemplate).LoadTemplate = new WallTemplateLoader { parentValues = WithTemplate(wallTemplate, wallParents), root = this }.LoadDataTemplate;
            listView3.SetValue(SfListView.ItemTemplateProperty, wallTemplate);
            pullToRefreshWall.SetValue(SfPullToRefresh.PullableContentProperty, listView3);
            wallListGrid.Children.Add(pullToRefreshWall);
            wallContentGrid.Children.Add(wallListGrid);
            BusyIndicator3.SetValue(RadBusyIndicator.ContentProperty, wallContentGrid);
            wallTabGrid.Children.Add(BusyIndicator3);
            wallTab.SetValue(SfTabItem.ContentProperty, wallTabGrid);
            tab.Items.Add(wallTab);

            // About the school tab
            var infoTab = new SfTabItem();
            infoTab.SetValue(SfTabItem.HeaderContentProperty, CreateTabHeader("عن المدرسة", TabTaped4));
            BusyIndicator4 = CreateBusyIndicator(70d, Telerik.XamarinForms.Primitives.AnimationType.Animation8, "IsBusy");
            var infoContentGrid = new Grid();
            infoContentGrid.Children.Add(CreateNoDataGrid("IsThereDataForSchoolInfo"));
            var infoListGrid = new Grid();
            infoListGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForSchoolInfo"));
            pullToRefreshInfo = CreatePullToRefresh("IsInfoRefreshing", pullToRefreshInfo_Refreshing);
            var infoOuterGrid = new Grid { Padding = new Thickness(8, 12, 8, 12), BackgroundColor = pageBackground, HeightRequest = 75, RowSpacing = 0 };
            var infoBorderGrid = new Grid { Padding = new Thickness(1), BackgroundColor = Color.FromHex("#E4E4E4"), ColumnSpacing = 0, RowSpacing = 0 };
            var infoInnerGrid = new Grid { BackgroundColor = Color.White, RowSpacing = 0 };
            var infoStack = new StackLayout { Margin = new Thickness(20, 10, 20, 10) };
            var aboutLabel = new Label { HorizontalTextAlignment = TextAlignment.End };
            aboutLabel.SetBinding(Label.TextProperty, new Binding("schoolAbout.AboutAr"));
            infoStack.Children.Add(aboutLabel);
            var infoScroll = new ScrollView { Content = infoStack };
            infoInnerGrid.Children.Add(infoScroll);
            infoBorderGrid.Children.Add(infoInnerGrid);
            infoOuterGrid.Children.Add(infoBorderGrid);
            pullToRefreshInfo.SetValue(SfPullToRefresh.PullableContentProperty, infoOuterGrid);
            infoListGrid.Children.Add(pullToRefreshInfo);
            infoContentGrid.Children.Add(infoListGrid);
            BusyIndicator4.SetValue(RadBusyIndicator.ContentProperty, infoContentGrid);
            infoTab.SetValue(SfTabItem.ContentProperty, BusyIndicator4);
            tab.Items.Add(infoTab);

            mainContent.Children.Add(tab);
            rootGrid.Children.Add(mainContent);

            // Add to wall panel
            var addToWallPanel = new Grid();
            addToWallPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAddToWallPnlVisible"));
            var addToWallGrid = new Grid { BackgroundColor = pageBackground, RowSpacing = 0 };
            addToWallGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            addToWallGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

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
            var closeTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CloseAddToWallCmd"));
            btnSubMenu.GestureRecognizers.Add(closeTap);
            var closeIcon = new Label
            {
                Margin = new Thickness(20, 0, 0, 0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Start,
                Text = "\uF00D",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            closeIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            btnSubMenu.Children.Add(closeIcon);
            headerGrid.Children.Add(btnSubMenu);
            headerGrid.Children.Add(CreateSeparator(1));

            var titleGrid = new Grid();
            Grid.SetRow(titleGrid, 0);
            Grid.SetColumn(titleGrid, 2);
            lblTitle = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "اضافة - حائط المدرسة",
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblTitle.FontSize = Device.GetNamedSize(NamedSize.Micro, lblTitle);
            titleGrid.Children.Add(lblTitle);
            headerGrid.Children.Add(titleGrid);
            headerGrid.Children.Add(CreateSeparator(3));

            var rightIconGrid = new Grid { BackgroundColor = Color.White, IsVisible = false };
            Grid.SetRow(rightIconGrid, 0);
            Grid.SetColumn(rightIconGrid, 4);
            var rightIcon = new Label
            {
                Margin = new Thickness(0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF00A",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            rightIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            rightIconGrid.Children.Add(rightIcon);
            headerGrid.Children.Add(rightIconGrid);

            var headerLine = new BoxView
            {
                BackgroundColor = accentColor,
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(headerLine, 1);
            Grid.SetColumn(headerLine, 0);
            Grid.SetColumnSpan(headerLine, 5);
            headerGrid.Children.Add(headerLine);
            addToWallGrid.Children.Add(headerGrid);

            var addToWallBody = new Grid { Padding = new Thickness(4, 4, 4, 0), BackgroundColor = pageBackground, RowSpacing = 0 };
            Grid.SetRow(addToWallBody, 1);
            addToWallBody.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            addToWallBody.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var editorGrid = new Grid();
            Grid.SetRow(editorGrid, 0);
            var wallEditor = new Editor { BackgroundColor = Color.White, HeightRequest = 100, VerticalOptions = LayoutOptions.Start };
            wallEditor.SetBinding(Editor.TextProperty, new Binding("AddToWallText"));
            editorGrid.Children.Add(wallEditor);
            addToWallBody.Children.Add(editorGrid);

            var saveGrid = new Grid();
            Grid.SetRow(saveGrid, 1);
            saveGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            saveGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            var saveButton = CreateButton("حفظ", "AddToWallCmd");
            Grid.SetColumn(saveButton, 1);
            saveGrid.Children.Add(saveButton);

            var alertGrid = new Grid();
            Grid.SetColumn(alertGrid, 0);
            var addToWallBusy = CreateBusyIndicator(30d, Telerik.XamarinForms.Primitives.AnimationType.Animation6, "AddToWallIsBusy");
            var alertContent = new Grid();
            var alertLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            alertLabel.SetBinding(Label.TextProperty, new Binding("AddToWallAlert"));
            alertContent.Children.Add(alertLabel);
            addToWallBusy.SetValue(RadBusyIndicator.ContentProperty, alertContent);
            alertGrid.Children.Add(addToWallBusy);
            saveGrid.Children.Add(alertGrid);
            addToWallBody.Children.Add(saveGrid);
            addToWallGrid.Children.Add(addToWallBody);
            addToWallPanel.Children.Add(addToWallGrid);
            rootGrid.Children.Add(addToWallPanel);

            // The named elements in the page's name scope, as XAML gives them; the post editor too,
            // for the start program.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("mainContent", mainContent);
            nameScope.RegisterName("tab", tab);
            nameScope.RegisterName("BusyIndicator1", BusyIndicator1);
            nameScope.RegisterName("listView1", listView1);
            nameScope.RegisterName("pullToRefreshMoral", pullToRefreshMoral);
            nameScope.RegisterName("BusyIndicator2", BusyIndicator2);
            nameScope.RegisterName("listView21", listView21);
            nameScope.RegisterName("pullToRefreshFiles", pullToRefreshFiles);
            nameScope.RegisterName("BusyIndicator3", BusyIndicator3);
            nameScope.RegisterName("listView3", listView3);
            nameScope.RegisterName("pullToRefreshWall", pullToRefreshWall);
            nameScope.RegisterName("BusyIndicator4", BusyIndicator4);
            nameScope.RegisterName("pullToRefreshInfo", pullToRefreshInfo);
            nameScope.RegisterName("btnSubMenu", btnSubMenu);
            nameScope.RegisterName("lblTitle", lblTitle);
            nameScope.RegisterName("AddToWallText", wallEditor);

            Content = rootGrid;

            object[] WithTemplate(DataTemplate template, object[] parents) => new object[] { template }.Concat(parents).ToArray();

            Grid CreateTabHeader(string text, EventHandler tapped)
            {
                var header = new Grid();
                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tap.Tapped += tapped;
                header.GestureRecognizers.Add(tap);
                var label = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = text,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.FontSize = Device.GetNamedSize(NamedSize.Micro, label);
                header.Children.Add(label);
                return header;
            }

            RadBusyIndicator CreateBusyIndicator(double animationSize, Telerik.XamarinForms.Primitives.AnimationType animationType, string isBusyPath)
            {
                var indicator = new RadBusyIndicator();
                indicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, new Binding("MasterVM.studentSetting.PrimaryColor"));
                indicator.SetValue(RadBusyIndicator.AnimationContentHeightRequestProperty, animationSize);
                indicator.SetValue(RadBusyIndicator.AnimationContentWidthRequestProperty, animationSize);
                indicator.SetValue(RadBusyIndicator.AnimationTypeProperty, animationType);
                indicator.SetBinding(RadBusyIndicator.IsBusyProperty, new Binding(isBusyPath));
                return indicator;
            }

            Grid CreateNoDataGrid(string hasDataPath)
            {
                var grid = new Grid();
                grid.SetBinding(VisualElement.IsVisibleProperty, new Binding(hasDataPath, converter: inverter));
                grid.Children.Add(new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = noDataText,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                });
                return grid;
            }

            SfPullToRefresh CreatePullToRefresh(string isRefreshingPath, RefreshingEventHandler refreshing)
            {
                var pullToRefresh = new SfPullToRefresh();
                pullToRefresh.SetBinding(SfPullToRefresh.IsRefreshingProperty, new Binding(isRefreshingPath));
                pullToRefresh.SetValue(SfPullToRefresh.ProgressBackgroundColorProperty, refreshColor);
                pullToRefresh.SetValue(SfPullToRefresh.RefreshContentHeightProperty, 50d);
                pullToRefresh.SetValue(SfPullToRefresh.RefreshContentWidthProperty, 50d);
                pullToRefresh.Refreshing += refreshing;
                pullToRefresh.SetValue(SfPullToRefresh.TransitionModeProperty, Syncfusion.SfPullToRefresh.XForms.TransitionType.SlideOnTop);
                return pullToRefresh;
            }

            ListViewItemStyle CreateItemStyle()
            {
                var style = new ListViewItemStyle();
                style.SetValue(ListViewItemStyle.BorderLocationProperty, Telerik.XamarinForms.Common.Location.None);
                style.SetValue(ListViewItemStyle.BorderWidthProperty, 0d);
                return style;
            }

            RadButton CreateButton(string text, string commandPath)
            {
                var button = new RadButton();
                button.SetValue(RadButton.PaddingProperty, new Thickness(0));
                button.BackgroundColor = buttonColor;
                button.SetValue(Button.BorderRadiusProperty, 10);
                button.SetBinding(Button.CommandProperty, new Binding(commandPath));
                button.FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"];
                button.FontSize = Device.GetNamedSize(NamedSize.Micro, button);
                button.HeightRequest = 30;
                button.Text = text;
                button.TextColor = Color.White;
                return button;
            }

            BoxView CreateSeparator(int column)
            {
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
}
