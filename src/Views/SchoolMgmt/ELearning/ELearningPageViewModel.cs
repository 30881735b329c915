/*
 * Sets up an e-learning page by giving it a fixed title and portal address on construction,
 * exposed through a bindable Uri property, plus a cached command that opens the portal through the
 * device.
 */
using System;
using Prism.Commands;
using System.Threading.Tasks;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.ELearning
{
    public class ELearningPageViewModel : SchoolMgmtViewModelBase
    {
        string _uri;

        public ELearningPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            // Runs synchronously to the end, since InitiatePage has no awaits, so Title and Uri
            // are set before construction returns.
            InitiatePage();
        }

        private async void InitiatePage()
        {
            Title = "ELearningPageViewModel";
            Uri = "http://elearning-portal.example/Portal/default.aspx";
        }

        public string Uri
        {
            get => _uri;
            set => SetProperty(ref _uri, value);
        }

        DelegateCommand _OpenLinkCmd;

        /// <summary>
        /// Created on first access and cached, so every binding gets the same command.
        /// </summary>
        public DelegateCommand OpenLinkCmd => _OpenLinkCmd ?? (_OpenLinkCmd = new DelegateCommand(ExecuteOpenLinkCmd));

        private void ExecuteOpenLinkCmd()
        {
            // Uses its own literal rather than Uri, so changing Uri does not change what opens
            // here.
            Device.OpenUri(new Uri("http://elearning-portal.example/Portal/default.aspx"));
        }
        #region Methods
        async Task LoadData()
        {
        }
        #endregion
    }
}
