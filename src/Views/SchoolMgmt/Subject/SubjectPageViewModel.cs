/*
 * Backs a subject page with two levels: a list of subjects and a details pane listing one
 * subject's files or images. The constructor starts LoadDataForSelectedClass, which fills
 * ClassesList from a per-user cache entry "SchoolSubjects". On a cache miss with a connection, it
 * loads from the school service instead and writes the raw result back to the cache. Selecting a
 * subject runs SelectSubjectCmd, which shows the pane and calls LoadDetailsData to build
 * FilesList; OpenFileCmd opens an entry's location and GoBackCmd hides the pane. IsBusy guards the
 * subject load, while IsDetailsBusy and a version counter keep detail loads from overwriting each
 * other.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.SchoolMgmt.Classes;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Subject
{
    public class SubjectPageViewModel : MELVILIN.InfraStructure.V2.SchoolMgmtViewModelBase
    {
        private bool _IsThereDataForSubjects;
        private bool _IsSubjectsRefreshing;
        private ObservableCollection<ClassItem> _ClassesList;
        /// <summary>
        /// Raw subject rows from the last service fetch. These rows, not ClassesList, are what gets
        /// written to the cache, so the cache keeps the duplicates that the list drops.
        /// </summary>
        private IEnumerable<TeacherClass> ClassesData;
        private TeacherClass _selectedClass;
        private ObservableCollection<TeacherClass> _allClassesList;
        private IEnumerable<TeacherClass> AllClassesData;
        private string _FilesTitle;
        private bool _IsDetailsVisible;
        private bool _IsDetailsBusy;
        private bool _IsThereFilesData;
        private ObservableCollection<FileDetail> _FilesList;
        public SubjectPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            // InitiatePage is async void, so the constructor returns before the subject load
            // completes.
            InitiatePage();
        }

        private async void InitiatePage()
        {
            Title = "ELearningPageViewModel";
            IsThereDataForSubjects = false;
            IsSubjectsRefreshing = false;

            // Every bound collection is created empty before the load starts, so the view binds to
            // empty lists rather than null while data is fetched.
            ClassesList = new ObservableCollection<ClassItem>();
            ClassesData = new List<TeacherClass>();

            AllClassesList = new ObservableCollection<TeacherClass>();
            AllClassesData = new List<TeacherClass>();

            IsDetailsVisible = false;
            IsDetailsBusy = false;
            IsThereFilesData = false;
            FilesTitle = "";
            DocumentsData = new List<ClassDocument>();
            FilesList = new ObservableCollection<FileDetail>();

            await LoadAllData();

        }

        #region Properties
        public bool IsThereDataForSubjects { get { return _IsThereDataForSubjects; } set { SetProperty(ref _IsThereDataForSubjects, value); } }

        public bool IsSubjectsRefreshing { get { return _IsSubjectsRefreshing; } set { SetProperty(ref _IsSubjectsRefreshing, value); } }
        #endregion

        #region on load
        /// <summary>
        /// Loads the data.
        /// </summary>
        private async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;

                IsBusy = false;
            }

        }

        public ObservableCollection<ClassItem> ClassesList { get { return _ClassesList; } set { SetProperty(ref _ClassesList, value); } }

        #region Classes Dropdown
        public TeacherClass SelectedClass { get { return _selectedClass; } set { SetProperty(ref _selectedClass, value); } }
        public ObservableCollection<TeacherClass> AllClassesList { get { return _allClassesList; } set { SetProperty(ref _allClassesList, value); } }
        #endregion
        #endregion

        #region Commands
        private async Task LoadAllData()
        {
            await LoadDataForSelectedClass();
        }

        public async Task LoadDataForSelectedClass()
        {
            // If a load is already running, the call returns at once and leaves ClassesList and
            // IsThereDataForSubjects untouched.
            if (!IsBusy)
            {
                IsBusy = true;
                // The cache is scoped by the user's login name, so each user has a separate
                // "SchoolSubjects" entry.
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {
                    IEnumerable<TeacherClass> cacheItems = null;
                    cacheItems = await cache.GetObject<IEnumerable<TeacherClass>>("SchoolSubjects");

                    // A cache hit rebuilds the list without touching the network; the service is
                    // called only on a miss.
                    if (cacheItems != null)
                    {
                        ClassesList = new ObservableCollection<ClassItem>();
                        foreach (var item in cacheItems)
                        {
                            // Rows are deduplicated by SubjectNmAr, and the first row wins.
                            // Example: rows (ClassID 5, subject A) and (ClassID 7, subject A) give
                            // one ClassItem with ClassID 5. ClassName is filled with the subject
                            // name, and PageID "1" sends each item to the documents branch of
                            // LoadDetailsData.
                            if (ClassesList.FirstOrDefault(x => x.SubjectNmAr == item.SubjectNmAr) == null)
                            {
                                ClassesList.Add(new ClassItem()
                                {
                                    ClassID = item.ClassID,
                                    ClassLink = item.ClassLink,
                                    ClassName = item.SubjectNmAr,
                                    SubjectNmEn = item.SubjectNmEn,
                                    SubjectNmAr = item.SubjectNmAr,
                                    LevelNum = item.LevelNum,
                                    PageID = "1",
                                    PageName = "ملفات المادة"
                                }
);
                            }
                        }
                    }
                    else
                    {
                        // On a miss with no connection, ClassesList keeps whatever it held before,
                        // which on the first load is the empty list from InitiatePage.
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            ClassesData = await ss.GetAllSchoolSubjects();
                            ClassesList = new ObservableCollection<ClassItem>();
                            foreach (var item in ClassesData)
                            {
                                if (ClassesList.FirstOrDefault(x => x.SubjectNmAr == item.SubjectNmAr) == null)
                                {
                                    ClassesList.Add(new ClassItem()
                                    {
                                        ClassID = item.ClassID,
                                        ClassLink = item.ClassLink,
                                        ClassName = item.SubjectNmAr,
                                        SubjectNmEn = item.SubjectNmEn,
                                        SubjectNmAr = item.SubjectNmAr,
                                        LevelNum = item.LevelNum,
                                        PageID = "1",
                                        PageName = "ملفات المادة"
                                    }
);
                                }
                            }

                            // Only a non-empty result is cached, so an empty response leads to
                            // another service call next time.
                            if (ClassesList.Count > 0)
                            {
                                await cache.InsertObject<IEnumerable<TeacherClass>>("SchoolSubjects", ClassesData);
                                await cache.Flush();
                            }
                        }
                    }

                    // Reached on every non-throwing path: an empty list, whether from cache,
                    // service or no connection, clears the entry so the next load goes back to the
                    // service.
                    if (ClassesList.Count <= 0)
                    {
                        await cache.RemoveObject("SchoolSubjects");
                        await cache.Flush();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, whether reading the cache, calling the service or writing the
                    // cache, drops the entry. ClassesList keeps whatever was built before the
                    // failure.
                    await cache.RemoveObject("SchoolSubjects");
                    await cache.Flush();
                }
                // The null-conditional makes a null list count as no data.
                IsThereDataForSubjects = ClassesList?.Count > 0;
                IsBusy = false;
            }
        }

        private DelegateCommand _RefreshSubjectsCmd;
        public DelegateCommand RefreshSubjectsCmd => _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd = new DelegateCommand(ExecuteRefreshSubjectsCmd));

        /// <summary>
        /// Refresh only deletes the cached entry and does not reload ClassesList, so new data
        /// appears on the next call to LoadDataForSelectedClass.
        /// </summary>
        private async void ExecuteRefreshSubjectsCmd()
        {
            IsSubjectsRefreshing = true;
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                await cache.RemoveObject("SchoolSubjects");
                await cache.Flush();
            }
            catch(Exception ex)
            {
                IsSubjectsRefreshing = false;
            }
            IsSubjectsRefreshing = false;
        }
        #endregion

        #region ClassItemDetails
        #region Properties
        public string FilesTitle { get { return _FilesTitle; } set { SetProperty(ref _FilesTitle, value); } }

        public bool IsDetailsVisible { get { return _IsDetailsVisible; } set { SetProperty(ref _IsDetailsVisible, value); } }

        public bool IsDetailsBusy { get { return _IsDetailsBusy; } set { SetProperty(ref _IsDetailsBusy, value); } }

        public bool IsThereFilesData { get { return _IsThereFilesData; } set { SetProperty(ref _IsThereFilesData, value); } }

        public IEnumerable<ClassDocument> DocumentsData { get; set; }

        public ObservableCollection<FileDetail> FilesList { get { return _FilesList; } set { SetProperty(ref _FilesList, value); } }
        #endregion

        #region Commands
        private DelegateCommand<ClassItem> _SelectSubjectCmd;
        public DelegateCommand<ClassItem> SelectSubjectCmd => _SelectSubjectCmd ?? (_SelectSubjectCmd = new DelegateCommand<ClassItem>(ExecuteSelectSubjectCmd));

        private async void ExecuteSelectSubjectCmd(ClassItem parameter)
        {
            // Example: ClassName "Math" and PageName "Files" give the title "Math - Files".
            FilesTitle = parameter.ClassName + " - " + parameter.PageName;
            IsDetailsVisible = true;
            await LoadDetailsData(parameter);
        }

        public ClassItem SelectedSubItem { get { return _SelectedSubItem; } set { SetProperty(ref _SelectedSubItem, value); } }
        private ClassItem _SelectedSubItem;




        private DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd => _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));

        private async void ExecuteOpenFileCmd(string file)
        {
            if (file != "")
            {
                // When CrossShare is unsupported, the URI goes to Device.OpenUri. Otherwise, after
                // a 100 ms pause, the plugin's OpenBrowser opens it, and any exception from that
                // call is caught and discarded.
                if (!CrossShare.IsSupported)
                {
                    Device.OpenUri(new Uri(file));
                }
                else
                {
                    await Task.Delay(100);

                    try
                    {
                        bool fileOpened = await CrossShare.Current.OpenBrowser(file);
                    }
                    catch (Exception ex)
                    {
                        String msg = ex.Message;
                    }
                }
            }
        }

        /// <summary>
        /// Incremented at the start of every LoadDetailsData; a load that finds a higher value
        /// after its await returns without writing results. Example: load 1 starts, the user goes
        /// back and picks another subject, and load 2 starts. When load 1's request returns, 1 !=
        /// 2, so FilesList keeps load 2's data.
        /// </summary>
        int _detailsLoadVersion;
        private DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        private void ExecuteGoBackCmd()
        {
            // Clearing IsDetailsBusy lets a new LoadDetailsData start while an earlier one is
            // still awaiting; _detailsLoadVersion then discards the older result.
            IsDetailsBusy = false;
            IsDetailsVisible = false;
        }

        #endregion
        #region On Load
        public async Task LoadDetailsData(ClassItem subItem)
        {
            if (!IsDetailsBusy)
            {
                IsDetailsBusy = true;
                // Stale loads return early without resetting IsDetailsBusy; the newer load that
                // owns the current version clears it.
                int version = ++_detailsLoadVersion;
                try
                {
                    // User info is copied field by field onto a fresh service instance. ClassName
                    // is then replaced by "_1", and SubjectName is set from the item's
                    // SubjectNmEn.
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
                    ss.UserInfobj.ClassName = "_1";
                    ss.UserInfobj.SubjectName = subItem.SubjectNmEn;


                    // SelectedSubItem is set to a copy of the item, not the instance passed in.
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


                    // PageID "1" loads documents and "2" loads images; items built in
                    // LoadDataForSelectedClass carry "1". For any other value, FilesList is left
                    // as it was and IsThereFilesData is computed from it.
                    if (subItem.PageID == "1")
                    {
                        IEnumerable<SubjectDocument> SubjectDocumentsData = await ss.GetSubjectDocuments();
                        if (version != _detailsLoadVersion) return;
                        FilesList = new ObservableCollection<FileDetail>();
                        foreach (SubjectDocument item in SubjectDocumentsData)
                        {
                            FileDetail temp = new FileDetail();
                            // The icon is chosen by substring match on the lower-cased location,
                            // checked in order. ".doc" also matches ".docx" and ".ppt" matches
                            // ".pptx", and a path containing both ".pdf" and ".doc" gets the first
                            // branch's glyph.
                            if (item.FileLocation.ToLower().Contains(".pdf"))
                                temp.IconText = "\uf1c1";

                            else if (item.FileLocation.ToLower().Contains(".doc"))
                                temp.IconText = "\uf1c2";
                            else if (item.FileLocation.ToLower().Contains(".ppt"))
                                temp.IconText = "\uf1c4";
                            else
                                temp.IconText = "\uf0f6";

                            if (!String.IsNullOrEmpty(item.Title))
                            {
                                // Titles over 40 characters are cut to 40, then back to the last
                                // space if it lies past index 0. Example: a 50-character title
                                // whose last space within the first 40 is at index 33 becomes its
                                // first 33 characters; with no such space it keeps all 40. The
                                // shortened title is written back onto the service item.
                                if (item.Title.Length > 40)
                                {
                                    String newString = item.Title.Substring(0, 40);
                                    int lastSpace = newString.LastIndexOf(' ');
                                    item.Title = lastSpace > 0 ? newString.Substring(0, lastSpace) : newString;
                                }
                            }

                            temp.Title = item.Title;
                            temp.FileLocation = item.FileLocation;
                            FilesList.Add(temp);
                        }
                    }
                    else if (subItem.PageID == "2")
                    {
                        ObservableCollection<SubjectImages> SubjectDocumentsData = await ss.GetSubjectImages();
                        if (version != _detailsLoadVersion) return;
                        FilesList = new ObservableCollection<FileDetail>();
                        foreach (SubjectImages item in SubjectDocumentsData)
                        {
                            FileDetail temp = new FileDetail();
                            {
                                // Every image entry gets the same glyph, and titles are shortened
                                // by the same rule as documents.
                                temp.IconText = "\uf03e";
                            }
                            if (!String.IsNullOrEmpty(item.Title))
                            {
                                if (item.Title.Length > 40)
                                {
                                    {
                                        String newString = item.Title.Substring(0, 40);
                                        int lastSpace = newString.LastIndexOf(' ');
                                        item.Title = lastSpace > 0 ? newString.Substring(0, lastSpace) : newString;
                                    }
                                }
                            }

                            temp.Title = item.Title;
                            temp.FileLocation = item.FileLocation;
                            FilesList.Add(temp);
                        }
                    }
                    if (FilesList == null)
                        FilesList = new ObservableCollection<FileDetail>();

                    if (FilesList?.Count > 0)
                        IsThereFilesData = true;
                    else
                        IsThereFilesData = false;

                }
                catch (Exception ex)
                {
                    // A failure in a stale load changes nothing. Otherwise the pane reports no
                    // files, but FilesList is not cleared.
                    if (version != _detailsLoadVersion) return;
                    IsThereFilesData = false;
                }
                finally
                {

                }
                // Reached after success or after a failure in the current version; early returns
                // skip it.
                IsDetailsBusy = false;
            }
        }
        #endregion

        #endregion

    }
}
