/*
 * Builds the whole page in code: a four-item tab view and a full-page overlay for adding a post to
 * the school wall. Each tab stacks a busy indicator over a grid that holds a "no data" label and a
 * pull-to-refresh area. The label and the refresh area are bound to the same flag, and the label's
 * binding goes through the inverter converter. Every value, list and command comes from bindings
 * on the binding context. Pull and tab events go to handlers defined elsewhere in this class. The
 * fields stay null until InitializeComponent runs.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using MELVILIN.Converters;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.TabView;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;



namespace MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        /// <summary>
        /// Each of these fields is assigned exactly once, inside InitializeComponent.
        /// </summary>
        private Grid mainContent;
        private SfTabView tab;
        private RadBusyIndicator BusyIndicator1;
        private SfPullToRefresh pullToRefreshMoral;
        private RadListView listView1;
        private RadBusyIndicator BusyIndicator2;
        private SfPullToRefresh pullToRefreshFiles;
        private RadListView listView21;
        private RadBusyIndicator BusyIndicator3;
        private SfPullToRefresh pullToRefreshWall;
        private SfListView listView3;
        private RadBusyIndicator BusyIndicator4;
        private SfPullToRefresh pullToRefreshInfo;
        private Grid btnSubMenu;
        private Label lblTitle;

        private sealed partial class TemplateContext
        {
            /// <summary>
            /// For the wall list, this array holds the page itself as its only element, so each
            /// wall row's template is built with access to this page.
            /// </summary>
            internal object[] parentValues;
        }

        /// <summary>
        /// The inverter is created first because every no-data grid takes it as an argument. The
        /// overlay is added to rootGrid after mainContent, in the same cell, so it draws over the
        /// tabs while IsAddToWallPnlVisible is true. Content is set last, so the page receives a
        /// finished tree.
        /// </summary>
        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("inverter", inverter);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            var lightBackground = Color.FromHex("#F5F5F5");

            var rootGrid = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = lightBackground,
                RowSpacing = 0
            };

            mainContent = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = lightBackground,
                RowSpacing = 0
            };

            tab = new SfTabView
            {
                TabHeaderBackgroundColor = Color.White
            };
            tab.SetValue(SfTabView.VisibleHeaderCountProperty, (int?)4);
            var indicatorSettings = new SelectionIndicatorSettings
            {
                Position = SelectionIndicatorPosition.Bottom,
                StrokeThickness = 2,
                Color = Color.FromHex("#55BBD2")
            };
            tab.SelectionIndicatorSettings = indicatorSettings;

            // Moral values tab
            BusyIndicator1 = CreateBusyIndicator(70, AnimationType.Animation8, "IsBusy");
            Grid.SetRow(BusyIndicator1, 0);
            var moralContent = new Grid();
            moralContent.Children.Add(CreateNoDataGrid("IsThereDataForMoral", inverter));
            pullToRefreshMoral = CreatePullToRefresh("IsMoralRefreshing");
            pullToRefreshMoral.Refreshing += pullToRefreshMoral_Refreshing;
            listView1 = CreateRadListView("MoralValueList", new CustomSchoolMoralTemplateSelector
            {
                Template1 = new DataTemplate(LoadDataTemplate),
                Template2 = new DataTemplate(LoadDataTemplate),
                Template3 = new DataTemplate(LoadDataTemplate)
            });
            pullToRefreshMoral.PullableContent = listView1;
            var moralListGrid = new Grid();
            moralListGrid.SetBinding(IsVisibleProperty, "IsThereDataForMoral");
            moralListGrid.Children.Add(pullToRefreshMoral);
            moralContent.Children.Add(moralListGrid);
            BusyIndicator1.Content = moralContent;
            var moralTabContent = new Grid();
            moralTabContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            moralTabContent.Children.Add(BusyIndicator1);
            tab.Items.Add(new SfTabItem
            {
                HeaderContent = CreateTabHeader("القيم", TabTaped1),
                Content = moralTabContent
            });

            // Files tab
            BusyIndicator2 = CreateBusyIndicator(70, AnimationType.Animation8, "IsBusy");
            Grid.SetRow(BusyIndicator2, 0);
            var filesContent = new Grid();
            filesContent.Children.Add(CreateNoDataGrid("IsThereDataForFiles", inverter));
            pullToRefreshFiles = CreatePullToRefresh("IsFilesRefreshing");
            pullToRefreshFiles.Refreshing += pullToRefreshFiles_Refreshing;
            listView21 = CreateRadListView("SchoolDocumentList", new CustomSchoolFilesTemplateSelector
            {
                Template1 = new DataTemplate(LoadDataTemplate),
                Template2 = new DataTemplate(LoadDataTemplate),
                Template3 = new DataTemplate(LoadDataTemplate)
            });
            pullToRefreshFiles.PullableContent = listView21;
            var filesListGrid = new Grid();
            filesListGrid.SetBinding(IsVisibleProperty, "IsThereDataForFiles");
            filesListGrid.Children.Add(pullToRefreshFiles);
            filesContent.Children.Add(filesListGrid);
            BusyIndicator2.Content = filesContent;
            var filesTabContent = new Grid();
            filesTabContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            filesTabContent.Children.Add(BusyIndicator2);
            tab.Items.Add(new SfTabItem
            {
                HeaderContent = CreateTabHeader("الملفات", TabTaped2),
                Content = filesTabContent
            });

            // Wall tab
            var wallTabContent = new Grid();
            wallTabContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            wallTabContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            var wallToolbar = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = lightBackground,
                RowSpacing = 0
            };
            Grid.SetRow(wallToolbar, 0);
            wallToolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            wallToolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var openAddButton = CreateActionButton("اضافة", "OpenAddToWallCmd");
            Grid.SetColumn(openAddButton, 0);
            wallToolbar.Children.Add(openAddButton);
            wallTabContent.Children.Add(wallToolbar);

            BusyIndicator3 = CreateBusyIndicator(70, AnimationType.Animation8, "IsBusy");
            Grid.SetRow(BusyIndicator3, 1);
            var wallContent = new Grid();
            wallContent.Children.Add(CreateNoDataGrid("IsThereDataForWall", inverter));
            pullToRefreshWall = CreatePullToRefresh("IsWallRefreshing");
            pullToRefreshWall.Refreshing += pullToRefreshWall_Refreshing;
            listView3 = new SfListView
            {
                AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.Height,
                ItemSize = 100,
                ItemTemplate = new DataTemplate(new TemplateContext { parentValues = new object[] { this } }.LoadDataTemplate)
            };
            listView3.SetBinding(SfListView.ItemsSourceProperty, "SchoolWallList");
            pullToRefreshWall.PullableContent = listView3;
            var wallListGrid = new Grid();
            wallListGrid.SetBinding(IsVisibleProperty, "IsThereDataForWall");
            wallListGrid.Children.Add(pullToRefreshWall);
            wallContent.Children.Add(wallListGrid);
            BusyIndicator3.Content = wallContent;
            wallTabContent.Children.Add(BusyIndicator3);
            tab.Items.Add(new SfTabItem
            {
                HeaderContent = CreateTabHeader("الحائط", TabTaped3),
                Content = wallTabContent
            });

            // School info tab
            BusyIndicator4 = CreateBusyIndicator(70, AnimationType.Animation8, "IsBusy");
            var infoContent = new Grid();
            infoContent.Children.Add(CreateNoDataGrid("IsThereDataForSchoolInfo", inverter));
            pullToRefreshInfo = CreatePullToRefresh("IsInfoRefreshing");
            pullToRefreshInfo.Refreshing += pullToRefreshInfo_Refreshing;
            var aboutLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End
            };
            aboutLabel.SetBinding(Label.TextProperty, "schoolAbout.AboutAr");
            var aboutStack = new StackLayout
            {
                Margin = new Thickness(20, 10, 20, 10)
            };
            aboutStack.Children.Add(aboutLabel);
            var aboutCard = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0
            };
            aboutCard.Children.Add(new ScrollView { Content = aboutStack });
            var aboutBorder = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromHex("#E4E4E4"),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            aboutBorder.Children.Add(aboutCard);
            var aboutContainer = new Grid
            {
                Padding = new Thickness(8, 12, 8, 12),
                BackgroundColor = lightBackground,
                HeightRequest = 75,
                RowSpacing = 0
            };
            aboutContainer.Children.Add(aboutBorder);
            pullToRefreshInfo.PullableContent = aboutContainer;
            var infoListGrid = new Grid();
            infoListGrid.SetBinding(IsVisibleProperty, "IsThereDataForSchoolInfo");
            infoListGrid.Children.Add(pullToRefreshInfo);
            infoContent.Children.Add(infoListGrid);
            BusyIndicator4.Content = infoContent;
            tab.Items.Add(new SfTabItem
            {
                HeaderContent = CreateTabHeader("عن المدرسة", TabTaped4),
                Content = BusyIndicator4
            });

            mainContent.Children.Add(tab);
            rootGrid.Children.Add(mainContent);

            // Add to wall panel
            var addToWallOverlay = new Grid();
            addToWallOverlay.SetBinding(IsVisibleProperty, "IsAddToWallPnlVisible");
            var addToWallPanel = new Grid
            {
                BackgroundColor = lightBackground,
                RowSpacing = 0
            };
            addToWallPanel.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            addToWallPanel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerBar = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            Grid.SetRow(headerBar, 0);
            headerBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            headerBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            headerBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            headerBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            headerBar.RowDefinitions.Add(new RowDefinition());
            headerBar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

            btnSubMenu = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = true
            };
            Grid.SetRow(btnSubMenu, 0);
            Grid.SetColumn(btnSubMenu, 0);
            var closeTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseAddToWallCmd");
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
            headerBar.Children.Add(btnSubMenu);

            headerBar.Children.Add(CreateSeparator(1));

            var titleGrid = new Grid();
            Grid.SetRow(titleGrid, 0);
            Grid.SetColumn(titleGrid, 2);
            lblTitle = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "اضافة - حائط المدرسة",
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleGrid.Children.Add(lblTitle);
            headerBar.Children.Add(titleGrid);

            headerBar.Children.Add(CreateSeparator(3));

            var menuGrid = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = false
            };
            Grid.SetRow(menuGrid, 0);
            Grid.SetColumn(menuGrid, 4);
            var menuIcon = new Label
            {
                Margin = new Thickness(0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF00A",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            menuIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            menuGrid.Children.Add(menuIcon);
            headerBar.Children.Add(menuGrid);

            var headerLine = new BoxView
            {
                BackgroundColor = Color.FromHex("#55BBD2"),
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(headerLine, 1);
            Grid.SetColumn(headerLine, 0);
            Grid.SetColumnSpan(headerLine, 5);
            headerBar.Children.Add(headerLine);
            addToWallPanel.Children.Add(headerBar);

            var editorArea = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = lightBackground,
                RowSpacing = 0
            };
            Grid.SetRow(editorArea, 1);
            editorArea.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            editorArea.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var editorGrid = new Grid();
            Grid.SetRow(editorGrid, 0);
            var wallEditor = new Editor
            {
                BackgroundColor = Color.White,
                HeightRequest = 100,
                VerticalOptions = LayoutOptions.Start
            };
            wallEditor.SetBinding(Editor.TextProperty, "AddToWallText");
            editorGrid.Children.Add(wallEditor);
            editorArea.Children.Add(editorGrid);

            var saveRow = new Grid();
            Grid.SetRow(saveRow, 1);
            saveRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            saveRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            var saveButton = CreateActionButton("حفظ", "AddToWallCmd");
            Grid.SetColumn(saveButton, 1);
            saveRow.Children.Add(saveButton);

            var alertGrid = new Grid();
            Grid.SetColumn(alertGrid, 0);
            var addBusyIndicator = CreateBusyIndicator(30, AnimationType.Animation6, "AddToWallIsBusy");
            var alertLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            alertLabel.SetBinding(Label.TextProperty, "AddToWallAlert");
            var alertContent = new Grid();
            alertContent.Children.Add(alertLabel);
            addBusyIndicator.Content = alertContent;
            alertGrid.Children.Add(addBusyIndicator);
            saveRow.Children.Add(alertGrid);
            editorArea.Children.Add(saveRow);
            addToWallPanel.Children.Add(editorArea);

            addToWallOverlay.Children.Add(addToWallPanel);
            rootGrid.Children.Add(addToWallOverlay);

            // The named elements, as the XAML compiler registers them: the wall rows find BusyIndicator3 by name.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            foreach (var (name, element) in new (string, object)[] { ("mainContent", mainContent), ("tab", tab), ("BusyIndicator1", BusyIndicator1), ("pullToRefreshMoral", pullToRefreshMoral), ("listView1", listView1), ("BusyIndicator2", BusyIndicator2), ("pullToRefreshFiles", pullToRefreshFiles), ("listView21", listView21), ("BusyIndicator3", BusyIndicator3), ("pullToRefreshWall", pullToRefreshWall), ("listView3", listView3), ("BusyIndicator4", BusyIndicator4), ("pullToRefreshInfo", pullToRefreshInfo), ("btnSubMenu", btnSubMenu), ("lblTitle", lblTitle), ("AddToWallText", wallEditor) })
                names.RegisterName(name, element);

            Content = rootGrid;
        }

        private static Grid CreateTabHeader(string text, EventHandler tapped)
        {
            // The tap is attached to the header grid, so the whole header area raises the given
            // handler.
            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGesture.Tapped += tapped;
            var header = new Grid();
            header.GestureRecognizers.Add(tapGesture);
            header.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = text,
                VerticalTextAlignment = TextAlignment.Center
            });
            return header;
        }

        private static RadBusyIndicator CreateBusyIndicator(double size, AnimationType animationType, string isBusyPath)
        {
            // The size is used for both width and height. For example, 70 gives a 70 by 70
            // animation.
            var indicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = size,
                AnimationContentWidthRequest = size,
                AnimationType = animationType
            };
            // The animation colour follows MasterVM.studentSetting.PrimaryColor on the binding
            // context.
            indicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            // All four tabs pass "IsBusy", so they show busy together. The add panel passes
            // "AddToWallIsBusy" instead.
            indicator.SetBinding(RadBusyIndicator.IsBusyProperty, isBusyPath);
            return indicator;
        }

        private static Grid CreateNoDataGrid(string isThereDataPath, IValueConverter inverter)
        {
            var grid = new Grid();
            // The grid is visible when the converted value is true. Under a negating converter, a
            // false IsThereDataForWall shows the label.
            grid.SetBinding(IsVisibleProperty, new Binding(isThereDataPath, converter: inverter));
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

        private static SfPullToRefresh CreatePullToRefresh(string isRefreshingPath)
        {
            var pullToRefresh = new SfPullToRefresh
            {
                ProgressBackgroundColor = Color.FromHex("#428BCA"),
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop
            };
            // Each tab passes its own path, so refreshing one tab does not spin the others.
            pullToRefresh.SetBinding(SfPullToRefresh.IsRefreshingProperty, isRefreshingPath);
            return pullToRefresh;
        }

        private static RadListView CreateRadListView(string itemsSourcePath, DataTemplateSelector templateSelector)
        {
            // Selection is off and item borders are removed. The selector picks a template for
            // each item. Callers give it three templates from the same LoadDataTemplate.
            var listView = new RadListView
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None,
                ItemStyle = new ListViewItemStyle
                {
                    BorderLocation = Telerik.XamarinForms.Common.Location.None,
                    BorderWidth = 0
                },
                ItemTemplateSelector = templateSelector
            };
            listView.SetBinding(RadListView.ItemsSourceProperty, itemsSourcePath);
            return listView;
        }

        private static RadButton CreateActionButton(string text, string commandPath)
        {
            // The font is read from the application's FontCairo resource when the button is built,
            // so that resource must already exist.
            var button = new RadButton
            {
                BackgroundColor = Color.FromHex("#DC7803"),
                FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"],
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                HeightRequest = 30,
                Text = text,
                TextColor = Color.White
            };
            button.SetValue(RadButton.PaddingProperty, new Thickness(0));
            button.SetValue(Button.BorderRadiusProperty, 10);
            // The command path is resolved on the binding context, for example OpenAddToWallCmd or
            // AddToWallCmd.
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }

        private static BoxView CreateSeparator(int column)
        {
            // Separators start hidden. The callers place them in columns 1 and 3, the one-unit
            // columns on each side of the title.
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
