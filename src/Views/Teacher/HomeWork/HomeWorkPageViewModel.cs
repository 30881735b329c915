/*
 * View model for a teacher's homework page: it loads the teacher's class list, reading a per-user
 * cache first and the school service second, then loads the homework for whichever class the
 * teacher picks. The constructor starts the class load. Picking a class sets the details title and
 * visibility, then calls LoadDetailsData. LoadDetailsData uses IsDetailsBusy and a version counter
 * so that a reply arriving after GoBack is dropped. The pull-to-refresh command skips the cache,
 * refetches the classes and rewrites the cache entry.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.Teacher.Classes;
using MELVILIN.Views.Teacher.TeacherMaster;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace MELVILIN.Views.Teacher.HomeWork
{
    public class HomeWorkPageViewModel : TeacherViewModelBase
    {
        #region Constructors & InitializatioHomeWork
        /// <summary>
        /// InitiatePage is async void, so the constructor returns before any class data arrives;
        /// the bindings first see the empty collections it sets up.
        /// </summary>
        public HomeWorkPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }
        private async void InitiatePage()
        {
            Title = "ELearningPageViewModel";
            IsThereDataForSubjects = false;
            IsSubjectsRefreshing = false;
            // LoadAllData reads ClassesList.Count with no null check, so this list must exist
            // before the await below.
            ClassesList = new ObservableCollection<ClassItem>();
            ClassesData = new List<TeacherClass>();
            IsDetailsVisible = false;
            IsDetailsBusy = false;
            IsThereFilesData = false;
            FilesTitle = "";
            DocumentsData = new List<ClassDocument>();
            FilesList = new ObservableCollection<HomeWorkTeacher>();
            // Any exception that escapes here cannot be observed by a caller, because InitiatePage
            // returns void.
            await LoadAllData();
        }
        #endregion

        #region Public Property
       
        /// <summary>
        /// LoadDetailsData sets this to a field-by-field copy of the tapped item, not the bound
        /// instance itself.
        /// </summary>
        public ClassItem SelectedSubItem { get => _SelectedSubItem; set { SetProperty(ref _SelectedSubItem, value); } }
        public bool IsThereDataForSubjects { get => _IsThereDataForSubjects; set { SetProperty(ref _IsThereDataForSubjects, value); } }
        public bool IsSubjectsRefreshing { get => _IsSubjectsRefreshing; set { SetProperty(ref _IsSubjectsRefreshing, value); } }
        #endregion

        #region PrivateMethodsAndPrivateProperties
      
        /// <summary>
        /// Holds raw service results from the network paths only; when LoadAllData reads from the
        /// cache, this keeps its earlier value.
        /// </summary>
        private IEnumerable<TeacherClass> ClassesData;

        #endregion

        #region LoadDataAndPublicLoadDataMethod
        private async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
              
            
                IsBusy = false;
            }
           
        }
    
            private ObservableCollection<ClassItem> _ClassesList;
            public ObservableCollection<ClassItem> ClassesList { get { return _ClassesList; } set { SetProperty(ref _ClassesList, value); } }

        /// <summary>
        /// IsBusy guards against overlapping runs. A call made while another is running returns at
        /// once, without waiting for it.
        /// </summary>
        public async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
               
                // A list that is already filled is not reloaded; new data comes only through
                // RefreshSubjectsCmd.
                if (ClassesList.Count <= 0)
                {
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    try
                    {
                        // A null result means no entry exists under the "TeacherClassesList" key,
                        // so control falls through to the network path.
                        IEnumerable<TeacherClass> cacheItems = await cache.GetObject<IEnumerable<TeacherClass>>("TeacherClassesList");
                        if (cacheItems != null)
                        {
                            ClassesList = new ObservableCollection<ClassItem>();
                            foreach (var item in cacheItems)
                            {
                                // Replace strips every empty "()" pair from the Arabic class name;
                                // for example "5A()" becomes "5A". PageID "2" is the value
                                // LoadDetailsData later checks before it fetches homework.
                                ClassesList.Add(new ClassItem()
                                {
                                    ClassID = item.ClassID,
                                    ClassLink = item.ClassLink,
                                    ClassName = item.ClassNameAr.Replace("()", ""),
                                    LevelNum = item.LevelNum,
                                    PageID = "2",
                                    PageName = "عرض الواجبات"
                                });
                            }
                        }
                        else
                        {
                            // With no connection and no cache entry, ClassesList stays empty, and
                            // the no-data flag is set below.
                            if (Utilities.DoIHaveInternet())
                            {
                                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                                ClassesData = await ss.GetTeacherClasses();
                                ClassesList = new ObservableCollection<ClassItem>();
                                foreach (var item in ClassesData)
                                {
                                    ClassesList.Add(new ClassItem()
                                    {
                                        ClassID = item.ClassID,
                                        ClassLink = item.ClassLink,
                                        ClassName = item.ClassNameAr.Replace("()", ""),
                                        LevelNum = item.LevelNum,
                                         PageID = "2",
                                        PageName = "عرض الواجبات"
                                    });
                                }
                                // Only a non-empty reply is cached, so an empty reply is fetched
                                // again on the next load.
                                if (ClassesList.Count > 0)
                                {
                                    await cache.InsertObject("TeacherClassesList", ClassesData);
                                    await cache.Flush();
                                }
                            }
                        }
                        // Clears an entry that produced no classes, such as a cached empty list
                        // written by a refresh, so the next load goes to the service.
                        if (ClassesList.Count <= 0)
                        {
                            await cache.RemoveObject("TeacherClassesList");
                            await cache.Flush();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including a cached object that cannot be read, drops the
                        // entry. The exception is swallowed, so the flag updates and the IsBusy
                        // reset below still run.
                        await cache.RemoveObject("TeacherClassesList");
                        await cache.Flush();

                    }
                }


                if (ClassesList?.Count > 0) IsThereDataForSubjects = true;
                else IsThereDataForSubjects = false;
                IsBusy = false;
            }
           
        }
        #endregion

        #region Refresh Command
        /// <summary>
        /// The command is created lazily on first access and then reused.
        /// </summary>
        public DelegateCommand RefreshSubjectsCmd => _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd = new DelegateCommand(ExecuteRefreshSubjectsCmd));

        /// <summary>
        /// Unlike LoadAllData, a refresh skips both the cache read and the IsBusy guard, and always
        /// asks the service when online.
        /// </summary>
        private async void ExecuteRefreshSubjectsCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsSubjectsRefreshing = true;
                // When offline, the current list is kept unchanged, and only the flags are
                // updated.
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ClassesData = await ss.GetTeacherClasses();
                    ClassesList = new ObservableCollection<ClassItem>();
                    foreach (var item in ClassesData)
                    {
                        ClassesList.Add(new ClassItem()
                        {
                            ClassID = item.ClassID,
                            ClassLink = item.ClassLink,
                            ClassName = item.ClassNameAr.Replace("()", ""),
                            LevelNum = item.LevelNum,
                            PageID = "2",
                            PageName = "عرض الواجبات"
                        });
                    }
                    // The reply is written even when it is empty. LoadAllData later removes such
                    // an entry when it finds no classes.
                    await cache.InsertObject("TeacherClassesList", ClassesData);
                    await cache.Flush();
                }
                // A pull that empties the list, or fills an empty one, switches the no-data message too.
                if (ClassesList?.Count > 0) IsThereDataForSubjects = true; else IsThereDataForSubjects = false;
               IsSubjectsRefreshing = false;
            }
            catch (Exception ex)
            {
                // The refreshing flag is reset here as well, so the pull indicator stops even when
                // the fetch throws.
                IsSubjectsRefreshing = false;
                await cache.RemoveObject("TeacherClassesList");
                await cache.Flush();
            }
        }
        #endregion
        #region SubjectsDetails

        public string FilesTitle { get => _FilesTitle; set { SetProperty(ref _FilesTitle, value); } }
        public bool IsDetailsVisible { get => _IsDetailsVisible; set { SetProperty(ref _IsDetailsVisible, value); } }
        public bool IsDetailsBusy { get => _IsDetailsBusy; set { SetProperty(ref _IsDetailsBusy, value); } }
        public bool IsThereFilesData { get => _IsThereFilesData; set { SetProperty(ref _IsThereFilesData, value); } }

        public IEnumerable<ClassDocument> DocumentsData { get; set; }
        public ObservableCollection<HomeWorkTeacher> FilesList { get => _FilesList; set => SetProperty(ref _FilesList, value); }
        #endregion
        #region Select Subject CMD
        public DelegateCommand<ClassItem> SelectSubjectCmd=> _SelectSubjectCmd ?? (_SelectSubjectCmd = new DelegateCommand<ClassItem>(ExecuteSelectSubjectCmd));

        private async void ExecuteSelectSubjectCmd(ClassItem parameter)
        {
            // Gives, for example, "5A" followed by " - " and the fixed page name.
            FilesTitle = parameter.ClassName + " - "+ parameter.PageName;
            IsDetailsVisible = true;
            // The details panel is already visible while loading, so the busy and no-data flags
            // drive what it shows in the meantime.
            await LoadDetailsData(parameter);        
        }

        #endregion
        #region Go Back CMD
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// Resetting IsDetailsBusy lets a new selection load even if an earlier request has not
        /// finished; that request still finishes and clears the flag itself, but drops its result.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            IsDetailsBusy = false;
            IsDetailsVisible = false;

        }
        #endregion
        #region LoadDetailsData
        /// <summary>
        /// Builds a request scoped to one class and fills FilesList with that class's homework. It
        /// skips the call entirely when a load is already marked busy.
        /// </summary>
        public async Task LoadDetailsData(ClassItem subItem)
        {
            // While a load is running, a new selection is ignored, unless GoBack has already reset
            // the flag.
            if (!IsDetailsBusy)
            {
                IsDetailsBusy = true;
                // Each accepted call takes a new number. A later call makes this one stale, so its
                // reply is not applied.
                int version = ++_detailsLoadVersion;
                try
                {
                    
                    // The service is built directly rather than through the factory, and the user
                    // info is copied field by field.
                    SchoolServices ss = new SchoolServices();
                    ss.UserInfobj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                    ss.UserInfobj.ClassName = MasterVM.studentSetting.userInfo.ClassName;
                    ss.UserInfobj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    ss.UserInfobj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    ss.UserInfobj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    ss.UserInfobj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    ss.UserInfobj.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                    ss.UserInfobj.userSID = MasterVM.studentSetting.userInfo.userSID;
                    ss.UserInfobj.UserType = MasterVM.studentSetting.userInfo.UserType;
                    // Replaces the ClassName copied above with level and class ID; for example,
                    // LevelNum 10 and ClassID 3 give "10_3".
                    ss.UserInfobj.ClassName = subItem.LevelNum+"_"+subItem.ClassID;
                    ss.UserInfobj.SubjectName = "";
                    SelectedSubItem = new ClassItem()
                    {
                        ClassID = subItem.ClassID,
                        ClassLink = subItem.ClassLink,
                        ClassName = subItem.ClassName,
                        LevelNum = subItem.LevelNum,
                        PageID = subItem.PageID,
                        PageName = subItem.PageName,
                        SubjectNmAr = subItem.SubjectNmAr,
                        SubjectNmEn = subItem.SubjectNmEn
                    };
                    // Only PageID "2" fetches homework. Any other PageID leaves FilesList holding
                    // the previous class's items.
                    if (subItem.PageID == "2")
                    {
                        IEnumerable<HomeWorkTeacher> retData = await ss.GetStaffHomeWorkByClassName();
                        // A newer call has started since this one began, so this reply is dropped.
                        // The finally block still runs on return.
                        if (version != _detailsLoadVersion) return;
                        FilesList = new ObservableCollection<HomeWorkTeacher>();
                        foreach (var item in retData)
                        {
                            FilesList.Add(item);
                        }
                    }
                    // Keeps the count check and the bindings from seeing a null list.
                    if (FilesList == null)
                        FilesList = new ObservableCollection<HomeWorkTeacher>();
                    if (FilesList?.Count > 0) IsThereFilesData = true;
                    else IsThereFilesData = false;
                }
                catch (Exception ex)
                {
                    // A stale request leaves the flags alone, so its failure does not overwrite
                    // the state of the newer load.
                    if (version != _detailsLoadVersion) return;
                    IsThereFilesData = false;
                }
                finally
                {
                    
                     // This runs on every exit, including the stale returns, so the guard in the
                     // method never stays set.
                     IsDetailsBusy = false;
                }
            }
        }
        #endregion
        #region private Fields
        private ClassItem _SelectedSubItem;
        private bool _IsThereDataForSubjects;
        private bool _IsSubjectsRefreshing;
        private DelegateCommand _RefreshSubjectsCmd;
        private string _FilesTitle;
        private bool _IsDetailsVisible;
        private bool _IsDetailsBusy;
        private bool _IsThereFilesData;
        private ObservableCollection<HomeWorkTeacher> _FilesList;
        private DelegateCommand<ClassItem> _SelectSubjectCmd;
        private DelegateCommand _GoBackCmd;
        /// <summary>
        /// Counter for detail loads; LoadDetailsData increments it and compares it after each await
        /// to spot a superseded request.
        /// </summary>
        int _detailsLoadVersion;
        #endregion
    }
}
