/*
 * Backs the staff worry page: it fetches worry entries from the school service, shows them in one
 * of three item layouts, and lets a staff member open an entry, write a reply and send it. The
 * constructor starts InitiatePage, which sets the view flags and creates the collections before
 * LoadData runs. LoadData and the refresh command both replace WorryList with a new collection and
 * stamp each entry with the current ItemTemplate, which the list's template selector reads.
 * EditMode and ViewMode switch between browsing and replying: GoResponsepage enters reply mode,
 * and Goback sends the reply and navigates to MyWorryPage.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.MyWorry
{
    public class MyWorryPageViewModel : SchoolMgmtViewModelBase
    {

        // Variables and Properties
        #region Variables and Properties

        private string _ItemTemplate;
        /// <summary>
        /// Layout key copied onto every loaded entry; it cycles through "Template1" to "Template3".
        /// </summary>
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }
        #endregion

        //Constructor
        #region Constructor
        public MyWorryPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {

            // Not awaited, since a constructor can't await, so loading goes on after construction
            // returns and the page first binds to an empty list.
            InitiatePage();

        }
        #endregion

        //Initiate Page
        #region Initiate Page
        async void InitiatePage()
        {
            // Step 1 - Title, views, initial
            Title = "MyWorryPageViewModel";


            // The collections must exist before LoadData reads WorryList.Count, which would
            // otherwise throw on a null list.
            IsThereData = false;
            IsRefreshing = false;
            EditMode = false;
            ViewMode = true;
            ItemTemplate = "Template1";
            WorryList = new ObservableCollection<WorryList>();
            WorryListData = new List<WorryList>();
            selectedWorryList = new ObservableCollection<WorryList>();
            // Step 2 - Load Data                                                                               
            await LoadData();

        }
        #endregion

        //Loads the worry list
        #region LoadData
        private async Task LoadData()
        {


            // Guards against overlapping loads, such as the layout command firing while the first
            // load still waits on the service.
            if (IsBusy) return;

            IsBusy = true;
            // Fetching happens only while the list is empty; once entries are shown, this call
            // leaves them as they are.
            if (WorryList.Count <= 0)
                try
                {
                    // With no connection nothing is fetched and the list stays empty.
                    if (Utilities.DoIHaveInternet())
                    {

                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        WorryListData = await ss.GetWorryList();
                        // A new collection replaces the old one; WorryList raises the change, so the
                        // bound list shows it.
                        WorryList = new ObservableCollection<WorryList>();
                        foreach (WorryList item in WorryListData)
                        {
                            // Each entry carries the layout key, because the template selector
                            // reads it from the item rather than from this view model.
                            item.ItemTemplate = ItemTemplate;
                            WorryList.Add(item);
                        }



                    }


                }
                catch (Exception ex)
                {


                }

            if (WorryList == null) WorryList = new ObservableCollection<WorryList>();
            // IsThereData follows the final count, so an empty result and a swallowed exception
            // both leave it false.
            if (WorryList?.Count > 0) IsThereData = true; else IsThereData = false;

            // Reached after the catch too, so a failed fetch doesn't leave the page busy.
            IsBusy = false;

        }
        #endregion


        //ChangeListDisplayCmd
        #region ChangeListDisplayCmd
        private DelegateCommand _ChangeListDisplayCmd;
        /// <summary>
        /// Keeps the raw service result; WorryList holds the same items for display.
        /// </summary>
        private IEnumerable<WorryList> WorryListData;

        public DelegateCommand ChangeListDisplayCmd { get { return _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd)); } }


        /// <summary>
        /// Cycles Template1 → Template2 → Template3 → Template1 and then calls LoadData; any other
        /// value is left unchanged.
        /// </summary>
        private async void ExecuteChangeListDispayCmd()
        {
            if (ItemTemplate == "Template1")
            {
                ItemTemplate = "Template2";

            }
            else if (ItemTemplate == "Template2")
            {

                ItemTemplate = "Template3";

            }
            else if (ItemTemplate == "Template3")
            {
                ItemTemplate = "Template1";


            }

            await LoadData();

        }
        #endregion


        #region SchoolEP Updated Section


        #region Variables


        private bool _EditMode;
        private bool _ViewMode;


        ObservableCollection<WorryList> _WorryList;
        public ObservableCollection<WorryList> WorryList { get { return _WorryList; } set { SetProperty(ref _WorryList, value); } }


        #endregion
        #region Properties
        public WorryList selectedWorry
        {
            get { return _selectedWorry; }
            set { this.SetProperty(ref _selectedWorry, value); }
        }




        public ObservableCollection<WorryList> selectedWorryList { get; set; }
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


        #endregion
        #region Commands

        // for Update//

        private DelegateCommand<string> _GoResponsepage;
        //Go to the Response page, search the record of worry list based on IDfor update it
        public DelegateCommand<string> GoResponsepage =>
            _GoResponsepage ?? (_GoResponsepage = new DelegateCommand<string>(ExecuteGoResponsepage));

        /// <summary>
        /// Matches on the trimmed text of each ID, so " 12 " matches an entry whose ID is 12; every
        /// match is added to selectedWorryList, and the last match becomes selectedWorry.
        /// </summary>
        void ExecuteGoResponsepage(string ID)
        {

            // Switches the page to reply mode before the search, even if no entry matches.
            EditMode = true;
            
            ViewMode = false;
            foreach (WorryList item in WorryList)
            {
                if (item.ID.ToString().Trim() == ID.ToString().Trim())
                {
                    selectedWorryList.Add(item);

                    selectedWorry = item;
                }
            }

        }
        private DelegateCommand _Goback;
        private WorryList _selectedWorry;
        //Call WS for update answer
        public DelegateCommand Goback =>
            _Goback ?? (_Goback = new DelegateCommand(ExecuteGoback));

        /// <summary>
        /// Sends selectedWorry's reply to the school service; IsBusy stops a second tap from
        /// sending it twice.
        /// </summary>
        async void ExecuteGoback()
        {

            if (!IsBusy)

            {
                IsBusy = true;
                // A null or empty reply shows an alert, clears IsBusy and returns without calling
                // the service.
                if (string.IsNullOrEmpty(selectedWorry.Answer))
                {
                    await Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة الرد", "OK");
                    IsBusy = false;
                    return;
                }
                SiteLinkObjectWorry WorryObj = new SiteLinkObjectWorry();

                // The user's login details are copied from the settings into each request.
                WorryObj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                WorryObj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                WorryObj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                WorryObj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                WorryObj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                WorryObj.Class = selectedWorry.Answer;
                WorryObj.ID = selectedWorry.ID;
                WorryObj.Answer = selectedWorry.Answer;
                // Marks the request as coming from the staff role.
                WorryObj.Userrole = "Staff";                
                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                try
                {
                string LL = await ss.EditWorryList(WorryObj);
                // Navigation runs only if the service call returned without throwing.
                MasterVM.NavigateCmd.Execute("MyWorryPage");
                }
                catch (Exception ex)
                {
                    // A failed save shows why and keeps the reply open to be saved again.
                    await Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
                    IsBusy = false;
                    return;
                }
                
                

                // Reached only on success; these flags return the page to browsing.
                IsBusy = false;
                EditMode = false;
                
                ViewMode = true;
            }
        }
        #endregion 


        #region for refresh list 
        private bool _IsRefreshing;

        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }

        }
        private DelegateCommand _RefreshCmd;

        // function to reload the worry list 
        public DelegateCommand RefreshCmd { get { return _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd)); } }


        /// <summary>
        /// Unlike LoadData, this always fetches again whatever the list holds, and it uses
        /// IsRefreshing instead of checking or setting IsBusy.
        /// </summary>
        private async void ExecuteRefresCmd()
        {
			try
			{
				IsRefreshing = true;
				if (Utilities.DoIHaveInternet())
				{

					SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
					WorryListData = await ss.GetWorryList();
					WorryList = new ObservableCollection<WorryList>();
					foreach (WorryList item in WorryListData)
					{
						item.ItemTemplate = ItemTemplate;
						WorryList.Add(item);
					}



				}
				// Cleared on both the success path and the catch path, so the refresh indicator
				// stops either way.
				IsRefreshing = false;

			}
			catch (Exception ex)
			{


                IsRefreshing = false;

            }
			if (WorryList == null)
			{
				WorryList = new ObservableCollection<WorryList>();
			}
			// Same rule as in LoadData: IsThereData is true only when at least one entry is
			// present.
			if (WorryList?.Count > 0) IsThereData = true; else IsThereData = false;
		

        }

		#endregion
		#endregion


	}
}
