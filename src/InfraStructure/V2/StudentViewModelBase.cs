/*
 * Base view model for student pages. It keeps the student master view model, plus bindable IsBusy,
 * IsThereData and Title properties. It has two commands that both navigate through the master's
 * NavigateCmd. One passes a page name straight through, and the other maps a notification ID to a
 * page.
 */
using MELVILIN.Services;
using MELVILIN.Views.StudentV2.Master;
using Prism.Commands;
using Prism.Mvvm;

namespace MELVILIN.InfraStructure.V2
{
    public class StudentViewModelBase : BindableBase
    {
        public StudentViewModelBase(MasterPageViewModel masterVM)
        {
            this.MasterVM = masterVM;
        }

        private MasterPageViewModel _masterVM;
        public MasterPageViewModel MasterVM { get { return _masterVM; } set { SetProperty(ref _masterVM, value); } }

        private bool _IsBusy;

        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        private bool _IsThereData;

        public bool IsThereData
        {
            get { return _IsThereData; }
            set { SetProperty(ref _IsThereData, value); }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        DelegateCommand<string> _NavigateCmd;
        /// <summary>
        /// The command is built once, on first read, and then reused.
        /// </summary>
        public DelegateCommand<string> NavigateCmd => _NavigateCmd ?? (_NavigateCmd = new DelegateCommand<string>(ExecuteNavigateCmd));

        async void ExecuteNavigateCmd(string page)
        {
            this.MasterVM.NavigateCmd.Execute(page);
        }

        DelegateCommand<string> _NavigateCmdnotification;
        public DelegateCommand<string> NavigateCmdnotification => _NavigateCmdnotification ?? (_NavigateCmdnotification = new DelegateCommand<string>(ExecuteNavigateCmdnotification));

        /// <summary>
        /// Maps a notification ID to a page. "1" opens BehaviourReportPage, and any other value,
        /// including null, does nothing.
        /// </summary>
        async void ExecuteNavigateCmdnotification(string ID)
        {
            if (ID=="1")
            {
                this.MasterVM.NavigateCmd.Execute("BehaviourReportPage");
            }

        }

    }
}
