/*
 * Builds the personal-info view in code rather than XAML. The view is a three-row grid: a 48-unit
 * header, an auto-sized row with an image-change button beside a small busy indicator, and a busy
 * indicator that fills the rest. That indicator shows either a no-data message or a
 * pull-to-refresh stack of bound detail rows. Every binding path resolves against the autowired
 * view model's BindingContext.
 */
using MELVILIN.Converters;
using Prism.Mvvm;
using Prism.Navigation;
using Syncfusion.SfPullToRefresh.XForms;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.PersonalInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalInfoPage : ContentView
    {
        private Grid mainContent;
        private Grid btnSubMenu;
        /// <summary>
        /// Fields hold the controls that the button and pull-to-refresh handlers attached below may
        /// need to reach after construction.
        /// </summary>
        private RadBusyIndicator LoadingImageBusyIndicator;
        private Label LoadingImageLabel;
        private RadBusyIndicator BusyIndicator;
        private SfPullToRefresh pullToRefresh;

        /// <summary>
        /// The "inverter" resource must be added before the no-data grid is built, because that
        /// binding reads Resources["inverter"] directly and would throw if the key were absent.
        /// IsThereData drives two panels in opposite ways: the data grid binds it as is, and the
        /// no-data grid binds its negation, so exactly one panel is visible.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("inverter", new NegateBooleanConverter());
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            mainContent = new Grid
            {
                Padding = new Thickness(0, 0, 0, 12),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                RowSpacing = 0
            };
            mainContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            mainContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainContent.RowDefinitions.Add(new RowDefinition());

            // Header bar
            var header = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.RowDefinitions.Add(new RowDefinition());
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

            btnSubMenu = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = false
            };
            var subMenuIcon = new Label
            {
                Margin = new Thickness(20, 0, 0, 0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Start,
                Text = "\uF142",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            subMenuIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            btnSubMenu.Children.Add(subMenuIcon);
            header.Children.Add(btnSubMenu, 0, 0);

            header.Children.Add(CreateHeaderSeparator(), 1, 0);

            var titleGrid = new Grid();
            titleGrid.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                Text = "البيانات الشخصية",
                VerticalOptions = LayoutOptions.Center
            });
            header.Children.Add(titleGrid, 2, 0);

            header.Children.Add(CreateHeaderSeparator(), 3, 0);

            var listDisplayButton = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = false
            };
            var listDisplayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            listDisplayTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeListDisplayCmd");
            listDisplayButton.GestureRecognizers.Add(listDisplayTap);
            var listDisplayIcon = new Label
            {
                Margin = new Thickness(0),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF00A",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            listDisplayIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            listDisplayButton.Children.Add(listDisplayIcon);
            header.Children.Add(listDisplayButton, 4, 0);

            var accentLine = new BoxView
            {
                BackgroundColor = Color.FromHex("#55BBD2"),
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumnSpan(accentLine, 5);
            header.Children.Add(accentLine, 0, 1);

            mainContent.Children.Add(header, 0, 0);

            // Profile picture actions
            var imageGrid = new Grid();
            imageGrid.ColumnDefinitions.Add(new ColumnDefinition());
            imageGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var changeImageButton = new RadButton
            {
                Margin = new Thickness(10, 10, 10, 0),
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#DC7803"),
                BorderRadius = 10,
                FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"],
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                HeightRequest = 30,
                Text = "تغير الصورة",
                TextColor = Color.White
            };
            changeImageButton.Clicked += ChangeImage_Click;
            imageGrid.Children.Add(changeImageButton, 1, 0);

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
            var loadingImageContent = new Grid();
            loadingImageContent.Children.Add(LoadingImageLabel);
            LoadingImageBusyIndicator.Content = loadingImageContent;

            var loadingImageGrid = new Grid();
            loadingImageGrid.Children.Add(LoadingImageBusyIndicator);
            imageGrid.Children.Add(loadingImageGrid, 0, 0);

            mainContent.Children.Add(imageGrid, 0, 1);

            // Personal details
            BusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = AnimationType.Animation9
            };
            BusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

            var busyContent = new Grid();

            var noDataGrid = new Grid();
            noDataGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereData", converter: (IValueConverter)Resources["inverter"]));
            noDataGrid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            busyContent.Children.Add(noDataGrid);

            var dataGrid = new Grid();
            dataGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereData");

            pullToRefresh = new SfPullToRefresh
            {
                ProgressBackgroundColor = Color.FromHex("#428BCA"),
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop
            };
            pullToRefresh.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsRefreshing");
            pullToRefresh.Refreshing += pullToRefresh_Refreshing;

            var infoStack = new StackLayout { Spacing = 0 };
            var infoTitle = new StackLayout
            {
                Margin = new Thickness(0, 20, 14, 20),
                HorizontalOptions = LayoutOptions.End
            };
            infoTitle.Children.Add(new Label { Text = "المعلومات الشخصية" });
            infoStack.Children.Add(infoTitle);
            infoStack.Children.Add(CreateInfoRow("الاسم", "studentPersonalInfo.Name"));
            infoStack.Children.Add(CreateInfoRow("الرقم المدني", "studentPersonalInfo.CivilId"));
            infoStack.Children.Add(CreateInfoRow("القسم", "studentPersonalInfo.Department"));
            infoStack.Children.Add(CreateInfoRow("تاريخ الميلاد", "studentPersonalInfo.Dob"));

            pullToRefresh.PullableContent = infoStack;
            dataGrid.Children.Add(pullToRefresh);
            busyContent.Children.Add(dataGrid);
            BusyIndicator.Content = busyContent;

            mainContent.Children.Add(BusyIndicator, 0, 2);

            // The lists are named as a XAML page names its x:Name elements, so they can be reached by name.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            names.RegisterName("pullToRefresh", pullToRefresh);

            Content = mainContent;
        }

        /// <summary>
        /// Separators are created hidden, so for now they only occupy the 1-unit header columns
        /// beside the title.
        /// </summary>
        private static BoxView CreateHeaderSeparator()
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
        /// Each row nests grids to draw a frame: the outer grid gives an 8-unit side gutter, the
        /// grey border grid's 1-unit padding forms the outline, and the white cells grid sits
        /// inside it. Columns run right to left: a 4-unit accent strip, a 110-unit caption, an
        /// 8-unit colon, then the value filling the remaining width.
        /// </summary>
        private static View CreateInfoRow(string caption, string valuePath)
        {
            var row = new Grid
            {
                Padding = new Thickness(8, 0, 8, 0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HeightRequest = 40,
                RowSpacing = 0
            };
            var border = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromHex("#E4E4E4"),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            var cells = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0
            };
            cells.RowDefinitions.Add(new RowDefinition());
            cells.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cells.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
            cells.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
            cells.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });

            var captionCell = new StackLayout
            {
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            captionCell.Children.Add(new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.End,
                Text = caption,
                VerticalTextAlignment = TextAlignment.Center
            });
            cells.Children.Add(captionCell, 2, 0);

            var colonCell = new StackLayout
            {
                Margin = new Thickness(5, 0, 0, 5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            colonCell.Children.Add(new Label
            {
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ":",
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            });
            cells.Children.Add(colonCell, 1, 0);

            var valueCell = new StackLayout
            {
                Margin = new Thickness(5, 0, 0, 5),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            var valueLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path is relative to the inherited BindingContext, so "studentPersonalInfo.Dob"
            // reads the Dob property of the view model's studentPersonalInfo.
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            valueCell.Children.Add(valueLabel);
            cells.Children.Add(valueCell, 0, 0);

            // Column 3 is the 4-unit orange strip at the row's right edge.
            cells.Children.Add(new Grid { BackgroundColor = Color.FromHex("#FAB25D") }, 3, 0);

            border.Children.Add(cells);
            row.Children.Add(border);
            return row;
        }
    }
}
