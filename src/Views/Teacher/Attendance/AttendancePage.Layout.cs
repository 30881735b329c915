/*
 * Builds the attendance view in code with two stacked panels: a classes list grouped by ClassName
 * inside a pull-to-refresh, and a files panel that covers it whenever IsDetailsVisible is true.
 * Both panels are assembled from the same helpers, CreateHeader, CreateNoDataView and
 * CreateBusyIndicator, and every dynamic value comes from bindings by path on the binding context.
 * Prism's ViewModelLocator autowiring supplies that context. The named elements are also kept in
 * fields for the rest of the partial class.
 */
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MELVILIN.Models;
using Telerik.XamarinForms.DataControls;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using MELVILIN.Converters;
using Syncfusion.DataSource;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Primitives;

namespace MELVILIN.Views.Teacher.Attendance
{
    public partial class AttendancePage : ContentView
	{
        /// <summary>
        /// Assigned only inside InitializeComponent, which also registers each one in the page's
        /// name scope under the same name.
        /// </summary>
        Grid mainContent;
        SfListView listView6;
        SfPullToRefresh pullToRefreshSubjects;
        RadBusyIndicator BusyIndicator2;
        Grid GridSubjects;
        Grid btnSubMenu;
        RadListView listView;
        RadBusyIndicator BusyIndicator;
        Grid detailsContent;

        private sealed partial class AttendanceRowTemplate
        {
            /// <summary>
            /// InitializeComponent sets this to an array whose single element is the page, before
            /// LoadDataTemplate is used as the files list's template factory.
            /// </summary>
            internal object[] parentValues;
        }

        /// <summary>
        /// Children of root share one grid cell, so detailsContent, added after mainContent, draws
        /// over it when visible. Content is assigned last, after the name scope is filled.
        /// </summary>
        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("inverter", inverter);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            var pageBackground = Color.FromRgb(245, 245, 245);

            // Classes list
            mainContent = new Grid
            {
                Padding = new Thickness(0, 0, 0, 12),
                BackgroundColor = pageBackground,
                RowSpacing = 0
            };
            mainContent.RowDefinitions.Add(new RowDefinition { Height = 48 });
            mainContent.RowDefinitions.Add(new RowDefinition());

            var reportTitle = new Grid();
            reportTitle.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                Text = "تقرير الحضور والغياب",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            });
            var mainHeader = CreateHeader(null, reportTitle);
            Grid.SetRow(mainHeader, 0);
            mainContent.Children.Add(mainHeader);

            listView6 = new SfListView
            {
                Margin = new Thickness(0, 5, 0, 0),
                AllowGroupExpandCollapse = true
            };
            listView6.ItemTapped += ListviewSubjects_OnItemTapped;
            listView6.SetBinding(SfListView.ItemsSourceProperty, "ClassesList");
            var classesSource = new Syncfusion.DataSource.DataSource();
            classesSource.GroupDescriptors.Add(new GroupDescriptor { PropertyName = "ClassName" });
            listView6.DataSource = classesSource;
            listView6.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            listView6.ItemTemplate = RowTemplate;
            listView6.SelectedItemTemplate = RowTemplate;

            pullToRefreshSubjects = new SfPullToRefresh
            {
                ProgressBackgroundColor = Color.FromHex("#428BCA"),
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop,
                PullableContent = listView6
            };
            pullToRefreshSubjects.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsSubjectsRefreshing");
            pullToRefreshSubjects.Refreshing += pullToRefreshSubjects_Refreshing;

            var subjectsList = new Grid();
            subjectsList.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForSubjects");
            subjectsList.Children.Add(pullToRefreshSubjects);

            var subjectsContent = new Grid();
            subjectsContent.Children.Add(CreateNoDataView("IsThereDataForSubjects", inverter));
            subjectsContent.Children.Add(subjectsList);

            BusyIndicator2 = CreateBusyIndicator("IsBusy", subjectsContent);

            GridSubjects = new Grid();
            GridSubjects.Children.Add(BusyIndicator2);
            var subjectsHolder = new Grid();
            subjectsHolder.Children.Add(GridSubjects);
            var subjectsRow = new Grid();
            subjectsRow.Children.Add(subjectsHolder);
            Grid.SetRow(subjectsRow, 1);
            mainContent.Children.Add(subjectsRow);

            // Files details
            btnSubMenu = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = true
            };
            var goBackTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            goBackTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackCmd");
            btnSubMenu.GestureRecognizers.Add(goBackTap);
            var goBackIcon = new Label
            {
                Margin = new Thickness(20, 0, 0, 0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Start,
                Text = "\uF00D",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            goBackIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            btnSubMenu.Children.Add(goBackIcon);

            var filesTitle = new Grid();
            var filesTitleLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            filesTitleLabel.SetBinding(Label.TextProperty, "FilesTitle");
            filesTitle.Children.Add(filesTitleLabel);

            var detailsLayout = new Grid
            {
                BackgroundColor = pageBackground,
                RowSpacing = 0
            };
            detailsLayout.RowDefinitions.Add(new RowDefinition { Height = 48 });
            detailsLayout.RowDefinitions.Add(new RowDefinition());

            var detailsHeader = CreateHeader(btnSubMenu, filesTitle);
            Grid.SetRow(detailsHeader, 0);
            detailsLayout.Children.Add(detailsHeader);

            listView = new RadListView
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None,
                ItemStyle = new Telerik.XamarinForms.DataControls.ListView.ListViewItemStyle
                {
                    BorderLocation = Location.None,
                    BorderWidth = 0
                },
                ItemTemplate = new DataTemplate(new AttendanceRowTemplate { parentValues = new object[] { this } }.LoadDataTemplate)
            };
            listView.SetBinding(RadListView.ItemsSourceProperty, "FilesList");

            var filesList = new Grid();
            filesList.SetBinding(VisualElement.IsVisibleProperty, "IsThereFilesData");
            filesList.Children.Add(listView);

            var filesContent = new Grid();
            filesContent.Children.Add(CreateNoDataView("IsThereFilesData", inverter));
            filesContent.Children.Add(filesList);

            BusyIndicator = CreateBusyIndicator("IsDetailsBusy", filesContent);
            Grid.SetRow(BusyIndicator, 1);
            detailsLayout.Children.Add(BusyIndicator);

            detailsContent = new Grid();
            detailsContent.SetBinding(VisualElement.IsVisibleProperty, "IsDetailsVisible");
            detailsContent.Children.Add(detailsLayout);

            var root = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = pageBackground,
                RowSpacing = 0
            };
            root.Children.Add(mainContent);
            root.Children.Add(detailsContent);

            // The named elements, as the XAML compiler registers them: the absence rows find detailsContent by name.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            foreach (var (name, element) in new (string, object)[] { ("mainContent", mainContent), ("listView6", listView6), ("pullToRefreshSubjects", pullToRefreshSubjects), ("BusyIndicator2", BusyIndicator2), ("GridSubjects", GridSubjects), ("btnSubMenu", btnSubMenu), ("listView", listView), ("BusyIndicator", BusyIndicator), ("detailsContent", detailsContent) })
                names.RegisterName(name, element);

            Content = root;
        }

        /// <summary>
        /// Five columns (50, 1, star, 1, 50) hold the back button, a separator, the title, a
        /// separator and the list display button. Below them is a 2-unit row for the accent line. A
        /// null backButton leaves column 0 empty but still 50 wide, so the title stays centred.
        /// </summary>
        private Grid CreateHeader(View backButton, View title)
        {
            var header = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            header.RowDefinitions.Add(new RowDefinition());
            header.RowDefinitions.Add(new RowDefinition { Height = 2 });

            if (backButton != null)
                header.Children.Add(backButton, 0, 0);
            header.Children.Add(CreateVerticalSeparator(), 1, 0);
            header.Children.Add(title, 2, 0);
            header.Children.Add(CreateVerticalSeparator(), 3, 0);
            header.Children.Add(CreateListDisplayButton(), 4, 0);

            var accentLine = new BoxView
            {
                BackgroundColor = Color.FromHex("#55BBD2"),
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            // Spans all five columns so the line runs the full header width.
            Grid.SetColumnSpan(accentLine, 5);
            header.Children.Add(accentLine, 0, 1);

            return header;
        }

        /// <summary>
        /// Built hidden, though its 1-unit column stays reserved.
        /// </summary>
        private BoxView CreateVerticalSeparator()
        {
            return new BoxView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
        }

        /// <summary>
        /// Built hidden; a tap would run the bound ChangeListDisplayCmd.
        /// </summary>
        private Grid CreateListDisplayButton()
        {
            var button = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = false
            };
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeListDisplayCmd");
            button.GestureRecognizers.Add(tap);

            var icon = new Label
            {
                Margin = new Thickness(0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF00A",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            icon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            button.Children.Add(icon);

            return button;
        }

        /// <summary>
        /// Shown when the value at dataPath is false, through the inverter. The caller pairs it
        /// with a list grid bound to the same path without a converter, so the two toggle against
        /// each other.
        /// </summary>
        private Grid CreateNoDataView(string dataPath, IValueConverter inverter)
        {
            var noData = new Grid();
            noData.SetBinding(VisualElement.IsVisibleProperty, new Binding(dataPath, converter: inverter));
            noData.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            return noData;
        }

        /// <summary>
        /// Called with IsBusy for the classes panel and IsDetailsBusy for the files panel. The
        /// spinner colour comes from MasterVM.studentSetting.PrimaryColor.
        /// </summary>
        private RadBusyIndicator CreateBusyIndicator(string isBusyPath, View content)
        {
            var indicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = AnimationType.Animation9,
                Content = content
            };
            indicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            indicator.SetBinding(RadBusyIndicator.IsBusyProperty, isBusyPath);
            return indicator;
        }
    }
}
