/*
 * Shows each school-management screen by swapping the content of one shared ContentView, and acts
 * as the shared view model that child screens get as a constructor argument. NavigateCmd builds a
 * NavigationItem, rebuilds the content through NavigateToPage and pushes the item on NavStack. The
 * to-do add and edit screens are shown without being pushed. GoBack first closes any open detail
 * or add panel on the current screen's view model; only then does it pop the stack and rebuild the
 * page below. The class also holds state that child screens reach through it: the StudentSetting,
 * busy and drawer flags, a navigation parameter and an HttpClient with a fixed base address.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Prism.Mvvm;
using Xamarin.Forms;
using MELVILIN.Models;
using Prism.Commands;
using Prism.Navigation;

using MELVILIN.Views.SchoolMgmt.Home;
using MELVILIN.Views.SchoolMgmt.ELearning;
using MELVILIN.Interfaces;
using System.Threading.Tasks;
using MELVILIN.Views.StudentV2.Email;
using MELVILIN.Views.SchoolMgmt.Classes;
using MELVILIN.Views.SchoolMgmt.PersonalInfo;
using MELVILIN.Models.DTO;
using MELVILIN.Views.SchoolMgmt.TasksAndFiles;
using MELVILIN.Views.SchoolMgmt.Exams;
using MELVILIN.Views.SchoolMgmt.TimeTable;
using MELVILIN.Views.SchoolMgmt.SchoolWallInfoFilesMoral;
using MELVILIN.Views.SchoolMgmt.MyWorry;
using MELVILIN.Views.SchoolMgmt.Behaviour;
using MELVILIN.Views.SchoolMgmt.Attendance;
using MELVILIN.Views.SchoolMgmt.Subject;

namespace MELVILIN.Views.SchoolMgmt.TeacherMaster
{
    /// <summary>
    /// Child view models are created with this instance, so its properties and commands work as the
    /// app-wide state they bind to and call.
    /// </summary>
    public class TeacherMasterPageViewModel : BindableBase
    {
        protected INavigationService NavigationService { get; private set; }

        /// <summary>
        /// stdSettings and its stdDetails must be non-null, because ProfileImage is read at once.
        /// Only an empty string is replaced by the default image; a null ProfileImage is left as it
        /// is. NavStack starts empty, so Back does nothing until NavigateCmd has pushed a first
        /// entry.
        /// </summary>
        public TeacherMasterPageViewModel(StudentSetting stdSettings, ContentView mainContent, INavigationService navigationService)
        {
            studentSetting = stdSettings;
            if(studentSetting.stdDetails.ProfileImage == "") studentSetting.stdDetails.ProfileImage = "https://mobapp.school.example/newsdefault.jpg";
            NavigationService = navigationService;
            MainContentView = mainContent;
            NavStack = new Stack<NavigationItem>();
            BackButtonColor = Color.LightGray;
            client = new HttpClient();
            client.BaseAddress = new Uri("https://mobapp.school.example");
        }




        /// <summary>
        /// Requests made with relative URIs resolve against the base address set in the
        /// constructor.
        /// </summary>
        public HttpClient client { get; set; }

        /// <summary>
        /// Starts light gray in the constructor and turns black once a forward navigation has
        /// pushed a page.
        /// </summary>
        private Color _BackButtonColor;
        public Color BackButtonColor
        {
            get { return _BackButtonColor; }
            set {
                SetProperty(ref _BackButtonColor, value);
            }
        }

        /// <summary>
        /// Only forward navigations to pages other than the to-do add and edit screens push here.
        /// After a normal navigation the top entry matches the page on screen, which GoBack relies
        /// on when it pops and peeks.
        /// </summary>
        public Stack<NavigationItem> NavStack { get; set; }
        /// <summary>
        /// GoBack branches on this page name. It is set together with every push, so it is non-null
        /// whenever NavStack has entries. After a Back it is a copy of the new top entry, not the
        /// same object.
        /// </summary>
        public NavigationItem CurrentPage { get; set; }

        private bool _IsBusy;

        public bool IsBusy
        {
            get { return _IsBusy; }

            set {
                SetProperty(ref _IsBusy, value);
            }
        }

        private bool _IsThereData;

        public bool IsThereData
        {
            get { return _IsThereData; }

            set
            {
                SetProperty(ref _IsThereData, value);
            }
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set
            {
                SetProperty(ref _title, value);
            }
        }

        /// <summary>
        /// Set to true only by DrawerOpenCmd. Every branch of NavigateToPage sets it back to false,
        /// so picking any screen closes the drawer.
        /// </summary>
        private bool _IsDrawerOpened;
        public bool IsDrawerOpened
        {
            get
            {
                return _IsDrawerOpened;
            }
            set
            {
                SetProperty(ref _IsDrawerOpened, value);
            }
        }

        /// <summary>
        /// GoBack casts this view's Content to ContentView and reads its BindingContext to reach
        /// the current screen's view model.
        /// </summary>
        private ContentView _MainContentView;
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

        private DelegateCommand _OpenEmailAppCmd;
        public DelegateCommand OpenEmailAppCmd =>
                _OpenEmailAppCmd ?? (_OpenEmailAppCmd = new DelegateCommand(ExecuteOpenEmailAppCmd));

        /// <summary>
        /// Hands a mailto URI for a fixed address to the platform, which opens whatever mail
        /// handler is installed.
        /// </summary>
        void ExecuteOpenEmailAppCmd()
        {
            string email = "contact@mail.example";
            Device.OpenUri(new Uri("mailto:" + email));
        }

        /// <summary>
        /// Lets views or child view models raise PropertyChanged for a named property of this
        /// shared model, for example after changing something inside studentSetting.
        /// </summary>
        public void RaisePropertyChangeFor(string prop)
        {
            this.RaisePropertyChanged(prop);
        }

        private DelegateCommand _GoBack;
        public DelegateCommand GoBack =>
                        _GoBack ?? (_GoBack = new DelegateCommand(ExecuteGoBack));

        /// <summary>
        /// A Back press is handled in layers: first a to-do editor, then an open panel on the
        /// current screen, and only then a real pop of NavStack. On the home screen it asks for
        /// confirmation and may close the app instead.
        /// </summary>
        async void ExecuteGoBack()
        {
            try
            {
                // An empty stack means no forward navigation has happened yet, so Back is ignored.
                if (NavStack.Count>0)
                {
                    // An add or edit to-do screen is shown but never pushed, so back shows again the
                    // page that opened it, which is still CurrentPage and the top of the stack.
                    if (MainContentView.Content is AddToDoListPage || MainContentView.Content is EditToDoListPage)
                    {
                        await NavigateToPage(CurrentPage);
                        return;
                    }
                    // Back never pops below the home page. Here it either closes the
                    // add-announcement panel or asks whether to leave the app.
                    if (CurrentPage.Page == "MainPage")
                    {
                        // The casts assume the hosted content is a ContentView whose
                        // BindingContext is a HomePageViewModel. The first Back hides the panel
                        // and clears its busy flag; only a second Back reaches the exit prompt.
                        if(((HomePageViewModel)((ContentView)MainContentView.Content).BindingContext).IsAddAnnouncmentVisible)
                        {
                            ((HomePageViewModel)((ContentView)MainContentView.Content).BindingContext).IsAddAnnouncmentVisible = false;
                            ((HomePageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDepartmentAddAnnouncementBusy = false;
                            return;
                        }
                        // The user's yes or no answer is awaited before anything else happens.
                        // Answering No leaves everything unchanged.
                        var result = await Application.Current.MainPage.DisplayAlert("!", "هل انت متاكد من الخروج?", "Yes", "No");
                        if (result == true)
                        {
                            // The app is closed through a platform-specific ICloseApplication
                            // service. The null-conditional call does nothing if no implementation
                            // is registered.
                            ICloseApplication closer = DependencyService.Get<ICloseApplication>();
                            closer?.closeApplication();
                        }
                        return;
                    }

                    else if (CurrentPage.Page == "ClassesPage")
                    {
                        // An open details panel is treated like one extra level of navigation. The
                        // first Back hides it and clears its busy flag, and the next Back leaves
                        // the page. The Attendance, Behaviour, Exams and Subject branches below
                        // follow the same pattern.
                        if (((ClassesPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsVisible)
                        {
                            ((ClassesPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsVisible = false;
                            ((ClassesPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsBusy = false;
                            return;
                        }
                    }
                    else if (CurrentPage.Page == "AttendancePage")
                    {
                        if (((AttendancePageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsVisible)
                        {
                            ((AttendancePageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsVisible = false;
                            ((AttendancePageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsBusy = false;
                            return;
                        }
                    }
                    else if (CurrentPage.Page == "BehaviourPage")
                    {
                        if (((BehaviourPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsVisible)
                        {
                            ((BehaviourPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsVisible = false;
                            ((BehaviourPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsBusy = false;
                            return;
                        }
                    }
                    else if (CurrentPage.Page == "ExamsPage")
                    {
                        if (((ExamsPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsVisible)
                        {
                            ((ExamsPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsVisible = false;
                            ((ExamsPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsBusy = false;
                            return;
                        }
                    }
                    else if (CurrentPage.Page == "SubjectPage")
                    {
                        if (((SubjectPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsVisible)
                        {
                            ((SubjectPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsVisible = false;
                            ((SubjectPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsDetailsBusy = false;
                            return;
                        }
                    }
                    else if (CurrentPage.Page == "SchoolWallInfoFilesMoralPage")
                    {
                        // For the wall screen the add-to-wall panel plays the same role: the first
                        // Back closes it and clears AddToWallIsBusy.
                        if (((SchoolWallInfoFilesMoralPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsAddToWallPnlVisible)
                        {
                            ((SchoolWallInfoFilesMoralPageViewModel)((ContentView)MainContentView.Content).BindingContext).IsAddToWallPnlVisible = false;
                            ((SchoolWallInfoFilesMoralPageViewModel)((ContentView)MainContentView.Content).BindingContext).AddToWallIsBusy = false;
                            return;
                        }
                    }
                    // Pop drops the entry for the screen being left, and Peek reads the one below
                    // it without removing it, so that screen stays on top as the new current
                    // entry. For example, with a stack of MainPage then ClassesPage, Pop removes
                    // ClassesPage and Peek returns MainPage, which remains on the stack. With only
                    // one entry, Back returns here and leaves the view and the stack as they were.
                    if (NavStack.Count < 2)
                        return;
                    NavigationItem prevPage = NavStack.Pop();
                    prevPage = NavStack.Peek();
                    // NavigateToPage selects the screen only by Page, so this Direction value does
                    // not change which view is built.
                    prevPage.Direction = "Back";
                    await NavigateToPage(prevPage);
                    // Only Page and PageType are copied, so the new CurrentPage keeps no
                    // Direction. Its name now matches the stack top, and the next Back branches on
                    // it.
                    CurrentPage = new NavigationItem { Page = prevPage.Page , PageType = prevPage.PageType};



                }


            }
            catch (Exception ex)
            {
            }
        }

        private DelegateCommand _DrawerOpenCmd;
        public DelegateCommand DrawerOpenCmd =>
                        _DrawerOpenCmd ?? (_DrawerOpenCmd = new DelegateCommand(ExecuteDrawerOpenCmd));

        /// <summary>
        /// Only opens the drawer. Closing happens as a side effect of navigating to any page.
        /// </summary>
        void ExecuteDrawerOpenCmd()
        {


            IsDrawerOpened = true;
        }



        private StudentSetting _studentSetting;

        /// <summary>
        /// The color commands change properties of this object in place rather than assigning a new
        /// instance, so the object stays the same.
        /// </summary>
        public StudentSetting studentSetting
        {
            get { return _studentSetting; }
            set { SetProperty(ref _studentSetting, value); }
        }






        private DelegateCommand<string> _NavigateCmd;
        public DelegateCommand<string> NavigateCmd =>
            _NavigateCmd ?? (_NavigateCmd = new DelegateCommand<string>(ExecuteNavigateCmd));

        /// <summary>
        /// The page string must match one of the names tested in NavigateToPage. An unknown name
        /// leaves the content as it was, yet it is still pushed and becomes CurrentPage. The
        /// content is replaced before the push, so CurrentPage still names the previous page while
        /// the new view is being built.
        /// </summary>
        async void ExecuteNavigateCmd(string page)
        {
            try
            {
                NavigationItem forwardPage = new NavigationItem { Page = page, PageType = "Main", Direction = "Forward" };
                await NavigateToPage(forwardPage);
                // The to-do add and edit screens are not pushed and leave CurrentPage unchanged.
                // Back from them therefore rebuilds the page that opened them instead of popping.
                if (page != "AddToDoListPage" && page != "EditToDoListPage")
                {
                    CurrentPage = new NavigationItem { Page = page, PageType = "Main", Direction = "Forward" };
                    NavStack.Push(CurrentPage);
                    // Black marks that at least one page is now on the stack.
                    BackButtonColor = Color.Black;
                }

            }
            catch (Exception ex)
            {
                var result = ex;
            }
        }


        /// <summary>
        /// Only the EditToDoListPage branch of NavigateToPage reads this value. It must be set
        /// before navigating there for the edit view model to receive the intended item.
        /// </summary>
        private object _NavParam;
        public object NavParam
        {
            get
            {
                return _NavParam;
            }
            set
            {
                SetProperty(ref _NavParam, value);
            }
        }

        /// <summary>
        /// Each call cancels running animations on the host and then matches the page name against
        /// an if-else chain. Every match closes the drawer and builds a new view with a new view
        /// model. Revisiting a screen, including through Back, starts it from scratch and keeps
        /// none of its earlier state.
        /// </summary>
        private async Task NavigateToPage(NavigationItem navpage)
        {
            this.MainContentView.CancelAnimations();
            if (navpage.Page == "MainPage")
            {
                IsDrawerOpened = false;
                // HomePage receives this model through its constructor, and no BindingContext is
                // assigned here. GoBack still expects that BindingContext to be a
                // HomePageViewModel.
                var cv = new MELVILIN.Views.SchoolMgmt.Home.HomePage(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "ELearningPage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.SchoolMgmt.ELearning.ELearningPage
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.ELearning.ELearningPageViewModel(this),
                };
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "TasksAndFilesPage")
            {
                IsDrawerOpened = false;
                // This screen receives the shared model twice: through its constructor and through
                // the view model set as its BindingContext.
                var cv = new MELVILIN.Views.SchoolMgmt.TasksAndFiles.TasksAndFilesPage(this)
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.TasksAndFiles.TasksAndFilesPageViewModel(this),
                };
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "AddToDoListPage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.SchoolMgmt.TasksAndFiles.AddToDoListPage
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.TasksAndFiles.AddToDoListPageViewModel(this),
                };
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "EditToDoListPage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.SchoolMgmt.TasksAndFiles.EditToDoListPage
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.TasksAndFiles.EditToDoListPageViewModel(this,NavParam),
                };
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "ClassesPage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.SchoolMgmt.Classes.ClassesPage
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.Classes.ClassesPageViewModel(this),
                };
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "ExamsPage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.SchoolMgmt.Exams.ExamsPage
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.Exams.ExamsPageViewModel(this),
                };
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "TimeTablePage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.SchoolMgmt.TimeTable.TimeTablePage
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.TimeTable.TimeTablePageViewModel(this),
                };
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "SchoolWallInfoFilesMoralPage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.SchoolMgmt.SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPage
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPageViewModel(this),
                };
                MainContentView.Content = cv;
            }

            else if (navpage.Page == "BehaviourPage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.SchoolMgmt.Behaviour.BehaviourPage
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.Behaviour.BehaviourPageViewModel(this),
                };
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "AttendancePage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.SchoolMgmt.Attendance.AttendancePage
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.Attendance.AttendancePageViewModel(this),
                };
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "MyWorryPage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.SchoolMgmt.MyWorry.MyWorryPage
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.MyWorry.MyWorryPageViewModel(this),
                };
                MainContentView.Content = cv;
            }



            else if (navpage.Page == "EmailPage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.StudentV2.Email.EmailPage
                {
                    BindingContext = new MELVILIN.Views.StudentV2.Email.EmailPageViewModel(null),
                };
                MainContentView.Content = cv;
            }

            else if (navpage.Page == "PersonalInfoPage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.SchoolMgmt.PersonalInfo.PersonalInfoPage
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.PersonalInfo.PersonalInfoPageViewModel(this),
                };
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "SubjectPage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.SchoolMgmt.Subject.SubjectPage
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.Subject.SubjectPageViewModel(this),
                };
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "AddWorryPage")
            {
                IsDrawerOpened = false;
                var cv = new MELVILIN.Views.SchoolMgmt.MyWorry.AddWorryPage
                {
                    BindingContext = new MELVILIN.Views.SchoolMgmt.MyWorry.AddWorryPageViewModel(this),
                };
                MainContentView.Content = cv;
            }

        }

        private DelegateCommand<string> _ChangePrimaryColorCmd;
        public DelegateCommand<string> ChangePrimaryColorCmd =>
            _ChangePrimaryColorCmd ?? (_ChangePrimaryColorCmd = new DelegateCommand<string>(ExecuteChangePrimaryColorCmd));

        /// <summary>
        /// Color.FromHex parses the string and the result is stored on the shared settings, so
        /// bound views see the new primary color.
        /// </summary>
        async void ExecuteChangePrimaryColorCmd(string colorHex)
        {
            studentSetting.PrimaryColor = Color.FromHex(colorHex);
        }

        private DelegateCommand<string> _ChangeMenuBgCmd;
        public DelegateCommand<string> ChangeMenuBgCmd =>
            _ChangeMenuBgCmd ?? (_ChangeMenuBgCmd = new DelegateCommand<string>(ExecuteChangeMenuBgCmd));

        async void ExecuteChangeMenuBgCmd(string colorHex)
        {
            studentSetting.MenuBgColor = Color.FromHex(colorHex);
            // The comparison is an exact string match. Only lowercase "#ffffff" gets the dark
            // foreground "#111111", while for example "#FFFFFF" or "#fff" leave a white menu with
            // white text.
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
