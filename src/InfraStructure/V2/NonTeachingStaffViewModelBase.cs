/*
 * Base view model for non-teaching staff pages. It holds the master page view model, plus busy,
 * has-data and title flags that notify bindings through Prism's SetProperty. It also has a
 * navigation command that hands page names up to the master.
 */
using MELVILIN.Views.NonTeachingStaff.TeacherMaster;
using Prism.Commands;
using Prism.Mvvm;

namespace MELVILIN.InfraStructure.V2
{
    public class NonTeachingStaffViewModelBase : BindableBase
    {
        public NonTeachingStaffViewModelBase(TeacherMasterPageViewModel masterVM)
        {
            this.MasterVM = masterVM;
        }

        private TeacherMasterPageViewModel _masterVM;
        /// <summary>
        /// SetProperty raises PropertyChanged only when the new value differs from the stored one.
        /// </summary>
        public TeacherMasterPageViewModel MasterVM { get { return _masterVM; } set { SetProperty(ref _masterVM, value); } }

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
        /// The command is created on first read and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public DelegateCommand<string> NavigateCmd => _NavigateCmd ?? (_NavigateCmd = new DelegateCommand<string>(ExecuteNavigateCmd));

        async void ExecuteNavigateCmd(string page)
        {
            // Navigation is delegated entirely to the master's command. A null MasterVM throws
            // NullReferenceException here.
            this.MasterVM.NavigateCmd.Execute(page);
        }

    
    }
}
