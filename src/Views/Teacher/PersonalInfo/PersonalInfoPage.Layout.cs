/*
 * Builds the personal-info view entirely in code as a three-row grid: a 48-unit header, an
 * auto-height row with the change-image button and its loading indicator, and a content area. The
 * content area sits under a busy indicator bound to IsBusy. Inside it, IsThereData shows either a
 * no-data label (through the negating converter) or a pull-to-refresh stack of label/value rows.
 * Bindings use relative paths, so they resolve against the view model that Prism's
 * AutowireViewModel attaches. Named elements are registered in a name scope so they can be found
 * by name.
 */
using MELVILIN.Converters;
using Prism.Mvvm;
using Syncfusion.SfPullToRefresh.XForms;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.PersonalInfo
{
    public partial class PersonalInfoPage : ContentView
    {
        /// <summary>
        /// Root grid; its star-sized third row takes whatever height the header and image rows
        /// leave.
        /// </summary>
        Grid mainContent;
        /// <summary>
        /// Starts hidden and gets no tap handler in this layout.
        /// </summary>
        Grid btnSubMenu;
        SfPullToRefresh pullToRefresh;
        /// <summary>
        /// Covers both the no-data and data grids while IsBusy is true.
        /// </summary>
        RadBusyIndicator BusyIndicator;
        RadBusyIndicator LoadingImageBusyIndicator;
        Label LoadingImageLabel;

        /// <summary>
        /// The negating converter is stored in Resources under "inverter" before the no-data grid's
        /// binding uses it.
        /// </summary>
        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            Resources = new ResourceDictionary { { "inverter", inverter } };
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            mainContent = new Grid
            {
                Padding = new Thickness(0, 0, 0, 12),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                RowSpacing = 0
            };
            mainContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            mainContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainContent.RowDefinitions.Add(new RowDefinition());

            #region Header
            var header = new Grid { BackgroundColor = Color.White, ColumnSpacing = 0, RowSpacing = 0 };
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.RowDefinitions.Add(new RowDefinition());
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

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
            btnSubMenu = new Grid { BackgroundColor = Color.White, IsVisible = false };
            btnSubMenu.Children.Add(subMenuIcon);
            header.Children.Add(btnSubMenu, 0, 0);

            header.Children.Add(CreateHeaderSeparator(), 1, 0);

            var titleLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                Text = "البيانات الشخصية",
                VerticalOptions = LayoutOptions.Center
            };
            var titleGrid = new Grid();
            titleGrid.Children.Add(titleLabel);
            header.Children.Add(titleGrid, 2, 0);

            header.Children.Add(CreateHeaderSeparator(), 3, 0);

            var listDisplayButton = new Grid { BackgroundColor = Color.White, IsVisible = false };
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

            var headerLine = new BoxView
            {
                BackgroundColor = Color.FromHex("#55BBD2"),
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            header.Children.Add(headerLine, 0, 5, 1, 2);

            mainContent.Children.Add(header, 0, 0);
            #endregion

            #region Change Image
            var imageGrid = new Grid();
            imageGrid.ColumnDefinitions.Add(new ColumnDefinition());
            imageGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var changeImageButton = new RadButton
            {
                Margin = new Thickness(10, 10, 10, 0),
                BackgroundColor = Color.FromHex("#DC7803")
            };
            changeImageButton.SetValue(RadButton.PaddingProperty, new Thickness(0));
            changeImageButton.SetValue(Button.BorderRadiusProperty, 10);
            changeImageButton.Clicked += ChangeImage_Click;
            changeImageButton.FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"];
            changeImageButton.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button));
            changeImageButton.HeightRequest = 30;
            changeImageButton.Text = "تغير الصورة";
            changeImageButton.TextColor = Color.White;
            imageGrid.Children.Add(changeImageButton, 1, 0);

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

            LoadingImageBusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 30,
                AnimationContentWidthRequest = 30,
                AnimationType = AnimationType.Animation7
            };
            LoadingImageBusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            LoadingImageBusyIndicator.Content = loadingImageContent;

            var loadingImageGrid = new Grid();
            loadingImageGrid.Children.Add(LoadingImageBusyIndicator);
            imageGrid.Children.Add(loadingImageGrid, 0, 0);

            mainContent.Children.Add(imageGrid, 0, 1);
            #endregion

            #region Personal Info
            var noDataGrid = new Grid();
            noDataGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereData", converter: inverter));
            noDataGrid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });

            var infoStack = new StackLayout { Spacing = 0 };
            var infoTitleStack = new StackLayout
            {
                Margin = new Thickness(0, 20, 14, 20),
                HorizontalOptions = LayoutOptions.End
            };
            infoTitleStack.Children.Add(new Label { Text = "المعلومات الشخصية" });
            infoStack.Children.Add(infoTitleStack);
            infoStack.Children.Add(CreateInfoRow("الاسم", "studentPersonalInfo.Name"));
            infoStack.Children.Add(CreateInfoRow("الرقم المدني", "studentPersonalInfo.CivilId"));
            infoStack.Children.Add(CreateInfoRow("القسم", "studentPersonalInfo.Department"));
            infoStack.Children.Add(CreateInfoRow("تاريخ الميلاد", "studentPersonalInfo.Dob"));

            pullToRefresh = new SfPullToRefresh
            {
                ProgressBackgroundColor = Color.FromHex("#428BCA"),
                RefreshContentHeight = 50,
                RefreshContentWidth = 50
            };
            pullToRefresh.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsRefreshing");
            pullToRefresh.Refreshing += pullToRefresh_Refreshing;
            pullToRefresh.TransitionMode = TransitionType.SlideOnTop;
            pullToRefresh.PullableContent = infoStack;

            var dataGrid = new Grid();
            dataGrid.SetBinding(VisualElement.IsVisibleProperty, "IsThereData");
            dataGrid.Children.Add(pullToRefresh);

            var busyContent = new Grid();
            busyContent.Children.Add(noDataGrid);
            busyContent.Children.Add(dataGrid);

            BusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 70,
                AnimationContentWidthRequest = 70,
                AnimationType = AnimationType.Animation9
            };
            BusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, "MasterVM.studentSetting.PrimaryColor");
            BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");
            BusyIndicator.Content = busyContent;

            mainContent.Children.Add(BusyIndicator, 0, 2);
            #endregion

            // The named elements, as the XAML compiler registers them.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            foreach (var (name, element) in new (string, object)[] { ("mainContent", mainContent), ("btnSubMenu", btnSubMenu), ("pullToRefresh", pullToRefresh), ("BusyIndicator", BusyIndicator), ("LoadingImageBusyIndicator", LoadingImageBusyIndicator), ("LoadingImageLabel", LoadingImageLabel) })
                names.RegisterName(name, element);

            Content = mainContent;
        }

        /// <summary>
        /// Hidden by default; WidthRequest 1 matches the 1-unit separator columns of the header.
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
        /// Columns run value (star), colon (8), title (110), accent strip (4), placing the title on
        /// the right. For example, the path "studentPersonalInfo.Name" makes the value label show
        /// that property.
        /// </summary>
        private static View CreateInfoRow(string title, string valuePath)
        {
            var row = new Grid { BackgroundColor = Color.White, RowSpacing = 0 };
            row.RowDefinitions.Add(new RowDefinition());
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });

            var titleStack = new StackLayout
            {
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            titleStack.Children.Add(new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.End,
                Text = title,
                VerticalTextAlignment = TextAlignment.Center
            });
            row.Children.Add(titleStack, 2, 0);

            var colonStack = new StackLayout
            {
                Margin = new Thickness(5, 0, 0, 5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            colonStack.Children.Add(new Label
            {
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ":",
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            });
            row.Children.Add(colonStack, 1, 0);

            var valueLabel = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            // A missing or null path value leaves the label empty rather than failing.
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            var valueStack = new StackLayout
            {
                Margin = new Thickness(5, 0, 0, 5),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            valueStack.Children.Add(valueLabel);
            row.Children.Add(valueStack, 0, 0);

            row.Children.Add(new Grid { BackgroundColor = Color.FromHex("#FAB25D") }, 3, 0);

            // Padding 1 lets this gray background show as a 1-unit outline around the white row.
            var border = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromHex("#E4E4E4"),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            border.Children.Add(row);

            // HeightRequest 40 fixes every row's height, and horizontal padding 8 insets it from
            // the page edges.
            var container = new Grid
            {
                Padding = new Thickness(8, 0, 8, 0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HeightRequest = 40,
                RowSpacing = 0
            };
            container.Children.Add(border);
            return container;
        }
    }
}
