/*
 * Builds the behaviour view in code as two screens in one root cell. The subjects screen has a
 * class picker header and a grouped, pull-to-refresh list. The details screen has a header with a
 * back button and the behaviour list, and it covers the subjects screen whenever IsDetailsVisible
 * is true. All data comes through bindings to the view model that Prism autowires as binding
 * context. The static helpers build the repeated pieces: header grid, dividers, underline,
 * tappable icon cells, no-data message and busy indicator.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MELVILIN.Converters;

namespace MELVILIN.Views.SchoolMgmt.Behaviour
{
    public partial class BehaviourPage : ContentView
    {
        private Grid mainContent;
        private Grid GridSubjects;
        private Telerik.XamarinForms.Primitives.RadBusyIndicator BusyIndicator2;
        private Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh pullToRefreshSubjects;
        private Syncfusion.ListView.XForms.SfListView listView6;
        private Grid btnSubMenu;
        private Telerik.XamarinForms.Primitives.RadBusyIndicator BusyIndicator;
        private Telerik.XamarinForms.DataControls.RadListView listView;

        /// <summary>
        /// Each list shares a grid with a no-data label, and their visibility comes from the same
        /// flag, inverted for the label, so one replaces the other; a busy indicator wraps both.
        /// </summary>
        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            Resources = new ResourceDictionary { { "inverter", inverter } };

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(Prism.Mvvm.ViewModelLocator.AutowireViewModelProperty, true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            var pageBackground = Color.FromHex("#F5F5F5");

            // Subjects header
            var subjectsHeader = CreateHeaderGrid();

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

            subjectsHeader.Children.Add(CreateColumnDivider(), 1, 0);

            var titleContainer = new Grid();
            titleContainer.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                Text = "التقييم السلوكي",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            });
            subjectsHeader.Children.Add(titleContainer, 2, 0);

            subjectsHeader.Children.Add(CreateColumnDivider(), 3, 0);

            var subjectsDisplayButton = CreateIconButton("\uF00A", new Thickness(0), LayoutOptions.Center, "ChangeListDisplayCmd", false);
            subjectsHeader.Children.Add(subjectsDisplayButton, 4, 0);

            var subjectsUnderline = CreateHeaderUnderline();
            Grid.SetColumnSpan(subjectsUnderline, 5);
            subjectsHeader.Children.Add(subjectsUnderline, 0, 1);

            // Subjects list
            listView6 = new Syncfusion.ListView.XForms.SfListView
            {
                Margin = new Thickness(0, 5, 0, 0),
                AllowGroupExpandCollapse = true
            };
            listView6.ItemTapped += ListviewSubjects_OnItemTapped;
            listView6.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "ClassesList");
            var subjectsDataSource = new Syncfusion.DataSource.DataSource();
            subjectsDataSource.GroupDescriptors.Add(new Syncfusion.DataSource.GroupDescriptor { PropertyName = "ClassName" });
            listView6.DataSource = subjectsDataSource;
            listView6.GroupHeaderTemplate = LoadDataTemplate();
            listView6.ItemTemplate = new DataTemplate(new PageTemplateFactory().LoadDataTemplate);
            listView6.SelectedItemTemplate = new DataTemplate(new PageTemplateFactory().LoadDataTemplate);

            pullToRefreshSubjects = new Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh
            {
                ProgressBackgroundColor = Color.FromHex("#428BCA"),
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = Syncfusion.SfPullToRefresh.XForms.TransitionType.SlideOnTop
            };
            pullToRefreshSubjects.SetBinding(Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh.IsRefreshingProperty, "IsSubjectsRefreshing");
            pullToRefreshSubjects.Refreshing += pullToRefreshSubjects_Refreshing;
            pullToRefreshSubjects.PullableContent = listView6;

            var subjectsListContainer = new Grid();
            subjectsListContainer.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForSubjects");
            subjectsListContainer.Children.Add(pullToRefreshSubjects);

            var subjectsBusyContent = new Grid();
            subjectsBusyContent.Children.Add(CreateNoDataGrid("IsThereDataForSubjects", inverter));
            subjectsBusyContent.Children.Add(subjectsListContainer);

            BusyIndicator2 = CreateBusyIndicator("IsBusy", subjectsBusyContent);

            GridSubjects = new Grid();
            GridSubjects.Children.Add(BusyIndicator2);

            var subjectsContainer = new Grid();
            subjectsContainer.Children.Add(GridSubjects);

            var contentGrid = new Grid();
            contentGrid.Children.Add(subjectsContainer);

            mainContent = new Grid
            {
                Padding = new Thickness(0, 0, 0, 12),
                BackgroundColor = pageBackground,
                RowSpacing = 0
            };
            mainContent.RowDefinitions.Add(new RowDefinition { Height = 48 });
            mainContent.RowDefinitions.Add(new RowDefinition());
            mainContent.Children.Add(subjectsHeader, 0, 0);
            mainContent.Children.Add(contentGrid, 0, 1);

            // Details header
            var detailsHeader = CreateHeaderGrid();

            btnSubMenu = CreateIconButton("\uF00D", new Thickness(20, 0, 0, 0), LayoutOptions.Start, "GoBackCmd", true);
            detailsHeader.Children.Add(btnSubMenu, 0, 0);

            detailsHeader.Children.Add(CreateColumnDivider(), 1, 0);

            var filesTitleLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            filesTitleLabel.SetBinding(Label.TextProperty, "FilesTitle");
            var filesTitleContainer = new Grid();
            filesTitleContainer.Children.Add(filesTitleLabel);
            detailsHeader.Children.Add(filesTitleContainer, 2, 0);

            detailsHeader.Children.Add(CreateColumnDivider(), 3, 0);

            var detailsDisplayButton = CreateIconButton("\uF00A", new Thickness(0), LayoutOptions.Center, "ChangeListDisplayCmd", false);
            detailsHeader.Children.Add(detailsDisplayButton, 4, 0);

            var detailsUnderline = CreateHeaderUnderline();
            Grid.SetColumnSpan(detailsUnderline, 5);
            detailsHeader.Children.Add(detailsUnderline, 0, 1);

            var detailsFilterGrid = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = pageBackground,
                IsVisible = false,
                RowSpacing = 0
            };
            detailsFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 100 });
            detailsFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Behaviour list
            listView = new Telerik.XamarinForms.DataControls.RadListView
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None,
                ItemStyle = new Telerik.XamarinForms.DataControls.ListView.ListViewItemStyle
                {
                    BorderLocation = Telerik.XamarinForms.Common.Location.None,
                    BorderWidth = 0
                },
                ItemTemplate = new DataTemplate(new BehaviourRowTemplate().LoadDataTemplate)
            };
            listView.SetBinding(Telerik.XamarinForms.DataControls.RadListView.ItemsSourceProperty, "BehaviorList");

            var behaviourListContainer = new Grid();
            behaviourListContainer.SetBinding(VisualElement.IsVisibleProperty, "IsThereFilesData");
            behaviourListContainer.Children.Add(listView);

            var detailsBusyContent = new Grid();
            detailsBusyContent.Children.Add(CreateNoDataGrid("IsThereFilesData", inverter));
            detailsBusyContent.Children.Add(behaviourListContainer);

            BusyIndicator = CreateBusyIndicator("IsDetailsBusy", detailsBusyContent);

            var detailsGrid = new Grid
            {
                BackgroundColor = pageBackground,
                RowSpacing = 0
            };
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = 48 });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition());
            detailsGrid.Children.Add(detailsHeader, 0, 0);
            detailsGrid.Children.Add(detailsFilterGrid, 0, 1);
            detailsGrid.Children.Add(BusyIndicator, 0, 2);

            var detailsContainer = new Grid();
            detailsContainer.SetBinding(VisualElement.IsVisibleProperty, "IsDetailsVisible");
            detailsContainer.Children.Add(detailsGrid);

            var rootGrid = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = pageBackground,
                RowSpacing = 0
            };
            rootGrid.Children.Add(mainContent);
            rootGrid.Children.Add(detailsContainer);

            // The lists are named as a XAML page names its x:Name elements, so they can be reached by name.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            names.RegisterName("listView6", listView6);
            names.RegisterName("listView", listView);
            names.RegisterName("btnSubMenu", btnSubMenu);

            Content = rootGrid;
        }

        private static Grid CreateHeaderGrid()
        {
            var grid = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            // The columns are 50, 1, star, 1 and 50 units wide: callers put controls in columns 0,
            // 2 and 4 and dividers in columns 1 and 3, and row 1 is two units high for the
            // underline.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition { Height = 2 });
            return grid;
        }

        private static BoxView CreateColumnDivider()
        {
            // Dividers start hidden, so columns 1 and 3 show only as one-unit gaps.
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

        private static BoxView CreateHeaderUnderline()
        {
            // Callers make it span all five columns of row 1, and it sits at the bottom of that
            // row.
            return new BoxView
            {
                BackgroundColor = Color.FromHex("#55BBD2"),
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
        }

        private static Grid CreateIconButton(string icon, Thickness iconMargin, LayoutOptions iconHorizontalOptions, string commandPath, bool isVisible)
        {
            // A plain grid acts as the button; passing false hides it, as both list-display
            // buttons do.
            var button = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = isVisible
            };

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command is found by path on the inherited binding context, for example GoBackCmd
            // for the details close button.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            button.GestureRecognizers.Add(tap);

            var iconLabel = new Label
            {
                Margin = iconMargin,
                FontSize = 20,
                HorizontalOptions = iconHorizontalOptions,
                Text = icon,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            // As a dynamic resource, the glyph font follows the FontAwesome resource in scope,
            // including later changes to it.
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            button.Children.Add(iconLabel);

            return button;
        }

        private static Grid CreateNoDataGrid(string propertyPath, IValueConverter inverter)
        {
            var grid = new Grid();
            // Shown only when the flag is false, through the inverting converter.
            grid.SetBinding(VisualElement.IsVisibleProperty, new Binding(propertyPath, converter: inverter));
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

        private static Telerik.XamarinForms.Primitives.RadBusyIndicator CreateBusyIndicator(string isBusyPath, View content)
        {
            var indicator = new Telerik.XamarinForms.Primitives.RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = Telerik.XamarinForms.Primitives.AnimationType.Animation9,
                Content = content
            };
            // The spinner colour follows the view model's MasterVM settings.
            indicator.SetBinding(Telerik.XamarinForms.Primitives.RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            indicator.SetBinding(Telerik.XamarinForms.Primitives.RadBusyIndicator.IsBusyProperty, isBusyPath);
            return indicator;
        }
    }
}
