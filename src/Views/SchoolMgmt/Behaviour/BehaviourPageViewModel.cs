/*
 * Drives a teacher's behaviour page in three stages: the list of all school classes, the students
 * of SelectedClass, and the behaviour records of one chosen student. The two list loads read a
 * Cache built from the login name first. They call SchoolServices only on a miss when a connection
 * exists, and write non-empty results back. They share the IsBusy flag, so a call made while the
 * other runs returns without loading. The details pane uses its own IsDetailsBusy flag plus a
 * version counter to drop stale results, and RefreshSubjectsCmd only removes cache entries so the
 * next load refetches.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Commands;
using MELVILIN.InfraStructure;
using System.Collections.Generic;
using MELVILIN.Models;
using MELVILIN.Services;
using System.Collections.ObjectModel;
using System.Linq;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Share;
using Plugin.Share.Abstractions;
using MELVILIN.Views.SchoolMgmt.Classes;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;

namespace MELVILIN.Views.SchoolMgmt.Behaviour
{
    public class BehaviourPageViewModel : InfraStructure.V2.SchoolMgmtViewModelBase
    {

        #region Fields
        bool _IsThereDataForSubjects;
        bool _IsSubjectsRefreshing;
        ObservableCollection<ClassItem> _ClassesList;
        IEnumerable<TeacherClass> ClassesData;

        TeacherClass _selectedClass;
        ObservableCollection<TeacherClass> _allClassesList;
        /// <summary>
        /// Holds the service result for all classes; it is assigned only on the network path of
        /// LoadAllData, so after a cache hit it remains the empty list set in InitiatePage.
        /// </summary>
        IEnumerable<TeacherClass> AllClassesData;
        DelegateCommand _RefreshSubjectsCmd;



        string _FilesTitle;
        bool _IsDetailsVisible;
        bool _IsDetailsBusy;
        bool _IsThereFilesData;
        ObservableCollection<BehaviorListTeacher> _BehaviorList;
        ClassItem _SelectedClassItem;
        DelegateCommand<ClassItem> _SelectSubjectCmd;
        DelegateCommand<string> _OpenFileCmd;
        DelegateCommand _GoBackCmd;
        /// <summary>
        /// Incremented by each LoadDetailsData call; a load whose captured number no longer matches
        /// this field discards its result.
        /// </summary>
        int _detailsLoadVersion;

        #endregion



        public BehaviourPageViewModel(Views.SchoolMgmt.TeacherMaster.TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }
        /// <summary>
        /// Runs as async void from the constructor, so construction finishes before LoadAllData
        /// completes; every collection is first set to an empty instance so bindings never see null
        /// while data is pending.
        /// </summary>
        async void InitiatePage()
        {
            Title = "ELearningPageViewModel";
            IsThereDataForSubjects = false;
            IsSubjectsRefreshing = false;

            ClassesList = new ObservableCollection<ClassItem>();
            ClassesData = new List<TeacherClass>();
            AllClassesList = new ObservableCollection<TeacherClass>();
            AllClassesData = new List<TeacherClass>();
            IsDetailsVisible = false;
            IsDetailsBusy = false;
            IsThereFilesData = false;
            FilesTitle = "";
            DocumentsData = new List<ClassDocument>();
            BehaviorList = new ObservableCollection<BehaviorListTeacher>();

            await LoadAllData();

        }

        #region Properties




        public bool IsThereDataForSubjects { get => _IsThereDataForSubjects; set => SetProperty(ref _IsThereDataForSubjects, value); }
        public bool IsSubjectsRefreshing { get => _IsSubjectsRefreshing; set => SetProperty(ref _IsSubjectsRefreshing, value); }
        async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;


                IsBusy = false;
            }
        }

        public ObservableCollection<ClassItem> ClassesList { get => _ClassesList; set => SetProperty(ref _ClassesList, value); }
        public TeacherClass SelectedClass { get => _selectedClass; set => SetProperty(ref _selectedClass, value); }
        public ObservableCollection<TeacherClass> AllClassesList { get => _allClassesList; set => SetProperty(ref _allClassesList, value); }

        /// <summary>
        /// Fills AllClassesList from the cache key "MgmtAllClassesList" or, on a miss with
        /// internet, from GetAllSchoolClasses, then sets IsThereDataForSubjects from the final
        /// count.
        /// </summary>
        async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                // Every method here builds its Cache from the same login name and uses the same
                // key strings, so entries written here are the ones RefreshSubjectsCmd removes.
                Cache cache = new Cache(((TeacherMasterPageViewModel)MasterVM).studentSetting.userInfo.UserLoginName);
                try
                {
                    IEnumerable<TeacherClass> cacheItems = await cache.GetObject<IEnumerable<TeacherClass>>("MgmtAllClassesList");

                    // On a cache hit the list is rebuilt from the cached items and the service is
                    // not called.
                    if (cacheItems != null)
                    {

                        AllClassesList = new ObservableCollection<TeacherClass>();
                        foreach (var item in cacheItems)
                        {

                            AllClassesList.Add(item);
                        }
                    }
                    else
                    {
                        // With no cache entry and no connection, AllClassesList keeps its previous
                        // contents, which is empty on first run, and the removal below runs.
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(((TeacherMasterPageViewModel)MasterVM).studentSetting);
                            AllClassesData = await ss.GetAllSchoolClasses();
                            AllClassesList = new ObservableCollection<TeacherClass>();
                            foreach (var item in AllClassesData)
                            {
                                AllClassesList.Add(item);
                            }
                            // Only a non-empty result is cached, so an empty answer is asked for
                            // again on the next call instead of being served from the cache.
                            if (AllClassesList.Count > 0)
                            {
                                await cache.InsertObject<IEnumerable<TeacherClass>>("MgmtAllClassesList", AllClassesData);
                                await cache.Flush();

                            }
                        }
                    }
                    // An empty list, whether cached, fetched or left by a missing connection,
                    // removes the key so the next call goes back to the service.
                    if (AllClassesList.Count <= 0)
                    {
                        await cache.RemoveObject("MgmtAllClassesList");
                        await cache.Flush();
                    }

                }
                catch (Exception)
                {
                    // Any failure while reading or fetching also drops the key, so the next call
                    // does not reuse the same entry.
                    await cache.RemoveObject("MgmtAllClassesList");
                    await cache.Flush();
                }
                // The null-conditional makes a null list compare as false, giving false rather
                // than an exception.
                IsThereDataForSubjects = AllClassesList?.Count > 0;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Loads the students of SelectedClass into ClassesList, using a cache key per class built
        /// from "ClassesStudents" plus ClassLink, and reuses IsThereDataForSubjects to report
        /// whether any student was found.
        /// </summary>
        public async Task LoadDataForSelectedClass()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                Cache cache = new Cache(((TeacherMasterPageViewModel)MasterVM).studentSetting.userInfo.UserLoginName);
                try
                {
                    IEnumerable<MyClassStudents> ClassesStudentsData = null;

                    IEnumerable<MyClassStudents> cacheItemsStudents = await cache.GetObject<IEnumerable<MyClassStudents>>("ClassesStudents" + SelectedClass.ClassLink);

                    if (cacheItemsStudents != null)
                    {
                        ClassesStudentsData = cacheItemsStudents;
                    }
                    else
                    {
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(((TeacherMasterPageViewModel)MasterVM).studentSetting);

                            // The request parameters travel on the service's UserInfobj, so they
                            // must be set before GetMyClassStudents is awaited.
                            ss.UserInfobj.ClassName = SelectedClass.ClassID;
                            ss.UserInfobj.SubjectName = SelectedClass.LevelNum;
                            ss.UserInfobj.userSID = SelectedClass.ClassLink;
                            ClassesStudentsData = await ss.GetMyClassStudents();
                            // Sorting happens before caching, so a later cache hit returns the
                            // students already in name order.
                            ClassesStudentsData = ClassesStudentsData.OrderBy(x => x.StudentName);


                            if (ClassesStudentsData != null)
                            {
                                await cache.InsertObject<IEnumerable<MyClassStudents>>("ClassesStudents" + SelectedClass.ClassLink, ClassesStudentsData);
                                await cache.Flush();

                            }
                        }
                    }
                    // Each student becomes a ClassItem whose ClassID holds the student's civil ID
                    // and PageName the student name; LoadDetailsData later sends that ClassID as
                    // ClassName when fetching behaviour.
                    ClassesList = new ObservableCollection<ClassItem>();
                    // With no cache entry and no connection, ClassesStudentsData is still null
                    // here, the loop throws, and the catch below leaves an empty list and drops
                    // the key.
                    foreach (var item in ClassesStudentsData)
                    {
                        ClassesList.Add(new ClassItem()
                        {
                            ClassID = item.Student_Civil_id,
                            ClassLink = "",
                            ClassName = item.ClassName,
                            PageID = "1",
                            PageName = item.StudentName,

                        });
                    }

                    if (ClassesList.Count <= 0)
                    {
                        await cache.RemoveObject("ClassesStudents" + SelectedClass.ClassLink);
                        await cache.Flush();
                    }

                }
                catch (Exception)
                {
                    // The list is reset first so a partly filled list from the failed pass is not
                    // shown.
                    ClassesList = new ObservableCollection<ClassItem>();
                    await cache.RemoveObject("ClassesStudents" + SelectedClass.ClassLink);
                    await cache.Flush();
                }
                IsThereDataForSubjects = ClassesList?.Count > 0;
                IsBusy = false;
            }
        }
        #endregion
        #region Commands
        public DelegateCommand RefreshSubjectsCmd => _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd = new DelegateCommand(ExecuteRefreshSubjectsCmd));
        private async void ExecuteRefreshSubjectsCmd()
        {
            // Only cache entries are removed; nothing is reloaded here, so fresh data appears when
            // LoadAllData or LoadDataForSelectedClass next runs with a connection.
            IsSubjectsRefreshing = true;
            Cache cache = new Cache(((TeacherMasterPageViewModel)MasterVM).studentSetting.userInfo.UserLoginName);
            try
            {
                // This removes "MgmtAllClassesList", the key written by LoadAllData.
                await cache.RemoveObject("MgmtAllClassesList");
                await cache.Flush();
                // Without a selected class only the all-classes key is removed.
                if (SelectedClass != null)
                {
                    await cache.RemoveObject("ClassesStudents" + SelectedClass?.ClassLink);
                    await cache.Flush();
                }
            }
            catch (Exception x)
            {
                IsSubjectsRefreshing = false;
            }
            IsSubjectsRefreshing = false;
        }
        #endregion

        #region Properties
        public string FilesTitle { get => _FilesTitle; set => SetProperty(ref _FilesTitle, value); }
        public bool IsDetailsVisible { get => _IsDetailsVisible; set => SetProperty(ref _IsDetailsVisible, value); }
        public bool IsDetailsBusy { get => _IsDetailsBusy; set => SetProperty(ref _IsDetailsBusy, value); }
        public bool IsThereFilesData { get => _IsThereFilesData; set => SetProperty(ref _IsThereFilesData, value); }
        public IEnumerable<ClassDocument> DocumentsData { get; set; }

        public ObservableCollection<BehaviorListTeacher> BehaviorList { get => _BehaviorList; set => SetProperty(ref _BehaviorList, value); }
        public ClassItem SelectedClassItem { get => _SelectedClassItem; set => SetProperty(ref _SelectedClassItem, value); }
        #endregion

        #region Commands
        public DelegateCommand<ClassItem> SelectSubjectCmd => _SelectSubjectCmd ?? (_SelectSubjectCmd = new DelegateCommand<ClassItem>(ExecuteSelectSubjectCmd));

        private async void ExecuteSelectSubjectCmd(ClassItem parameter)
        {

            // The header is the student's name followed by a fixed suffix; the details pane is
            // shown before loading starts, so it appears while IsDetailsBusy is true.
            FilesTitle = parameter.PageName + " -  التقييم السلوكي ";
            IsDetailsVisible = true;
            await LoadDetailsData(parameter);

        }
        public DelegateCommand<string> OpenFileCmd => _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));
        /// <summary>
        /// An empty string does nothing. Where CrossShare is unsupported the URI goes to
        /// Device.OpenUri; otherwise it opens through CrossShare after a short delay, and any
        /// exception from OpenBrowser is swallowed.
        /// </summary>
        private async void ExecuteOpenFileCmd(string file)
        {
            if (file != "")
            {
                if (!CrossShare.IsSupported)
                {
                    Device.OpenUri(new System.Uri(file));
                    return;
                }
                await Task.Delay(100);

                try
                {
                    var l = await CrossShare.Current.OpenBrowser(file);
                }
                catch (Exception x)
                {

                }
            }
        }
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));
        /// <summary>
        /// Clearing IsDetailsBusy here lets a new LoadDetailsData start even while an earlier one
        /// is still awaiting the service; the version check in LoadDetailsData then discards the
        /// older result.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            IsDetailsBusy = false;
            IsDetailsVisible = false;
        }

        #endregion
        /// <summary>
        /// Fetches the behaviour records for one student item into BehaviorList and sets
        /// IsThereFilesData; a call made while IsDetailsBusy is true returns without loading.
        /// </summary>
        async Task LoadDetailsData(ClassItem subItem)
        {
            if (!IsDetailsBusy)
            {
                IsDetailsBusy = true;
                // Example: loading student A captures version 1, the user goes back and picks B,
                // which captures 2; when A's request returns, 1 differs from 2 and A's data is
                // dropped.
                int version = ++_detailsLoadVersion;
                try
                {
                    // A copy of the item is stored, so later changes to the list entry passed in
                    // do not alter SelectedClassItem.
                    SelectedClassItem = new ClassItem()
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
                    // The service gets the signed-in user's details copied one field at a time
                    // from the master view model's studentSetting.
                    SchoolServices ss = new SchoolServices();
                    ss.UserInfobj.CivilID = ((TeacherMasterPageViewModel)MasterVM).studentSetting.userInfo.CivilID;
                    ss.UserInfobj.ClassName = ((TeacherMasterPageViewModel)MasterVM).studentSetting.userInfo.ClassName;
                    ss.UserInfobj.LinkUrl = ((TeacherMasterPageViewModel)MasterVM).studentSetting.userInfo.LinkUrl;
                    ss.UserInfobj.SiteUrl = ((TeacherMasterPageViewModel)MasterVM).studentSetting.userInfo.SiteUrl;
                    ss.UserInfobj.UserLoginName = ((TeacherMasterPageViewModel)MasterVM).studentSetting.userInfo.UserLoginName;
                    ss.UserInfobj.UserPassword = ((TeacherMasterPageViewModel)MasterVM).studentSetting.userInfo.UserPassword;
                    ss.UserInfobj.UserRole = ((TeacherMasterPageViewModel)MasterVM).studentSetting.userInfo.UserRole;
                    ss.UserInfobj.userSID = ((TeacherMasterPageViewModel)MasterVM).studentSetting.userInfo.userSID;
                    ss.UserInfobj.UserType = ((TeacherMasterPageViewModel)MasterVM).studentSetting.userInfo.UserType;

                    // This replaces the ClassName copied just above with the item's ClassID, which
                    // for items built by LoadDataForSelectedClass is the student's civil ID.
                    ss.UserInfobj.ClassName = subItem.ClassID;
                    ss.UserInfobj.SubjectName ="";

                    IEnumerable<BehaviorListTeacher> StudentsBehaviourData = await ss.GetTeacherBehaviorByStudentCivilID();
                    // A stale load returns before touching BehaviorList or IsDetailsBusy, because
                    // the newer load now owns both and resets the flag itself.
                    if (version != _detailsLoadVersion) return;
                    BehaviorList = new ObservableCollection<BehaviorListTeacher>();
                    foreach (var item in StudentsBehaviourData)
                    {
                        BehaviorList.Add(item);
                    }
                   

                    if (BehaviorList == null) BehaviorList = new ObservableCollection<BehaviorListTeacher>();
                    // IsThereFilesData is true only when at least one record came back.
                    if (BehaviorList?.Count > 0) IsThereFilesData = true; else IsThereFilesData = false;
                }
                catch (Exception x)
                {
                    // A failure in a stale load is also ignored, so it cannot clear
                    // IsThereFilesData for the newer request.
                    if (version != _detailsLoadVersion) return;
                    IsThereFilesData = false;
                }
                finally
                {

                }
                // Reached only by the current load, which ends the busy state and allows the next
                // selection to load.
                IsDetailsBusy = false;
            }
        }
    }
}
