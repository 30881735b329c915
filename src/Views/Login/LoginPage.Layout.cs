/*
 * Builds the login page's visual tree in code. A login form, a credentials web panel and a privacy
 * web panel all sit in row 0 of one root grid, and their visibility is bound to ViewMode,
 * EditMode1 and EditMode. Controls bind by path to the auto-wired view model. At the end, every
 * field control is registered in the page's name scope under its field name, which matches the
 * names the show-password trigger is configured with.
 */
using System.Collections.Generic;
using MELVILIN.Controlsx;
using MELVILIN.Converters;
using MELVILIN.Triggers;
using MELVILIN.ViewModels.Login;
using Prism.Mvvm;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Login
{
    public partial class LoginPage : ContentPage
    {
        private static readonly Color AccentColor = Color.FromHex("#55BBD2");
        private static readonly Color HighlightColor = Color.FromHex("#398AFF");
        /// <summary>
        /// Used as both the help button's text and the credentials header title, so editing it
        /// changes both.
        /// </summary>
        private const string HelpText = "\u200B \u200Bللحصول على اسم\u200B المستخدم وكلمة السر اضغط هنا";

        private BoxView FakeAnimation;
        private Image Logo;
        private Label Ministry;
        private CustomEntry Email;
        private CustomEntry Password;
        /// <summary>
        /// EntryPassword and EntryText bind two-way to Password.Text, and only the hidden Password
        /// binds to UserPassword. Text typed into whichever one is shown therefore reaches the view
        /// model through Password.
        /// </summary>
        private CustomEntry EntryPassword;
        private CustomEntry EntryText;
        private Button ShowPasswordButton;
        private Image ShowPasswordButtonIcon;
        private Label lblAlert;
        private RadBusyIndicator BusyIndicator;
        /// <summary>
        /// Not added to the stack itself; it becomes BusyIndicator's content, which is bound to
        /// IsBusy.
        /// </summary>
        private RadButton LoginButton;
        private Grid logingrd;
        private BoxView SnapGrid;
        private Label lblEnter;
        private Grid mainContent122;
        private FormsWebView WebContent;
        private Grid mainContent1022;
        private FormsWebView WebContent_;
        private ActivityIndicator Spinner1;
        private BoxView Box1;

        private void InitializeComponent()
        {
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);

            var entryBorderStyle = new BorderStyle();
            entryBorderStyle.SetValue(BorderStyle.BorderColorProperty, HighlightColor);
            entryBorderStyle.SetValue(BorderStyle.BorderThicknessProperty, new Thickness(2d));
            entryBorderStyle.SetValue(BorderStyle.CornerRadiusProperty, 25d);

            var resources = new ResourceDictionary();
            resources.Add("EntryBorderStyle", entryBorderStyle);
            resources.Add("inverter", new NegateBooleanConverter());
            Resources = resources;

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var fontCairo = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"];
            var entryMediumSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry));
            var labelMicroSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
            var buttonMicroSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button));

            // Login view
            var loginStack = new StackLayout
            {
                Spacing = 0d,
                VerticalOptions = LayoutOptions.Start
            };

            FakeAnimation = new BoxView
            {
                BackgroundColor = Color.White,
                HeightRequest = 10d
            };
            loginStack.Children.Add(FakeAnimation);

            Logo = new Image
            {
                Margin = new Thickness(0d, 35d, 0d, 0d),
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromFile("Logo.png"),
                WidthRequest = 150d
            };
            loginStack.Children.Add(Logo);

            Ministry = new Label
            {
                Margin = new Thickness(0d, 20d, 0d, 0d),
                FontSize = 18d,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "الجهة النموذجية  \n المنصة النموذجية",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            loginStack.Children.Add(Ministry);

            Email = new CustomEntry
            {
                Margin = new Thickness(60d, 20d, 60d, 0d),
                FontFamily = fontCairo,
                FontSize = 12d,
                HeightRequest = 50d,
                HorizontalTextAlignment = TextAlignment.Center,
                IsEnabled = true,
                IsPassword = false,
                Placeholder = "اسم المستخدم",
                TextColor = Color.Black
            };
            Email.SetValue(CustomEntry.BorderColorProperty, AccentColor);
            Email.SetValue(CustomEntry.BorderWidthProperty, 2);
            Email.SetValue(CustomEntry.CornerRadiusProperty, 25d);
            Email.SetValue(CustomEntry.IsCurvedCornersEnabledProperty, true);
            Email.SetValue(CustomEntry.ReturnKeyTypeProperty, "Done");
            Email.SetBinding(Entry.TextProperty, "UserName");
            loginStack.Children.Add(Email);

            var passwordGrid = new Grid
            {
                HeightRequest = 70d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true
            };
            Grid.SetRow(passwordGrid, 0);
            Grid.SetColumn(passwordGrid, 0);

            Password = new CustomEntry
            {
                FontSize = entryMediumSize,
                Keyboard = Keyboard.Plain,
                Placeholder = "كلمة المرور",
                Margin = new Thickness(60d, 20d, 60d, 0d),
                HeightRequest = 50d,
                HorizontalTextAlignment = TextAlignment.Center,
                IsEnabled = true,
                IsPassword = true,
                IsVisible = false,
                TextColor = Color.Black
            };
            Grid.SetRow(Password, 0);
            Grid.SetColumn(Password, 0);
            Password.SetValue(CustomEntry.BorderColorProperty, AccentColor);
            Password.SetValue(CustomEntry.BorderWidthProperty, 2);
            Password.SetValue(CustomEntry.CornerRadiusProperty, 25d);
            Password.SetValue(CustomEntry.IsCurvedCornersEnabledProperty, true);
            Password.SetValue(CustomEntry.ReturnKeyTypeProperty, "Done");
            Password.SetBinding(Entry.TextProperty, "UserPassword");
            passwordGrid.Children.Add(Password);

            EntryPassword = new CustomEntry
            {
                Keyboard = Keyboard.Plain,
                Margin = new Thickness(60d, 20d, 60d, 0d),
                FontSize = entryMediumSize,
                HeightRequest = 50d,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };
            Grid.SetRow(EntryPassword, 0);
            Grid.SetColumn(EntryPassword, 0);
            EntryPassword.SetValue(CustomEntry.BorderColorProperty, AccentColor);
            EntryPassword.SetValue(CustomEntry.BorderWidthProperty, 2);
            EntryPassword.SetValue(CustomEntry.CornerRadiusProperty, 25d);
            EntryPassword.SetBinding(Entry.TextProperty, new Binding("Text", BindingMode.TwoWay, source: Password));
            passwordGrid.Children.Add(EntryPassword);

            EntryText = new CustomEntry
            {
                Keyboard = Keyboard.Plain,
                Placeholder = "كلمة المرور",
                Margin = new Thickness(60d, 20d, 60d, 0d),
                FontSize = entryMediumSize,
                HeightRequest = 50d,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = true,
                IsPassword = true
            };
            Grid.SetRow(EntryText, 0);
            Grid.SetColumn(EntryText, 0);
            EntryText.SetValue(CustomEntry.BorderColorProperty, AccentColor);
            EntryText.SetValue(CustomEntry.BorderWidthProperty, 2);
            EntryText.SetValue(CustomEntry.CornerRadiusProperty, 25d);
            EntryText.SetValue(CustomEntry.IsCurvedCornersEnabledProperty, true);
            EntryText.SetBinding(Entry.TextProperty, new Binding("Text", BindingMode.TwoWay, source: Password));
            passwordGrid.Children.Add(EntryText);

            var showPasswordGrid = new Grid
            {
                Margin = new Thickness(60d, 20d, 70d, 0d),
                HeightRequest = 27d,
                HorizontalOptions = LayoutOptions.End,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 35d
            };
            Grid.SetRow(showPasswordGrid, 0);
            Grid.SetColumn(showPasswordGrid, 0);

            var showPasswordMargin = new OnPlatform<Thickness>();
            showPasswordMargin.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = new Thickness(-4d, -6d, -4d, -6d) });
            showPasswordMargin.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = new Thickness(-4d, -6d, -4d, -6d) });

            ShowPasswordButton = new Button
            {
                BackgroundColor = Color.White,
                Margin = showPasswordMargin
            };
            ShowPasswordButton.Triggers.Add(new EventTrigger
            {
                Event = "Clicked",
                Actions =
                {
                    new ShowPasswordTriggerAction
                    {
                        EntryPasswordName = "EntryPassword",
                        EntryTextName = "EntryText",
                        IconImageName = "ShowPasswordButtonIcon"
                    }
                }
            });
            showPasswordGrid.Children.Add(ShowPasswordButton);

            ShowPasswordButtonIcon = new Image
            {
                HeightRequest = 25d,
                HorizontalOptions = LayoutOptions.Fill,
                InputTransparent = true,
                Source = ImageSource.FromFile("showpasswordicon.png"),
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 25d
            };
            showPasswordGrid.Children.Add(ShowPasswordButtonIcon);

            passwordGrid.Children.Add(showPasswordGrid);
            loginStack.Children.Add(passwordGrid);

            lblAlert = new Label
            {
                Margin = new Thickness(0d, 20d, 0d, 0d),
                FontSize = labelMicroSize,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblAlert.SetBinding(VisualElement.IsVisibleProperty, "AlertVisible");
            lblAlert.SetBinding(Label.TextProperty, "AlertText");
            loginStack.Children.Add(lblAlert);

            BusyIndicator = new RadBusyIndicator
            {
                Margin = new Thickness(60d, 20d, 60d, 0d),
                HeightRequest = 50d
            };
            BusyIndicator.SetValue(RadBusyIndicator.AnimationContentColorProperty, AccentColor);
            BusyIndicator.SetValue(RadBusyIndicator.AnimationContentHeightRequestProperty, 40d);
            BusyIndicator.SetValue(RadBusyIndicator.AnimationContentWidthRequestProperty, 40d);
            BusyIndicator.SetValue(RadBusyIndicator.AnimationTypeProperty, Telerik.XamarinForms.Primitives.AnimationType.Animation9);
            BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, "IsBusy");

            LoginButton = new RadButton
            {
                BackgroundColor = AccentColor,
                BorderColor = Color.White,
                BorderRadius = 25,
                FontFamily = fontCairo,
                HeightRequest = 50d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 1d,
                Text = "دخول",
                TextColor = Color.White
            };
            LoginButton.SetValue(RadButton.PaddingProperty, new Thickness(0d));
            LoginButton.SetBinding(Button.CommandProperty, "NavigateCmd");
            BusyIndicator.SetValue(RadBusyIndicator.ContentProperty, LoginButton);
            loginStack.Children.Add(BusyIndicator);

            logingrd = new Grid
            {
                IsVisible = false
            };

            SnapGrid = new BoxView
            {
                BackgroundColor = HighlightColor,
                HeightRequest = 10d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 10d
            };
            logingrd.Children.Add(SnapGrid);

            lblEnter = new Label
            {
                FontSize = 13d,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = true,
                Text = "جاري الدخول ..........",
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            logingrd.Children.Add(lblEnter);
            loginStack.Children.Add(logingrd);

            var rowOneGrid = new Grid();
            Grid.SetRow(rowOneGrid, 1);
            loginStack.Children.Add(rowOneGrid);

            var helpGrid = new Grid();
            Grid.SetRow(helpGrid, 2);

            // The credentials panel and the privacy panel are declared further down;
            // their bindings below are set once those panels exist.
            var helpButton = new RadButton
            {
                BackgroundColor = Color.White,
                BorderRadius = 10,
                FontFamily = fontCairo,
                FontSize = buttonMicroSize,
                HeightRequest = 30d,
                Text = HelpText,
                TextColor = Color.Blue
            };
            helpButton.SetValue(RadButton.PaddingProperty, new Thickness(0d));
            helpButton.SetBinding(Button.CommandParameterProperty, "ID");
            helpGrid.Children.Add(helpButton);
            loginStack.Children.Add(helpGrid);

            var rowThreeGrid = new Grid();
            Grid.SetRow(rowThreeGrid, 3);
            loginStack.Children.Add(rowThreeGrid);

            var rowFourGrid = new Grid();
            Grid.SetRow(rowFourGrid, 4);
            loginStack.Children.Add(rowFourGrid);

            var rowFiveGrid = new Grid();
            Grid.SetRow(rowFiveGrid, 5);
            loginStack.Children.Add(rowFiveGrid);

            var privacyGrid = new Grid();
            Grid.SetRow(privacyGrid, 6);

            var privacyButton = new RadButton
            {
                BackgroundColor = Color.White,
                BorderRadius = 10,
                FontFamily = fontCairo,
                FontSize = buttonMicroSize,
                HeightRequest = 30d,
                Text = "Privacy_Policy",
                TextColor = Color.Gray
            };
            privacyButton.SetValue(RadButton.PaddingProperty, new Thickness(0d));
            privacyButton.SetBinding(Button.CommandParameterProperty, "ID2");
            privacyGrid.Children.Add(privacyButton);
            loginStack.Children.Add(privacyGrid);

            var loginGrid = new Grid();
            Grid.SetRow(loginGrid, 0);
            loginGrid.SetBinding(VisualElement.IsVisibleProperty, "ViewMode");
            loginGrid.Children.Add(loginStack);

            // Credentials web panel
            mainContent122 = new Grid();
            Grid.SetRow(mainContent122, 0);
            mainContent122.SetBinding(VisualElement.IsVisibleProperty, "EditMode1");
            mainContent122.RowDefinitions.Add(new RowDefinition { Height = 48 });
            mainContent122.RowDefinitions.Add(new RowDefinition());

            var credentialsHeader = CreateHeader(HelpText, labelMicroSize);
            Grid.SetRow(credentialsHeader, 0);
            mainContent122.Children.Add(credentialsHeader);

            var credentialsWebGrid = new Grid();
            Grid.SetRow(credentialsWebGrid, 1);
            WebContent = new FormsWebView
            {
                Source = "https://lms.example/LMS.aspx"
            };
            credentialsWebGrid.Children.Add(WebContent);
            mainContent122.Children.Add(credentialsWebGrid);

            // Privacy policy web panel
            mainContent1022 = new Grid
            {
                Padding = new Thickness(0d, 0d, 0d, 12d),
                BackgroundColor = Color.White,
                RowSpacing = 0d
            };
            Grid.SetRow(mainContent1022, 0);
            mainContent1022.SetBinding(VisualElement.IsVisibleProperty, "EditMode");
            mainContent1022.RowDefinitions.Add(new RowDefinition { Height = 48 });
            mainContent1022.RowDefinitions.Add(new RowDefinition());

            var privacyHeader = CreateHeader("Privacy_policy", labelMicroSize);
            Grid.SetRow(privacyHeader, 0);
            mainContent1022.Children.Add(privacyHeader);

            var privacyWebGrid = new Grid();
            Grid.SetRow(privacyWebGrid, 1);
            WebContent_ = new FormsWebView
            {
                Source = "https://portal.example/Pages/privacy_policy.aspx"
            };
            privacyWebGrid.Children.Add(WebContent_);
            mainContent1022.Children.Add(privacyWebGrid);

            Spinner1 = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsEnabled = true,
                IsRunning = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(Spinner1, 1);
            Grid.SetColumn(Spinner1, 0);
            Spinner1.SetBinding(VisualElement.IsVisibleProperty, new Binding("Navigating", source: WebContent_));
            mainContent1022.Children.Add(Spinner1);

            Box1 = new BoxView
            {
                BackgroundColor = Color.FromHex("#002F2F2F"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(Box1, 1);
            Grid.SetColumn(Box1, 0);
            mainContent1022.Children.Add(Box1);

            helpButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.GoResponsepage", source: mainContent122));
            privacyButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.GoResponsepage2", source: mainContent1022));

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition());
            rootGrid.RowDefinitions.Add(new RowDefinition());
            rootGrid.Children.Add(loginGrid);
            rootGrid.Children.Add(mainContent122);
            rootGrid.Children.Add(mainContent1022);

            var scrollView = new ScrollView
            {
                BackgroundColor = Color.White,
                Content = rootGrid
            };
            Content = scrollView;

            nameScope.RegisterName("FakeAnimation", FakeAnimation);
            nameScope.RegisterName("Logo", Logo);
            nameScope.RegisterName("Ministry", Ministry);
            nameScope.RegisterName("Email", Email);
            nameScope.RegisterName("Password", Password);
            nameScope.RegisterName("EntryPassword", EntryPassword);
            nameScope.RegisterName("EntryText", EntryText);
            nameScope.RegisterName("ShowPasswordButton", ShowPasswordButton);
            nameScope.RegisterName("ShowPasswordButtonIcon", ShowPasswordButtonIcon);
            nameScope.RegisterName("lblAlert", lblAlert);
            nameScope.RegisterName("BusyIndicator", BusyIndicator);
            nameScope.RegisterName("LoginButton", LoginButton);
            nameScope.RegisterName("logingrd", logingrd);
            nameScope.RegisterName("SnapGrid", SnapGrid);
            nameScope.RegisterName("lblEnter", lblEnter);
            nameScope.RegisterName("mainContent122", mainContent122);
            nameScope.RegisterName("WebContent", WebContent);
            nameScope.RegisterName("mainContent1022", mainContent1022);
            nameScope.RegisterName("WebContent_", WebContent_);
            nameScope.RegisterName("Spinner1", Spinner1);
            nameScope.RegisterName("Box1", Box1);
        }

        /// <summary>
        /// Builds the title bar shared by both web panels as five columns sized 50, 1, star, 1 and
        /// 50 over a full row and a 2-unit row. The title goes in the star column and the close
        /// glyph in column 0.
        /// </summary>
        private static Grid CreateHeader(string title, double titleFontSize)
        {
            var header = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0d,
                RowSpacing = 0d
            };
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            header.RowDefinitions.Add(new RowDefinition());
            header.RowDefinitions.Add(new RowDefinition { Height = 2 });

            var separator = new BoxView
            {
                Margin = new Thickness(0d, 5d, 0d, 5d),
                BackgroundColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1d
            };
            // Column 1 is one unit wide and the separator starts hidden, so it takes no visible
            // space.
            Grid.SetRow(separator, 0);
            Grid.SetColumn(separator, 1);
            header.Children.Add(separator);

            var titleGrid = new Grid();
            Grid.SetRow(titleGrid, 0);
            Grid.SetColumn(titleGrid, 2);
            titleGrid.Children.Add(new Label
            {
                FontSize = titleFontSize,
                HorizontalOptions = LayoutOptions.Center,
                Text = title,
                VerticalOptions = LayoutOptions.Center
            });
            header.Children.Add(titleGrid);

            var closeGrid = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = true
            };
            Grid.SetRow(closeGrid, 0);
            Grid.SetColumn(closeGrid, 0);
            var closeTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The path resolves against the binding context the header inherits from its panel, so
            // GoStepBackCmd must exist on the page's view model.
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoStepBackCmd");
            closeGrid.GestureRecognizers.Add(closeTap);

            var closeLabel = new Label
            {
                Margin = new Thickness(20d, 0d, 0d, 0d),
                FontSize = 20d,
                HorizontalOptions = LayoutOptions.Start,
                Text = "\uF00D",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            // Set as a dynamic resource, so the font is looked up by key at runtime and follows
            // later changes to that resource.
            closeLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
            closeGrid.Children.Add(closeLabel);
            header.Children.Add(closeGrid);

            var bottomLine = new BoxView
            {
                BackgroundColor = AccentColor,
                HeightRequest = 2d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(bottomLine, 1);
            Grid.SetColumn(bottomLine, 0);
            // Spanning all five columns makes the accent line run the header's full width.
            Grid.SetColumnSpan(bottomLine, 5);
            header.Children.Add(bottomLine);

            return header;
        }
    }
}
