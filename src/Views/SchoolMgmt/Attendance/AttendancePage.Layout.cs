/*
 * Builds the attendance view in code: a class picker above a grouped, pull-to-refresh class list,
 * plus a files panel, with data, busy and visibility state bound to view-model properties by name.
 */
using System;
using Prism.Navigation;
using Xamarin.Forms;
using MELVILIN.Converters;

namespace MELVILIN.Views.SchoolMgmt.Attendance
{
    public partial class AttendancePage : ContentView
    {
        private Grid mainContent;
        private Grid GridSubjects;
        private Telerik.XamarinForms.Primitives.RadBusyIndicator BusyIndicator2;
        private Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh pullToRefreshSubjects;
        private Syncfusion.ListView.XForms.SfListView listView6;
        /// <summary>
        /// Shares the root grid cell with mainContent and is added after it, so while
        /// IsDetailsVisible is true it draws over the class list.
        /// </summary>
        private Grid detailsContent;
        private Grid btnSubMenu;
        private Telerik.XamarinForms.Primitives.RadBusyIndicator BusyIndicator;
        private Telerik.XamarinForms.DataControls.RadListView listView;

        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("inverter", inverter);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Prism.Mvvm.ViewModelLocator.SetAutowireViewModel(this, true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            var rootGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.FromRgb(245, 245, 245),
                RowSpacing = 0
            };

            // Classes list
            mainContent = new Grid
            {
                Padding = new Thickness(0, 0, 0, 12),
                BackgroundColor = Color.FromRgb(245, 245, 245),
                RowSpacing = 0
            };
            mainContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            mainContent.RowDefinitions.Add(new RowDefinition());

            var subjectsHeader = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            subjectsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            subjectsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            subjectsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            subjectsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            subjectsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            subjectsHeader.RowDefinitions.Add(new RowDefinition());
            subjectsHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

            var classPicker = new Picker
            {
                Title = "الفصل",
                ItemDisplayBinding = new Binding("ClassLink")
            };
            classPicker.SetBinding(Picker.ItemsSourceProperty, "AllClassesList");
            classPicker.SelectedIndexChanged += Picker_OnSelectedIndexChanged;
            classPicker.SetBinding(Picker.SelectedItemProperty, "SelectedClass");
            var pickerContainer = new Grid();
            pickerContainer.Children.Add(classPicker);
            subjectsHeader.Children.Add(pickerContainer, 0, 0);

            var subjectsLeftSeparator = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            subjectsHeader.Children.Add(subjectsLeftSeparator, 1, 0);

            var subjectsTitle = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                Text = "تقرير الحضور والغياب",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            var subjectsTitleContainer = new Grid();
            subjectsTitleContainer.Children.Add(subjectsTitle);
            subjectsHeader.Children.Add(subjectsTitleContainer, 2, 0);

            var subjectsRightSeparator = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            subjectsHeader.Children.Add(subjectsRightSeparator, 3, 0);

            var subjectsDisplayToggle = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = false
            };
            var subjectsDisplayToggleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            subjectsDisplayToggleTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeListDisplayCmd");
            subjectsDisplayToggle.GestureRecognizers.Add(subjectsDisplayToggleTap);
            var subjectsDisplayToggleIcon = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF00A",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            subjectsDisplayToggleIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            subjectsDisplayToggle.Children.Add(subjectsDisplayToggleIcon);
            subjectsHeader.Children.Add(subjectsDisplayToggle, 4, 0);

            var subjectsHeaderUnderline = new BoxView
            {
                BackgroundColor = Color.FromRgb(85, 187, 210),
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumnSpan(subjectsHeaderUnderline, 5);
            subjectsHeader.Children.Add(subjectsHeaderUnderline, 0, 1);

            mainContent.Children.Add(subjectsHeader, 0, 0);

            var subjectsArea = new Grid();
            var subjectsWrapper = new Grid();
            GridSubjects = new Grid();

            BusyIndicator2 = new Telerik.XamarinForms.Primitives.RadBusyIndicator();
            BusyIndicator2.SetBinding(Telerik.XamarinForms.Primitives.RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator2.SetValue(Telerik.XamarinForms.Primitives.RadBusyIndicator.AnimationContentHeightRequestProperty, 70d);
            BusyIndicator2.SetValue(Telerik.XamarinForms.Primitives.RadBusyIndicator.AnimationContentWidthRequestProperty, 70d);
            BusyIndicator2.SetValue(Telerik.XamarinForms.Primitives.RadBusyIndicator.AnimationTypeProperty, Telerik.XamarinForms.Primitives.AnimationType.Animation9);
            BusyIndicator2.SetBinding(Telerik.XamarinForms.Primitives.RadBusyIndicator.IsBusyProperty, "IsBusy");

            var subjectsContent = new Grid();

            var subjectsEmptyView = new Grid();
            subjectsEmptyView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereDataForSubjects", converter: inverter));
            var subjectsEmptyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            subjectsEmptyView.Children.Add(subjectsEmptyLabel);
            subjectsContent.Children.Add(subjectsEmptyView);

            var subjectsListContainer = new Grid();
            subjectsListContainer.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForSubjects");

            pullToRefreshSubjects = new Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh();
            pullToRefreshSubjects.SetBinding(Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh.IsRefreshingProperty, "IsSubjectsRefreshing");
            pullToRefreshSubjects.SetValue(Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh.ProgressBackgroundColorProperty, Color.FromRgb(66, 139, 202));
            pullToRefreshSubjects.SetValue(Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh.RefreshContentHeightProperty, 50d);
            pullToRefreshSubjects.SetValue(Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh.RefreshContentWidthProperty, 50d);
            pullToRefreshSubjects.Refreshing += pullToRefreshSubjects_Refreshing;
            pullToRefreshSubjects.SetValue(Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh.TransitionModeProperty, Syncfusion.SfPullToRefresh.XForms.TransitionType.SlideOnTop);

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
            listView6.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            listView6.ItemTemplate = new DataTemplate(CreatePageNameCell);
            listView6.SelectedItemTemplate = CreatePageNameItemTemplate();

            pullToRefreshSubjects.PullableContent = listView6;
            subjectsListContainer.Children.Add(pullToRefreshSubjects);
            subjectsContent.Children.Add(subjectsListContainer);

            BusyIndicator2.SetValue(Telerik.XamarinForms.Primitives.RadBusyIndicator.ContentProperty, subjectsContent);
            GridSubjects.Children.Add(BusyIndicator2);
            subjectsWrapper.Children.Add(GridSubjects);
            subjectsArea.Children.Add(subjectsWrapper);
            mainContent.Children.Add(subjectsArea, 0, 1);

            rootGrid.Children.Add(mainContent);

            // Files details
            detailsContent = new Grid();
            detailsContent.SetBinding(VisualElement.IsVisibleProperty, "IsDetailsVisible");

            var detailsLayout = new Grid
            {
                BackgroundColor = Color.FromRgb(245, 245, 245),
                RowSpacing = 0
            };
            detailsLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            detailsLayout.RowDefinitions.Add(new RowDefinition());

            var detailsHeader = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            detailsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            detailsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            detailsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            detailsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            detailsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            detailsHeader.RowDefinitions.Add(new RowDefinition());
            detailsHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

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
            detailsHeader.Children.Add(btnSubMenu, 0, 0);

            var detailsLeftSeparator = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            detailsHeader.Children.Add(detailsLeftSeparator, 1, 0);

            var filesTitle = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            filesTitle.SetBinding(Label.TextProperty, "FilesTitle");
            var filesTitleContainer = new Grid();
            filesTitleContainer.Children.Add(filesTitle);
            detailsHeader.Children.Add(filesTitleContainer, 2, 0);

            var detailsRightSeparator = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            detailsHeader.Children.Add(detailsRightSeparator, 3, 0);

            var detailsDisplayToggle = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = false
            };
            var detailsDisplayToggleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            detailsDisplayToggleTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeListDisplayCmd");
            detailsDisplayToggle.GestureRecognizers.Add(detailsDisplayToggleTap);
            var detailsDisplayToggleIcon = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF00A",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            detailsDisplayToggleIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            detailsDisplayToggle.Children.Add(detailsDisplayToggleIcon);
            detailsHeader.Children.Add(detailsDisplayToggle, 4, 0);

            var detailsHeaderUnderline = new BoxView
            {
                BackgroundColor = Color.FromRgb(85, 187, 210),
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumnSpan(detailsHeaderUnderline, 5);
            detailsHeader.Children.Add(detailsHeaderUnderline, 0, 1);

            detailsLayout.Children.Add(detailsHeader, 0, 0);

            BusyIndicator = new Telerik.XamarinForms.Primitives.RadBusyIndicator();
            BusyIndicator.SetBinding(Telerik.XamarinForms.Primitives.RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator.SetValue(Telerik.XamarinForms.Primitives.RadBusyIndicator.AnimationContentHeightRequestProperty, 70d);
            BusyIndicator.SetValue(Telerik.XamarinForms.Primitives.RadBusyIndicator.AnimationContentWidthRequestProperty, 70d);
            BusyIndicator.SetValue(Telerik.XamarinForms.Primitives.RadBusyIndicator.AnimationTypeProperty, Telerik.XamarinForms.Primitives.AnimationType.Animation9);
            BusyIndicator.SetBinding(Telerik.XamarinForms.Primitives.RadBusyIndicator.IsBusyProperty, "IsDetailsBusy");

            var filesContent = new Grid();

            var filesEmptyView = new Grid();
            filesEmptyView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereFilesData", converter: inverter));
            var filesEmptyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            filesEmptyView.Children.Add(filesEmptyLabel);
            filesContent.Children.Add(filesEmptyView);

            var filesListContainer = new Grid();
            filesListContainer.SetBinding(VisualElement.IsVisibleProperty, "IsThereFilesData");

            listView = new Telerik.XamarinForms.DataControls.RadListView
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent
            };
            listView.SetBinding(Telerik.XamarinForms.DataControls.RadListView.ItemsSourceProperty, "FilesList");
            listView.SetValue(Telerik.XamarinForms.DataControls.RadListView.SelectionModeProperty, Telerik.XamarinForms.DataControls.ListView.SelectionMode.None);
            var filesItemStyle = new Telerik.XamarinForms.DataControls.ListView.ListViewItemStyle();
            filesItemStyle.SetValue(Telerik.XamarinForms.DataControls.ListView.ListViewItemStyle.BorderLocationProperty, Telerik.XamarinForms.Common.Location.None);
            filesItemStyle.SetValue(Telerik.XamarinForms.DataControls.ListView.ListViewItemStyle.BorderWidthProperty, 0d);
            listView.SetValue(Telerik.XamarinForms.DataControls.FormsListViewControlBase.ItemStyleProperty, filesItemStyle);
            listView.SetValue(Telerik.XamarinForms.DataControls.FormsListViewControlBase.ItemTemplateProperty, LoadDataTemplate());

            filesListContainer.Children.Add(listView);
            filesContent.Children.Add(filesListContainer);

            BusyIndicator.SetValue(Telerik.XamarinForms.Primitives.RadBusyIndicator.ContentProperty, filesContent);
            detailsLayout.Children.Add(BusyIndicator, 0, 1);

            detailsContent.Children.Add(detailsLayout);
            rootGrid.Children.Add(detailsContent);

            // The lists are named as a XAML page names its x:Name elements, so they can be reached by name.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            names.RegisterName("listView6", listView6);
            names.RegisterName("listView", listView);
            names.RegisterName("btnSubMenu", btnSubMenu);

            Content = rootGrid;
        }
    }
}
