/*
 * Builds the list shown on a subject's files page. The constructor takes a SubjectItem, sets the
 * title and empty collections, then starts a load without awaiting it. LoadData copies the
 * signed-in student's details from the master view model into a SchoolServices instance. It then
 * fetches documents, images or plans, chosen by the item's English page title, and turns each
 * record into a FileDetail with an icon glyph, a shortened title and the file location. IsBusy
 * blocks overlapping loads, and IsThereData reports whether any rows arrived. Two commands return
 * to the table-and-subject page or open a file location in a browser.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.StudentV2.Master;
using Plugin.Share;
using Prism;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MELVILIN.Views.StudentV2.TableAndSubject
{
    public class SubjectFilesDetailsPageViewModel: InfraStructure.V2.StudentViewModelBase
    {
        #region Constructor

        /// <summary>
        /// subjParam must be a SubjectItem: the as cast yields null for anything else, and
        /// InitiatePage reads its properties straight away.
        /// </summary>
        public SubjectFilesDetailsPageViewModel(MasterPageViewModel masterVM,object subjParam) :base(masterVM)
        {
            //Generate Every Thing in the page
            InitiatePage(subjParam as SubjectItem);
           
        }

        /// <summary>
        /// Runs as async void from the constructor, so construction finishes before data arrives.
        /// Everything before the await runs synchronously, so the page starts with its title, an
        /// empty list and IsThereData false.
        /// </summary>
        private async void InitiatePage(SubjectItem subItem)
        {
            IsThereData = false;
            // The title joins the Arabic subject name and Arabic page title with " - ".
            Title = subItem.SubjectAr+" - "+subItem.PageTitleAr;
            ItemTemplate = "Template2";
            FilesList = new ObservableCollection<FileDetail>();
            DocumentsData = new List<SubjectDocument>();
            await LoadData(subItem);
        }
        #endregion Constructor


        #region Methods


        #region Properties 
        private string _ItemTemplate;

        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }
        #region FilesList

        private System.Collections.ObjectModel.ObservableCollection<FileDetail> _FilesList;
        public System.Collections.ObjectModel.ObservableCollection<FileDetail> FilesList
        {
            get { return _FilesList; }
            set { SetProperty(ref _FilesList, value); }
        }
        #endregion FilesList

        #region DocumentsData
        /// <summary>
        /// Filled only in the "files" branch. It holds the service's document records, whose Title
        /// values are shortened in place by the loop below.
        /// </summary>
        public IEnumerable<SubjectDocument> DocumentsData { get; set; }
        #endregion DocumentsData

        /// <summary>
        /// Does nothing if a load is already running. An exception anywhere in the try, including
        /// from a service call or a record with a null FileLocation, is swallowed and leaves
        /// IsThereData false.
        /// </summary>
        private async Task LoadData(SubjectItem subItem)
        {
            if (!IsBusy)
            {
                IsBusy = true;
                try
                {
                    // The service reads the user's identity and the subject from UserInfobj, so
                    // every field must be copied before any Get call.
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

                    ss.UserInfobj.ClassName = MasterVM.studentSetting.userInfo.ClassName;
                    ss.UserInfobj.SubjectName = subItem.SubjectEn;
                    // The page kind is matched exactly and case-sensitively. Any other value
                    // matches no branch and leaves FilesList as the empty collection made in
                    // InitiatePage.
                    if (subItem.PageTitleEn == "files")
                    {
                        this.DocumentsData = await ss.GetSubjectDocuments();
                        this.FilesList = new ObservableCollection<FileDetail>();
                        foreach (SubjectDocument item in DocumentsData)
                        {
                            FileDetail temp = new FileDetail();
                            // The icon is chosen by the first matching extension text anywhere in
                            // the lowercased location, checked in the order pdf, doc, ppt; any
                            // other location gets the fallback glyph. For example, "Notes.DOCX"
                            // matches ".doc".
                            if (item.FileLocation.ToLower().Contains(".pdf"))
                                temp.IconText = System.Char.ConvertFromUtf32(0xF1C1);
                            else if (item.FileLocation.ToLower().Contains(".doc"))
                                temp.IconText = System.Char.ConvertFromUtf32(0xF1C2);
                            else if (item.FileLocation.ToLower().Contains(".ppt"))
                                temp.IconText = System.Char.ConvertFromUtf32(0xF1C4);
                            else temp.IconText = System.Char.ConvertFromUtf32(0xF0F6);
                            if (!string.IsNullOrEmpty(item.Title))
                            {
                                // Titles longer than 40 characters are cut to the first 40 and
                                // then back to the last space in that slice. For a 50-character
                                // title whose 40-character prefix has its last space at index 33,
                                // the result is 33 characters. If there is no space, or the only
                                // one is at index 0, all 40 characters are kept. The cut is
                                // written back onto the source record.
                                if (item.Title.Length > 40)
                                {
                                    var subTitle = item.Title.Substring(0, 40);
                                    var lastSpace = subTitle.LastIndexOf(' ');
                                    item.Title = lastSpace > 0 ? subTitle.Substring(0, lastSpace) : subTitle;
                                }
                            }
                            temp.Title = item.Title;
                            temp.FileLocation = item.FileLocation;
                            this.FilesList.Add(temp);
                        }
                    }
                    else if (subItem.PageTitleEn == "images")
                    {
                        var dataImages = await ss.GetSubjectImages();
                        this.FilesList = new ObservableCollection<FileDetail>();
                        foreach (SubjectImages item in dataImages)
                        {
                            FileDetail temp = new FileDetail();
                            // Every image row gets the same glyph, whatever its extension.
                            temp.IconText = System.Char.ConvertFromUtf32(0xF03E);
                            if (!string.IsNullOrEmpty(item.Title))
                            {
                                if (item.Title.Length > 40)
                                {
                                    var subTitle = item.Title.Substring(0, 40);
                                    var lastSpace = subTitle.LastIndexOf(' ');
                                    item.Title = lastSpace > 0 ? subTitle.Substring(0, lastSpace) : subTitle;
                                }
                            }
                            temp.Title = item.Title;
                            temp.FileLocation = item.FileLocation;
                            this.FilesList.Add(temp);
                        }
                    }
                    else if (subItem.PageTitleEn == "plans")
                    {
                        var dataPlans = await ss.GetSubjectPlans();
                        this.FilesList = new ObservableCollection<FileDetail>();
                        foreach (SubjectPlans item in dataPlans)
                        {
                            FileDetail temp = new FileDetail();
                            // Uses the same extension order and fallback glyph as the documents
                            // branch.
                            if (item.FileLocation.ToLower().Contains(".pdf"))
                                temp.IconText= System.Char.ConvertFromUtf32(0xF1C1);
                            else if (item.FileLocation.ToLower().Contains(".doc"))
                                temp.IconText = System.Char.ConvertFromUtf32(0xF1C2);
                            else if (item.FileLocation.ToLower().Contains(".ppt"))
                                temp.IconText = System.Char.ConvertFromUtf32(0xF1C4);
                            else temp.IconText = System.Char.ConvertFromUtf32(0xF0F6);
                            if (!string.IsNullOrEmpty(item.Title))
                            {
                                if (item.Title.Length > 40)
                                {
                                    var subTitle = item.Title.Substring(0, 40);
                                    var lastSpace = subTitle.LastIndexOf(' ');
                                    item.Title = lastSpace > 0 ? subTitle.Substring(0, lastSpace) : subTitle;
                                }
                            }
                            temp.Title = item.Title;
                            temp.FileLocation = item.FileLocation;
                            this.FilesList.Add(temp);
                        }
                    }
                    // The branches only replace FilesList and never set it to null. This check
                    // keeps the bound collection non-null for the view either way.
                    if (FilesList == null)
                        FilesList = new ObservableCollection<FileDetail>();
                    if (FilesList?.Count > 0)
                        IsThereData = true;
                    else IsThereData = false;
                }
                catch (Exception)
                {
                    IsThereData = false;
                }
                finally
                {
                }
                // This line sits outside the finally block but is still reached after a failure,
                // because the catch handles every Exception.
                IsBusy = false;
            }
        }
        #endregion Properties




        #region Command

        #region GoBack Command
        private DelegateCommand _GoBackCmd;
        /// <summary>
        /// Created lazily on first access and reused afterwards.
        /// </summary>
        public DelegateCommand GoBackCmd =>
            _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// Clears IsBusy first, so a load still in flight will not block a later instance's state.
        /// It then asks the master view model to navigate to the table-and-subject page by key.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            IsBusy = false;
            MasterVM.NavigateCmd.Execute("TableAndSubjectPage");
        }

        #endregion GoBack Command

        #region OpenFile Command
        private DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd =>
            _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));

        /// <summary>
        /// file is the FileLocation bound from a list row. When the share plugin is unsupported,
        /// the string is opened as a Uri through the platform. Otherwise it is passed to the
        /// plugin's browser after a 100 ms pause.
        /// </summary>
        private async void ExecuteOpenFileCmd(string file)
        {
            if (!CrossShare.IsSupported)
            {
                Device.OpenUri(new Uri(file));
                return;
            }
            await Task.Delay(100);

            try
            {
                // Any failure from the plugin is caught and held in a local, so the command never
                // raises an error to the caller from this call.
                var result = await CrossShare.Current.OpenBrowser(file);
            }
            catch (Exception ex)
            {
                var m = ex;
            }
        }
        #endregion OpenFile Command

        #endregion Command
        #endregion Methods
    }
}
