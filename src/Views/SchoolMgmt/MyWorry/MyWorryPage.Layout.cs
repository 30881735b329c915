/*
 * Builds the visual tree in code for a page with two panels in the same root-grid row: a list of
 * worries, shown by ViewMode, and a reply view, shown by EditMode. Both panels are built from the
 * same helpers: a five-column header, then a body in which a busy indicator wraps a
 * pull-to-refresh list. Prism's locator attaches the view model, and every binding here resolves
 * against it. Once all controls exist, the busy indicators and lists are registered by name so
 * that row templates can look them up.
 */
using System.Collections.Generic;
using MELVILIN.Converters;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.MyWorry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyWorryPage : ContentView
    {
        /// <summary>
        /// List panel. It shares row 0 with mainContent12, so if ViewMode and EditMode are both
        /// true, the two panels overlap.
        /// </summary>
        private Grid mainContent;
        private Grid btnSubMenu;
        /// <summary>
        /// The list panel's indicator, with both the no-data label and the list inside it. It is
        /// registered as "BusyIndicator" for lookup.
        /// </summary>
        private Telerik.XamarinForms.Primitives.RadBusyIndicator BusyIndicator;
        private Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh pullToRefresh;
        private SfListView listView;
        /// <summary>
        /// Reply panel, shown when EditMode is true. Its list binds to selectedWorryList instead of
        /// WorryList.
        /// </summary>
        private Grid mainContent12;
        private Telerik.XamarinForms.Primitives.RadBusyIndicator BusyIndicator1222;
        private Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh pullToRefresh12;
        private SfListView listView12;

        /// <summary>
        /// The name scope is filled only after every control has been created, and Content is set
        /// last, once the whole tree is complete.
        /// </summary>
        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("inverter", inverter);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var pageBackground = Color.FromHex("#F5F5F5");
            var lineColor = Color.FromHex("#55BBD2");

            var rootGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = pageBackground,
                RowSpacing = 0
            };
            rootGrid.RowDefinitions.Add(new RowDefinition());

            // List mode
            mainContent = new Grid
            {
                Padding = new Thickness(0, 0, 0, 12),
                BackgroundColor = pageBackground,
                RowSpacing = 0
            };
            Grid.SetRow(mainContent, 0);
            mainContent.SetBinding(IsVisibleProperty, new Binding("ViewMode"));
            mainContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            mainContent.RowDefinitions.Add(new RowDefinition());

            var headerGrid = CreateHeaderGrid();

            btnSubMenu = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = false
            };
            Grid.SetRow(btnSubMenu, 0);
            Grid.SetColumn(btnSubMenu, 0);
            var addTap = new TapGestureRecognizer
            {
                CommandParameter = "AddWorryPage",
                NumberOfTapsRequired = 1
            };
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NavigateCmd"));
            btnSubMenu.GestureRecognizers.Add(addTap);
            var addIcon = new Label
            {
                Margin = new Thickness(20, 0, 0, 0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Start,
                Text = "\uF067",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            addIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            btnSubMenu.Children.Add(addIcon);
            headerGrid.Children.Add(btnSubMenu);

            headerGrid.Children.Add(CreateSeparator(1));
            headerGrid.Children.Add(CreateTitle("الاقتراحات والشكاوى"));
            headerGrid.Children.Add(CreateSeparator(3));

            var displayModeButton = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = false
            };
            Grid.SetRow(displayModeButton, 0);
            Grid.SetColumn(displayModeButton, 4);
            var displayModeTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            displayModeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChangeListDisplayCmd"));
            displayModeButton.GestureRecognizers.Add(displayModeTap);
            var displayModeIcon = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF00A",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            displayModeIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            displayModeButton.Children.Add(displayModeIcon);
            headerGrid.Children.Add(displayModeButton);

            headerGrid.Children.Add(CreateUnderline(lineColor));
            mainContent.Children.Add(headerGrid);

            var bodyGrid = new Grid();
            Grid.SetRow(bodyGrid, 1);
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var toolbarGrid = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = pageBackground,
                RowSpacing = 0
            };
            Grid.SetRow(toolbarGrid, 0);
            toolbarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            toolbarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            toolbarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var addButton = new RadButton
            {
                BackgroundColor = Color.FromHex("#DC7803"),
                BorderRadius = 10,
                CommandParameter = "AddWorryPage",
                HeightRequest = 30,
                Text = "اضافة",
                TextColor = Color.White
            };
            Grid.SetColumn(addButton, 0);
            addButton.SetValue(RadButton.PaddingProperty, new Thickness(0));
            addButton.SetBinding(Button.CommandProperty, new Binding("NavigateCmd"));
            addButton.FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"];
            addButton.FontSize = Device.GetNamedSize(NamedSize.Micro, addButton);
            toolbarGrid.Children.Add(addButton);
            bodyGrid.Children.Add(toolbarGrid);

            BusyIndicator = CreateBusyIndicator();
            var busyContent = new Grid();

            var noDataGrid = new Grid();
            noDataGrid.SetBinding(IsVisibleProperty, new Binding("IsThereData", converter: inverter));
            noDataGrid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            busyContent.Children.Add(noDataGrid);

            var listGrid = new Grid();
            listGrid.SetBinding(IsVisibleProperty, new Binding("IsThereData"));
            pullToRefresh = CreatePullToRefresh();
            listView = CreateListView("WorryList");
            var worryTemplate = new DataTemplate(LoadWorryTemplate);
            listView.ItemTemplate = worryTemplate;
            pullToRefresh.PullableContent = listView;
            listGrid.Children.Add(pullToRefresh);
            busyContent.Children.Add(listGrid);

            BusyIndicator.Content = busyContent;
            bodyGrid.Children.Add(BusyIndicator);
            mainContent.Children.Add(bodyGrid);
            rootGrid.Children.Add(mainContent);

            // Reply mode
            mainContent12 = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = pageBackground,
                RowSpacing = 0
            };
            Grid.SetRow(mainContent12, 0);
            mainContent12.SetBinding(IsVisibleProperty, new Binding("EditMode"));
            mainContent12.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            mainContent12.RowDefinitions.Add(new RowDefinition());

            var replyHeaderGrid = CreateHeaderGrid();
            replyHeaderGrid.Children.Add(CreateSeparator(1));
            replyHeaderGrid.Children.Add(CreateTitle("الرد على الأقتراح"));
            replyHeaderGrid.Children.Add(CreateSeparator(3));
            replyHeaderGrid.Children.Add(CreateUnderline(lineColor));
            mainContent12.Children.Add(replyHeaderGrid);

            var replyBodyGrid = new Grid();
            Grid.SetRow(replyBodyGrid, 1);
            replyBodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            replyBodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var replyToolbarGrid = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = pageBackground,
                RowSpacing = 0
            };
            Grid.SetRow(replyToolbarGrid, 0);
            replyToolbarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            replyToolbarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            replyBodyGrid.Children.Add(replyToolbarGrid);

            BusyIndicator1222 = CreateBusyIndicator();
            var replyBusyContent = new Grid();

            var replyListGrid = new Grid();
            replyListGrid.SetBinding(IsVisibleProperty, new Binding("IsThereData"));
            pullToRefresh12 = CreatePullToRefresh();
            listView12 = CreateListView("selectedWorryList");
            var replyTemplate = new DataTemplate(CreateWorryDetailsView);
            listView12.ItemTemplate = replyTemplate;
            pullToRefresh12.PullableContent = listView12;
            replyListGrid.Children.Add(pullToRefresh12);
            replyBusyContent.Children.Add(replyListGrid);

            BusyIndicator1222.Content = replyBusyContent;
            replyBodyGrid.Children.Add(BusyIndicator1222);
            mainContent12.Children.Add(replyBodyGrid);
            rootGrid.Children.Add(mainContent12);

            // The row templates find BusyIndicator and BusyIndicator1222 by name, as a XAML page
            // registers them; the lists are named so they can be reached.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            names.RegisterName("BusyIndicator", BusyIndicator);
            names.RegisterName("BusyIndicator1222", BusyIndicator1222);
            names.RegisterName("listView", listView);
            names.RegisterName("listView12", listView12);

            Content = rootGrid;
        }

        /// <summary>
        /// Header columns run 50, 1, star, 1 and 50 wide, so a 360-wide view leaves 258 for the
        /// title. Row 1 is 2 high and holds the underline.
        /// </summary>
        private static Grid CreateHeaderGrid()
        {
            var header = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            Grid.SetRow(header, 0);
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.RowDefinitions.Add(new RowDefinition());
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });
            return header;
        }

        /// <summary>
        /// Separators start hidden, but they still sit in the 1-wide columns 1 and 3.
        /// </summary>
        private static BoxView CreateSeparator(int column)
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

        /// <summary>
        /// Places the title in the star column 2, at the platform's micro font size.
        /// </summary>
        private static Grid CreateTitle(string text)
        {
            var titleGrid = new Grid();
            Grid.SetRow(titleGrid, 0);
            Grid.SetColumn(titleGrid, 2);
            var title = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Text = text,
                VerticalOptions = LayoutOptions.Center
            };
            title.FontSize = Device.GetNamedSize(NamedSize.Micro, title);
            titleGrid.Children.Add(title);
            return titleGrid;
        }

        /// <summary>
        /// Spans all five header columns in the 2-high bottom row.
        /// </summary>
        private static BoxView CreateUnderline(Color color)
        {
            var underline = new BoxView
            {
                BackgroundColor = color,
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(underline, 1);
            Grid.SetColumn(underline, 0);
            Grid.SetColumnSpan(underline, 5);
            return underline;
        }

        /// <summary>
        /// Row 1 places the indicator below the toolbar row of the body grid. Its animation colour
        /// follows a path through MasterVM.
        /// </summary>
        private static Telerik.XamarinForms.Primitives.RadBusyIndicator CreateBusyIndicator()
        {
            var indicator = new Telerik.XamarinForms.Primitives.RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = Telerik.XamarinForms.Primitives.AnimationType.Animation9
            };
            Grid.SetRow(indicator, 1);
            indicator.SetBinding(Telerik.XamarinForms.Primitives.RadBusyIndicator.AnimationContentColorProperty, new Binding("MasterVM.studentSetting.PrimaryColor"));
            indicator.SetBinding(Telerik.XamarinForms.Primitives.RadBusyIndicator.IsBusyProperty, new Binding("IsBusy"));
            return indicator;
        }

        /// <summary>
        /// This method is an instance method because it wires pullToRefresh_Refreshing. Both lists
        /// share that handler and the IsRefreshing binding, so a pull on either one triggers the
        /// same refresh.
        /// </summary>
        private Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh CreatePullToRefresh()
        {
            var refresh = new Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh
            {
                ProgressBackgroundColor = Color.FromHex("#428BCA"),
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = Syncfusion.SfPullToRefresh.XForms.TransitionType.Push
            };
            refresh.SetBinding(Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh.IsRefreshingProperty, new Binding("IsRefreshing"));
            refresh.Refreshing += pullToRefresh_Refreshing;
            return refresh;
        }

        /// <summary>
        /// The items source is bound by path, so each list follows its own collection on the view
        /// model. AutoFitMode.Height lets each row size to fit its content.
        /// </summary>
        private static SfListView CreateListView(string itemsSourcePath)
        {
            var list = new SfListView
            {
                AutoFitMode = AutoFitMode.Height,
                ItemSize = 100
            };
            list.SetBinding(SfListView.ItemsSourceProperty, new Binding(itemsSourcePath));
            return list;
        }
    }
}
