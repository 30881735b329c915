/*
 * Runs a single-page shell for the student screens: one ContentView stays on screen, and its
 * Content is swapped for a freshly built view for each page name. Menu taps run NavigateCmd, which
 * shows the page through NavigateToPage and then pushes a NavigationItem onto NavStack and makes
 * it CurrentPage. GoBack pops that stack and rebuilds the entry underneath. Each child view model
 * receives this instance, so it can reach the shared settings, NavParam and the navigation
 * commands. NavParam must be set before opening the to-do edit or subject-files screens, because
 * their view models read it when they are built.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Mvvm;
using Prism.Commands;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using System.Threading.Tasks;
using MELVILIN.Interfaces;
using Syncfusion.SfGauge.XForms;
using MELVILIN.Views.StudentV2.Home;
using MELVILIN.Views.StudentV2.Certificate;
using Prism.Navigation;
using MELVILIN.Views.StudentV2.AttendanceReport;
using MELVILIN.Views.StudentV2.BehaviourReport;
using MELVILIN.Views.StudentV2.ELearning;
using MELVILIN.Views.StudentV2.Exam;
using MELVILIN.Views.StudentV2.Email;
using MELVILIN.Views.StudentV2.PersonalInfo;
using MELVILIN.Views.StudentV2.Notifacations;
using MELVILIN.Views.StudentV2.MyWorry;
using MELVILIN.Views.StudentV2.TableAndSubject;
using MELVILIN.Views.StudentV2.TasksHomeWork;
using MELVILIN.Views.StudentV2.SchoolWallInfoFilesMoral;
using MELVILIN.Views.StudentV2.MyHomeWork;
using System.Net.Http;

namespace MELVILIN.Views.StudentV2.Master
{
    public partial class MasterPage : ContentPage
    {

    }

    /// <summary>
    /// Shell view model bound by the master page; it owns the swapped content, the back stack, the
    /// drawer flag and the per-student theme settings.
    /// </summary>
    public class MasterPageViewModel : BindableBase
    {
        #region Properities
        /// <summary>
        /// Light gray from construction until the first recorded forward navigation sets it to
        /// black; going back never changes it.
        /// </summary>
        private Color _BackButtonColor;
        #region Properities
        /// <summary>
        /// Created once in the constructor with a fixed base address, so relative request paths
        /// resolve against that host.
        /// </summary>
        public HttpClient client { get; set; }

        private bool _IsBusy;
        private bool _IsThereData;
        private string _title;
        private bool _IsDrawerOpened;
        private ContentView _MainContentView;

        public Color BackButtonColor
        {
            get { return _BackButtonColor; }
            set { SetProperty(ref _BackButtonColor, value); }
        }

        /// <summary>
        /// Set only by the constructor, since the setter is private.
        /// </summary>
        protected INavigationService NavigationService { get; private set; }
        private DelegateCommand _OpenEmailAppCmd;

        /// <summary>
        /// Back stack whose top is the page now showing. It is empty until the first NavigateCmd
        /// call, and while it is empty GoBack does nothing.
        /// </summary>
        public Stack<NavigationItem> NavStack { get; set; }
        /// <summary>
        /// Null until the first recorded navigation. It is replaced with a new object on every
        /// navigation and is never the same instance as a stack entry.
        /// </summary>
        public NavigationItem CurrentPage { get; set; }
        public bool IsBusy
        {
            get
            {
                return _IsBusy;
            }

            set
            {
                SetProperty(ref _IsBusy, value);
            }
        }

        public bool IsThereData
        {
            get
            {
                return _IsThereData;
            }

            set
            {
                SetProperty(ref _IsThereData, value);
            }
        }
        public string Title
        {
            get { return _title; }
            set
            {
                SetProperty(ref _title, value);
            }
        }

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
        /// Built on first access and reused after that, as with every command in this class.
        /// </summary>
        public DelegateCommand OpenEmailAppCmd => _OpenEmailAppCmd ?? (_OpenEmailAppCmd = new DelegateCommand(ExecuteOpenEmailAppCmd));

        /// <summary>
        /// Hands a mailto URI with a fixed recipient to the platform, which opens the default mail
        /// app.
        /// </summary>
        private void ExecuteOpenEmailAppCmd()
        {
            string email = "contact@school.example";

            Device.OpenUri(new Uri("mailto:" + email));
        }

        /// <summary>
        /// RaisePropertyChanged is protected in BindableBase, so this public wrapper lets other
        /// objects refresh bindings on this shell, for example after changing a nested value.
        /// </summary>
        public void RaisePropertyChangeFor(string prop)
        {
            RaisePropertyChanged(prop);
        }

        

        #endregion

        #region Commands
        private DelegateCommand _GoBack;
        public DelegateCommand GoBack => _GoBack ?? (_GoBack = new DelegateCommand(ExecuteGoBack));

        /// <summary>
        /// Any exception thrown while going back is caught and discarded, so a failure leaves the
        /// view as it was with no message. The checks run in order: to-do overlay, home exit
        /// prompt, subject details, then the ordinary pop.
        /// </summary>
        async void ExecuteGoBack()
        {
            try
            {

           
            // A back press made before any forward navigation falls straight through here.
            if (this.NavStack.Count > 0)
            {
                // An add or edit to-do screen is shown but never pushed, so back shows again the
                // page that opened it, which is still CurrentPage and the top of the stack.
                if (MainContentView.Content is AddToDoListPage || MainContentView.Content is EditToDoListPage)
                {
                    await NavigateToPage(CurrentPage);
                    return;
                }
                // On the home page Back never pops; it can only close the app.
                if (this.CurrentPage.Page == "MainPage")
                {
                        // Exit confirmation. closeApplication is called only when the user answers
                        // Yes and a platform ICloseApplication is registered; with none, closer is
                        // null and nothing happens. Either way the home page stays on the stack.
                        var result = await App.Current.MainPage.DisplayAlert("!", "هل انت متاكد من الخروج?", "Yes", "No");
                        if (result)
                        {
                            ICloseApplication closer = DependencyService.Get<ICloseApplication>();
                            closer?.closeApplication();
                        }
                        return;
                     
                }
                // On the timetable page the first Back only closes the open details panel. It also
                // clears that panel's busy flag, so no spinner is left behind. A second Back then
                // pops normally.
                if (this.CurrentPage.Page == "TableAndSubjectPage")
                {
                    // The cast works because NavigateToPage always sets this view model as the
                    // page's BindingContext for this page name.
                    if(((TableAndSubjectPageViewModel)this.MainContentView.Content.BindingContext).IsDetailsVisible == true)
                    {
                            ((TableAndSubjectPageViewModel)this.MainContentView.Content.BindingContext).IsDetailsVisible = false;
                            ((TableAndSubjectPageViewModel)this.MainContentView.Content.BindingContext).IsDetailsBusy = false;
                            return;
                    }
                        

                }

                    // The top of NavStack is the page now showing, so it is popped and the entry
                    // under it is peeked, not popped, so that it stays as the new current page.
                    // With one entry left, Back returns here and leaves the view and the stack as
                    // they were.
                    if (NavStack.Count < 2)
                        return;
                    // Example: with the stack [MainPage, ExamPage], ExamPage is popped, MainPage
                    // is peeked and marked Back, the home view is rebuilt, and the stack ends as
                    // [MainPage].
                    NavigationItem prevPage = NavStack.Pop();
                    prevPage = NavStack.Peek();
                    prevPage.Direction = "Back";
                    await NavigateToPage(prevPage);
                    // Only Page and PageType are copied, so the Back direction stays on the stack
                    // entry and not on CurrentPage.
                    CurrentPage = new NavigationItem() { Page = prevPage.Page,PageType = prevPage.PageType  };
                   
                }
            }
            catch (Exception)
            {
            }
        }

        private DelegateCommand _DrawerOpenCmd;
        public DelegateCommand DrawerOpenCmd => _DrawerOpenCmd ?? (_DrawerOpenCmd = new DelegateCommand(ExecuteDrawerOpenCmd));

        /// <summary>
        /// Only opens the drawer. Every branch of NavigateToPage closes it again.
        /// </summary>
        void ExecuteDrawerOpenCmd()
        {
            this.IsDrawerOpened = true;
        }

        #endregion

        #region Constructor
        /// <summary>
        /// stdSettings and its stdDetails must not be null, because both are dereferenced right
        /// away. mainContent is the container whose Content every navigation replaces.
        /// </summary>
        public MasterPageViewModel(StudentSetting stdSettings, ContentView mainContent, INavigationService navigationService)
        {
            this.studentSetting = stdSettings;
            // Only an exact empty string is replaced with the default image address; a null
            // ProfileImage is left unchanged.
            if(studentSetting.stdDetails.ProfileImage == "")
                studentSetting.stdDetails.ProfileImage = "https://app.school.example/newsdefault.jpg";
            this.NavigationService = navigationService;
            this.MainContentView = mainContent;
            this.NavStack = new Stack<NavigationItem>();
            // Gray marks that no forward navigation has been recorded yet.
            BackButtonColor = Color.LightGray;

            client = new HttpClient
            {
                BaseAddress = new Uri("https://app.school.example")
            };
        }
        #endregion

        #region MenuLinks

        private StudentSetting _studentSetting;
        private DelegateCommand<string> _NavigateCmd;
        private object _NavParam;
        private DelegateCommand<string> _ChangePrimaryColorCmd;
        private DelegateCommand<string> _ChangeMenuBgCmd;

        /// <summary>
        /// Shared with every child view model through this instance, so theme changes made here
        /// reach all of the screens.
        /// </summary>
        public StudentSetting studentSetting
        {
            get { return _studentSetting; }
            set { SetProperty(ref _studentSetting, value); }
        }

        public DelegateCommand<string> NavigateCmd => _NavigateCmd ?? (_NavigateCmd = new DelegateCommand<string>(ExecuteNavigateCmd));

        /// <summary>
        /// The view is replaced first and the stack is updated after it. If building the view
        /// throws, the exception is swallowed and nothing is pushed. Example: calling this with
        /// "ExamPage" from home shows the exam view, makes ExamPage the CurrentPage and pushes it.
        /// Calling it again for the page already shown pushes a second entry, so Back then shows
        /// the same page once more.
        /// </summary>
        public async void ExecuteNavigateCmd(string page)
        {
            try
            {
               

                // Direction is set to Forward but is not read by NavigateToPage.
                NavigationItem forwardPage = new NavigationItem() { Page = page,PageType = "Main", Direction = "Forward"};
                  await  NavigateToPage(forwardPage);
                 // The to-do add and edit screens are shown but not recorded: NavStack and
                 // CurrentPage keep the page that opened them, so Back shows that page again.
                 if(page != "AddToDoListPage" && page != "EditToDoListPage")
                {
                    // A new item is created rather than pushing forwardPage, so the stack entry
                    // and the item just displayed are separate objects.
                    CurrentPage = new NavigationItem() { Page = page, PageType = "Main", Direction = "Forward" };
                    NavStack.Push(CurrentPage);
                    BackButtonColor = Color.Black;
                }
            }
            catch (Exception ex)
            {
              
            }
        }

        /// <summary>
        /// Consumed only by the EditToDoListPage and SubjectFilesDetailsPage branches, when their
        /// view models are constructed. It is never cleared, so a later navigation to either page
        /// receives whatever value was set last.
        /// </summary>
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
        /// Matches navpage.Page against fixed page names and builds a brand-new view and view model
        /// on each call, so returning to a page never keeps its earlier state. A name that matches
        /// no branch leaves the current content on screen. The method awaits nothing, so it
        /// finishes its work before returning. Only Page is read; PageType and Direction are
        /// ignored here.
        /// </summary>
        async Task NavigateToPage(NavigationItem navpage)
        {
            // Stops any animation still running on the container before its content is swapped.
            this.MainContentView.CancelAnimations();
                if (navpage.Page == "MainPage")
                {
                    IsDrawerOpened = false;
               
                    // HomePage takes the shell through its constructor instead of receiving a
                    // BindingContext here.
                    HomePage cv = new HomePage(this);
                    this.MainContentView.Content = cv;
                    return;

                   
                }
                if (navpage.Page == "CertificatePage")
                {
                    IsDrawerOpened = false;
                    CertificatePage cv = new CertificatePage();
                    cv.BindingContext = new CertificatePageViewModel(this);
                    this.MainContentView.Content = cv;
                    return;

                   
                }

                if (navpage.Page == "AttendanceReportPage")
                {
                    IsDrawerOpened = false;
                    AttendanceReportPage cv = new AttendanceReportPage();
                    cv.BindingContext = new AttendanceReportPageViewModel(this);
                    this.MainContentView.Content = cv;
                    return;
                }

                if (navpage.Page == "BehaviourReportPage")
                {
                    IsDrawerOpened = false;
                    BehaviourReportPage cv = new BehaviourReportPage();
                    cv.BindingContext = new BehaviourReportPageViewModel(this);
                    this.MainContentView.Content = cv;
                    return;
                }
                if (navpage.Page == "ELearningPage")
                {
                    IsDrawerOpened = false;
                    ELearningPage cv = new ELearningPage();
                    cv.BindingContext = new ELearningPageViewModel(this);
                    this.MainContentView.Content = cv;
                    return;

                    
                }
                if (navpage.Page == "ExamPage")
                {
                    IsDrawerOpened = false;
                    var cv = new ExamPage();
                    cv.BindingContext = new ExamPageViewModel(this);
                    this.MainContentView.Content = cv;
                    return;
                }

                if (navpage.Page == "EmailPage")
                {
                    IsDrawerOpened = false;
                    var cv = new EmailPage();
                    cv.BindingContext = new EmailPageViewModel(this);
                    this.MainContentView.Content = cv;
                    return;
                }


                if (navpage.Page == "PersonalInfoPage")
                {
                    IsDrawerOpened = false;
                    var cv = new PersonalInfoPage();
                    cv.BindingContext = new PersonalInfoPageViewModel(this);
                    this.MainContentView.Content = cv;
                    return;
                }

                if (navpage.Page == "NotificationsPage")
                {
                    IsDrawerOpened = false;
                    NotificationsPage cv = new NotificationsPage();
                    cv.BindingContext = new NotificationsPageViewModel(this);
                    this.MainContentView.Content = cv;
                    return;
                }
                if (navpage.Page == "MyWorryPage")
                {
                    IsDrawerOpened = false;
                    MyWorryPage cv = new MyWorryPage();
                    cv.BindingContext = new MyWorryPageViewModel(this);
                    this.MainContentView.Content = cv;
                    return;
                }
                if (navpage.Page == "SurveyPage")
                {
                    IsDrawerOpened = false;
                   SurveyPage cv = new SurveyPage();
                    cv.BindingContext = new SurveyPageViewModel(this);
                    this.MainContentView.Content = cv;
                    return;
                }

                if (navpage.Page == "TableAndSubjectPage")
                {
                    IsDrawerOpened = false;
                    var cv = new TableAndSubjectPage();
                    cv.BindingContext = new TableAndSubjectPageViewModel(this);
                    
                    this.MainContentView.Content = cv;
                    return;
                }

                if (navpage.Page == "SchoolWallInfoFilesMoralPage")
                {
                    IsDrawerOpened = false;
                    var cv = new SchoolWallInfoFilesMoralPage();
                    cv.BindingContext = new SchoolWallInfoFilesMoralPageViewModel(this);
                    this.MainContentView.Content = cv;
                    return;
                }
                if (navpage.Page == "AddWorryPage")
                {
                    IsDrawerOpened = false;
                    var cv = new AddWorryPage();
                    cv.BindingContext = new AddWorryPageViewModel(this);
                    this.MainContentView.Content = cv;
                    return;
                }

                if (navpage.Page == "AddToDoListPage")
                {
                    IsDrawerOpened = false;
                    var cv = new AddToDoListPage();
                    cv.BindingContext = new AddToDoListPageViewModel(this);
                    this.MainContentView.Content = cv;
                    return;
                }


                if (navpage.Page == "TasksHomeWorkPage")
                {
                    IsDrawerOpened = false;
                    // Like HomePage, this view receives the shell directly instead of being given
                    // a view model here.
                    TasksHomeWorkPage cv = new TasksHomeWorkPage(this);
                    this.MainContentView.Content = cv;
                    return;
                }

                if (navpage.Page == "EditToDoListPage")
                {
                    IsDrawerOpened = false;
                    EditToDoListPage cv = new EditToDoListPage();
                    // The parameter set in NavParam is passed on as the item to edit.
                    cv.BindingContext = new EditToDoListPageViewModel(this, this.NavParam);
                    this.MainContentView.Content = cv;
                    return;
                }
                if (navpage.Page == "SubjectFilesDetailsPage")
                {
                    IsDrawerOpened = false;
                    SubjectFilesDetailsPage cv = new SubjectFilesDetailsPage();
                    cv.BindingContext = new SubjectFilesDetailsPageViewModel(this, this.NavParam);
                    this.MainContentView.Content = cv;
                    return;
                }
                
        }

        #endregion

        #region Commands
        /// <summary>
        /// The hex string goes through Color.FromHex, and the result is stored in the shared
        /// settings that the screens bind to.
        /// </summary>
        public DelegateCommand<string> ChangePrimaryColorCmd => _ChangePrimaryColorCmd ?? (_ChangePrimaryColorCmd = new DelegateCommand<string>(ExecuteChangePrimaryColorCmd));

        async void ExecuteChangePrimaryColorCmd(string colorHex)
        {
           studentSetting.PrimaryColor = Color.FromHex(colorHex);
        }

        public DelegateCommand<string> ChangeMenuBgCmd => _ChangeMenuBgCmd ?? (_ChangeMenuBgCmd = new DelegateCommand<string>(ExecuteChangeMenuBgCmd));

        /// <summary>
        /// Sets the menu background and picks a contrasting text color. Only the exact string
        /// "#ffffff" gives dark text, #111111. Any other value, including "#FFFFFF" or "#fff",
        /// gives white text, so a light background spelled another way ends up with white text.
        /// </summary>
        async void ExecuteChangeMenuBgCmd(string colorHex)
        {
            studentSetting.MenuBgColor = Color.FromHex(colorHex);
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
