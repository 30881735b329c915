/*
 * Base view model for parent pages. It keeps the parent master view model, plus IsBusy,
 * IsThereData and Title, which notify bindings through SetProperty. It also has a NavigateCmd that
 * forwards a page name to the master's NavigateCmd.
 */
using MELVILIN.Views.Parent.ParentMaster;
using Prism.Commands;
using Prism.Mvvm;

namespace MELVILIN.InfraStructure.V2
{
    public class ParentViewModelBase : BindableBase
    {
        public ParentViewModelBase(ParentMasterPageViewModel masterVM)
        {
            this.MasterVM = masterVM;
        }

        private ParentMasterPageViewModel _masterVM;
        public ParentMasterPageViewModel MasterVM { get { return _masterVM; } set { SetProperty(ref _masterVM, value); } }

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
        /// The command is built lazily on first access and then reused, so bindings share one
        /// instance.
        /// </summary>
        public DelegateCommand<string> NavigateCmd => _NavigateCmd ?? (_NavigateCmd = new DelegateCommand<string>(ExecuteNavigateCmd));

        async void ExecuteNavigateCmd(string page)
        {
            // The page name goes unchanged to the master view model's command. MasterVM must be
            // set, or this throws.
            this.MasterVM.NavigateCmd.Execute(page);
        }

    
    }
}
