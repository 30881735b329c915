/*
 * Builds the homework view in code. It lays out a subjects list, grouped by class name and with
 * pull-to-refresh, and a files panel that draws on top of it whenever IsDetailsVisible is true.
 * Prism's locator supplies the BindingContext that every string binding path resolves against.
 * Small static factories build the shared header, separator, button, busy-indicator and no-data
 * pieces. At the end, the key elements are registered in a name scope, so lookups by name return
 * the same instances that these fields hold.
 */
using MELVILIN.Converters;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.HomeWork
{
    public partial class HomeWorkPage : ContentView
    {
        /// <summary>
        /// These fields are assigned once in InitializeComponent and registered under these same
        /// names before Content is set.
        /// </summary>
        Grid mainContent;
        Grid GridSubjects;
        RadBusyIndicator BusyIndicator2;
        SfPullToRefresh pullToRefreshSubjects;
        SfListView listView6;
        Grid detailsContent;
        RadBusyIndicator LoadingImageBusyIndicator;
        Label LoadingImageLabel;
        Grid btnSubMenu;
        RadBusyIndicator BusyIndicator;
        RadListView listView;

        /// <summary>
        /// Both mainContent and detailsContent sit in pageGrid's single cell, and details is added
        /// second so it overlays the list. Each list is wrapped in a busy indicator whose content
        /// holds a no-data grid and a list grid. Both are bound to one flag, so exactly one of them
        /// shows.
        /// </summary>
        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("inverter", inverter);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);

            var lightGray = Color.FromHex("#F5F5F5");

            var pageGrid = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = lightGray,
                RowSpacing = 0
            };

            mainContent = new Grid
            {
                Padding = new Thickness(0, 0, 0, 12),
                BackgroundColor = lightGray,
                RowSpacing = 0
            };
            mainContent.RowDefinitions.Add(new RowDefinition { Height = 48 });
            mainContent.RowDefinitions.Add(new RowDefinition());

            var subjectsHeader = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            Grid.SetRow(subjectsHeader, 0);
            AddHeaderDefinitions(subjectsHeader);
            subjectsHeader.Children.Add(CreateHeaderSeparator(1));

            var subjectsTitleGrid = new Grid();
            Grid.SetRow(subjectsTitleGrid, 0);
            Grid.SetColumn(subjectsTitleGrid, 2);
            subjectsTitleGrid.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                Text = "الواجب الدراسي لفصولي",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            });
            subjectsHeader.Children.Add(subjectsTitleGrid);
            subjectsHeader.Children.Add(CreateHeaderSeparator(3));
            subjectsHeader.Children.Add(CreateHeaderButton(4, false, "ChangeListDisplayCmd", "\uF00A", new Thickness(0), LayoutOptions.Center));
            subjectsHeader.Children.Add(CreateHeaderLine());
            mainContent.Children.Add(subjectsHeader);

            var subjectsOuterGrid = new Grid();
            Grid.SetRow(subjectsOuterGrid, 1);
            var subjectsInnerGrid = new Grid();
            GridSubjects = new Grid();

            BusyIndicator2 = CreateBusyIndicator(70, AnimationType.Animation9);
            BusyIndicator2.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

            var subjectsContent = new Grid();
            subjectsContent.Children.Add(CreateNoDataGrid("IsThereDataForSubjects", inverter));

            var subjectsListGrid = new Grid();
            subjectsListGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereDataForSubjects");

            pullToRefreshSubjects = new SfPullToRefresh
            {
                ProgressBackgroundColor = Color.FromHex("#428BCA"),
                RefreshContentHeight = 50,
                RefreshContentWidth = 50
            };
            pullToRefreshSubjects.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsSubjectsRefreshing");
            pullToRefreshSubjects.Refreshing += pullToRefreshSubjects_Refreshing;
            pullToRefreshSubjects.TransitionMode = TransitionType.SlideOnTop;

            listView6 = new SfListView
            {
                Margin = new Thickness(0, 5, 0, 0),
                AllowGroupExpandCollapse = true
            };
            listView6.ItemTapped += ListviewSubjects_OnItemTapped;
            listView6.SetBinding(SfListView.ItemsSourceProperty, "ClassesList");

            var classesSource = new Syncfusion.DataSource.DataSource();
            classesSource.GroupDescriptors.Add(new Syncfusion.DataSource.GroupDescriptor { PropertyName = "ClassName" });
            listView6.SetValue(SfListView.DataSourceProperty, classesSource);

            var subjectsParents = new object[]
            {
                listView6, pullToRefreshSubjects, subjectsListGrid, subjectsContent, BusyIndicator2,
                GridSubjects, subjectsInnerGrid, subjectsOuterGrid, mainContent, pageGrid, this
            };

            var groupHeaderTemplate = new DataTemplate();
            var groupHeaderLoader = new SubjectGroupHeaderTemplate
            {
                parentValues = TemplateParents(groupHeaderTemplate, subjectsParents),
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)groupHeaderTemplate).LoadTemplate = groupHeaderLoader.LoadDataTemplate;
            listView6.GroupHeaderTemplate = groupHeaderTemplate;

            var itemTemplate = new DataTemplate();
            var itemLoader = new SubjectItemTemplate
            {
                parentValues = TemplateParents(itemTemplate, subjectsParents),
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemLoader.LoadDataTemplate;
            listView6.ItemTemplate = itemTemplate;

            var selectedItemTemplate = new DataTemplate();
            var selectedItemLoader = new SubjectSelectedItemTemplate
            {
                parentValues = TemplateParents(selectedItemTemplate, subjectsParents),
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)selectedItemTemplate).LoadTemplate = selectedItemLoader.LoadDataTemplate;
            listView6.SelectedItemTemplate = selectedItemTemplate;

            pullToRefreshSubjects.PullableContent = listView6;
            subjectsListGrid.Children.Add(pullToRefreshSubjects);
            subjectsContent.Children.Add(subjectsListGrid);
            BusyIndicator2.Content = subjectsContent;
            GridSubjects.Children.Add(BusyIndicator2);
            subjectsInnerGrid.Children.Add(GridSubjects);
            subjectsOuterGrid.Children.Add(subjectsInnerGrid);
            mainContent.Children.Add(subjectsOuterGrid);
            pageGrid.Children.Add(mainContent);

            detailsContent = new Grid();
            detailsContent.SetBinding(VisualElement.IsVisibleProperty, "IsDetailsVisible");

            var detailsGrid = new Grid
            {
                BackgroundColor = lightGray,
                RowSpacing = 0
            };
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = 48 });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = 25 });
            detailsGrid.RowDefinitions.Add(new RowDefinition());

            var toolbarGrid = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = lightGray,
                RowSpacing = 0
            };
            Grid.SetRow(toolbarGrid, 1);
            toolbarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 100 });
            toolbarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var addButton = new RadButton
            {
                BackgroundColor = Color.FromHex("#DC7803"),
                HeightRequest = 30,
                Text = "إضافة",
                TextColor = Color.White
            };
            Grid.SetColumn(addButton, 0);
            addButton.SetValue(RadButton.PaddingProperty, new Thickness(0));
            addButton.SetValue(Button.BorderRadiusProperty, 10);
            addButton.Clicked += addDoc_Click;
            addButton.SetValue(Button.FontFamilyProperty, (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"]);
            addButton.SetValue(Button.FontSizeProperty, Device.GetNamedSize(NamedSize.Micro, typeof(Button)));
            toolbarGrid.Children.Add(addButton);

            var loadingGrid = new Grid();
            Grid.SetColumn(loadingGrid, 1);
            LoadingImageBusyIndicator = CreateBusyIndicator(30, AnimationType.Animation7);
            var loadingLabelGrid = new Grid();
            LoadingImageLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            loadingLabelGrid.Children.Add(LoadingImageLabel);
            LoadingImageBusyIndicator.Content = loadingLabelGrid;
            loadingGrid.Children.Add(LoadingImageBusyIndicator);
            toolbarGrid.Children.Add(loadingGrid);
            detailsGrid.Children.Add(toolbarGrid);

            var detailsHeader = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            Grid.SetRow(detailsHeader, 0);
            AddHeaderDefinitions(detailsHeader);

            btnSubMenu = CreateHeaderButton(0, true, "GoBackCmd", "\uF00D", new Thickness(20, 0, 0, 0), LayoutOptions.Start);
            detailsHeader.Children.Add(btnSubMenu);
            detailsHeader.Children.Add(CreateHeaderSeparator(1));

            var filesTitleGrid = new Grid();
            Grid.SetRow(filesTitleGrid, 0);
            Grid.SetColumn(filesTitleGrid, 2);
            var filesTitle = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            filesTitle.SetBinding(Label.TextProperty, "FilesTitle");
            filesTitleGrid.Children.Add(filesTitle);
            detailsHeader.Children.Add(filesTitleGrid);
            detailsHeader.Children.Add(CreateHeaderSeparator(3));
            detailsHeader.Children.Add(CreateHeaderButton(4, false, "ChangeListDisplayCmd", "\uF00A", new Thickness(0), LayoutOptions.Center));
            detailsHeader.Children.Add(CreateHeaderLine());
            detailsGrid.Children.Add(detailsHeader);

            BusyIndicator = CreateBusyIndicator(70, AnimationType.Animation9);
            Grid.SetRow(BusyIndicator, 2);
            BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsDetailsBusy");

            var filesContent = new Grid();
            filesContent.Children.Add(CreateNoDataGrid("IsThereFilesData", inverter));

            var filesListGrid = new Grid();
            filesListGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereFilesData");

            listView = new RadListView
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            listView.SetBinding(RadListView.ItemsSourceProperty, "FilesList");
            listView.SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None;
            listView.ItemStyle = new ListViewItemStyle
            {
                BorderLocation = Telerik.XamarinForms.Common.Location.None,
                BorderWidth = 0
            };

            var fileItemTemplate = new DataTemplate();
            var fileItemLoader = new FileItemTemplate
            {
                parentValues = TemplateParents(fileItemTemplate, new object[]
                {
                    listView, filesListGrid, filesContent, BusyIndicator, detailsGrid, detailsContent, pageGrid, this
                }),
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)fileItemTemplate).LoadTemplate = fileItemLoader.LoadDataTemplate;
            listView.ItemTemplate = fileItemTemplate;

            filesListGrid.Children.Add(listView);
            filesContent.Children.Add(filesListGrid);
            BusyIndicator.Content = filesContent;
            detailsGrid.Children.Add(BusyIndicator);
            detailsContent.Children.Add(detailsGrid);
            pageGrid.Children.Add(detailsContent);

            // The named elements, as the XAML compiler registers them.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            foreach (var (name, element) in new (string, object)[] { ("mainContent", mainContent), ("GridSubjects", GridSubjects), ("BusyIndicator2", BusyIndicator2), ("pullToRefreshSubjects", pullToRefreshSubjects), ("listView6", listView6), ("detailsContent", detailsContent), ("LoadingImageBusyIndicator", LoadingImageBusyIndicator), ("LoadingImageLabel", LoadingImageLabel), ("btnSubMenu", btnSubMenu), ("BusyIndicator", BusyIndicator), ("listView", listView) })
                names.RegisterName(name, element);

            Content = pageGrid;
        }

        /// <summary>
        /// Builds the value array a template loader receives: the template itself at index 0, then
        /// the parents in the given order, innermost control first and the page last. For three
        /// parents the result has four slots.
        /// </summary>
        // The row-template loaders the lists above are built with: each hands its list a row
        // from one of the page's template builders.
        private sealed class SubjectGroupHeaderTemplate
        {
            internal object[] parentValues;
            internal HomeWorkPage root;
            /// <summary>
            /// Runs each time the list needs a new group header: it asks the page for a template
            /// and creates fresh content from it.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateGroupHeaderTemplate().CreateContent();
        }

        private sealed class SubjectItemTemplate
        {
            internal object[] parentValues;
            internal HomeWorkPage root;
            internal object LoadDataTemplate() => root.CreatePageItemTemplate().CreateContent();
        }

        private sealed class SubjectSelectedItemTemplate
        {
            internal object[] parentValues;
            internal HomeWorkPage root;
            /// <summary>
            /// Unlike the two loaders above, this one calls a static member of the page instead of
            /// going through root.
            /// </summary>
            internal object LoadDataTemplate() => CreatePageItemCell();
        }

        private sealed class FileItemTemplate
        {
            internal object[] parentValues;
            internal HomeWorkPage root;
            internal object LoadDataTemplate() => HomeWorkPage.LoadDataTemplate();
        }

        private static object[] TemplateParents(DataTemplate template, object[] parents)
        {
            // For example, the subjects list passes eleven parents, giving twelve slots with
            // listView6 at index 1 and the page at index 11.
            var values = new object[parents.Length + 1];
            values[0] = template;
            // The parents are copied starting at index 1, so slot 0 keeps the template.
            parents.CopyTo(values, 1);
            return values;
        }

        /// <summary>
        /// The indices used elsewhere match these columns: buttons go in 0 and 4, separators in 1
        /// and 3, and the title in 2.
        /// </summary>
        private static void AddHeaderDefinitions(Grid header)
        {
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            header.RowDefinitions.Add(new RowDefinition());
            // Inside the 48-high header row, the star row gets what the 2-high line row leaves: 48
            // − 2 = 46.
            header.RowDefinitions.Add(new RowDefinition { Height = 2 });
        }

        private static BoxView CreateHeaderSeparator(int column)
        {
            // Separators start hidden, so columns 1 and 3 keep their width of 1 but stay blank.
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

        private static BoxView CreateHeaderLine()
        {
            var line = new BoxView
            {
                BackgroundColor = Color.FromHex("#55BBD2"),
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(line, 1);
            Grid.SetColumn(line, 0);
            // Spanning all five columns from AddHeaderDefinitions makes the accent line run the
            // full header width.
            Grid.SetColumnSpan(line, 5);
            return line;
        }

        private static Grid CreateHeaderButton(int column, bool isVisible, string commandPath, string icon, Thickness iconMargin, LayoutOptions iconAlignment)
        {
            // In InitializeComponent, the list-display buttons in column 4 are hidden, and only
            // the details header's back button is visible.
            var button = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = isVisible
            };
            Grid.SetRow(button, 0);
            Grid.SetColumn(button, column);

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command path resolves against the inherited view model, so a single tap runs
            // that command.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            button.GestureRecognizers.Add(tap);

            var iconLabel = new Label
            {
                Margin = iconMargin,
                FontSize = 20,
                HorizontalOptions = iconAlignment,
                Text = icon,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            button.Children.Add(iconLabel);
            return button;
        }

        private static RadBusyIndicator CreateBusyIndicator(double size, AnimationType animationType)
        {
            var indicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = size,
                AnimationContentWidthRequest = size,
                AnimationType = animationType
            };
            // The spinner colour follows a nested view-model path, so each indicator built here
            // tracks the same primary colour.
            indicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            return indicator;
        }

        private static Grid CreateNoDataGrid(string dataFlagPath, IValueConverter inverter)
        {
            var noDataGrid = new Grid();
            // Through the negating converter, a flag of true hides this grid while the list grid
            // bound to the same flag shows, and false does the reverse.
            noDataGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding(dataFlagPath, converter: inverter));
            noDataGrid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            return noDataGrid;
        }
    }
}
