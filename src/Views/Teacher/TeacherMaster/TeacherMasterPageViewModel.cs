/*
 * Runs a teacher shell that keeps one host ContentView and swaps its content for section pages
 * chosen by name, alongside a drawer flag, back handling, theme colour commands and a mail link.
 * NavigateCmd builds the named page through NavigateToPage and pushes it onto NavStack as
 * CurrentPage. GoBack first closes any sub-panel open on the current section's view model, and
 * only then pops the stack and rebuilds the page beneath. Section view models are handed this
 * instance, so they share studentSetting, NavParam, the HttpClient and its property notifications.
 * NavParam is read when the edit to-do page is built, so it has to be set before navigating there.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfNavigationDrawer.XForms;
using Syncfusion.SfTabView.XForms;
using Prism.Mvvm;
using Prism.Logging;
using Prism.Navigation;
using System.Collections.Generic;
using Plugin.Share;
using Plugin.Share.Abstractions;
using MELVILIN.Models.DTO;
using MELVILIN.Interfaces;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Net.Http;
using MELVILIN.Services;
using MELVILIN.Models;
using Xam.Plugin.WebView.Abstractions;
using System.Net.Mail;

#pragma warning disable CS0108
namespace MELVILIN.Views.Teacher.TeacherMaster
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeacherMasterPage : ContentPage
    {
    }

    /// <summary>
    /// View model for the shell. The host view, the navigation stack and the current page live here
    /// rather than in Prism's navigation service, which is only stored.
    /// </summary>
    public class TeacherMasterPageViewModel : BindableBase
    {

        #region Properties

        private Color _BackButtonColor;
        private bool _IsBusy;
        private bool _IsThereData;
        private string _title;
        private bool _IsDrawerOpened;
        private ContentView _MainContentView;

        /// <summary>
        /// BaseAddress is set in the constructor, so relative request paths sent through this
        /// client resolve against it. The setter is public, so other code can replace the client.
        /// </summary>
        public System.Net.Http.HttpClient client { get; set; }

        protected INavigationService NavigationService { get; private set; }

        public Color BackButtonColor
        {
            get => _BackButtonColor;
            set => SetProperty(ref _BackButtonColor, value);
        }
        /// <summary>
        /// Each entry is a section pushed by ExecuteNavigateCmd, and the top is the section on
        /// screen. Pushing the same name twice stores two entries, so Back then rebuilds that
        /// section once before moving further back.
        /// </summary>
        public Stack<NavigationItem> NavStack { get; set; }
        /// <summary>
        /// Set on forward navigation and again after each pop in ExecuteGoBack. It is null until
        /// the first NavigateCmd runs, and GoBack reads it only after checking that NavStack is
        /// non-empty.
        /// </summary>
        public NavigationItem CurrentPage { get; set; }
        public bool IsBusy
        {
            get => _IsBusy;
            set => SetProperty(ref _IsBusy, value);
        }
        public bool IsThereData
        {
            get => _IsThereData;
            set => SetProperty(ref _IsThereData, value);
        }
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
        public bool IsDrawerOpened
        {
            get => _IsDrawerOpened;
            set => SetProperty(ref _IsDrawerOpened, value);
        }

        public ContentView MainContentView
        {
            get => _MainContentView;
            set => SetProperty(ref _MainContentView, value);
        }
        #endregion
        /// <summary>
        /// The order matters: studentSetting is assigned first because its profile image is patched
        /// on the same line, and NavStack exists before any command can push to it.
        /// </summary>
        public TeacherMasterPageViewModel(StudentSetting stdSettings, ContentView mainContent, INavigationService navigationService)
        {
            // Only an exactly empty ProfileImage string is replaced by the default picture
            // address. A null value fails the == "" test and is left as it is.
            studentSetting = stdSettings; if (studentSetting.stdDetails.ProfileImage == "") studentSetting.stdDetails.ProfileImage = "https://mobapp.school.example/newsdefault.jpg";
            NavigationService = navigationService;
            MainContentView = mainContent;
            NavStack = new Stack<NavigationItem>();
            // LightGray is the colour before any forward navigation, and ExecuteNavigateCmd
            // switches it to Black. Nothing shown here sets it back to LightGray, even when the
            // stack drops to one entry.
            BackButtonColor = Color.LightGray;
            client = new HttpClient();
            client.BaseAddress = new Uri("https://mobapp.school.example");
        }

        #region Commands

        #region  OpenEmailAppCmd
        Prism.Commands.DelegateCommand _OpenEmailAppCmd;
        public Prism.Commands.DelegateCommand OpenEmailAppCmd => _OpenEmailAppCmd ?? (_OpenEmailAppCmd = new Prism.Commands.DelegateCommand(ExecuteOpenEmailAppCmd));
        /// <summary>
        /// Hands a mailto URI to the platform, which opens whatever mail app is registered. No
        /// subject or body is added.
        /// </summary>
        void ExecuteOpenEmailAppCmd()
        {
            string emailL = "contact@mail.example";
            Device.OpenUri(new Uri("mailto:" + emailL));
        }
        #endregion

        /// <summary>
        /// RaisePropertyChanged is protected in BindableBase. This public wrapper lets the section
        /// view models, which hold a reference to this instance, refresh bindings on shared
        /// properties such as studentSetting.
        /// </summary>
        public void RaisePropertyChangeFor(string prop)
        {
            RaisePropertyChanged(prop);
        }

        #region Go Back

        Prism.Commands.DelegateCommand _GoBack;
        public Prism.Commands.DelegateCommand GoBack => _GoBack ?? (_GoBack = new Prism.Commands.DelegateCommand(ExecuteGoBack));
        /// <summary>
        /// Back is handled in layers: to-do screens return to their opener, and an open panel
        /// inside the current section is closed. Only when neither applies does the stack pop. Each
        /// early return leaves NavStack and CurrentPage untouched.
        /// </summary>
        async void ExecuteGoBack()
        {
            try
            {
                // With an empty stack nothing has been navigated yet and CurrentPage is still
                // null, so the whole handler is skipped.
                if (NavStack.Count > 0)
                {
                    // An add or edit to-do screen is shown but never pushed, so back shows again the
                    // page that opened it, which is still CurrentPage and the top of the stack.
                    if (MainContentView.Content is TasksAndFiles.AddToDoListPage || MainContentView.Content is TasksAndFiles.EditToDoListPage)
                    {
                        await NavigateToPage(CurrentPage);
                        return;
                    }
                    // The home section never pops. Back either hides its add-announcement panel or
                    // asks whether to leave the app, and both paths return.
                    if (CurrentPage.Page == "MainPage")
                    {
                        // The cast assumes the hosted content was built by NavigateToPage for
                        // MainPage, whose HomePage receives this view model and sets up its own
                        // binding context.
                        if (((Home.HomePageViewModel)MainContentView.Content.BindingContext).IsAddAnnouncmentVisible)
                        {
                            ((Home.HomePageViewModel)MainContentView.Content.BindingContext).IsAddAnnouncmentVisible = false;
                            ((Home.HomePageViewModel)MainContentView.Content.BindingContext).IsDepartmentAddAnnouncementBusy = false;
                            return;
                        }
                        else
                        {
                            // close the application

                            bool result = await Application.Current.MainPage.DisplayAlert("!", "هل انت متاكد من الخروج?", "Yes", "No");
                            // on 'yes', close the applicqation
                            if (result == true)
                            {

                                // The exit is done by a platform service from DependencyService.
                                // If no implementation is registered, the null-conditional call
                                // does nothing and the app stays open.
                                ICloseApplication closer = DependencyService.Get<ICloseApplication>();
                                closer?.closeApplication();
                            }
                            return;
                        }
                    }
                    // Each section check below follows the same pattern. If the section's overlay
                    // flag is true, it is cleared together with that panel's busy flag, and the
                    // method returns so the section stays on screen.
                    if (CurrentPage.Page == "ClassesPage")
                    {
                        if (((MELVILIN.Views.Teacher.Classes.ClassesPageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible)
                        {
                            ((MELVILIN.Views.Teacher.Classes.ClassesPageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible = false;
                            ((MELVILIN.Views.Teacher.Classes.ClassesPageViewModel)MainContentView.Content.BindingContext).IsDetailsBusy = false;
                            return;
                        }
                    }
                    else if (CurrentPage.Page == "AttendancePage")
                    {
                        if (((MELVILIN.Views.Teacher.Attendance.AttendancePageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible)
                        {
                            ((MELVILIN.Views.Teacher.Attendance.AttendancePageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible = false;
                            ((MELVILIN.Views.Teacher.Attendance.AttendancePageViewModel)MainContentView.Content.BindingContext).IsDetailsBusy = false;
                            return;
                        }
                    }
                    else if (CurrentPage.Page == "BehaviourPage")
                    {
                        // The behaviour section has two panels. The add panel is checked first, so
                        // with both open, the first Back closes only the add panel and a second
                        // Back closes the details.
                        if (((MELVILIN.Views.Teacher.Behaviour.BehaviourPageViewModel)MainContentView.Content.BindingContext).IsAddBehaviourVisible)
                        {
                            ((MELVILIN.Views.Teacher.Behaviour.BehaviourPageViewModel)MainContentView.Content.BindingContext).IsAddBehaviourVisible = false;
                            ((MELVILIN.Views.Teacher.Behaviour.BehaviourPageViewModel)MainContentView.Content.BindingContext).IsAddBehaviourBusy = false;
                            return;
                        }
                        else if (((MELVILIN.Views.Teacher.Behaviour.BehaviourPageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible)
                        {
                            ((MELVILIN.Views.Teacher.Behaviour.BehaviourPageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible = false;
                            ((MELVILIN.Views.Teacher.Behaviour.BehaviourPageViewModel)MainContentView.Content.BindingContext).IsDetailsBusy = false;
                            return;
                        }
                    }
                    else if (CurrentPage.Page == "DepartmentPage")
                    {
                        if (((MELVILIN.Views.Teacher.Department.DepartmentPageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible)
                        {
                            ((MELVILIN.Views.Teacher.Department.DepartmentPageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible = false;
                            ((MELVILIN.Views.Teacher.Department.DepartmentPageViewModel)MainContentView.Content.BindingContext).IsDetailsBusy = false;
                            return;
                        }
                    }
                    else if (CurrentPage.Page == "ExamsPage")
                    {
                        if (((MELVILIN.Views.Teacher.Exams.ExamsPageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible)
                        {
                            ((MELVILIN.Views.Teacher.Exams.ExamsPageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible = false;
                            ((MELVILIN.Views.Teacher.Exams.ExamsPageViewModel)MainContentView.Content.BindingContext).IsDetailsBusy = false;
                            return;
                        }
                    }
                    else if (CurrentPage.Page == "HomeWorkPage")
                    {
                        if (((MELVILIN.Views.Teacher.HomeWork.HomeWorkPageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible)
                        {
                            ((MELVILIN.Views.Teacher.HomeWork.HomeWorkPageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible = false;
                            ((MELVILIN.Views.Teacher.HomeWork.HomeWorkPageViewModel)MainContentView.Content.BindingContext).IsDetailsBusy = false;
                            return;
                        }
                    }
                    else if (CurrentPage.Page == "SubjectPage")
                    {
                        if (((MELVILIN.Views.Teacher.Subject.SubjectPageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible)
                        {
                            ((MELVILIN.Views.Teacher.Subject.SubjectPageViewModel)MainContentView.Content.BindingContext).IsDetailsVisible = false;
                            ((MELVILIN.Views.Teacher.Subject.SubjectPageViewModel)MainContentView.Content.BindingContext).IsDetailsBusy = false;
                            return;
                        }
                    }
                    else if (CurrentPage.Page == "SchoolWallInfoFilesMoralPage")
                    {
                        // Sections not listed here, such as TimeTablePage or SurveyPage, have no
                        // panel check and go straight to the pop below.
                        if (((MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPageViewModel)MainContentView.Content.BindingContext).IsAddToWallPnlVisible)
                        {
                            ((MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPageViewModel)MainContentView.Content.BindingContext).IsAddToWallPnlVisible = false;
                            ((MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPageViewModel)MainContentView.Content.BindingContext).AddToWallIsBusy = false;
                            return;
                        }
                    }
                    // Pop removes the section being left and Peek reads the one beneath it without
                    // removing it. That keeps the top of the stack equal to the section on screen.
                    // With only one entry, Back returns here and leaves the view and the stack as
                    // they were.
                    if (NavStack.Count < 2)
                        return;
                    NavigationItem prevPage = NavStack.Pop();
                    // Example: after NavigateCmd("MainPage") and then NavigateCmd("ClassesPage"),
                    // the stack is [MainPage, ClassesPage]. Back pops ClassesPage, peeks MainPage
                    // and rebuilds a fresh HomePage, leaving [MainPage].
                    prevPage = NavStack.Peek();
                    // This marks the entry that stays on the stack, because Peek returns the
                    // stored object and not a copy. NavigateToPage does not read Direction.
                    prevPage.Direction = "Back";
                    await NavigateToPage(prevPage);
                    // CurrentPage becomes a new item rather than the stack entry, so its Direction
                    // is null and later changes to it do not touch the stack.
                    CurrentPage = new NavigationItem { Page = prevPage.Page, PageType = prevPage.PageType };
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region DrawerOpenCmd

        Prism.Commands.DelegateCommand _DrawerOpenCmd;
        public Prism.Commands.DelegateCommand DrawerOpenCmd => _DrawerOpenCmd ?? (_DrawerOpenCmd = new Prism.Commands.DelegateCommand(ExecuteDrawerOpenCmd));
        /// <summary>
        /// Only sets the bound flag. Every branch of NavigateToPage sets it back to false when a
        /// section is opened.
        /// </summary>
        void ExecuteDrawerOpenCmd()
        {
            IsDrawerOpened = true;
        }
        #endregion

        #region NavigateCmd

        StudentSetting _studentSetting;
        /// <summary>
        /// Shared with every section view model through this instance. The colour commands below
        /// write into it, so bindings on its members update the whole shell.
        /// </summary>
        public StudentSetting studentSetting
        {
            get => _studentSetting;
            set => SetProperty(ref _studentSetting, value);
        }

        Prism.Commands.DelegateCommand<string> _NavigateCmd;
        public Prism.Commands.DelegateCommand<string> NavigateCmd => _NavigateCmd ?? (_NavigateCmd = new Prism.Commands.DelegateCommand<string>(ExecuteNavigateCmd));
        /// <summary>
        /// The page is shown before it is pushed. If building it throws, the catch skips the push,
        /// so NavStack and CurrentPage still describe the previous section.
        /// </summary>
        async void ExecuteNavigateCmd(string page)
        {
            try
            {
                // PageType is always "Main" for pages opened from here. The drawer or a section
                // view model passes a page name that must match a branch in NavigateToPage.
                NavigationItem forwardPage = new NavigationItem { Page = page, PageType = "Main", Direction = "Forward" };
                await NavigateToPage(forwardPage);
                // The to-do add and edit screens are shown but never pushed or made current. Back
                // from them returns to the section that opened them.
                if (page != "AddToDoListPage" && page != "EditToDoListPage")
                {
                    CurrentPage = new NavigationItem { Page = page, PageType = "Main", Direction = "Forward" }; NavStack.Push(CurrentPage);
                    // Any forward navigation, including a return to MainPage, turns the back
                    // button black.
                    BackButtonColor = Color.Black;
                }
            }
            catch (Exception)
            {
            }
        }

        Object _NavParam;
        /// <summary>
        /// Holds an argument for the next page built. Only the EditToDoListPage branch reads it, at
        /// the moment its view model is created, and nothing here clears it afterwards.
        /// </summary>
        public Object NavParam
        {
            get => _NavParam;
            set => SetProperty(ref _NavParam, value);
        }

        /// <summary>
        /// Matches the page name against a fixed set of strings. Each match closes the drawer and
        /// builds a new view and view model, so any state on the previous instance of that section
        /// is lost, including on Back. An unmatched name leaves the content and drawer as they
        /// were.
        /// </summary>
        async Task NavigateToPage(NavigationItem navpage)
        {
            // Stops animations still running on the host view before its content is replaced.
            MainContentView.CancelAnimations();
            if (navpage.Page == "MainPage")
            {
                IsDrawerOpened = false;
                // HomePage takes this instance in its constructor and gets no binding context
                // here, unlike most branches, which assign a new view model explicitly.
                Home.HomePage cv = new Home.HomePage(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "ELearningPage")
            {
                IsDrawerOpened = false;
                MELVILIN.Views.Teacher.ELearning.ELearningPage cv = new MELVILIN.Views.Teacher.ELearning.ELearningPage();
                cv.BindingContext = new MELVILIN.Views.Teacher.ELearning.ELearningPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "TasksAndFilesPage")
            {
                IsDrawerOpened = false;
                // TasksAndFilesPage and DepartmentPage receive this instance twice: once through
                // the page constructor and once through the view model assigned as binding
                // context.
                TasksAndFiles.TasksAndFilesPage cv = new TasksAndFiles.TasksAndFilesPage(this);
                cv.BindingContext = new TasksAndFiles.TasksAndFilesPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "AddToDoListPage")
            {
                IsDrawerOpened = false;
                TasksAndFiles.AddToDoListPage cv = new TasksAndFiles.AddToDoListPage();
                cv.BindingContext = new TasksAndFiles.AddToDoListPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "EditToDoListPage")
            {
                IsDrawerOpened = false;
                TasksAndFiles.EditToDoListPage cv = new TasksAndFiles.EditToDoListPage();
                // The edit view model is the only one given NavParam. Whatever was stored there
                // last is used, even if it was set for another purpose.
                cv.BindingContext = new TasksAndFiles.EditToDoListPageViewModel(this, NavParam);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "ClassesPage")
            {
                IsDrawerOpened = false;
                Classes.ClassesPage cv = new Classes.ClassesPage();
                cv.BindingContext = new Classes.ClassesPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "ExamsPage")
            {
                IsDrawerOpened = false;
                Exams.ExamsPage cv = new Exams.ExamsPage();
                cv.BindingContext = new Exams.ExamsPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "TimeTablePage")
            {
                IsDrawerOpened = false;
                TimeTable.TimeTablePage cv = new TimeTable.TimeTablePage();
                cv.BindingContext = new TimeTable.TimeTablePageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "HomeWorkPage")
            {
                IsDrawerOpened = false;
                HomeWork.HomeWorkPage cv = new HomeWork.HomeWorkPage();
                cv.BindingContext = new HomeWork.HomeWorkPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "SchoolWallInfoFilesMoralPage")
            {
                IsDrawerOpened = false;
                SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPage cv = new SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPage();
                cv.BindingContext = new SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "DepartmentPage")
            {
                IsDrawerOpened = false;
                Department.DepartmentPage cv = new Department.DepartmentPage(this);
                cv.BindingContext = new Department.DepartmentPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "BehaviourPage")
            {
                IsDrawerOpened = false;
                Behaviour.BehaviourPage cv = new Behaviour.BehaviourPage();
                cv.BindingContext = new Behaviour.BehaviourPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "AttendancePage")
            {
                IsDrawerOpened = false;
                Attendance.AttendancePage cv = new Attendance.AttendancePage();
                cv.BindingContext = new Attendance.AttendancePageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "MyWorryPage")
            {
                IsDrawerOpened = false;
                MyWorry.MyWorryPage cv = new MyWorry.MyWorryPage();
                cv.BindingContext = new MyWorry.MyWorryPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "SurveyPage")
            {
                IsDrawerOpened = false;
                Survey.SurveyPage cv = new Survey.SurveyPage();
                cv.BindingContext = new Survey.SurveyPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "EmailPage")
            {
                IsDrawerOpened = false;
                MELVILIN.Views.StudentV2.Email.EmailPage cv = new MELVILIN.Views.StudentV2.Email.EmailPage();
                // The email view model is built with null instead of this instance, so it cannot
                // reach the shell's shared settings through a constructor reference.
                cv.BindingContext = new MELVILIN.Views.StudentV2.Email.EmailPageViewModel(null);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "PersonalInfoPage")
            {
                IsDrawerOpened = false;
                PersonalInfo.PersonalInfoPage cv = new PersonalInfo.PersonalInfoPage();
                cv.BindingContext = new PersonalInfo.PersonalInfoPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "SubjectPage")
            {
                IsDrawerOpened = false;
                Subject.SubjectPage cv = new Subject.SubjectPage();
                cv.BindingContext = new Subject.SubjectPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "AddWorryPage")
            {
                IsDrawerOpened = false;
                MyWorry.AddWorryPage cv = new MyWorry.AddWorryPage();
                cv.BindingContext = new MyWorry.AddWorryPageViewModel(this);
                MainContentView.Content = cv;
            }
        }
        #endregion

        #region ChangePrimaryColorCmd
        Prism.Commands.DelegateCommand<string> _ChangePrimaryColorCmd;
        public Prism.Commands.DelegateCommand<string> ChangePrimaryColorCmd => _ChangePrimaryColorCmd ?? (_ChangePrimaryColorCmd = new Prism.Commands.DelegateCommand<string>(ExecuteChangePrimaryColorCmd));
        /// <summary>
        /// Color.FromHex parses the command parameter. The colour is written into studentSetting,
        /// so every binding to PrimaryColor in the shell and the sections changes together.
        /// </summary>
        async void ExecuteChangePrimaryColorCmd(string colorHex)
        {
            studentSetting.PrimaryColor = Color.FromHex(colorHex);
        }
        #endregion

        #region ChangeMenuBgCmd
        Prism.Commands.DelegateCommand<string> _ChangeMenuBgCmd;
        public Prism.Commands.DelegateCommand<string> ChangeMenuBgCmd => _ChangeMenuBgCmd ?? (_ChangeMenuBgCmd = new Prism.Commands.DelegateCommand<string>(ExecuteChangeMenuBgCmd));
        /// <summary>
        /// Sets the menu background and picks a contrasting text colour. For example, "#ffffff"
        /// gives dark "#111111" text, and "#336699" gives white text.
        /// </summary>
        async void ExecuteChangeMenuBgCmd(string colorHex)
        {
            studentSetting.MenuBgColor = Color.FromHex(colorHex);
            // The test is an exact, case-sensitive string comparison. "#FFFFFF" or "#fff" do not
            // match, so they give a white background with white text.
            if (colorHex == "#ffffff")
            {
                studentSetting.MenuForeGroundColor = Color.FromHex("#111111");
            }
            else
            {
                studentSetting.MenuForeGroundColor = Color.FromHex("#ffffff");
            }
        }
        #endregion
        #endregion
    }
}
