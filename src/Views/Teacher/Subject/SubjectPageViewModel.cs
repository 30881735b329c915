/*
 * Drives a teacher's subject list and a details pane that lists the files of one chosen subject.
 * On construction the subject list is filled from a per-user cache entry named
 * "TeacherClassesList", or from the school service when that entry is absent and the device is
 * online, keeping one entry per Arabic subject name. The refresh command always queries the
 * service when online and rewrites the cache. Selecting a subject opens the details pane, and
 * LoadDetailsData fetches documents or images by PageID and turns each into a FileDetail with an
 * icon and a shortened title. A version counter lets a newer details load supersede one still
 * waiting on the service.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.Teacher.Classes;
using MELVILIN.Views.Teacher.TeacherMaster;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Subject
{
    public class SubjectPageViewModel : TeacherViewModelBase
    {
        #region Properties
        /// <summary>
        /// InitiatePage is async void and is not awaited, so the constructor returns before any
        /// subject data has loaded.
        /// </summary>
        public SubjectPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }
        private async void InitiatePage()
        {
            Title = "ELearningPageViewModel";
            IsThereDataForSubjects = false;
            IsSubjectsRefreshing = false;

            ClassesList = new ObservableCollection<ClassItem>();
            ClassesData = new List<TeacherClass>();

            IsDetailsVisible = false;
            IsDetailsBusy = false;
            IsThereFilesData = false;
            FilesTitle = "";
            DocumentsData = new List<ClassDocument>();
            FilesList = new ObservableCollection<FileDetail>();
            // Only the "departmenthead" user type, compared without regard to case, sees the add
            // command; a null UserType hides it.
            IsAddCommandVisible = MasterVM.studentSetting.userInfo.UserType?.ToLower() == "departmenthead";
            await LoadAllData();

        }

        private bool _IsAddCommandVisible;
        public bool IsAddCommandVisible
        {
            get { return _IsAddCommandVisible; }
            set { SetProperty<bool>(ref _IsAddCommandVisible, value); }
        }

        /// <summary>
        /// Recomputed after each load or refresh; it is true only when ClassesList holds at least
        /// one subject.
        /// </summary>
        private bool _IsThereDataForSubjects;
        public bool IsThereDataForSubjects
        {
            get { return _IsThereDataForSubjects; }
            set { SetProperty<bool>(ref _IsThereDataForSubjects, value); }
        }




        /// <summary>
        /// Set to true while the refresh command runs, and cleared both at the end and in its catch
        /// block.
        /// </summary>
        private bool _IsSubjectsRefreshing;
        public bool IsSubjectsRefreshing
        {
            get => _IsSubjectsRefreshing;
            set => SetProperty(ref _IsSubjectsRefreshing, value);
        }

        /// <summary>
        /// Raw class records from the service. On the cache path it is not reassigned, so it stays
        /// the empty list created in InitiatePage.
        /// </summary>
        IEnumerable<TeacherClass> ClassesData;

        async Task LoadData()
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
        /// Runs only when nothing else holds IsBusy and the subject list is still empty, so a
        /// second call after a successful load does nothing.
        /// </summary>
        private async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                if (ClassesList.Count <= 0)
                {
                    // The cache is keyed by the user's login name, so each user has a separate
                    // "TeacherClassesList" entry.
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    try
                    {
                        IEnumerable<TeacherClass> cacheItems = await cache.GetObject<IEnumerable<TeacherClass>>("TeacherClassesList");
                        if (cacheItems != null)
                        {
                            ClassesList = new ObservableCollection<ClassItem>();
                            foreach (var item in cacheItems)
                            {
                                // Subjects are deduplicated by Arabic name. For example, classes
                                // for the same subject at levels 10 and 11 give one entry,
                                // carrying the ClassID, ClassLink and LevelNum of the first.
                                if (ClassesList.FirstOrDefault(x => x.SubjectNmAr == item.SubjectNmAr) == null)
                                {
                                    // Every entry gets PageID "1", which sends it to the documents
                                    // branch of LoadDetailsData.
                                    ClassesList.Add(new ClassItem()
                                    {
                                        ClassID = item.ClassID,
                                        ClassLink = item.ClassLink,
                                        ClassName = item.SubjectNmAr,
                                        SubjectNmEn = item.SubjectNmEn,
                                        SubjectNmAr = item.SubjectNmAr,
                                        LevelNum = item.LevelNum,
                                        PageID = "1",
                                        PageName = $"ملفات المادة"
                                    });
                                }
                            }
                        }
                        else
                        {
                            // On a cache miss with no internet nothing is fetched, the list stays
                            // empty, and the check further down clears the cache entry.
                            if (Utilities.DoIHaveInternet())
                            {
                                var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                                ClassesData = await ss.GetTeacherClasses();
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
                                            PageName = $"ملفات المادة"
                                        });
                                    }
                                }
                                // An empty service result is not written, so the next load asks
                                // the service again.
                                if (ClassesList.Count > 0)
                                {
                                    await cache.InsertObject("TeacherClassesList", ClassesData);
                                    await cache.Flush();
                                }
                            }
                        }
                        // Whichever path ran, an empty list removes the cached entry, so an empty
                        // cache is never kept.
                        if (ClassesList.Count <= 0)
                        {
                            await cache.RemoveObject("TeacherClassesList");
                            await cache.Flush();
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure while reading the cache, calling the service or writing the
                        // cache drops the cached entry.
                        await cache.RemoveObject("TeacherClassesList");
                        await cache.Flush();
                    }
                }
                if (ClassesList?.Count > 0)
                    IsThereDataForSubjects = true;
                else
                    IsThereDataForSubjects = false;
                IsBusy = false;
            }
        }



        private DelegateCommand _RefreshSubjectsCmd;
        public DelegateCommand RefreshSubjectsCmd =>
            _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd = new DelegateCommand(ExecuteRefreshSubjectsCmd));

        /// <summary>
        /// Unlike LoadAllData, this never reads the cache and writes the result even when the
        /// service returns no classes. When offline, ClassesList is left as it is and only the
        /// flags are recomputed.
        /// </summary>
        async void ExecuteRefreshSubjectsCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsSubjectsRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ClassesData = await ss.GetTeacherClasses();
                    // A new collection is assigned, not cleared, so the view receives a property
                    // change for ClassesList.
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
                                PageName = $"ملفات المادة"
                            });
                        }
                    }
                    await cache.InsertObject("TeacherClassesList", ClassesData);
                    await cache.Flush();
                }
                // A pull that empties the list, or fills an empty one, switches the no-data message too.
                if (ClassesList?.Count > 0) IsThereDataForSubjects = true; else IsThereDataForSubjects = false;
                IsSubjectsRefreshing = false;
            }
            catch (Exception)
            {
                // On failure the spinner stops and the cached entry is removed;
                // IsThereDataForSubjects keeps its previous value.
                IsSubjectsRefreshing = false;
                await cache.RemoveObject("TeacherClassesList");
                await cache.Flush();
            }
        }
        private string _FilesTitle;
        public string FilesTitle
        {
            get { return _FilesTitle; }
            set { SetProperty<string>(ref _FilesTitle, value); }
        }

        private bool _IsDetailsVisible;
        public bool IsDetailsVisible
        {
            get { return _IsDetailsVisible; }
            set { SetProperty<bool>(ref _IsDetailsVisible, value); }
        }



        private bool _IsDetailsBusy;
        public bool IsDetailsBusy
        {
            get { return _IsDetailsBusy; }
            set { SetProperty<bool>(ref _IsDetailsBusy, value); }
        }


        private bool _IsThereFilesData;
        public bool IsThereFilesData
        {
            get { return _IsThereFilesData; }
            set { SetProperty<bool>(ref _IsThereFilesData, value); }
        }


        public IEnumerable<ClassDocument> DocumentsData { get; set; }


        private ObservableCollection<FileDetail> _FilesList;
        public ObservableCollection<FileDetail> FilesList
        {
            get { return _FilesList; }
            set { SetProperty<ObservableCollection<FileDetail>>(ref _FilesList, value); }
        }




        private DelegateCommand<ClassItem> _SelectSubjectCmd;
        public DelegateCommand<ClassItem> SelectSubjectCmd =>
            _SelectSubjectCmd ?? (_SelectSubjectCmd = new DelegateCommand<ClassItem>(ExecuteSelectSubjectCmd));

        /// <summary>
        /// The title and the details pane appear before the fetch starts. ClassName holds the
        /// Arabic subject name, so the title reads as that name, " - ", then the page name.
        /// </summary>
        async void ExecuteSelectSubjectCmd(ClassItem parameter)
        {
            FilesTitle = parameter.ClassName + " - " + parameter.PageName;
            IsDetailsVisible = true;
            await LoadDetailsData(parameter);
        }



        /// <summary>
        /// Holds a copy of the selected item, made in LoadDetailsData before the files are fetched.
        /// </summary>
        ClassItem _SelectedSubItem;
        public ClassItem SelectedSubItem
        {
            get { return _SelectedSubItem; }
            set { SetProperty<ClassItem>(ref _SelectedSubItem, value); }
        }




        private DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd =>
            _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));

        /// <summary>
        /// An empty string does nothing. Without share-plugin support the address goes to
        /// Device.OpenUri; otherwise it waits 100 ms and opens the browser, and any exception from
        /// that call is swallowed.
        /// </summary>
        async void ExecuteOpenFileCmd(string file)
        {
            if (file != "")
            {
                if (!CrossShare.IsSupported)
                {
                    Device.OpenUri(new Uri(file));
                    return;
                }
                await Task.Delay(100);
                try
                {
                    await CrossShare.Current.OpenBrowser(file, (BrowserOptions)null);
                }
                catch (Exception)
                {
                }
            }
        }




        /// <summary>
        /// Incremented by each details load; a load whose number is no longer current drops its
        /// results.
        /// </summary>
        int _detailsLoadVersion;
        private DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd =>
            _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// Clearing IsDetailsBusy lets a new subject start loading while an earlier fetch is still
        /// pending; the version counter then makes the older fetch discard what it receives.
        /// </summary>
        void ExecuteGoBackCmd()
        {
            IsDetailsBusy = false;
            IsDetailsVisible = false;

        }




        #endregion 








        /// <summary>
        /// Guarded by IsDetailsBusy, so a call made while a load is running returns at once unless
        /// GoBack has cleared the flag.
        /// </summary>
        public async Task LoadDetailsData(ClassItem subItem)
        {
            if (!IsDetailsBusy)
            {
                IsDetailsBusy = true;
                int version = ++_detailsLoadVersion;
                try
                {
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
                    // PageID "1" fetches documents and "2" fetches images. Any other value fetches
                    // nothing and leaves FilesList as it was before the flags are recomputed.
                    if (subItem.PageID == "1")
                    {
                        var SubjectDocumentsData = await ss.GetSubjectDocuments();
                        // If another load has begun since this one started, this load returns here
                        // without touching FilesList or IsDetailsBusy, which the newer load now
                        // owns.
                        if (version != _detailsLoadVersion) return;
                        FilesList = new ObservableCollection<FileDetail>();
                        foreach (var item in SubjectDocumentsData)
                        {
                            FileDetail temp = new FileDetail();
                            // The icon is chosen by substring in the lowercased location. For
                            // example, "Notes.PDF" matches ".pdf", and ".docx" and ".pptx" match
                            // ".doc" and ".ppt"; anything else gets the generic icon.
                            if (item.FileLocation.ToLower().Contains(".pdf"))
                                temp.IconText = "\uF1C1";
                            else if (item.FileLocation.ToLower().Contains(".doc"))
                                temp.IconText = "\uF1C2";
                            else if (item.FileLocation.ToLower().Contains(".ppt"))
                                temp.IconText = "\uF1C4";
                            else temp.IconText = "\uF0F6";
                            if (!String.IsNullOrEmpty(item.Title))
                            {
                                // Titles longer than 40 characters are cut to 40 and then back to
                                // the last space. A title with a space at index 35 ends up 35
                                // characters long; with no space, or a space only at index 0, the
                                // 40-character cut is kept. The service's item is changed in
                                // place.
                                if (item.Title.Length > 40)
                                {
                                    var t1 = item.Title.Substring(0, 40);
                                    var lastSpace = t1.LastIndexOf(' ');
                                    item.Title = lastSpace > 0 ? t1.Substring(0, lastSpace) : t1;
                                }
                            }
                            temp.Title = item.Title;
                            temp.FileLocation = item.FileLocation;
                            FilesList.Add(temp);
                        }
                    }
                    else if (subItem.PageID == "2")
                    {
                        var SubjectDocumentsData = await ss.GetSubjectImages();
                        if (version != _detailsLoadVersion) return;
                        FilesList = new ObservableCollection<FileDetail>();
                        foreach (var item in SubjectDocumentsData)
                        {
                            FileDetail temp = new FileDetail();
                            // Every image gets the same icon, whatever its file type.
                            temp.IconText = "\uF03E";
                            if (!String.IsNullOrEmpty(item.Title))
                            {
                                if (item.Title.Length > 40)
                                {
                                    var t1 = item.Title.Substring(0, 40);
                                    var lastSpace = t1.LastIndexOf(' ');
                                    item.Title = lastSpace > 0 ? t1.Substring(0, lastSpace) : t1;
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
                catch (Exception)
                {
                    // A failed load that has been superseded exits quietly. The current one marks
                    // no file data but leaves FilesList with its earlier contents.
                    if (version != _detailsLoadVersion) return;
                    IsThereFilesData = false;
                }
                finally
                {

                }
                // Reached after success or a handled failure of the current load; the early
                // returns for superseded loads skip it.
                IsDetailsBusy = false;
            }
        }

    }



}
