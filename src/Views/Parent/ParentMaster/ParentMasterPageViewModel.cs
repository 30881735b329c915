/*
 * Runs the parent's master screen: it fetches the parent's children from the school service, picks
 * one, and swaps each child page into one shared ContentView while keeping its own back stack. The
 * constructor seeds defaults and starts the child fetch. With exactly one child it goes straight
 * to MainPage, and otherwise it shows the select-child panel with the first child preselected.
 * Every page view model is built with this instance, so studentSetting, SelectedStudnet and
 * NavParam are reached through it. ExecuteNavigateCmd pushes onto NavStack and ExecuteGoBack pops.
 * A timer command polls the notification count into studentSetting, and the colour commands write
 * theme colours there too.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Interfaces;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Models.Parent;
using MELVILIN.Services;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.ParentMaster
{
    /// <summary>
    /// Prism's BindableBase is used here: SetProperty assigns the field and raises PropertyChanged
    /// only when the new value differs from the old one.
    /// </summary>
    public class ParentMasterPageViewModel : BindableBase
    {
        protected INavigationService NavigationService { get; private set; }
        /// <summary>
        /// Backing fields for the lazily built commands and the bindable properties below; each
        /// command field stays null until its property is first read.
        /// </summary>
        DelegateCommand _LoadChildDataDelgate; bool _EditMode; bool _ViewMode;
        Timer _Timer;
        My_Parent_Student _SelectedStudnet;
        string _ChildID; bool _IsThereChildData; bool _IsBusyChildData;
        bool _SelectChildPanelVisible;
        DelegateCommand _ShowSelectChildPanelCmd, _TimerInitiate,_CloseSelectChildPanelCmd;
        private Color _BackButtonColor;
        private bool _IsBusy;
        private bool _IsThereData;
        private string _title;
        private bool _IsDrawerOpened;
        private ContentView _MainContentView;
        DelegateCommand _OpenEmailAppCmd;
        DelegateCommand _GoBack;
        DelegateCommand _DrawerOpenCmd;
        StudentSetting _studentSetting;
        DelegateCommand<string> _NavigateCmd;
        object _NavParam;
        DelegateCommand<string> _ChangePrimaryColorCmd, _ChangeMenuBgCmd;




        /// <summary>
        /// The timer is only stored here; nothing runs on it until TimerInitiate is executed.
        /// LoadChildData is async void, so the constructor returns before the children arrive, and
        /// the loader's later property changes reach the bindings.
        /// </summary>
        public ParentMasterPageViewModel(StudentSetting stdSettings, ContentView mainContent, INavigationService navigationService,Timer _Timer)
        {

            Timer = _Timer;

            studentSetting = stdSettings;
            // Only an exact empty string is replaced with the default image address; a null
            // ProfileImage is left as it is.
            if (studentSetting.stdDetails.ProfileImage == "") studentSetting.stdDetails.ProfileImage = "https://portal.example/newsdefault.jpg";
            this.NavigationService = navigationService;
            MainContentView = mainContent;

            // Starts empty, so Back does nothing until the first navigation pushes a page.
            NavStack = new Stack<NavigationItem>();

            BackButtonColor = Color.LightGray;

          
            client = new HttpClient()
            {
                BaseAddress = new Uri("https://portal.example"),
            };
            // IsBusyChildData must start false, or the busy guard in LoadChildData would skip the
            // first load; the select-child panel starts visible while the fetch runs.
            EditMode = false; ViewMode = true; SelectChildPanelVisible = true;  IsThereChildData = false; IsBusyChildData = false;
            ChildList = new ObservableCollection<My_Parent_Student>();
            // A placeholder so that bindings and the notification poll have a non-null student
            // before the real children are loaded.
            SelectedStudnet = new My_Parent_Student();

            LoadChildData();
        }

        /// <summary>
        /// Built on the first read and cached in the field, so every later read returns the same
        /// command instance.
        /// </summary>
        public DelegateCommand LoadChildDataDelgate => _LoadChildDataDelgate ?? (_LoadChildDataDelgate = new DelegateCommand(ExecuteLoadChildData));

        async void ExecuteLoadChildData()
        {
            // An empty or null ChildID shows an alert and stops before any request is made.
            if (string.IsNullOrEmpty(ChildID))
            {
                await Application.Current.MainPage.DisplayAlert("خطأ", "يرجى كتابة اسم المستخدم", "OK");
                return;
            }
            // LoadOneChildData is not awaited, so EditMode and ViewMode are set before the fetch
            // finishes. They are set even when the busy guard makes the call do nothing.
            LoadOneChildData(ChildID);
            EditMode = true; ViewMode = true;
        }
        public bool EditMode
        {
            get { return _EditMode; }
            set { SetProperty(ref _EditMode, value); }
        }
        public bool ViewMode
        {
            get { return _ViewMode; }
            set { SetProperty(ref _ViewMode, value); }
        }
        public Timer Timer
        {
            get { return _Timer; }
            set { SetProperty(ref _Timer, value); }
        }
        

        public My_Parent_Student SelectedStudnet
        {
            get { return _SelectedStudnet; }
            set { SetProperty(ref _SelectedStudnet, value); }
        }
        /// <summary>
        /// Fetches all the parent's children and applies the count rules below. For example, with 3
        /// children the panel stays open with the first child selected. With 1 child the app goes
        /// straight to MainPage. With 0 children IsThereChildData ends false.
        /// </summary>
        async void LoadChildData()
        {
            // The busy flag is shared with LoadOneChildData, so while either loader is running, a
            // call to the other is ignored.
            if (!IsBusyChildData)
            {
                IsBusyChildData = true;
                // Without a connection only the busy flag is cleared at the end; ChildList, the
                // selection and the panel stay as they were.
                if (Utilities.DoIHaveInternet())
                {
                    try
                    {
                        if (Utilities.DoIHaveInternet())
                        {
                            // The service is chosen by the factory from the settings, and the
                            // request carries the credentials stored in userInfo.
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(studentSetting);

                            var MyChilds = await ss.GetParentChilds(
                                new ParentBasicInfo()
                                {
                                    LinkUrl = studentSetting.userInfo.LinkUrl,
                                    SiteUrl = studentSetting.userInfo.SiteUrl,
                                    ParentCivilID = studentSetting.userInfo.CivilID,
                                    Password = studentSetting.userInfo.UserPassword,
                                    UserName = studentSetting.userInfo.UserLoginName
                                });

                            // A new collection is assigned rather than the old one cleared, so
                            // the view bound to the old instance is told to read ChildList again.
                            ChildList = new ObservableCollection<My_Parent_Student>();
                            foreach (My_Parent_Student item in MyChilds)
                            {
                                ChildList.Add(item);
                            }
                            // ChildList is a plain auto-property that raises nothing on
                            // assignment, so the change is announced here by hand.
                            RaisePropertyChanged(nameof(ChildList));


                        }
                    }
                    catch (Exception x)
                    {
                        // A failed request leaves ChildList as it was before the call. If that
                        // earlier list is not empty, the count checks below set IsThereChildData
                        // back to true.
                        IsThereChildData = false;
                    }
                    // Guards against ChildList having been set to null from outside, so that the
                    // count checks below see zero rather than nothing.
                    if (ChildList == null) { ChildList = new ObservableCollection<My_Parent_Student>(); }
                    if (ChildList?.Count > 0)
                    {
                        IsThereChildData = true;
                        if (ChildList?.Count == 1)
                        {
                            // The busy flag is cleared before the early return because that return
                            // skips the reset at the end of the method.
                            IsBusyChildData = false;
                            SelectChildPanelVisible = false;
                            SelectedStudnet = ChildList[0];
                            // ExecuteNavigateCmd is async void and is not awaited here; it builds
                            // the home page and pushes MainPage as the first entry of NavStack.
                            ExecuteNavigateCmd("MainPage");
                            return;
                        }

                        IsBusyChildData = false;
                        SelectChildPanelVisible = true;
                        // The first child is preselected so that SelectedStudnet is a real child,
                        // and not the constructor's placeholder, while the parent chooses.
                        SelectedStudnet = ChildList[0];
                    }
                    else
                        IsThereChildData = false;
                }
                // Reached when there is no connection, when there are zero children, or when there
                // is more than one child.
                IsBusyChildData = false;

            }
        }
        public string ChildID
        {
            get { return _ChildID; }
            set { SetProperty(ref _ChildID, value); }
        }
        /// <summary>
        /// Follows the same path and count rules as LoadChildData, but asks the service for the
        /// single child matching the given id. The parameter shadows the ChildID property.
        /// </summary>
        async void LoadOneChildData(string ChildID)
        {
            if (!IsBusyChildData)
            {
                IsBusyChildData = true;
                if (Utilities.DoIHaveInternet())
                {
                    try
                    {
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(studentSetting);

                            var MyChilds = await ss.GetParentOneChilds(
                                new ParentBasicInfo()
                                {
                                    LinkUrl = studentSetting.userInfo.LinkUrl,
                                    SiteUrl = studentSetting.userInfo.SiteUrl,
                                    ParentCivilID = studentSetting.userInfo.CivilID,
                                    Password = studentSetting.userInfo.UserPassword,
                                    UserName = studentSetting.userInfo.UserLoginName
                                }, ChildID);

                            // As in LoadChildData, a fresh collection replaces the old one, and
                            // the explicit notification below makes the view read it again.
                            ChildList = new ObservableCollection<My_Parent_Student>();
                            foreach (My_Parent_Student item in MyChilds)
                            {
                                ChildList.Add(item);
                            }
                            RaisePropertyChanged(nameof(ChildList));
                        }
                    }
                    catch (Exception x)
                    {
                        // As in LoadChildData, the earlier list survives a failure and decides the
                        // outcome of the count checks below.
                        IsThereChildData = false;
                    }
                    if (ChildList == null) { ChildList = new ObservableCollection<My_Parent_Student>(); }
                    if (ChildList?.Count > 0)
                    {
                        IsThereChildData = true;
                        if (ChildList?.Count == 1)
                        {
                            IsBusyChildData = false;
                            SelectChildPanelVisible = false;
                            SelectedStudnet = ChildList[0];
                            ExecuteNavigateCmd("MainPage");
                            return;
                        }

                        IsBusyChildData = false;
                        SelectChildPanelVisible = true;
                        SelectedStudnet = ChildList[0];
                    }
                    else
                        IsThereChildData = false;
                }
                IsBusyChildData = false;

            }
        }
        public bool IsThereChildData
        {
            get { return _IsThereChildData; }
            set { SetProperty(ref _IsThereChildData, value); }
        }
        public bool IsBusyChildData
        {
            get { return _IsBusyChildData; }
            set { SetProperty(ref _IsBusyChildData, value); }
        }


        /// <summary>
        /// Has no change notification of its own; each loader fills a new collection and then
        /// raises the change itself.
        /// </summary>
        public ObservableCollection<My_Parent_Student> ChildList { get; set; }


        public bool SelectChildPanelVisible
        {
            get { return _SelectChildPanelVisible; }
            set { SetProperty(ref _SelectChildPanelVisible, value); }
        }

        /// <summary>
        /// Reopens the select-child panel. Picking a child is done by binding SelectedStudnet, not
        /// by this command.
        /// </summary>
        public DelegateCommand ShowSelectChildPanelCmd => _ShowSelectChildPanelCmd ?? (_ShowSelectChildPanelCmd = new DelegateCommand(ExecuteShowSelectChildPanelCmd));

        void ExecuteShowSelectChildPanelCmd()
        {
            SelectChildPanelVisible = true;
        }
        /// <summary>
        /// Executing this again keeps a single Elapsed handler, because the handler is removed
        /// before it is added.
        /// </summary>
        public DelegateCommand TimerInitiate => _TimerInitiate ?? (_TimerInitiate = new DelegateCommand(ExecuteTimerInitiate));

        /// <summary>
        /// Polls on the Timer the master was handed (App's, which OnSleep and OnResume stop and
        /// start); running the command again keeps one handler on it. Elapsed fires once a second
        /// on a thread-pool thread, not the UI thread.
        /// </summary>
        void ExecuteTimerInitiate()
        {
            Timer.Interval = 1000;
            Timer.Enabled = true;
            Timer.Elapsed -= Timer_elapsed;
            Timer.Elapsed += Timer_elapsed;
            Timer.Start();
        }

        /// <summary>
        /// Polls the unread notification count for SelectedStudnet. A null, empty or "0" count
        /// turns the indicator white, and any other value turns it red. A failed poll leaves the
        /// last count and colour; the next tick asks again.
        /// </summary>
        async void Timer_elapsed(object sender, ElapsedEventArgs e)
        {
            // A plain SchoolServices is created on every tick, rather than the factory-chosen
            // service that the loaders use.
            SchoolServices ss = new SchoolServices();
            try
            {
                // SelectedStudnet is read at tick time, so changing the selected child changes
                // which child the next poll asks about. Because the handler is async void, a
                // request slower than one second can overlap the next tick.
                studentSetting.NotificationCount = await ss.GetParentNotificationNewCount(SelectedStudnet);
            }
            catch (Exception)
            {
                return;
            }
            if (studentSetting.NotificationCount != null && studentSetting.NotificationCount != "" && studentSetting.NotificationCount != "0")
            {
                studentSetting.NotificationColor = "red";
            }
            else
            {
                studentSetting.NotificationColor = "white";
            }
        }

        /// <summary>
        /// Hides the select-child panel without changing SelectedStudnet.
        /// </summary>
        public DelegateCommand CloseSelectChildPanelCmd => _CloseSelectChildPanelCmd ?? (_CloseSelectChildPanelCmd = new DelegateCommand(ExecuteCloseSelectChildPanelCmd));

        void ExecuteCloseSelectChildPanelCmd()
        {
            SelectChildPanelVisible = false;
        }

        /// <summary>
        /// Created once per view model with the portal's base address, so that relative request
        /// paths resolve against it.
        /// </summary>
        public HttpClient client { get; set; }




        public Color BackButtonColor
        {
            get { return _BackButtonColor; }
            set { SetProperty(ref _BackButtonColor, value); }
        }


        /// <summary>
        /// Holds every page pushed by ExecuteNavigateCmd, with the page on show at the top;
        /// ExecuteGoBack pops from it.
        /// </summary>
        public Stack<NavigationItem> NavStack { get; set; }
        /// <summary>
        /// Set together with each push and after each Back, so it is non-null whenever NavStack has
        /// entries; ExecuteGoBack relies on that.
        /// </summary>
        public NavigationItem CurrentPage { get; set; }
        public bool IsBusy { get { return _IsBusy; } set { SetProperty(ref _IsBusy, value); } }
        public bool IsThereData { get { return _IsThereData; } set { SetProperty(ref _IsThereData, value); } }
        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }



        /// <summary>
        /// Set true by DrawerOpenCmd and set false by every page branch of NavigateToPage.
        /// </summary>
        public bool IsDrawerOpened { get { return _IsDrawerOpened; } set { SetProperty(ref _IsDrawerOpened, value); } }

        public ContentView MainContentView
        {
            get { return _MainContentView; }
            set { SetProperty(ref _MainContentView, value); }
        }

        #region Commands

        public DelegateCommand OpenEmailAppCmd => _OpenEmailAppCmd ?? (_OpenEmailAppCmd = new DelegateCommand(ExecuteOpenEmailAppCmd));

        void ExecuteOpenEmailAppCmd()
        {
            string email = "contact@mail.example";
            // Device.OpenUri hands the mailto address to the platform's mail handler.
            Device.OpenUri(new Uri("mailto:" + email));
        }

        public DelegateCommand GoBack => _GoBack ?? (_GoBack = new DelegateCommand(ExecuteGoBack));

        /// <summary>
        /// Walks one step back through NavStack. For example, with [MainPage, ExamPage] on the
        /// stack and ExamPage showing, Back pops ExamPage, shows MainPage with Direction "Back",
        /// and leaves [MainPage] on the stack. Any exception from the alert or the navigation ends
        /// the command silently.
        /// </summary>
        async void ExecuteGoBack()
        {
            try
            {
                
            if (NavStack.Count > 0)
            {
                // On the home page back only asks to close the app; after "No", or when
                // closeApplication returns, the stack is left as it is.
                if (CurrentPage.Page == "MainPage")
                {
                    bool result = await Application.Current.MainPage.DisplayAlert("!", "هل انت متاكد من الخروج?", "Yes", "No");
                    if (result)
                    {
                        ICloseApplication closer = DependencyService.Get<ICloseApplication>();

                        // closes the app
                        closer?.closeApplication();
                    }
                    return;
                }

                // Pop removes the current page and Peek reads the one under it without removing
                // it, so that page stays as the new top. With only one page, Back returns here and
                // leaves the view and the stack as they were.
                if (NavStack.Count < 2)
                    return;
                var prevPage = NavStack.Pop();
                prevPage = NavStack.Peek();
                prevPage.Direction = "Back";
                await NavigateToPage(prevPage);
                // The new CurrentPage copies only Page and PageType from the stack entry; the
                // entry itself stays on the stack with Direction set to "Back".
                CurrentPage = new NavigationItem()
                {
                    Page = prevPage.Page,
                    PageType = prevPage.PageType
                };
            }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Only opens the drawer; it is closed again by the next page switch in NavigateToPage.
        /// </summary>
        public DelegateCommand DrawerOpenCmd => _DrawerOpenCmd ?? (_DrawerOpenCmd = new DelegateCommand(ExecuteDrawerOpenCmd));

        void ExecuteDrawerOpenCmd()
        {
            IsDrawerOpened = true;
        }

        public StudentSetting studentSetting
        {
            get { return _studentSetting; }
            set { SetProperty(ref _studentSetting, value); }
        }

        public DelegateCommand<string> NavigateCmd => _NavigateCmd ?? (_NavigateCmd = new DelegateCommand<string>(ExecuteNavigateCmd));

        /// <summary>
        /// Shows the named page and records it as the new current page. Every call pushes an entry,
        /// even for a page already on the stack. For example, Main, Exam, then Main again gives
        /// three entries, and Back from that last MainPage asks to close the app instead of
        /// returning to Exam.
        /// </summary>
        async void ExecuteNavigateCmd(string page)
        {
            try
            {
                var forwardPage = new NavigationItem() { Page = page, PageType = "Main", Direction = "Forward" };
                // If the page switch throws, the catch skips the push below, so NavStack and
                // CurrentPage stay unchanged.
                await NavigateToPage(forwardPage);
                CurrentPage = new NavigationItem()
                {
                    Page = page,
                    PageType = "Main",
                    Direction = "Forward"
                };
                // A name that NavigateToPage does not match leaves the content unchanged but is
                // still pushed and becomes CurrentPage.
                NavStack.Push(CurrentPage);
                // Light grey is set only in the constructor, and nothing here turns the button
                // back to light grey on Back.
                BackButtonColor = Color.Black;
            }
            catch (Exception ex)
            { }
        }
        public object NavParam
        {
            get { return _NavParam; }
            set { SetProperty(ref _NavParam, value); }
        }

        /// <summary>
        /// Maps a page name to a freshly built view and view model and puts the view into the
        /// shared ContentView. Each visit builds new instances, so no page state is kept between
        /// visits.
        /// </summary>
        private async Task NavigateToPage(NavigationItem navpage)
        {
            // Stops any animation still running on the shared container before its content is
            // replaced.
            ViewExtensions.CancelAnimations(MainContentView);

            // Names are matched by exact, case-sensitive string equality; a name matching no
            // branch changes nothing, and the drawer also stays as it is.
            if (navpage.Page == "MainPage")
            {
                IsDrawerOpened = false;
                // The home page view, like TasksHomeWorkPage, is given this master in its
                // constructor as well as through its view model.
                Home.HomePage cv = new Home.HomePage(this);
                cv.BindingContext = new Home.HomePageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "CertificatePage")
            {
                IsDrawerOpened = false;
                Certificate.CertificatePage cv = new Certificate.CertificatePage();
                cv.BindingContext = new Certificate.CertificatePageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "SchoolWallInfoFilesMoralPage")
            {
                IsDrawerOpened = false;
                SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPage cv = new SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPage();
                cv.BindingContext = new SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "TableAndSubjectPage")
            {
                IsDrawerOpened = false;
                TableAndSubject.TableAndSubjectPage cv = new TableAndSubject.TableAndSubjectPage();
                cv.BindingContext = new TableAndSubject.TableAndSubjectPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "BehaviourReportPage")
            {
                IsDrawerOpened = false;
                BehaviourReport.BehaviourReportPage cv = new BehaviourReport.BehaviourReportPage();
                cv.BindingContext = new BehaviourReport.BehaviourReportPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "NotificationsParentPage")
            {
                IsDrawerOpened = false;
                NotifacationsParent.NotificationsParentPage cv = new NotifacationsParent.NotificationsParentPage();
                cv.BindingContext = new NotifacationsParent.NotificationsParentPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "AttendanceReportPage")
            {
                IsDrawerOpened = false;
                AttendanceReport.AttendanceReportPage cv = new AttendanceReport.AttendanceReportPage();
                cv.BindingContext = new AttendanceReport.AttendanceReportPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "ELearningPage")
            {
                IsDrawerOpened = false;
                ELearning.ELearningPage cv = new ELearning.ELearningPage();
                cv.BindingContext = new ELearning.ELearningPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "ExamPage")
            {
                IsDrawerOpened = false;
                Exam.ExamPage cv = new Exam.ExamPage();
                cv.BindingContext = new Exam.ExamPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "TasksHomeWorkPage")
            {
                IsDrawerOpened = false;
                TasksHomeWork.TasksHomeWorkPage cv = new TasksHomeWork.TasksHomeWorkPage(this);
                cv.BindingContext = new TasksHomeWork.TasksHomeWorkPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "PersonalInfoPage")
            {
                IsDrawerOpened = false;
                PersonalInfo.PersonalInfoPage cv = new PersonalInfo.PersonalInfoPage();
                cv.BindingContext = new PersonalInfo.PersonalInfoPageViewModel(this);
                MainContentView.Content = cv;
            }
            else if (navpage.Page == "SubjectFilesDetailsPage")
            {
                IsDrawerOpened = false;
                // Reads NavParam (a SubjectItem), so callers set it first.
                TableAndSubject.SubjectFilesDetailsPage cv = new TableAndSubject.SubjectFilesDetailsPage();
                cv.BindingContext = new TableAndSubject.SubjectFilesDetailsPageViewModel(this, NavParam);
                MainContentView.Content = cv;
            }
        }


        public DelegateCommand<string> ChangePrimaryColorCmd => _ChangePrimaryColorCmd ?? (_ChangePrimaryColorCmd = new DelegateCommand<string>(ExecuteChangePrimaryColorCmd));

        /// <summary>
        /// Color.FromHex parses the hex string given as the command parameter and writes it into
        /// the shared settings.
        /// </summary>
        async void ExecuteChangePrimaryColorCmd(string colorHex)
        {
            studentSetting.PrimaryColor = Color.FromHex(colorHex);
        }
        public DelegateCommand<string> ChangeMenuBgCmd => _ChangeMenuBgCmd ?? (_ChangeMenuBgCmd = new DelegateCommand<string>(ExecuteChangeMenuBgCmd));

        async void ExecuteChangeMenuBgCmd(string colorHex)
        {
            studentSetting.MenuBgColor = Color.FromHex(colorHex);
            // The comparison is exact and case-sensitive: "#ffffff" gets the dark foreground,
            // while "#FFFFFF", "#fff" or any other colour gets a white foreground.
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

    }
}
