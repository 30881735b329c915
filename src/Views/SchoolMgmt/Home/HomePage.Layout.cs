/*
 * Builds the home view's visual tree in code: a three-tab view of ministry, school and staff
 * feeds, plus an overlay form for adding a school announcement. Each tab wraps a no-data message
 * and a pull-to-refresh list inside a busy indicator, and each of these is bound to view-model
 * paths. The helper factories below build these repeated pieces, so tabs differ only in binding
 * paths, handlers and row templates. InitializeComponent registers the converter before any helper
 * reads it, registers the named elements in a fresh name scope, and sets Content last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using MELVILIN.Models;
using MELVILIN.Services;
using Newtonsoft.Json;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.TabView;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Home
{
    public partial class HomePage : ContentView
    {



        #region layout

        /// <summary>
        /// Kept as fields after construction; MainGrd and the three lists are also registered by
        /// name at the end of InitializeComponent.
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

        /// <summary>
        /// The "inverter" resource must be added before the first CreateNoDataGrid call, because
        /// that helper reads Resources["inverter"] and the dictionary indexer throws for a missing
        /// key.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("inverter", new MELVILIN.Converters.NegateBooleanConverter());

            var root = new Grid { Padding = new Thickness(0), BackgroundColor = Color.FromHex("#F5F5F5"), RowSpacing = 0 };

            MainGrd = new Grid();
            var tabContainer = new Grid { Padding = new Thickness(0), BackgroundColor = Color.FromHex("#F5F5F5"), RowSpacing = 0 };

            tab = new SfTabView
            {
                TabHeaderBackgroundColor = Color.White,
                VisibleHeaderCount = 3,
                SelectionIndicatorSettings = new SelectionIndicatorSettings
                {
                    Position = SelectionIndicatorPosition.Bottom,
                    StrokeThickness = 2,
                    Color = Color.FromHex("#55BBD2")
                }
            };

            // Ministry tab
            BusyIndicator1 = CreateBusyIndicator("IsBusyMinistry");
            var ministryContent = new Grid();
            ministryContent.Children.Add(CreateNoDataGrid("IsThereDataMinistry"));
            var ministryListGrid = new Grid();
            ministryListGrid.SetBinding(IsVisibleProperty, "IsThereDataMinistry");
            var pullToRefresh = CreatePullToRefresh("IsRefreshing", pullToRefresh_Refreshing);
            listView3 = CreateListView("FeedItemsMinistry", ListMinistry_ItemTapped, MinistryList_QueryItemSize, new DataTemplate(new th { parentValues = new object[] { this } }.LoadDataTemplate));
            listView3.SetBinding(SfListView.IsBusyProperty, "IsLoadingMore");
            listView3.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
            listView3.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: listView3));
            listView3.LoadMoreOption = LoadMoreOption.Manual;
            pullToRefresh.PullableContent = listView3;
            ministryListGrid.Children.Add(pullToRefresh);
            ministryContent.Children.Add(ministryListGrid);
            BusyIndicator1.Content = ministryContent;
            tab.Items.Add(new SfTabItem { HeaderContent = CreateTabHeader("الوزارة", TabTaped1), Content = BusyIndicator1 });

            // School tab
            var schoolContent = new Grid();
            schoolContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            schoolContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            var addPanel = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                IsVisible = true,
                RowSpacing = 0
            };
            Grid.SetRow(addPanel, 0);
            // Shown to department heads only, as the view model decides.
            addPanel.SetBinding(IsVisibleProperty, "IsShowDepartmentAddAnnouncementCmdVisible");
            addPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            addPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var addButton = CreateActionButton("اضافة", "ShowDepartmentAddAnnouncementPnlCmd");
            Grid.SetColumn(addButton, 0);
            addPanel.Children.Add(addButton);
            schoolContent.Children.Add(addPanel);

            BusyIndicator2 = CreateBusyIndicator("IsBusySchool");
            var schoolBusyContent = new Grid();
            schoolBusyContent.Children.Add(CreateNoDataGrid("IsThereDataSchool"));
            var schoolListGrid = new Grid();
            schoolListGrid.SetBinding(IsVisibleProperty, "IsThereDataSchool");
            pullToRefreshSchool = CreatePullToRefresh("IsSchoolRefreshing", pullToRefreshSchool_Refreshing);
            listViewschool = CreateListView("FeedItemsSchool", SchoolList_ItemTapped, SchoolList_QueryItemSize, new DataTemplate(new AnnouncementCardTemplate { parentValues = new object[] { this } }.LoadDataTemplate));
            pullToRefreshSchool.PullableContent = listViewschool;
            schoolListGrid.Children.Add(pullToRefreshSchool);
            schoolBusyContent.Children.Add(schoolListGrid);
            BusyIndicator2.Content = schoolBusyContent;
            schoolContent.Children.Add(BusyIndicator2);
            tab.Items.Add(new SfTabItem { HeaderContent = CreateTabHeader("المدرسة", TabTaped2), Content = schoolContent });

            // Staff tab
            BusyIndicator3 = CreateBusyIndicator("IsBusyStaff");
            var staffContent = new Grid();
            staffContent.Children.Add(CreateNoDataGrid("IsThereDataStaff"));
            var staffListGrid = new Grid();
            staffListGrid.SetBinding(IsVisibleProperty, "IsThereDataStaff");
            pullToRefreshStaff = CreatePullToRefresh("IsStaffRefreshing", pullToRefreshStaff_Refreshing);
            listViewstaff = CreateListView("FeedItemsStaff", StaffList_ItemTapped, StaffList_QueryItemSize, CreateNewsItemTemplate());
            pullToRefreshStaff.PullableContent = listViewstaff;
            staffListGrid.Children.Add(pullToRefreshStaff);
            staffContent.Children.Add(staffListGrid);
            BusyIndicator3.Content = staffContent;
            tab.Items.Add(new SfTabItem { HeaderContent = CreateTabHeader("الموظفين", TabTaped3), Content = BusyIndicator3 });

            tabContainer.Children.Add(tab);
            MainGrd.Children.Add(tabContainer);
            root.Children.Add(MainGrd);

            // Add announcement panel
            var addAnnouncementOverlay = new Grid();
            addAnnouncementOverlay.SetBinding(IsVisibleProperty, "IsAddAnnouncmentVisible");
            var addAnnouncementLayout = new Grid { BackgroundColor = Color.FromHex("#F5F5F5"), RowSpacing = 0 };
            addAnnouncementLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            addAnnouncementLayout.RowDefinitions.Add(new RowDefinition());

            var header = new Grid { BackgroundColor = Color.White, ColumnSpacing = 0, RowSpacing = 0 };
            Grid.SetRow(header, 0);
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.RowDefinitions.Add(new RowDefinition());
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

            var closeButton = new Grid { BackgroundColor = Color.White, IsVisible = true };
            Grid.SetRow(closeButton, 0);
            Grid.SetColumn(closeButton, 0);
            var closeTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackCmd");
            closeButton.GestureRecognizers.Add(closeTap);
            closeButton.Children.Add(CreateIconLabel("\uF00D", new Thickness(20, 0, 0, 0), LayoutOptions.Start));
            header.Children.Add(closeButton);

            header.Children.Add(CreateHeaderSeparator(1));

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
            titleLabel.SetBinding(Label.TextProperty, "AddAnnouncmentPnlTitle");
            titleGrid.Children.Add(titleLabel);
            header.Children.Add(titleGrid);

            header.Children.Add(CreateHeaderSeparator(3));

            var displayButton = new Grid { BackgroundColor = Color.White, IsVisible = false };
            Grid.SetRow(displayButton, 0);
            Grid.SetColumn(displayButton, 4);
            var displayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            displayTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeListDisplayCmd");
            displayButton.GestureRecognizers.Add(displayTap);
            displayButton.Children.Add(CreateIconLabel("\uF00A", new Thickness(0), LayoutOptions.Center));
            header.Children.Add(displayButton);

            var underline = new BoxView
            {
                BackgroundColor = Color.FromHex("#55BBD2"),
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(underline, 1);
            Grid.SetColumn(underline, 0);
            Grid.SetColumnSpan(underline, 5);
            header.Children.Add(underline);
            addAnnouncementLayout.Children.Add(header);

            var form = new Grid { Padding = new Thickness(10) };
            Grid.SetRow(form, 1);
            for (int i = 0; i < 5; i++)
            {
                form.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            var titleCaption = new Grid();
            Grid.SetRow(titleCaption, 0);
            titleCaption.Children.Add(new Label { HorizontalOptions = LayoutOptions.End, Text = "العنوان" });
            form.Children.Add(titleCaption);

            var titleEntryGrid = new Grid();
            Grid.SetRow(titleEntryGrid, 1);
            var titleEntry = new Entry { BackgroundColor = Color.White, VerticalOptions = LayoutOptions.Start };
            titleEntry.SetBinding(Entry.TextProperty, "AddAnnouncementTitle");
            titleEntryGrid.Children.Add(titleEntry);
            form.Children.Add(titleEntryGrid);

            var bodyCaption = new Grid();
            Grid.SetRow(bodyCaption, 2);
            bodyCaption.Children.Add(new Label { HorizontalOptions = LayoutOptions.End, Text = "المحتوى" });
            form.Children.Add(bodyCaption);

            var bodyEditorGrid = new Grid();
            Grid.SetRow(bodyEditorGrid, 3);
            var bodyEditor = new Editor { BackgroundColor = Color.White, HeightRequest = 100, VerticalOptions = LayoutOptions.Start };
            bodyEditor.SetBinding(Editor.TextProperty, "AddAnnouncementBody");
            bodyEditorGrid.Children.Add(bodyEditor);
            form.Children.Add(bodyEditorGrid);

            var actions = new Grid();
            Grid.SetRow(actions, 4);
            actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actions.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            var saveButton = CreateActionButton("حفظ", "DepartmentAddAnnouncementCmd");
            Grid.SetColumn(saveButton, 1);
            actions.Children.Add(saveButton);

            var alertGrid = new Grid();
            Grid.SetColumn(alertGrid, 0);
            var saveIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 30,
                AnimationContentWidthRequest = 30,
                AnimationType = AnimationType.Animation7
            };
            saveIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            saveIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsDepartmentAddAnnouncementBusy");
            var alertContent = new Grid();
            var alertLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            alertLabel.SetBinding(Label.TextProperty, "DepartmentAddAnnouncementAlert");
            alertContent.Children.Add(alertLabel);
            saveIndicator.Content = alertContent;
            alertGrid.Children.Add(saveIndicator);
            actions.Children.Add(alertGrid);
            form.Children.Add(actions);

            addAnnouncementLayout.Children.Add(form);
            addAnnouncementOverlay.Children.Add(addAnnouncementLayout);
            root.Children.Add(addAnnouncementOverlay);

            // The row templates find MainGrd and listViewschool by name, as a XAML page registers
            // them; the lists and the add panel's entry and editor are named so they can be reached.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            names.RegisterName("MainGrd", MainGrd);
            names.RegisterName("listViewschool", listViewschool);
            names.RegisterName("listView3", listView3);
            names.RegisterName("listViewstaff", listViewstaff);
            names.RegisterName("AddAnnouncementTitle", titleEntry);
            names.RegisterName("AddAnnouncementBody", bodyEditor);

            Content = root;
        }

        /// <summary>
        /// Returns a header grid whose tap recognizer calls the given handler, so each tab gets its
        /// own tap callback.
        /// </summary>
        private Grid CreateTabHeader(string text, EventHandler tapped)
        {
            var header = new Grid();
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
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

        /// <summary>
        /// Builds the busy indicator that wraps a tab's content, with its busy flag bound to the
        /// given path.
        /// </summary>
        private RadBusyIndicator CreateBusyIndicator(string isBusyPath)
        {
            var indicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = AnimationType.Animation9
            };
            // Row 1 matters only in the school tab, where the indicator sits below the Auto-height
            // add panel in row 0. The other tabs use the indicator directly as tab content, where
            // the row setting has no effect.
            Grid.SetRow(indicator, 1);
            indicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            indicator.SetBinding(RadBusyIndicator.IsBusyProperty, isBusyPath);
            return indicator;
        }

        /// <summary>
        /// Builds the empty-feed message for a tab.
        /// </summary>
        private Grid CreateNoDataGrid(string isThereDataPath)
        {
            var grid = new Grid();
            // This grid is bound to the same path as the tab's list grid, but through the
            // "inverter" converter, so the two are driven by one flag.
            grid.SetBinding(IsVisibleProperty, new Binding(isThereDataPath, converter: (IValueConverter)Resources["inverter"]));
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

        /// <summary>
        /// Both the refreshing flag binding and the Refreshing event are wired, so the view model
        /// can end the spinner by resetting the bound flag.
        /// </summary>
        private SfPullToRefresh CreatePullToRefresh(string isRefreshingPath, RefreshingEventHandler refreshing)
        {
            var pull = new SfPullToRefresh
            {
                ProgressBackgroundColor = Color.FromHex("#428BCA"),
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop
            };
            pull.SetBinding(SfPullToRefresh.IsRefreshingProperty, isRefreshingPath);
            pull.Refreshing += refreshing;
            return pull;
        }

        private SfListView CreateListView(string itemsSourcePath, ItemTappedEventHandler itemTapped, QueryItemSizeEventHandler queryItemSize, DataTemplate itemTemplate)
        {
            // With AutoFitMode.None every row starts at ItemSize 100; the QueryItemSize handler is
            // the only place heights can change.
            var list = new SfListView
            {
                AutoFitMode = AutoFitMode.None,
                ItemSize = 100,
                ItemTemplate = itemTemplate
            };
            list.ItemTapped += itemTapped;
            list.SetBinding(SfListView.ItemsSourceProperty, itemsSourcePath);
            list.QueryItemSize += queryItemSize;
            return list;
        }

        private RadButton CreateActionButton(string text, string commandPath)
        {
            // The font is read from application resources as OnPlatform<string>; a missing key or
            // a different resource type throws here.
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
            // Radius 10 on a 30-high button gives rounded ends.
            button.SetValue(Button.BorderRadiusProperty, 10);
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }

        private Label CreateIconLabel(string icon, Thickness margin, LayoutOptions horizontalOptions)
        {
            var label = new Label
            {
                Margin = margin,
                FontSize = 20,
                HorizontalOptions = horizontalOptions,
                Text = icon,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            // A dynamic resource keeps the icon font in step if the "FontAwesome" resource is
            // replaced later.
            label.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            return label;
        }

        /// <summary>
        /// The separators are created hidden but still occupy header columns 1 and 3, which are 1
        /// unit wide in the 50|1|*|1|50 layout, so the title column width stays the same.
        /// </summary>
        private BoxView CreateHeaderSeparator(int column)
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

        #endregion
    }
}
