/*
 * Builds in code the visual tree of a home view with four tabbed feeds (ministry, school, staff,
 * department) and an add-announcement panel stacked over the tabs. Each feed is built by the same
 * chain of helpers: CreateFeedList makes the list, CreatePullToRefresh wraps it, CreateFeedContent
 * pairs it with a "no data" label, and CreateBusyIndicator wraps the result. Every control takes
 * its items, flags and commands from bindings on the BindingContext. The named controls are then
 * registered in a NameScope, so they can be found by name as if the layout came from XAML.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using MELVILIN.Models;
using Refit;
using MELVILIN.Services;
using System.Reactive.Linq;
using System.Windows.Input;
using MELVILIN.Converters;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.TabView;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;

namespace MELVILIN.Views.NonTeachingStaff.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentView
	{
        #region Layout

        /// <summary>
        /// These fields are set only by InitializeComponent, so they stay null until it has run.
        /// </summary>
        private Grid MainGrd;
        private SfTabView tab;
        private RadBusyIndicator BusyIndicator1;
        private SfListView listView3;
        private RadBusyIndicator BusyIndicator2;
        private SfPullToRefresh pullToRefreshSchool;
        private SfListView listViewschool;
        private RadBusyIndicator BusyIndicator3;
        private SfPullToRefresh pullToRefreshStaff;
        private SfListView listViewstaff;
        private RadBusyIndicator BusyIndicator5;
        private SfPullToRefresh pullToRefreshDepartment;
        private SfListView listViewdepartment;

        /// <summary>
        /// The "inverter" converter is added first because CreateFeedContent reads it from
        /// Resources. Only the ministry list gets manual load-more. The root grid puts MainGrd and
        /// the add panel in one cell, so the panel covers the tabs while its visibility binding is
        /// true.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("inverter", new NegateBooleanConverter());

            var lightGray = Color.FromHex("#F5F5F5");
            var accent = Color.FromHex("#55BBD2");

            // Ministry tab
            listView3 = CreateFeedList("FeedItemsMinistry", LoadDataTemplate().CreateContent);
            listView3.LoadMoreOption = LoadMoreOption.Manual;
            listView3.SetBinding(SfListView.IsBusyProperty, "IsLoadingMore");
            listView3.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
            listView3.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: listView3));
            listView3.ItemTapped += ListMinistry_ItemTapped;
            listView3.QueryItemSize += MinistryList_QueryItemSize;

            var pullToRefreshMinistry = CreatePullToRefresh("IsRefreshing", listView3);
            pullToRefreshMinistry.Refreshing += pullToRefresh_Refreshing;

            BusyIndicator1 = CreateBusyIndicator("IsBusyMinistry", CreateFeedContent("IsThereDataMinistry", pullToRefreshMinistry));

            // School tab
            listViewschool = CreateFeedList("FeedItemsSchool", new ItemTemplateLoader { parentValues = new object[] { this } }.LoadDataTemplate);
            listViewschool.ItemTapped += SchoolList_ItemTapped;
            listViewschool.QueryItemSize += SchoolList_QueryItemSize;

            pullToRefreshSchool = CreatePullToRefresh("IsSchoolRefreshing", listViewschool);
            pullToRefreshSchool.Refreshing += pullToRefreshSchool_Refreshing;

            BusyIndicator2 = CreateBusyIndicator("IsBusySchool", CreateFeedContent("IsThereDataSchool", pullToRefreshSchool));

            // Staff tab
            listViewstaff = CreateFeedList("FeedItemsStaff", CreateStaffItem);
            listViewstaff.ItemTapped += StaffList_ItemTapped;
            listViewstaff.QueryItemSize += StaffList_QueryItemSize;

            pullToRefreshStaff = CreatePullToRefresh("IsStaffRefreshing", listViewstaff);
            pullToRefreshStaff.Refreshing += pullToRefreshStaff_Refreshing;

            BusyIndicator3 = CreateBusyIndicator("IsBusyStaff", CreateFeedContent("IsThereDataStaff", pullToRefreshStaff));

            // Department tab
            var departmentAddButton = CreateActionButton("اضافة", "ShowDepartmentAddAnnouncementPnlCmd");
            Grid.SetColumn(departmentAddButton, 0);

            var departmentCommandGrid = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = lightGray,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 100 },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(departmentCommandGrid, 0);
            departmentCommandGrid.SetBinding(VisualElement.IsVisibleProperty, "IsShowDepartmentAddAnnouncementCmdVisible");
            departmentCommandGrid.Children.Add(departmentAddButton);

            listViewdepartment = CreateFeedList("FeedItemsDepartment", new AnnouncementItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
            listViewdepartment.ItemTapped += DepartmentList_ItemTapped;
            listViewdepartment.QueryItemSize += DepartmentList_QueryItemSize;

            pullToRefreshDepartment = CreatePullToRefresh("IsDepartmentRefreshing", listViewdepartment);
            pullToRefreshDepartment.Refreshing += pullToRefreshDepartment_Refreshing;

            BusyIndicator5 = CreateBusyIndicator("IsBusyDepartment", CreateFeedContent("IsThereDataDepartment", pullToRefreshDepartment));

            var departmentContent = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            departmentContent.Children.Add(departmentCommandGrid);
            departmentContent.Children.Add(BusyIndicator5);

            // Tabs
            tab = new SfTabView
            {
                TabHeaderBackgroundColor = Color.White,
                VisibleHeaderCount = 4,
                SelectionIndicatorSettings = new SelectionIndicatorSettings
                {
                    Position = SelectionIndicatorPosition.Bottom,
                    StrokeThickness = 2,
                    Color = accent
                }
            };
            tab.Items.Add(new SfTabItem { HeaderContent = CreateTabHeader("الوزارة", TabTaped1), Content = BusyIndicator1 });
            tab.Items.Add(new SfTabItem { HeaderContent = CreateTabHeader("المدرسة", TabTaped2), Content = BusyIndicator2 });
            tab.Items.Add(new SfTabItem { HeaderContent = CreateTabHeader("الموظفين", TabTaped3), Content = BusyIndicator3 });
            tab.Items.Add(new SfTabItem { HeaderContent = CreateTabHeader("القسم", TabTaped4), Content = departmentContent });

            var tabContainer = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = lightGray,
                RowSpacing = 0
            };
            tabContainer.Children.Add(tab);

            MainGrd = new Grid();
            MainGrd.Children.Add(tabContainer);

            // Add announcement panel header
            var goBackTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            goBackTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackCmd");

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

            var closeGrid = new Grid { BackgroundColor = Color.White, IsVisible = true };
            Grid.SetRow(closeGrid, 0);
            Grid.SetColumn(closeGrid, 0);
            closeGrid.GestureRecognizers.Add(goBackTap);
            closeGrid.Children.Add(closeIcon);

            var panelTitle = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            panelTitle.SetBinding(Label.TextProperty, "AddAnnouncmentPnlTitle");

            var titleGrid = new Grid();
            Grid.SetRow(titleGrid, 0);
            Grid.SetColumn(titleGrid, 2);
            titleGrid.Children.Add(panelTitle);

            var changeDisplayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            changeDisplayTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeListDisplayCmd");

            var changeDisplayIcon = new Label
            {
                Margin = new Thickness(0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF00A",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            changeDisplayIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var changeDisplayGrid = new Grid { BackgroundColor = Color.White, IsVisible = false };
            Grid.SetRow(changeDisplayGrid, 0);
            Grid.SetColumn(changeDisplayGrid, 4);
            changeDisplayGrid.GestureRecognizers.Add(changeDisplayTap);
            changeDisplayGrid.Children.Add(changeDisplayIcon);

            var headerUnderline = new BoxView
            {
                BackgroundColor = accent,
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(headerUnderline, 1);
            Grid.SetColumn(headerUnderline, 0);
            Grid.SetColumnSpan(headerUnderline, 5);

            var panelHeader = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = 1 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 1 },
                    new ColumnDefinition { Width = 50 }
                },
                RowDefinitions =
                {
                    new RowDefinition(),
                    new RowDefinition { Height = 2 }
                }
            };
            Grid.SetRow(panelHeader, 0);
            panelHeader.Children.Add(closeGrid);
            panelHeader.Children.Add(CreateHeaderSeparator(1));
            panelHeader.Children.Add(titleGrid);
            panelHeader.Children.Add(CreateHeaderSeparator(3));
            panelHeader.Children.Add(changeDisplayGrid);
            panelHeader.Children.Add(headerUnderline);

            // Add announcement form
            var titleCaptionGrid = new Grid();
            Grid.SetRow(titleCaptionGrid, 0);
            titleCaptionGrid.Children.Add(new Label { HorizontalOptions = LayoutOptions.End, Text = "العنوان" });

            var titleEntry = new Entry { BackgroundColor = Color.White, VerticalOptions = LayoutOptions.Start };
            titleEntry.SetBinding(Entry.TextProperty, "AddAnnouncementTitle");

            var titleEntryGrid = new Grid();
            Grid.SetRow(titleEntryGrid, 1);
            titleEntryGrid.Children.Add(titleEntry);

            var bodyCaptionGrid = new Grid();
            Grid.SetRow(bodyCaptionGrid, 2);
            bodyCaptionGrid.Children.Add(new Label { HorizontalOptions = LayoutOptions.End, Text = "المحتوى" });

            var bodyEditor = new Editor { BackgroundColor = Color.White, HeightRequest = 100, VerticalOptions = LayoutOptions.Start };
            bodyEditor.SetBinding(Editor.TextProperty, "AddAnnouncementBody");

            var bodyEditorGrid = new Grid();
            Grid.SetRow(bodyEditorGrid, 3);
            bodyEditorGrid.Children.Add(bodyEditor);

            var saveButton = CreateActionButton("حفظ", "DepartmentAddAnnouncementCmd");
            Grid.SetColumn(saveButton, 1);

            var alertLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            alertLabel.SetBinding(Label.TextProperty, "DepartmentAddAnnouncementAlert");

            var alertContent = new Grid();
            alertContent.Children.Add(alertLabel);

            var saveBusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 30,
                AnimationContentWidthRequest = 30,
                AnimationType = AnimationType.Animation7,
                Content = alertContent
            };
            saveBusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            saveBusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsDepartmentAddAnnouncementBusy");

            var alertGrid = new Grid();
            Grid.SetColumn(alertGrid, 0);
            alertGrid.Children.Add(saveBusyIndicator);

            var saveGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 100 }
                }
            };
            Grid.SetRow(saveGrid, 4);
            saveGrid.Children.Add(saveButton);
            saveGrid.Children.Add(alertGrid);

            var form = new Grid
            {
                Padding = new Thickness(10),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(form, 1);
            form.Children.Add(titleCaptionGrid);
            form.Children.Add(titleEntryGrid);
            form.Children.Add(bodyCaptionGrid);
            form.Children.Add(bodyEditorGrid);
            form.Children.Add(saveGrid);

            var panelLayout = new Grid
            {
                BackgroundColor = lightGray,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = 48 },
                    new RowDefinition()
                }
            };
            panelLayout.Children.Add(panelHeader);
            panelLayout.Children.Add(form);

            var addAnnouncementPanel = new Grid();
            addAnnouncementPanel.SetBinding(VisualElement.IsVisibleProperty, "IsAddAnnouncmentVisible");
            addAnnouncementPanel.Children.Add(panelLayout);

            // Root
            var root = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = lightGray,
                RowSpacing = 0
            };
            root.Children.Add(MainGrd);
            root.Children.Add(addAnnouncementPanel);

            // The named elements in the page's name scope, as XAML gives them (a department card's
            // delete link finds MainGrd by name); the form's entries too, for the start program.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("MainGrd", MainGrd);
            nameScope.RegisterName("tab", tab);
            nameScope.RegisterName("BusyIndicator1", BusyIndicator1);
            nameScope.RegisterName("listView3", listView3);
            nameScope.RegisterName("BusyIndicator2", BusyIndicator2);
            nameScope.RegisterName("pullToRefreshSchool", pullToRefreshSchool);
            nameScope.RegisterName("listViewschool", listViewschool);
            nameScope.RegisterName("BusyIndicator3", BusyIndicator3);
            nameScope.RegisterName("pullToRefreshStaff", pullToRefreshStaff);
            nameScope.RegisterName("listViewstaff", listViewstaff);
            nameScope.RegisterName("BusyIndicator5", BusyIndicator5);
            nameScope.RegisterName("pullToRefreshDepartment", pullToRefreshDepartment);
            nameScope.RegisterName("listViewdepartment", listViewdepartment);
            nameScope.RegisterName("AddAnnouncementTitle", titleEntry);
            nameScope.RegisterName("AddAnnouncementBody", bodyEditor);

            Content = root;
        }

        /// <summary>
        /// The tap recognizer sits on the grid rather than the label, so a tap anywhere in the
        /// header cell raises the given handler.
        /// </summary>
        private View CreateTabHeader(string text, EventHandler tapped)
        {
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

        /// <summary>
        /// Rows start at a fixed height of 100 with no auto-fit; the QueryItemSize handlers then
        /// give each row its collapsed or expanded height.
        /// </summary>
        private SfListView CreateFeedList(string itemsSourcePath, Func<object> loadItemTemplate)
        {
            // The DataTemplate calls loadItemTemplate each time it builds a row, so each row gets
            // its own new content.
            var listView = new SfListView
            {
                AutoFitMode = AutoFitMode.None,
                ItemSize = 100,
                ItemTemplate = new DataTemplate(loadItemTemplate)
            };
            // The path is resolved against the BindingContext, so the list stays empty until a
            // context that has this property is set.
            listView.SetBinding(SfListView.ItemsSourceProperty, itemsSourcePath);
            return listView;
        }

        private SfPullToRefresh CreatePullToRefresh(string isRefreshingPath, SfListView listView)
        {
            var pullToRefresh = new SfPullToRefresh
            {
                ProgressBackgroundColor = Color.FromHex("#428BCA"),
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop,
                PullableContent = listView
            };
            // The view model's flag controls the refresh spinner through this binding.
            pullToRefresh.SetBinding(SfPullToRefresh.IsRefreshingProperty, isRefreshingPath);
            return pullToRefresh;
        }

        private Grid CreateFeedContent(string isThereDataPath, SfPullToRefresh pullToRefresh)
        {
            var noDataGrid = new Grid();
            // The same flag is bound twice, once through the negating converter. False shows only
            // the "no data" label, and true shows only the list grid.
            noDataGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding(isThereDataPath, converter: (IValueConverter)Resources["inverter"]));
            noDataGrid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });

            var listGrid = new Grid();
            listGrid.SetBinding(VisualElement.IsVisibleProperty, isThereDataPath);
            listGrid.Children.Add(pullToRefresh);

            // Both grids share one cell, so the visibility bindings alone decide which one
            // appears.
            var content = new Grid();
            content.Children.Add(noDataGrid);
            content.Children.Add(listGrid);
            return content;
        }

        private RadBusyIndicator CreateBusyIndicator(string isBusyPath, View content)
        {
            var busyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = AnimationType.Animation9,
                Content = content
            };
            // Row 1 matters only in the department tab, where departmentContent has an Auto row 0
            // for the add button and a star row 1. In the other tabs the indicator is the tab
            // content itself, so this setting has no effect.
            Grid.SetRow(busyIndicator, 1);
            busyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            busyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, isBusyPath);
            return busyIndicator;
        }

        private RadButton CreateActionButton(string text, string commandPath)
        {
            // The FontCairo application resource is cast to OnPlatform<string> and then to string.
            // A missing key or a different type throws here.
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
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }

        private BoxView CreateHeaderSeparator(int column)
        {
            // Separators are created hidden, so columns 1 and 3 show nothing until IsVisible is
            // changed.
            var separator = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            // Row 0 keeps the separator off the 2-unit row 1, which holds the header underline.
            Grid.SetRow(separator, 0);
            Grid.SetColumn(separator, column);
            return separator;
        }

        #endregion

    }

}
