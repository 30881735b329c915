/*
 * Lets a parent pick one of their children from a list and log in on that child's behalf. The
 * constructor gives the Syncfusion list a row template built in code. Tapping a row rebuilds the
 * mainContent122 header grid for the chosen student, writes the student's user id into ChildID and
 * enables the login button. The login handler checks connectivity and form validation, then sends
 * a parent login request through a Refit client. It rejects missing, inactive or ended students,
 * and otherwise saves the returned user and navigates to the parent home page with it, toggling
 * LoginButton and BusyIndicator5 along the way.
 */
using System;
using System.Net.Http;
using FFImageLoading.Transformations;
using MELVILIN.CustomControls;
using MELVILIN.Helper;
using MELVILIN.Models;
using MELVILIN.Models.login;
using MELVILIN.Services.Teacher;
using MELVILIN.Views.Common.ErrorView;
using MELVILIN.Views.Parent.ParentMasterHome;
using Plugin.Connectivity;
using Prism.Navigation;
using Refit;
using Syncfusion.ListView.XForms;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Parent.ParentMaster
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParentMasterPage : ContentPage
    {
        public ParentMasterPage()
        {
            InitializeComponent();
            // The template can only be set after InitializeComponent, because listViewChilds is
            // created from the XAML there.
            listViewChilds.ItemTemplate = CreateChildItemTemplate();
        }

        /// <summary>
        /// The factory runs for each realized row, and the bindings use property names as strings,
        /// so renaming student_Full_Name, student_school_Name_ar or profile_Image on the model
        /// leaves those views empty instead of failing.
        /// </summary>
        DataTemplate CreateChildItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var fullNameLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), HorizontalTextAlignment = TextAlignment.End, TextColor = Color.White };
                fullNameLabel.SetBinding(Label.TextProperty, "student_Full_Name");

                var schoolNameLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), HorizontalTextAlignment = TextAlignment.End, TextColor = Color.White };
                schoolNameLabel.SetBinding(Label.TextProperty, "student_school_Name_ar");

                var childImage = new FFImageLoading.Forms.CachedImage()
                {
                    Aspect = Aspect.AspectFill,
                    WidthRequest = 70,
                    HeightRequest = 70,
                    DownsampleToViewSize = true,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Transformations =
                        {
                            new RoundedTransformation(60),
                            new CircleTransformation(10, "#ffffff")
                        },
                };
                childImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "profile_Image");

                // The three columns are 0, star and 120 wide, so the first column takes no space,
                // the names fill the middle and the image sits in a fixed 120-unit column on the
                // right; the 10-unit second row holds the separator added below.
                var itemGrid = new Grid
                {
                    BackgroundColor = Color.FromHex("#55BBD2"),
                    HeightRequest = 100,
                    RowSpacing = 0,
                    RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }, new RowDefinition { Height = new GridLength(10, GridUnitType.Absolute) } },
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(0, GridUnitType.Absolute) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(120, GridUnitType.Absolute) } }
                };

                // This empty stack sits in the zero-width first column and adds nothing visible.
                itemGrid.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Vertical, Spacing = 3, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10, 10, 10, 10)
                }.SetRow(0).SetColumn(0));
                itemGrid.Children.Add(new StackLayout
                {
                    Children =
                    {
                        fullNameLabel,
                        schoolNameLabel
                    }, Orientation = StackOrientation.Vertical, Spacing = 3, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10, 10, 10, 10)
                }.SetRow(0).SetColumn(1));
                itemGrid.Children.Add(childImage.SetRow(0).SetColumn(2));
                // The separator spans all three columns of the 10-unit bottom row, giving a stripe
                // under each child.
                itemGrid.Children.Add(new BoxView() { BackgroundColor = Color.FromHex("#589AAA"), HeightRequest = 10, }.SetRow(1).SetColumnSpan(3).SetColumn(0));

                return itemGrid;
            });
        }

        void ListViewChilds_ItemTapped(System.Object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // The as cast gives null when the tapped data is not a student, and
            // LoadChildBottomSheet handles that case.
            var tappedItem = e.ItemData as student;

            LoadChildBottomSheet(tappedItem);
        }

        void LoadChildBottomSheet(student tappedItem)
        {
            // On a null item only the button is disabled; the previous header and ChildID text
            // remain as they were.
            if(tappedItem==null)
            {
                LoginButton.IsEnabled = false;
                return;

            }

            var profileImage = new FFImageLoading.Forms.CachedImage()
            {
                Aspect = Aspect.Fill,
                WidthRequest = 70,
                HeightRequest = 70,
                DownsampleToViewSize = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Transformations =
                    {
                        new RoundedTransformation(60),
                        new CircleTransformation(10, "#ffffff")
                    },
            };
            // The source is set only for a non-empty profile_Image, so a child without one gets an
            // empty circle instead of a stale image.
            if (!String.IsNullOrEmpty(tappedItem?.profile_Image))
            {
                profileImage.Source = tappedItem.getStudentProfileImage();
            }


            // Clearing first, and replacing the row and column definitions below, means each tap
            // rebuilds the header instead of stacking views from earlier taps.
            mainContent122.Children.Clear();

            // These resource casts need ColorPrimaryParent and ColorParentAccent to hold Color
            // values, and the font size keys to hold double values.
            mainContent122.BackgroundColor = (Color)Application.Current.Resources["ColorPrimaryParent"];
            mainContent122.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }, new RowDefinition { Height = new GridLength(10, GridUnitType.Absolute) }};
            mainContent122.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(0, GridUnitType.Absolute) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(120, GridUnitType.Absolute) } };


            mainContent122.Children.Add(new StackLayout
            {
                Children =
                {
                    new Label{Text=tappedItem.student_Full_Name,FontSize= (double)Application.Current.Resources["SubHeader_FrontSize"],HorizontalTextAlignment = TextAlignment.Center,TextColor=Color.White}
                }, Orientation = StackOrientation.Vertical, Spacing = 3, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10, 10, 10, 10), }.SetRow(0).SetColumn(0));
            // The school name goes in the star-width middle column and the photo in the 120-unit
            // right column, matching the list row layout.
            mainContent122.Children.Add(new StackLayout
            {
                Children =
                {
                    new Label{Text=tappedItem.student_school_Name_ar,FontSize= (double)Application.Current.Resources["XSmallCardHeaderFontSize"],HorizontalTextAlignment = TextAlignment.Center,TextColor=Color.White}
                }, Orientation = StackOrientation.Vertical, Spacing = 3, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10, 10, 10, 10)
            }.SetRow(0).SetColumn(1));
            mainContent122.Children.Add(profileImage.SetRow(0).SetColumn(2));
            mainContent122.Children.Add(new BoxView() { BackgroundColor = (Color)Application.Current.Resources["ColorParentAccent"], HeightRequest = 10, }.SetRow(1).SetColumnSpan(3).SetColumn(0));

            BusyIndicator.IsBusy = false;
            // The required flag is off while the text is written and on again after it; when
            // user_Id is null, ChildID keeps whatever text it already had.
            ChildID.IsRequired = false;
            if (tappedItem.user_Id != null)
                ChildID.Text = tappedItem.user_Id;
            ChildID.IsRequired = true;


            // The button turns on only after a non-null student has filled the header and ChildID.
            LoginButton.IsEnabled = true;



        }



        async void LoginButton_ClickedAsync(object sender, EventArgs e)
        {
            // The connectivity check comes before the button is disabled, so an offline tap leaves
            // the button usable.
            if(!CrossConnectivity.Current.IsConnected)
            {
                DisplayToastMessage(Translate.no_internet_connection);
                return;
            }

            // Disabling before validation and the request blocks repeated taps while the call is
            // pending; each early return below turns it back on.
            LoginButton.IsEnabled = false;

            // Validation covers the controls inside mainContentView, where ChildID was marked as
            // required.
            if (!ValidateFormHelper.ValidaForm(this.mainContentView))
            {
                LoginButton.IsEnabled = true;
                return;
            }

            BusyIndicator5.IsBusy = true;

            try
            {
                // The request mixes the chosen child's id with app-wide state: the current
                // calendar and year, the logged-in parent's id, the app pin, location and device
                // type.
                ParentLoginRequestModel request = new ParentLoginRequestModel()
                {
                    StudentID = ChildID.Text,
                    ClandarDate = AppDate.CurrentClandarName.save,
                    StudyYear = AppDate.CurrentHijriYear.value,
                    ParentID = UserManager.CurrentUser.user.user_id,
                    AppStep = "Parent",
                    Pin = MyApplication.AppCenterPin,
                    Longitude = MyApplication.AppLongitude,
                    Latitude = MyApplication.AppLatitude,
                    DeviceToken = "1225141231",
                    DeviceType = MyApplication.UserDeviceType
                };

                // A new Refit client is created for each call. Non-success status codes reach the
                // general catch as Refit's ApiException, while HttpRequestException goes to the
                // server error page.
                UserResponse userResponse = await RestService.For<IClassService>(Config.APIEndpointUrl).ParentLogin(request);

                // A missing user and the two inactive checks below all show the same toast and
                // reset the button and indicator before returning.
                if (userResponse.user == null)
                {
                    DisplayToastMessage("Logon User not found");

                    LoginButton.IsEnabled = true;

                    BusyIndicator5.IsBusy = false;
                    return;
                }

                // The school colors are converted before the user object is saved and passed on,
                // so later pages receive the converted values.
                userResponse.user.school_Color_Primary = AppUtilities.GetColor(userResponse.user.school_Color_Primary);
                userResponse.user.school_Color_Accent = AppUtilities.GetColor(userResponse.user.school_Color_Accent);

                // This is an exact, case-sensitive string match, so any other status value passes
                // this check.
                if (userResponse.user.student_Status == "Inactive")
                {
                    DisplayToastMessage("Logon User not found");

                    LoginButton.IsEnabled = true;

                    BusyIndicator5.IsBusy = false;
                    return;
                }
                if (userResponse.user.user.is_Active == 0)
                {
                    DisplayToastMessage("Logon User not found");

                    LoginButton.IsEnabled = true;

                    BusyIndicator5.IsBusy = false;
                    return;
                }
                // Any non-null end date counts as termination, whatever its value, and is shown as
                // an alert instead of a toast.
                if (userResponse.user.student_end_Date != null)
                {
                    DisplayAlert(Translate.NotificationTitle, Translate.Student_Termanated_Message, Translate.OK);
                    LoginButton.IsEnabled = true;
                    BusyIndicator5.IsBusy = false;
                    return;
                }

                try
                {
                    // If saving or navigating throws, the inner catch shows a toast, and execution
                    // continues to the final indicator reset while the button stays disabled.
                    await App.SaveUserAsync(userResponse, MyApplication.ParentBasket);

                    var navigationParams = new NavigationParameters();

                    navigationParams.Add("UserResponse", userResponse);


                    // The leading slash makes Prism replace the whole navigation stack, so back
                    // navigation cannot return to this page.
                    await NavigationService.NavigateAsync("/Parent/Master/HomePage", navigationParams);



                }
                catch (Exception ex)
                {
                    DisplayToastMessage(Translate.SomthingWentWrong);
                }

            }
            catch (HttpRequestException exc)
            {
                // Network failures from the Refit call go to a separate server error page; every
                // other exception shows a toast and turns the button back on.
                await NavigationService.NavigateAsync("/ServerErrorView");
            }
            catch (Exception ex)
            {
                DisplayToastMessage(Translate.SomthingWentWrong);
                LoginButton.IsEnabled = true;
            }

            // Reached on success, after a handled navigation or save error, and after any other
            // exception, but not after the early returns, which reset the indicator themselves.
            BusyIndicator5.IsBusy = false;
        }

    }
}
