/*
 * Hosts a staff shell that swaps child views into a single ContentView and keeps its own back
 * stack of NavigationItem entries. NavigateCmd builds a forward item, NavigateToPage creates a new
 * view and view model for it, and the entry is then pushed onto NavStack and made CurrentPage.
 * GoBack first closes in-page panels on the home and wall pages, then pops the current entry and
 * re-shows the one below it. Child view models receive this instance, so the settings, HttpClient
 * and NavParam held here are shared with them, and NavParam must be set before the edit to-do
 * screen is opened.
 */
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Views.NonTeachingStaff.Home;
using MELVILIN.Views.NonTeachingStaff.MyWorry;
using MELVILIN.Views.NonTeachingStaff.PersonalInfo;
using MELVILIN.Views.NonTeachingStaff.SchoolWallInfoFilesMoral;
using MELVILIN.Views.NonTeachingStaff.TasksAndFiles;
using MELVILIN.Views.StudentV2.Email;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.NonTeachingStaff.TeacherMaster
{
	public partial class TeacherMasterPage : ContentPage
	{
	}

    public class TeacherMasterPageViewModel : Prism.Mvvm.BindableBase
    {
        private Color _BackButtonColor;
        private bool _IsBusy;
        private bool _IsThereData;
        private String _title;
        private bool _IsDrawerOpened;
        private ContentView _MainContentView;
        private DelegateCommand _OpenEmailAppCmd;
        private DelegateCommand _GoBack;
        private DelegateCommand _DrawerOpenCmd;
        private StudentSetting _studentSetting;
        private DelegateCommand<String> _NavigateCmd;
        private object _NavParam;
        private DelegateCommand<string> _ChangePrimaryColorCmd;
        private DelegateCommand<string> _ChangeMenuBgCmd;
        protected Prism.Navigation.INavigationService NavigationService { get; private set; }
        /// <summary>
        /// stdSettings and its stdDetails must be non-null, because the profile image is read
        /// straight away.
        /// </summary>
        public TeacherMasterPageViewModel(StudentSetting stdSettings, ContentView mainContent, Prism.Navigation.INavigationService navigationService)
        {
            // initial operations
            studentSetting = stdSettings;
            // Only an empty string is replaced with the default image address; a null ProfileImage
            // is left as it is.
            if (studentSetting.stdDetails.ProfileImage == "") studentSetting.stdDetails.ProfileImage = "https://portal.example/newsdefault.jpg";
            NavigationService = navigationService;
            MainContentView = mainContent;
            // The stack starts empty and CurrentPage starts null, so GoBack does nothing until a
            // first forward navigation has pushed an entry.
            NavStack = new Stack<NavigationItem>();
            // Gray until the first push through NavigateCmd turns it black; nothing in this class
            // sets it back to gray.
            BackButtonColor = Color.LightGray;
            client = new HttpClient()
            {
                BaseAddress = new Uri("https://portal.example")
            };
        }
        /// <summary>
        /// Created once per view model with a base address, so relative request paths resolve
        /// against that host.
        /// </summary>
        public HttpClient client { get; set; }
        public Color BackButtonColor
        {
            get { return _BackButtonColor; }
            set { SetProperty(ref _BackButtonColor, value); }
        }

        /// <summary>
        /// After a forward navigation, the top entry is the same object as CurrentPage. After Back,
        /// CurrentPage is a copy of the new top.
        /// </summary>
        public Stack<NavigationItem> NavStack { get; set; }
        public NavigationItem CurrentPage { get; set; }
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }
        public bool IsThereData
        {
            get { return _IsThereData; }
            set { SetProperty(ref _IsThereData, value); }
        }
        public String Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        public bool IsDrawerOpened
        {
            get { return _IsDrawerOpened; }
            set { SetProperty(ref _IsDrawerOpened, value); }
        }

        public ContentView MainContentView
        {
            get
            {
                return _MainContentView;
            }
            set
            {
                SetProperty(ref _MainContentView, value);
            }
        }
        /// <summary>
        /// Created on first access and then reused, so bindings always get the same command
        /// instance.
        /// </summary>
        public DelegateCommand OpenEmailAppCmd => _OpenEmailAppCmd
            ?? (_OpenEmailAppCmd = new DelegateCommand(ExecuteOpenEmailAppCmd));

        void ExecuteOpenEmailAppCmd()
        {
            string TO = "office@portal.example";
            // Hands a mailto URI to the platform, which opens whatever mail app is registered for
            // it.
            Device.OpenUri(new Uri("mailto:" + TO));
        }

        /// <summary>
        /// Exposes change notification to callers outside this class, since RaisePropertyChanged is
        /// protected in BindableBase.
        /// </summary>
        public void RaisePropertyChangeFor(string prop)
        {
            RaisePropertyChanged(prop);
        }

        public DelegateCommand GoBack => _GoBack
            ?? (_GoBack = new DelegateCommand(ExecuteGoBack));

        /// <summary>
        /// Any exception in this method is caught and ignored, including a failed cast on the
        /// view's binding context, so a failed Back press leaves the view and the stack unchanged.
        /// Example: the stack holds [MainPage, TasksAndFilesPage]. Back pops TasksAndFilesPage,
        /// peeks MainPage, shows the home view, and leaves the stack as [MainPage].
        /// </summary>
        async void ExecuteGoBack()
        {
            #region SuperClass GoBack
            try
            {
                // An empty stack ignores Back completely, including the in-page panel checks
                // below.
                if (NavStack.Count > 0)
                {
                    // An add or edit to-do screen is shown but never pushed, so back shows again the
                    // page that opened it, which is still CurrentPage and the top of the stack.
                    if (MainContentView.Content is AddToDoListPage || MainContentView.Content is EditToDoListPage)
                    {
                        await NavigateToPage(CurrentPage);
                        return;
                    }
                    if (CurrentPage.Page == "MainPage")
                    {
                        // The view is assumed to have a HomePageViewModel as its binding context.
                        // An open add-announcement panel is closed and its busy flag is cleared;
                        // the press is used up without changing the page.
                        if (((Home.HomePageViewModel)(MainContentView.Content).BindingContext).IsAddAnnouncmentVisible == true)
                        {
                            ((Home.HomePageViewModel)(MainContentView.Content).BindingContext).IsAddAnnouncmentVisible = false;
                            ((Home.HomePageViewModel)(MainContentView.Content).BindingContext).IsDepartmentAddAnnouncementBusy = false;
                            return;
                        }
                        else
                        {
                            // The app only closes when the user confirms; closer may be null on
                            // platforms with no ICloseApplication registered. Either way back
                            // stops here and the home page keeps its stack entry.
                            var result = await Application.Current.MainPage.DisplayAlert("!", "هل انت متاكد من الخروج?", "Yes", "No");
                            if (result == true)
                            {
                                var closer = DependencyService.Get<Interfaces.ICloseApplication>();

                                closer?.closeApplication();

                            }
                            return;
                        }
                    }

                    else
                    if (CurrentPage.Page == nameof(SchoolWallInfoFilesMoralPage))
                    {
                        // Same pattern for the wall page: an open add-to-wall panel only closes.
                        // If it is already hidden, control falls through to the stack pop below.
                        if (((MELVILIN.Views.NonTeachingStaff.SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPageViewModel)(MainContentView.Content).BindingContext).IsAddToWallPnlVisible == true)
                        {
                            ((MELVILIN.Views.NonTeachingStaff.SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPageViewModel)(MainContentView.Content).BindingContext).IsAddToWallPnlVisible = false;
                            ((MELVILIN.Views.NonTeachingStaff.SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPageViewModel)(MainContentView.Content).BindingContext).AddToWallIsBusy = false;
                            return;
                        }
                    }
                    // Drop the entry for the page being left, then peek (not pop) so the page
                    // shown next stays on the stack as the new top. With only one entry, Back
                    // returns here and leaves the view and the stack as they were.
                    if (NavStack.Count < 2)
                        return;
                    var prevPage = NavStack.Pop();
                    prevPage = NavStack.Peek();

                    // Changes the entry that stays on the stack, not a copy.
                    prevPage.Direction = "Back";
                    await NavigateToPage(prevPage);
                    // A new item with no Direction, so CurrentPage is no longer the same object as
                    // the stacked entry.
                    CurrentPage = new NavigationItem()
                    {
                        Page = prevPage.Page,
                        PageType = prevPage.PageType,
                    };

                }
            }
            catch (Exception)
            {
            }
            #endregion
        }

        public DelegateCommand DrawerOpenCmd => _DrawerOpenCmd
            ?? (_DrawerOpenCmd = new DelegateCommand(ExecuteDrawerOpenCmd));

        /// <summary>
        /// Opens the drawer; every branch of NavigateToPage closes it again.
        /// </summary>
        void ExecuteDrawerOpenCmd()
        {
            IsDrawerOpened = true;
        }

        public StudentSetting studentSetting
        {
            get { return _studentSetting; }
            set { SetProperty(ref _studentSetting, value); }
        }

        public DelegateCommand<String> NavigateCmd => _NavigateCmd
            ?? (_NavigateCmd = new DelegateCommand<String>(ExecuteNavigateCmd));

        /// <summary>
        /// Page names are compared as exact strings. A name that matches no branch leaves the view
        /// as it is, but it is still pushed and made CurrentPage, so the next Back pops it without
        /// a visible change. Opening the same page twice pushes two entries, and each Back removes
        /// one.
        /// </summary>
        async void ExecuteNavigateCmd(String page)
        {
            try
            {
                var forwardPage = new NavigationItem()
                {
                    Page = page,
                    PageType = "Main",
                    Direction = "Forward"
                };
                await NavigateToPage(forwardPage);

                // To-do screens are never pushed, so CurrentPage still names the page that opened
                // them, and GoBack re-shows that page.
                if (page != nameof(AddToDoListPage) && page!= nameof(EditToDoListPage) )
                {
                    CurrentPage = new NavigationItem()
                    {
                        Page = page
                        ,
                        PageType = "Main",
                        Direction = "Forward"
                    };

                    NavStack.Push(CurrentPage);
                    // Turns black on each push, after the first page has been added to the stack.
                    BackButtonColor = Color.Black;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// EditToDoListPageViewModel reads this when it is created, so it must be set before
        /// navigating to EditToDoListPage; a later change does not reach a view that is already
        /// shown.
        /// </summary>
        public object NavParam
        {
            get { return _NavParam; }
            set { SetProperty(ref _NavParam, value); }
        }

        /// <summary>
        /// Maps a page name to a view through an if-else chain on nameof values. Each match closes
        /// the drawer and builds a new view with a new view model, so no earlier view state is
        /// reused. The method contains no await, so it completes before it returns. An unknown name
        /// changes nothing except cancelling the animations.
        /// </summary>
        async Task NavigateToPage(NavigationItem navpage)
        {
            // Stops any running animation on the host before its content is replaced.
            MainContentView.CancelAnimations();
            if (navpage.Page == "MainPage")
            {
                IsDrawerOpened = false;
                // The home view gets this instance through its constructor, and no binding context
                // is assigned here.
                HomePage cv = new HomePage(this);
                MainContentView.Content = cv;
            }

            else if (navpage.Page == nameof(TasksAndFilesPage))
            {
                IsDrawerOpened = false;
                TasksAndFilesPage cv = new TasksAndFilesPage(this);
                // This view receives the shell both through its constructor and through its view
                // model.
                cv.BindingContext = new TasksAndFilesPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == nameof(AddToDoListPage))
            {
                IsDrawerOpened = false;
                AddToDoListPage cv = new AddToDoListPage();
                cv.BindingContext = new AddToDoListPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == nameof(EditToDoListPage))
            {
                IsDrawerOpened = false;
                EditToDoListPage cv = new EditToDoListPage();
                // The current NavParam is passed on when the view model is created.
                cv.BindingContext = new EditToDoListPageViewModel(this, NavParam);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == nameof(SchoolWallInfoFilesMoralPage))
            {
                IsDrawerOpened = false;
                SchoolWallInfoFilesMoralPage cv = new SchoolWallInfoFilesMoralPage();
                cv.BindingContext = new SchoolWallInfoFilesMoralPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == nameof(MyWorryPage))
            {
                IsDrawerOpened = false;
                MyWorryPage cv = new MyWorryPage();
                cv.BindingContext = new MyWorryPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == nameof(Survey.SurveyPage))
            {
                IsDrawerOpened = false;
                Survey.SurveyPage cv = new Survey.SurveyPage();
                cv.BindingContext = new Survey.SurveyPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == nameof(EmailPage))
            {
                IsDrawerOpened = false;
                EmailPage cv = new EmailPage();
                cv.BindingContext = new EmailPageViewModel(null);

                MainContentView.Content = cv;
            }

            else if (navpage.Page == nameof(PersonalInfoPage))
            {
                IsDrawerOpened = false;
                PersonalInfoPage cv = new PersonalInfoPage();
                cv.BindingContext = new PersonalInfoPageViewModel(this);
                MainContentView.Content = cv;

            }
            else if (navpage.Page == nameof(AddWorryPage))
            {
                IsDrawerOpened = false;
                AddWorryPage cv = new AddWorryPage();
                cv.BindingContext = new AddWorryPageViewModel(this);
                MainContentView.Content = cv;
            }


        }
        
        public DelegateCommand<string> ChangePrimaryColorCmd => _ChangePrimaryColorCmd
            ?? (_ChangePrimaryColorCmd = new DelegateCommand<string>(ExecuteChangePrimaryColorCmd));

        async void ExecuteChangePrimaryColorCmd(string colorHex)
        {
            // Changes the shared settings object, which every child view built with this instance
            // can reach.
            studentSetting.PrimaryColor = Color.FromHex(colorHex);
        }

        public DelegateCommand<string> ChangeMenuBgCmd => _ChangeMenuBgCmd
            ?? (_ChangeMenuBgCmd = new DelegateCommand<string>(ExecuteChangeMenuBgCmd));

        async void ExecuteChangeMenuBgCmd(string colorHex)
        {
            studentSetting.MenuBgColor = Color.FromHex(colorHex);

            // Only the exact lowercase "#ffffff" gets the dark foreground. For example, "#FFFFFF"
            // or "#fff" still gets white text on the menu.
            if (colorHex == "#ffffff")
            {
                studentSetting.MenuForeGroundColor = Color.FromHex("#111111");
            }
            else
            {
                studentSetting.MenuForeGroundColor = Color.FromHex("#ffffff");
            }


        }
    }

}
