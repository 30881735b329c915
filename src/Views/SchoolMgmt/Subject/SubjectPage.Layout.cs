/*
 * Builds this view's whole visual tree in code instead of XAML. A subjects list grouped by
 * ClassName sits under a pull-to-refresh and a busy indicator. A files details panel sits over it
 * and is shown through the IsDetailsVisible binding. Small static helpers build the repeated
 * header, divider, underline, icon-button and empty-message pieces. Bindings are plain paths that
 * resolve against the view model that ViewModelLocator wires in. Names are registered at the end
 * so other code can look up the details panel and the lists.
 */
using MELVILIN.Models;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;
using Prism.Mvvm;
using Prism.Navigation;
using System.Net.Http;
using System.Dynamic;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.DataSource.Extensions;
using Syncfusion.SfPullToRefresh.XForms;
using System;

namespace MELVILIN.Views.SchoolMgmt.Subject
{
    public partial class SubjectPage : ContentView
	{
        /// <summary>
        /// These fields keep the built controls so other members of the class can reach them after
        /// InitializeComponent runs.
        /// </summary>
        private Grid mainContent;
        private Grid GridSubjects;
        private RadBusyIndicator BusyIndicator2;
        private SfPullToRefresh pullToRefreshSubjects;
        private Syncfusion.ListView.XForms.SfListView listView6;
        private Grid detailsContent;
        private Grid btnSubMenu;
        private RadBusyIndicator LoadingImageBusyIndicator;
        private Label LoadingImageLabel;
        private RadBusyIndicator BusyIndicator;
        private RadListView listView;

        /// <summary>
        /// mainContent and detailsContent both go into rootGrid with no row or column, so they
        /// share one cell; detailsContent is added second and draws on top whenever
        /// IsDetailsVisible is true.
        /// </summary>
        private void InitializeComponent()
        {
            var inverter = new MELVILIN.Converters.NegateBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("inverter", inverter);

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var microLabelSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

            var rootGrid = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                RowSpacing = 0
            };

            // Subjects list
            mainContent = new Grid
            {
                Padding = new Thickness(0, 0, 0, 12),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                RowSpacing = 0
            };
            mainContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            mainContent.RowDefinitions.Add(new RowDefinition());

            var subjectsHeader = CreateHeaderGrid();
            subjectsHeader.Children.Add(CreateDivider(), 1, 0);
            var subjectsTitleHolder = new Grid();
            subjectsTitleHolder.Children.Add(new Label
            {
                FontSize = microLabelSize,
                HorizontalOptions = LayoutOptions.Center,
                Text = "المواد الدراسية",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            });
            subjectsHeader.Children.Add(subjectsTitleHolder, 2, 0);
            subjectsHeader.Children.Add(CreateDivider(), 3, 0);
            subjectsHeader.Children.Add(CreateIconButton("ChangeListDisplayCmd", "\uF00A", new Thickness(0), LayoutOptions.Center, false), 4, 0);
            subjectsHeader.Children.Add(CreateUnderline(), 0, 5, 1, 2);
            mainContent.Children.Add(subjectsHeader, 0, 0);

            BusyIndicator2 = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = AnimationType.Animation9
            };
            BusyIndicator2.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator2.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

            var subjectsContent = new Grid();
            subjectsContent.Children.Add(CreateNoDataMessage("IsThereDataForSubjects", inverter));

            listView6 = new Syncfusion.ListView.XForms.SfListView
            {
                Margin = new Thickness(0, 5, 0, 0),
                AllowGroupExpandCollapse = true
            };
            listView6.ItemTapped += ListviewSubjects_OnItemTapped;
            listView6.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "ClassesList");
            var subjectsDataSource = new Syncfusion.DataSource.DataSource();
            subjectsDataSource.GroupDescriptors.Add(new Syncfusion.DataSource.GroupDescriptor { PropertyName = "ClassName" });
            listView6.SetValue(Syncfusion.ListView.XForms.SfListView.DataSourceProperty, subjectsDataSource);
            listView6.GroupHeaderTemplate = CreateSubjectGroupHeaderTemplate();
            listView6.ItemTemplate = CreateSubjectItemTemplate();
            listView6.SelectedItemTemplate = CreateSubjectItemTemplate();

            pullToRefreshSubjects = new SfPullToRefresh
            {
                ProgressBackgroundColor = Color.FromHex("#428BCA"),
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop
            };
            pullToRefreshSubjects.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsSubjectsRefreshing");
            pullToRefreshSubjects.Refreshing += pullToRefreshSubjects_Refreshing;
            pullToRefreshSubjects.PullableContent = listView6;

            var subjectsListHolder = new Grid();
            subjectsListHolder.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForSubjects");
            subjectsListHolder.Children.Add(pullToRefreshSubjects);
            subjectsContent.Children.Add(subjectsListHolder);
            BusyIndicator2.Content = subjectsContent;

            GridSubjects = new Grid();
            GridSubjects.Children.Add(BusyIndicator2);
            var subjectsOuterGrid = new Grid();
            subjectsOuterGrid.Children.Add(GridSubjects);
            var subjectsArea = new Grid();
            subjectsArea.Children.Add(subjectsOuterGrid);
            mainContent.Children.Add(subjectsArea, 0, 1);
            rootGrid.Children.Add(mainContent);

            // Subject details
            detailsContent = new Grid();
            detailsContent.SetBinding(VisualElement.IsVisibleProperty, "IsDetailsVisible");

            var detailsGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#F5F5F5"),
                RowSpacing = 0
            };
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition());

            var detailsHeader = CreateHeaderGrid();
            btnSubMenu = CreateIconButton("GoBackCmd", "\uF00D", new Thickness(20, 0, 0, 0), LayoutOptions.Start, true);
            detailsHeader.Children.Add(btnSubMenu, 0, 0);
            detailsHeader.Children.Add(CreateDivider(), 1, 0);
            var filesTitleHolder = new Grid();
            var filesTitle = new Label
            {
                FontSize = microLabelSize,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            filesTitle.SetBinding(Label.TextProperty, "FilesTitle");
            filesTitleHolder.Children.Add(filesTitle);
            detailsHeader.Children.Add(filesTitleHolder, 2, 0);
            detailsHeader.Children.Add(CreateDivider(), 3, 0);
            detailsHeader.Children.Add(CreateIconButton("ChangeListDisplayCmd", "\uF00A", new Thickness(0), LayoutOptions.Center, false), 4, 0);
            detailsHeader.Children.Add(CreateUnderline(), 0, 5, 1, 2);
            detailsGrid.Children.Add(detailsHeader, 0, 0);

            var addDocumentBar = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                IsVisible = false,
                RowSpacing = 0
            };
            addDocumentBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            addDocumentBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var addButton = new RadButton
            {
                BackgroundColor = Color.FromHex("#DC7803"),
                FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"],
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                HeightRequest = 30,
                Text = "اضافة",
                TextColor = Color.White
            };
            addButton.SetValue(RadButton.PaddingProperty, new Thickness(0));
            addButton.SetValue(Button.BorderRadiusProperty, 10);
            addButton.Clicked += addDoc_Click;
            addDocumentBar.Children.Add(addButton, 0, 0);

            LoadingImageBusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 30,
                AnimationContentWidthRequest = 30,
                AnimationType = AnimationType.Animation7
            };
            LoadingImageBusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            LoadingImageLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            var loadingContent = new Grid();
            loadingContent.Children.Add(LoadingImageLabel);
            LoadingImageBusyIndicator.Content = loadingContent;
            var loadingHolder = new Grid();
            loadingHolder.Children.Add(LoadingImageBusyIndicator);
            addDocumentBar.Children.Add(loadingHolder, 1, 0);
            detailsGrid.Children.Add(addDocumentBar, 0, 1);

            BusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = AnimationType.Animation9
            };
            BusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsDetailsBusy");

            var filesContent = new Grid();
            filesContent.Children.Add(CreateNoDataMessage("IsThereFilesData", inverter));

            listView = new RadListView
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None,
                ItemStyle = new ListViewItemStyle
                {
                    BorderLocation = Telerik.XamarinForms.Common.Location.None,
                    BorderWidth = 0
                },
                ItemTemplate = new DataTemplate(new FileItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate)
            };
            listView.SetBinding(RadListView.ItemsSourceProperty, "FilesList");

            var filesListHolder = new Grid();
            filesListHolder.SetBinding(VisualElement.IsVisibleProperty, "IsThereFilesData");
            filesListHolder.Children.Add(listView);
            filesContent.Children.Add(filesListHolder);
            BusyIndicator.Content = filesContent;
            detailsGrid.Children.Add(BusyIndicator, 0, 2);

            detailsContent.Children.Add(detailsGrid);
            rootGrid.Children.Add(detailsContent);

            // The file rows find detailsContent by name, as a XAML page registers it; the lists are
            // named so they can be reached.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            names.RegisterName("detailsContent", detailsContent);
            names.RegisterName("listView6", listView6);
            names.RegisterName("listView", listView);
            names.RegisterName("btnSubMenu", btnSubMenu);

            Content = rootGrid;
        }

        /// <summary>
        /// Gives five columns (50, 1, star, 1, 50) and two rows, the second 2 units high. Callers
        /// put icons in columns 0 and 4, dividers in 1 and 3, the title in 2, and an underline
        /// across all five columns in row 1.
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

        private static BoxView CreateDivider()
        {
            // Dividers start hidden, so the 1-unit columns stay blank unless something shows them.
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

        private static BoxView CreateUnderline()
        {
            return new BoxView
            {
                BackgroundColor = Color.FromHex("#55BBD2"),
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
        }

        /// <summary>
        /// The tap command binds by path against the inherited binding context. The glyph uses the
        /// FontAwesome dynamic resource, so it follows later changes to that resource. With
        /// isVisible false the whole holder is hidden; for example, both ChangeListDisplayCmd
        /// buttons are built hidden, while the back button is visible.
        /// </summary>
        private static Grid CreateIconButton(string commandPath, string icon, Thickness margin, LayoutOptions horizontalOptions, bool isVisible)
        {
            var holder = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = isVisible
            };
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            holder.GestureRecognizers.Add(tap);

            var iconLabel = new Label
            {
                Margin = margin,
                FontSize = 20,
                HorizontalOptions = horizontalOptions,
                Text = icon,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            holder.Children.Add(iconLabel);
            return holder;
        }

        private static Grid CreateNoDataMessage(string isThereDataPath, IValueConverter inverter)
        {
            var holder = new Grid();
            // Inverting the flag shows this message only when the data flag is false. The matching
            // list holder binds the same path without the converter, so exactly one of the two is
            // visible at a time.
            holder.SetBinding(VisualElement.IsVisibleProperty, new Binding(isThereDataPath, converter: inverter));
            holder.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            return holder;
        }

    }
}
