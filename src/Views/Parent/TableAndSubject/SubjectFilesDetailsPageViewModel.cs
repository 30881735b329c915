/*
 * Builds the list shown on one page of a subject's materials: files, images or plans. The
 * constructor calls an async void initializer, so it returns before loading ends. The initializer
 * sets the title and empty collections, then LoadData sets credentials from the master view
 * model's selected student on a SchoolServices instance. LoadData picks one fetch by the subject
 * item's English page title and maps each result to a FileDetail with an icon glyph, a shortened
 * title and a location. IsBusy keeps a second load from running while one is in progress, and
 * IsThereData ends true only when the list has entries.
 */
namespace MELVILIN.Views.Parent.TableAndSubject
{
    using MELVILIN.InfraStructure.V2;
    using MELVILIN.Models;
    using MELVILIN.Models.DTO;
    using MELVILIN.Services;
    using MELVILIN.Views.Parent.ParentMaster;
    using Prism.Commands;
    using Prism.Navigation;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public class SubjectFilesDetailsPageViewModel : ParentViewModelBase
    {
        /// <summary>
        /// subjParam must be a SubjectItem; any other object becomes null after the "as" cast, and
        /// InitiatePage dereferences it at once.
        /// </summary>
        public SubjectFilesDetailsPageViewModel(ParentMasterPageViewModel masterVM, object subjParam)
              : base(masterVM)
        {
            InitiatePage(subjParam as SubjectItem);
        }

        /// <summary>
        /// Starts with IsThereData false and empty collections, so the bound view has a valid empty
        /// list while the fetch is pending.
        /// </summary>
        private async void InitiatePage(SubjectItem subItem)
        {
            IsThereData = false;
            this.Title = subItem.SubjectAr + " - " + subItem.PageTitleAr;
            this.ItemTemplate = "Template2";
            this.FilesList = new ObservableCollection<FileDetail>();
            this.DocumentsData = new List<SubjectDocument>();
            await LoadData(subItem);
        }

        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        private ObservableCollection<FileDetail> _FilesList;
        public ObservableCollection<FileDetail> FilesList
        {
            get { return _FilesList; }
            set { SetProperty(ref _FilesList, value); }
        }

        public IEnumerable<SubjectDocument> DocumentsData { get; set; }


        /// <summary>
        /// The IsBusy check drops a call made while a load is running rather than queuing it.
        /// </summary>
        private async Task LoadData(SubjectItem subItem)
        {
            if (IsBusy) return;
            IsBusy = true;

            try
            {
                SchoolServices ss = new SchoolServices();
                ss.UserInfobj.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                ss.UserInfobj.ClassName = MasterVM.studentSetting.userInfo.ClassName;
                ss.UserInfobj.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                ss.UserInfobj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                ss.UserInfobj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                ss.UserInfobj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                ss.UserInfobj.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                ss.UserInfobj.userSID = MasterVM.studentSetting.userInfo.userSID;
                ss.UserInfobj.UserType = MasterVM.studentSetting.userInfo.UserType;
                ss.UserInfobj.ClassName = MasterVM.studentSetting.userInfo.ClassName;
                ss.UserInfobj.SubjectName = subItem.SubjectEn;



                // Page titles are compared exactly and case-sensitively. A value other than
                // "files", "images" or "plans" fetches nothing and leaves the empty list from
                // InitiatePage.
                if (subItem.PageTitleEn == "files")
                {
                    // DocumentsData keeps the fetched documents. The title shortening below edits
                    // these same objects, so their titles end up truncated too.
                    DocumentsData = await ss.GetSubjectDocuments();
                    FilesList = new ObservableCollection<FileDetail>();

                    foreach (SubjectDocument item in DocumentsData)
                    {
                        FileDetail temp = new FileDetail();

                        // The checks run in order on the lowercased location and match anywhere in
                        // it. "Report.PDF" gets the first glyph, ".docx" matches ".doc", ".pptx"
                        // matches ".ppt", and any other location gets the last glyph.
                        if (item.FileLocation.ToLower().Contains(".pdf"))
                            temp.IconText = "\uF1C1";
                        else if (item.FileLocation.ToLower().Contains(".doc"))
                            temp.IconText = "\uF1C2";
                        else if (item.FileLocation.ToLower().Contains(".ppt"))
                            temp.IconText = "\uF1C4";
                        else
                            temp.IconText = "\uF0F6";


                        if (!string.IsNullOrEmpty(item.Title))
                        {
                            // A title over 40 characters is cut to its first 40 and then back to
                            // the last space in them. For a 50-character title whose last space in
                            // that prefix is at index 33, the result is 33 characters. With no
                            // space, or only one at index 0, all 40 characters are kept.
                            if (item.Title.Length > 40)
                            {
                                string strShort = item.Title.Substring(0, 40);
                                int lastSpace = strShort.LastIndexOf(' ');
                                item.Title = lastSpace > 0 ? strShort.Substring(0, lastSpace) : strShort;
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
                    FilesList = new ObservableCollection<FileDetail>();

                    foreach (SubjectImages item in dataImages)
                    {
                        FileDetail temp = new FileDetail();

                        // Images all get one fixed glyph, whatever their extension.
                        temp.IconText = "\uF03E";

                        if (!string.IsNullOrEmpty(item.Title))
                        {
                            if (item.Title.Length > 40)
                            {
                                string strShort = item.Title.Substring(0, 40);
                                int lastSpace = strShort.LastIndexOf(' ');
                                item.Title = lastSpace > 0 ? strShort.Substring(0, lastSpace) : strShort;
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
                    FilesList = new ObservableCollection<FileDetail>();
                    foreach (SubjectPlans item in dataPlans)
                    {
                        FileDetail temp = new FileDetail();


                        // Uses the same extension-to-glyph order as the files branch.
                        if (item.FileLocation.ToLower().Contains(".pdf"))
                            temp.IconText = "\uF1C1";
                        else if (item.FileLocation.ToLower().Contains(".doc"))
                            temp.IconText = "\uF1C2";
                        else if (item.FileLocation.ToLower().Contains(".ppt"))
                            temp.IconText = "\uF1C4";
                        else
                            temp.IconText = "\uF0F6";

                        if (!string.IsNullOrEmpty(item.Title))
                        {
                            if (item.Title.Length > 40)
                            {
                                string strShort = item.Title.Substring(0, 40);
                                int lastSpace = strShort.LastIndexOf(' ');
                                item.Title = lastSpace > 0 ? strShort.Substring(0, lastSpace) : strShort;
                            }
                        }
                        temp.Title = item.Title;
                        temp.FileLocation = item.FileLocation;
                        this.FilesList.Add(temp);
                    }
                }

                // The empty-data flag depends only on the count. It is true only when at least one
                // item was added.
                if (FilesList == null) FilesList = new ObservableCollection<FileDetail>();
                if (FilesList?.Count > 0) IsThereData = true;
                else IsThereData = false;

            }
            catch (Exception ex)
            {
                // Any failure, including one partway through the loop, is swallowed. Items already
                // added stay in FilesList, but the empty-data flag reads false.
                IsThereData = false;
            }
            finally { }

            // Because the catch swallows every exception, this line runs on each path that got
            // past the IsBusy guard.
            IsBusy = false;
        }

        private DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));
        /// <summary>
        /// Clears IsBusy before going back through the master's navigation command with the
        /// "TableAndSubjectPage" key.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            IsBusy = false;
            MasterVM.NavigateCmd.Execute("TableAndSubjectPage");
        }

        private DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd => _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));
        /// <summary>
        /// The file argument must be an absolute URI string. Otherwise the Uri constructor in the
        /// fallback throws, and that call is outside any try block.
        /// </summary>
        private async void ExecuteOpenFileCmd(string file)
        {

            // When the share plugin is unsupported, the platform opens the URI itself and the
            // plugin path is skipped.
            if (!Plugin.Share.CrossShare.IsSupported)
            {
                Device.OpenUri(new Uri(file));
                return;

            }

            // Waits 100 ms before asking the plugin to open the location in a browser.
            await Task.Delay(100);

            try
            {
                // The returned result is not used. Any exception from the call is caught and
                // discarded, so a failed open shows nothing to the user.
                var opened = await Plugin.Share.CrossShare.Current.OpenBrowser(file);
            }
            catch (Exception ex)
            {
                var message = ex;
            }
        }
    }
}
