/*
 * Builds the page's view tree in code. A root grid overlays the subjects list and the files
 * screen, whose visibility is bound to IsDetailsVisible. Items, grouping, busy and empty states
 * come from view-model bindings, rows come from loader classes, and elements are registered by
 * name.
 */
using MELVILIN.Converters;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Subject
{
    public partial class SubjectPage : ContentView
    {
        Grid mainContent;
        Grid GridSubjects;
        RadBusyIndicator BusyIndicator2;
        SfPullToRefresh pullToRefreshSubjects;
        SfListView listView6;
        Grid detailsContent;
        Grid btnSubMenu;
        RadBusyIndicator LoadingImageBusyIndicator;
        Label LoadingImageLabel;
        RadBusyIndicator BusyIndicator;
        RadListView listView;

        // The row-template loaders the lists below are built with: each hands its list a row
        // from one of the page's template builders.
        private sealed class cw
        {
            /// <summary>
            /// Filled only after the template is made, because its first entry is that template.
            /// </summary>
            internal object[] parentValues;
            internal SubjectPage root;
            internal object LoadDataTemplate() => root.CreateGroupHeaderCell();
        }

        private sealed class cx
        {
            internal object[] parentValues;
            internal SubjectPage root;
            /// <summary>
            /// The same builder serves cy, so selected rows look like normal rows.
            /// </summary>
            internal object LoadDataTemplate() => CreatePageCell();
        }

        private sealed class cy
        {
            internal object[] parentValues;
            internal SubjectPage root;
            internal object LoadDataTemplate() => CreatePageCell();
        }

        private sealed class cz
        {
            internal object[] parentValues;
            internal SubjectPage root;
            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }

        /// <summary>
        /// Each empty-state grid and its list grid bind one flag, one of them through the inverter,
        /// so exactly one shows.
        /// </summary>
        private void InitializeComponent()
        {
            var InvertConvert = new NegateBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("inverter", InvertConvert);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            var rootGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.FromRgb(245, 245, 245),
                RowSpacing = 0d
            };

            mainContent = new Grid
            {
                Padding = new Thickness(0, 0, 0, 12),
                BackgroundColor = Color.FromRgb(245, 245, 245),
                RowSpacing = 0d
            };
            mainContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            mainContent.RowDefinitions.Add(new RowDefinition());

            // Title bar of the subjects list
            var clsGridTitle = new Grid { BackgroundColor = Color.White, ColumnSpacing = 0d, RowSpacing = 0d };
            Grid.SetRow(clsGridTitle, 0);
            clsGridTitle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            clsGridTitle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            clsGridTitle.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            clsGridTitle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            clsGridTitle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            clsGridTitle.RowDefinitions.Add(new RowDefinition());
            clsGridTitle.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

            var filterListHeaderLine = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1d
            };
            Grid.SetRow(filterListHeaderLine, 0);
            Grid.SetColumn(filterListHeaderLine, 1);
            clsGridTitle.Children.Add(filterListHeaderLine);

            var clsFilterTitleGrid = new Grid();
            Grid.SetRow(clsFilterTitleGrid, 0);
            Grid.SetColumn(clsFilterTitleGrid, 2);
            var titleLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                Text = "المواد الدراسية للمشاركة مع الطلاب",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            clsFilterTitleGrid.Children.Add(titleLabel);
            clsGridTitle.Children.Add(clsFilterTitleGrid);

            var lineBase = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1d
            };
            Grid.SetRow(lineBase, 0);
            Grid.SetColumn(lineBase, 3);
            clsGridTitle.Children.Add(lineBase);

            var changeDisplayListGrid = new Grid { BackgroundColor = Color.White, IsVisible = false };
            Grid.SetRow(changeDisplayListGrid, 0);
            Grid.SetColumn(changeDisplayListGrid, 4);
            var changeDisplayListTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            changeDisplayListTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeListDisplayCmd");
            changeDisplayListGrid.GestureRecognizers.Add(changeDisplayListTap);
            var updateGridListDisplayIcon = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontSize = 20d,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF00A",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            updateGridListDisplayIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            changeDisplayListGrid.Children.Add(updateGridListDisplayIcon);
            clsGridTitle.Children.Add(changeDisplayListGrid);

            var filterListBtnLine = new BoxView
            {
                BackgroundColor = Color.FromRgb(85, 187, 210),
                HeightRequest = 2d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(filterListBtnLine, 1);
            Grid.SetColumn(filterListBtnLine, 0);
            Grid.SetColumnSpan(filterListBtnLine, 5);
            clsGridTitle.Children.Add(filterListBtnLine);
            mainContent.Children.Add(clsGridTitle);

            // Subjects list
            var subjectsRow = new Grid();
            Grid.SetRow(subjectsRow, 1);
            var subjectsWrapper = new Grid();
            GridSubjects = new Grid();

            BusyIndicator2 = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70d,
                AnimationContentWidthRequest = 70d,
                AnimationType = Telerik.XamarinForms.Primitives.AnimationType.Animation9
            };
            BusyIndicator2.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator2.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

            var subjectsBusyContent = new Grid();

            var noData = new Grid();
            noData.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForSubjects", converter: (IValueConverter)Resources["inverter"]));
            var infoLbl = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            noData.Children.Add(infoLbl);
            subjectsBusyContent.Children.Add(noData);

            var subjectsListGrid = new Grid();
            subjectsListGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForSubjects");

            pullToRefreshSubjects = new SfPullToRefresh
            {
                ProgressBackgroundColor = Color.FromRgb(66, 139, 202),
                RefreshContentHeight = 50d,
                RefreshContentWidth = 50d,
                TransitionMode = TransitionType.SlideOnTop
            };
            pullToRefreshSubjects.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsSubjectsRefreshing");
            pullToRefreshSubjects.Refreshing += pullToRefreshSubjects_Refreshing;

            listView6 = new SfListView
            {
                Margin = new Thickness(0, 5, 0, 0),
                AllowGroupExpandCollapse = true
            };
            listView6.ItemTapped += ListviewSubjects_OnItemTapped;
            listView6.SetBinding(SfListView.ItemsSourceProperty, "ClassesList");
            var subjectsDataSource = new Syncfusion.DataSource.DataSource();
            subjectsDataSource.GroupDescriptors.Add(new Syncfusion.DataSource.GroupDescriptor { PropertyName = "ClassName" });
            listView6.SetValue(SfListView.DataSourceProperty, subjectsDataSource);

            var groupHeaderLoader = new cw { root = this };
            var groupHeaderTemplate = new DataTemplate(groupHeaderLoader.LoadDataTemplate);
            groupHeaderLoader.parentValues = new object[] { groupHeaderTemplate, listView6, pullToRefreshSubjects, subjectsListGrid, subjectsBusyContent, BusyIndicator2, GridSubjects, subjectsWrapper, subjectsRow, mainContent, rootGrid, this };
            listView6.SetValue(SfListView.GroupHeaderTemplateProperty, groupHeaderTemplate);

            var itemLoader = new cx { root = this };
            var itemTemplate = new DataTemplate(itemLoader.LoadDataTemplate);
            itemLoader.parentValues = new object[] { itemTemplate, listView6, pullToRefreshSubjects, subjectsListGrid, subjectsBusyContent, BusyIndicator2, GridSubjects, subjectsWrapper, subjectsRow, mainContent, rootGrid, this };
            listView6.SetValue(SfListView.ItemTemplateProperty, itemTemplate);

            var selectedItemLoader = new cy { root = this };
            var selectedItemTemplate = new DataTemplate(selectedItemLoader.LoadDataTemplate);
            selectedItemLoader.parentValues = new object[] { selectedItemTemplate, listView6, pullToRefreshSubjects, subjectsListGrid, subjectsBusyContent, BusyIndicator2, GridSubjects, subjectsWrapper, subjectsRow, mainContent, rootGrid, this };
            listView6.SetValue(SfListView.SelectedItemTemplateProperty, selectedItemTemplate);

            pullToRefreshSubjects.PullableContent = listView6;
            subjectsListGrid.Children.Add(pullToRefreshSubjects);
            subjectsBusyContent.Children.Add(subjectsListGrid);
            BusyIndicator2.Content = subjectsBusyContent;
            GridSubjects.Children.Add(BusyIndicator2);
            subjectsWrapper.Children.Add(GridSubjects);
            subjectsRow.Children.Add(subjectsWrapper);
            mainContent.Children.Add(subjectsRow);
            rootGrid.Children.Add(mainContent);

            // Details screen
            detailsContent = new Grid();
            detailsContent.SetBinding(VisualElement.IsVisibleProperty, "IsDetailsVisible");

            var detailsSceen = new Grid { BackgroundColor = Color.FromRgb(245, 245, 245), RowSpacing = 0d };
            detailsSceen.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            detailsSceen.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsSceen.RowDefinitions.Add(new RowDefinition());

            var detailsSceenTitle = new Grid { BackgroundColor = Color.White, ColumnSpacing = 0d, RowSpacing = 0d };
            Grid.SetRow(detailsSceenTitle, 0);
            detailsSceenTitle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            detailsSceenTitle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            detailsSceenTitle.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            detailsSceenTitle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            detailsSceenTitle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            detailsSceenTitle.RowDefinitions.Add(new RowDefinition());
            detailsSceenTitle.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

            var backToGrouping = new Grid { BackgroundColor = Color.White, IsVisible = true };
            Grid.SetRow(backToGrouping, 0);
            Grid.SetColumn(backToGrouping, 0);
            var goBackTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            goBackTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackCmd");
            backToGrouping.GestureRecognizers.Add(goBackTap);
            var goBackIcon = new Label
            {
                Margin = new Thickness(20, 0, 0, 0),
                FontSize = 20d,
                HorizontalOptions = LayoutOptions.Start,
                Text = "\uF00D",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            goBackIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            backToGrouping.Children.Add(goBackIcon);
            detailsSceenTitle.Children.Add(backToGrouping);
            btnSubMenu = backToGrouping;

            var detailsSceenHeaderLine = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1d
            };
            Grid.SetRow(detailsSceenHeaderLine, 0);
            Grid.SetColumn(detailsSceenHeaderLine, 1);
            detailsSceenTitle.Children.Add(detailsSceenHeaderLine);

            var detailsSceenTitleGrid = new Grid();
            Grid.SetRow(detailsSceenTitleGrid, 0);
            Grid.SetColumn(detailsSceenTitleGrid, 2);
            var filesTitleLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            filesTitleLabel.SetBinding(Label.TextProperty, "FilesTitle");
            detailsSceenTitleGrid.Children.Add(filesTitleLabel);
            detailsSceenTitle.Children.Add(detailsSceenTitleGrid);

            var detailsSceenHeaderSecondaryVerticalLine = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1d
            };
            Grid.SetRow(detailsSceenHeaderSecondaryVerticalLine, 0);
            Grid.SetColumn(detailsSceenHeaderSecondaryVerticalLine, 3);
            detailsSceenTitle.Children.Add(detailsSceenHeaderSecondaryVerticalLine);

            var detailsSceenChangeView = new Grid { BackgroundColor = Color.White, IsVisible = false };
            Grid.SetRow(detailsSceenChangeView, 0);
            Grid.SetColumn(detailsSceenChangeView, 4);
            var detailsChangeViewTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            detailsChangeViewTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeListDisplayCmd");
            detailsSceenChangeView.GestureRecognizers.Add(detailsChangeViewTap);
            var toggleChangeViewIcon = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontSize = 20d,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF00A",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            toggleChangeViewIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            detailsSceenChangeView.Children.Add(toggleChangeViewIcon);
            detailsSceenTitle.Children.Add(detailsSceenChangeView);

            var filterDetailHeaderLine = new BoxView
            {
                BackgroundColor = Color.FromRgb(85, 187, 210),
                HeightRequest = 2d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(filterDetailHeaderLine, 1);
            Grid.SetColumn(filterDetailHeaderLine, 0);
            Grid.SetColumnSpan(filterDetailHeaderLine, 5);
            detailsSceenTitle.Children.Add(filterDetailHeaderLine);
            detailsSceen.Children.Add(detailsSceenTitle);

            // Add bar
            var detailsAddBtn = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = Color.FromRgb(245, 245, 245),
                RowSpacing = 0d
            };
            Grid.SetRow(detailsAddBtn, 1);
            detailsAddBtn.SetBinding(VisualElement.IsVisibleProperty, "IsAddCommandVisible");
            detailsAddBtn.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            detailsAddBtn.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var addDoc = new RadButton
            {
                BackgroundColor = Color.FromRgb(220, 120, 3),
                FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"],
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(RadButton)),
                HeightRequest = 30d,
                Text = "اضافة",
                TextColor = Color.White
            };
            Grid.SetColumn(addDoc, 0);
            addDoc.SetValue(RadButton.PaddingProperty, new Thickness(0));
            addDoc.SetValue(Button.BorderRadiusProperty, 10);
            addDoc.Clicked += addDoc_Click;
            detailsAddBtn.Children.Add(addDoc);

            var doneAdd = new Grid();
            Grid.SetColumn(doneAdd, 1);
            LoadingImageBusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 30d,
                AnimationContentWidthRequest = 30d,
                AnimationType = Telerik.XamarinForms.Primitives.AnimationType.Animation7
            };
            LoadingImageBusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            var runningTaskContent = new Grid();
            LoadingImageLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            runningTaskContent.Children.Add(LoadingImageLabel);
            LoadingImageBusyIndicator.Content = runningTaskContent;
            doneAdd.Children.Add(LoadingImageBusyIndicator);
            detailsAddBtn.Children.Add(doneAdd);
            detailsSceen.Children.Add(detailsAddBtn);

            // Files list
            BusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70d,
                AnimationContentWidthRequest = 70d,
                AnimationType = Telerik.XamarinForms.Primitives.AnimationType.Animation9
            };
            Grid.SetRow(BusyIndicator, 2);
            BusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsDetailsBusy");

            var filesBusyContent = new Grid();

            var noFilesData = new Grid();
            noFilesData.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereFilesData", converter: (IValueConverter)Resources["inverter"]));
            var filesInfoLbl = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            noFilesData.Children.Add(filesInfoLbl);
            filesBusyContent.Children.Add(noFilesData);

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
                    BorderWidth = 0d
                }
            };
            listView.SetBinding(RadListView.ItemsSourceProperty, "FilesList");

            var fileItemLoader = new cz { root = this };
            var fileItemTemplate = new DataTemplate(fileItemLoader.LoadDataTemplate);
            fileItemLoader.parentValues = new object[] { fileItemTemplate, listView, filesListGrid, filesBusyContent, BusyIndicator, detailsSceen, detailsContent, rootGrid, this };
            listView.ItemTemplate = fileItemTemplate;

            filesListGrid.Children.Add(listView);
            filesBusyContent.Children.Add(filesListGrid);
            BusyIndicator.Content = filesBusyContent;
            detailsSceen.Children.Add(BusyIndicator);
            detailsContent.Children.Add(detailsSceen);
            rootGrid.Children.Add(detailsContent);

            // The named elements, as the XAML compiler registers them.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            foreach (var (name, element) in new (string, object)[] { ("mainContent", mainContent), ("GridSubjects", GridSubjects), ("BusyIndicator2", BusyIndicator2), ("pullToRefreshSubjects", pullToRefreshSubjects), ("listView6", listView6), ("detailsContent", detailsContent), ("btnSubMenu", btnSubMenu), ("LoadingImageBusyIndicator", LoadingImageBusyIndicator), ("LoadingImageLabel", LoadingImageLabel), ("BusyIndicator", BusyIndicator), ("listView", listView) })
                names.RegisterName(name, element);

            Content = rootGrid;
        }
    }
}
