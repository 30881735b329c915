/*
 * Builds the personal-info view in code: a fixed 48-unit header, an image row, and a busy-wrapped
 * area holding either a no-data message or a pull-to-refresh list. The bound IsThereData flag,
 * passed through the inverter for the message, shows exactly one of those two. Bindings resolve
 * against the binding context that Prism's locator is told to auto-wire. The list's header and
 * item content are built on demand by the nested loader classes. The fields are set only inside
 * InitializeComponent, so they stay null until it runs.
 */
using MELVILIN.Converters;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.PersonalInfo
{
    public partial class PersonalInfoPage : ContentView
    {
        Grid mainContent;
        Grid btnSubMenu;
        RadBusyIndicator LoadingImageBusyIndicator;
        Label LoadingImageLabel;
        SfPullToRefresh pullToRefresh;
        SfListView listView;

        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            var resources = new ResourceDictionary();
            resources.Add("inverter", inverter);
            Resources = resources;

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

            var headerGrid = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            headerGrid.RowDefinitions.Add(new RowDefinition());
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

            btnSubMenu = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = false
            };
            Grid.SetRow(btnSubMenu, 0);
            Grid.SetColumn(btnSubMenu, 0);
            var menuIcon = new Label
            {
                Margin = new Thickness(20, 0, 0, 0)
            };
            menuIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            menuIcon.FontSize = 20;
            menuIcon.HorizontalOptions = LayoutOptions.Start;
            menuIcon.Text = "\uF142";
            menuIcon.TextColor = Color.Black;
            menuIcon.VerticalOptions = LayoutOptions.Center;
            btnSubMenu.Children.Add(menuIcon);
            headerGrid.Children.Add(btnSubMenu);

            var leftSeparator = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            Grid.SetRow(leftSeparator, 0);
            Grid.SetColumn(leftSeparator, 1);
            headerGrid.Children.Add(leftSeparator);

            var titleHost = new Grid();
            Grid.SetRow(titleHost, 0);
            Grid.SetColumn(titleHost, 2);
            var titleLabel = new Label();
            titleLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, titleLabel);
            titleLabel.HorizontalOptions = LayoutOptions.Center;
            titleLabel.Text = "البيانات الشخصية";
            titleLabel.VerticalOptions = LayoutOptions.Center;
            titleHost.Children.Add(titleLabel);
            headerGrid.Children.Add(titleHost);

            var rightSeparator = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            Grid.SetRow(rightSeparator, 0);
            Grid.SetColumn(rightSeparator, 3);
            headerGrid.Children.Add(rightSeparator);

            var listDisplayButton = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = false
            };
            Grid.SetRow(listDisplayButton, 0);
            Grid.SetColumn(listDisplayButton, 4);
            var listDisplayTap = new TapGestureRecognizer();
            listDisplayTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChangeListDisplayCmd"));
            listDisplayTap.NumberOfTapsRequired = 1;
            listDisplayButton.GestureRecognizers.Add(listDisplayTap);
            var listDisplayIcon = new Label
            {
                Margin = new Thickness(0, 0, 0, 0)
            };
            listDisplayIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            listDisplayIcon.FontSize = 20;
            listDisplayIcon.HorizontalOptions = LayoutOptions.Center;
            listDisplayIcon.Text = "\uF00A";
            listDisplayIcon.TextColor = Color.Black;
            listDisplayIcon.VerticalOptions = LayoutOptions.Center;
            listDisplayButton.Children.Add(listDisplayIcon);
            headerGrid.Children.Add(listDisplayButton);

            var headerUnderline = new BoxView
            {
                BackgroundColor = Color.FromHex("#55BBD2"),
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(headerUnderline, 1);
            Grid.SetColumn(headerUnderline, 0);
            Grid.SetColumnSpan(headerUnderline, 5);
            headerGrid.Children.Add(headerUnderline);
            mainContent.Children.Add(headerGrid);

            var imageRow = new Grid();
            Grid.SetRow(imageRow, 1);
            imageRow.ColumnDefinitions.Add(new ColumnDefinition());
            imageRow.ColumnDefinitions.Add(new ColumnDefinition());

            var changeImageButton = new RadButton();
            Grid.SetColumn(changeImageButton, 1);
            changeImageButton.Margin = new Thickness(10, 10, 10, 0);
            changeImageButton.SetValue(RadButton.PaddingProperty, new Thickness(0));
            changeImageButton.BackgroundColor = Color.FromHex("#DC7803");
            changeImageButton.SetValue(Button.BorderRadiusProperty, 10);
            changeImageButton.Clicked += ChangeImage_Click;
            changeImageButton.FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"];
            changeImageButton.FontSize = Device.GetNamedSize(NamedSize.Micro, changeImageButton);
            changeImageButton.HeightRequest = 30;
            changeImageButton.Text = "تغير الصورة";
            changeImageButton.TextColor = Color.White;
            imageRow.Children.Add(changeImageButton);

            var imageBusyHost = new Grid();
            Grid.SetColumn(imageBusyHost, 0);
            LoadingImageBusyIndicator = new RadBusyIndicator();
            LoadingImageBusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, new Binding("MasterVM.studentSetting.PrimaryColor"));
            LoadingImageBusyIndicator.AnimationContentHeightRequest = 30;
            LoadingImageBusyIndicator.AnimationContentWidthRequest = 30;
            LoadingImageBusyIndicator.AnimationType = AnimationType.Animation7;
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
            imageBusyHost.Children.Add(LoadingImageBusyIndicator);
            imageRow.Children.Add(imageBusyHost);
            mainContent.Children.Add(imageRow);

            var mainBusyIndicator = new RadBusyIndicator();
            Grid.SetRow(mainBusyIndicator, 2);
            mainBusyIndicator.SetBinding(RadBusyIndicator.AnimationContentColorProperty, new Binding("MasterVM.studentSetting.PrimaryColor"));
            mainBusyIndicator.AnimationContentHeightRequest = 70;
            mainBusyIndicator.AnimationContentWidthRequest = 70;
            mainBusyIndicator.AnimationType = AnimationType.Animation9;
            mainBusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, new Binding("IsBusy"));

            var contentGrid = new Grid();
            var noDataGrid = new Grid();
            noDataGrid.SetBinding(IsVisibleProperty, new Binding("IsThereData", converter: inverter));
            var noDataLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "لا يوجد بيانات",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            noDataGrid.Children.Add(noDataLabel);
            contentGrid.Children.Add(noDataGrid);

            var refreshHost = new Grid();
            refreshHost.SetBinding(IsVisibleProperty, new Binding("IsThereData"));

            pullToRefresh = new SfPullToRefresh();
            pullToRefresh.SetBinding(SfPullToRefresh.IsRefreshingProperty, new Binding("IsRefreshing"));
            pullToRefresh.ProgressBackgroundColor = Color.FromHex("#428BCA");
            pullToRefresh.RefreshContentHeight = 50;
            pullToRefresh.RefreshContentWidth = 50;
            pullToRefresh.Refreshing += pullToRefresh_Refreshing;
            pullToRefresh.TransitionMode = TransitionType.Push;

            listView = new SfListView();
            listView.AutoFitMode = AutoFitMode.Height;
            listView.ItemSize = 100;
            listView.SetBinding(SfListView.ItemsSourceProperty, new Binding("ParentInfoList"));

            var headerTemplate = new DataTemplate();
            var headerLoader = new mc();
            headerLoader.parentValues = new object[] { headerTemplate, listView, pullToRefresh, refreshHost, contentGrid, mainBusyIndicator, mainContent, this };
            headerLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)headerTemplate).LoadTemplate = headerLoader.LoadDataTemplate;
            listView.HeaderTemplate = headerTemplate;

            var itemTemplate = new DataTemplate();
            var itemLoader = new md();
            itemLoader.parentValues = new object[] { itemTemplate, listView, pullToRefresh, refreshHost, contentGrid, mainBusyIndicator, mainContent, this };
            itemLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemLoader.LoadDataTemplate;
            listView.ItemTemplate = itemTemplate;

            pullToRefresh.PullableContent = listView;
            refreshHost.Children.Add(pullToRefresh);
            contentGrid.Children.Add(refreshHost);
            mainBusyIndicator.Content = contentGrid;
            mainContent.Children.Add(mainBusyIndicator);

            Content = mainContent;

            // The names the fields stand for, as the page's XAML registered them.
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("mainContent", mainContent);
            nameScope.RegisterName("btnSubMenu", btnSubMenu);
            nameScope.RegisterName("LoadingImageBusyIndicator", LoadingImageBusyIndicator);
            nameScope.RegisterName("LoadingImageLabel", LoadingImageLabel);
            nameScope.RegisterName("pullToRefresh", pullToRefresh);
            nameScope.RegisterName("listView", listView);
        }

        /// <summary>
        /// The list's header: the student's own details (studentPersonalInfo, the first record)
        /// above the parents' contacts.
        /// </summary>
        private sealed class mc
        {
            internal object[] parentValues;
            internal PersonalInfoPage root;

            internal object LoadDataTemplate()
            {
                var header = new StackLayout { Padding = new Thickness(8), Spacing = 4 };
                header.Children.Add(new Label { HorizontalOptions = LayoutOptions.End, Text = "المعلومات الشخصية" });
                foreach (var (caption, path) in new[] { ("الاسم", "Name"), ("الرقم المدني", "CivilId"), ("الصف", "Class"), ("الجنسية", "Nationality"), ("تاريخ الميلاد", "Dob") })
                {
                    var value = new Label { HorizontalTextAlignment = TextAlignment.End };
                    // The caption is built into the format string, so a bound value X renders as
                    // the caption followed by " : X".
                    value.SetBinding(Label.TextProperty, new Binding("studentPersonalInfo." + path, stringFormat: caption + " : {0}"));
                    header.Children.Add(value);
                }
                var parentsCaption = new Label { HorizontalOptions = LayoutOptions.End, Text = "ولي الامر" };
                // Hidden whenever IsThereParentData is false, while the student fields above stay
                // visible regardless.
                parentsCaption.SetBinding(IsVisibleProperty, "IsThereParentData");
                header.Children.Add(parentsCaption);
                return header;
            }
        }

        /// <summary>One parent's contact row (Name : Mobile), the row CreateContactTemplate builds.</summary>
        private sealed class md
        {
            internal object[] parentValues;
            internal PersonalInfoPage root;

            internal object LoadDataTemplate() => CreateContactTemplate().CreateContent();
        }
    }
}
