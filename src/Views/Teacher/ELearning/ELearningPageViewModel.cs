/*
 * Backs a teacher e-learning page: construction sets the title and a web address for display, and
 * a command hands a fixed address to the device to open.
 */
using System.Threading.Tasks;
using Prism.Commands;
using Xamarin.Forms;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Views.Teacher.TeacherMaster;

namespace MELVILIN.Views.Teacher.ELearning
{
    public class ELearningPageViewModel : TeacherViewModelBase
    {
        private string _uri;
        private DelegateCommand _OpenLinkCmd;

        public ELearningPageViewModel(TeacherMasterPageViewModel masterVM)
            : base(masterVM)
        {
            // Runs during construction, so Title and Uri are set before bindings first read them.
            InitiatePage();
        }

        private async void InitiatePage()
        {
            Title = "ELearningPageViewModel";
            Uri = "http://seraj.org.kw/Seraj/default.aspx";
        }

        #region Properties
        public string Uri
        {
            get { return _uri; }
            // SetProperty raises change notification, so bound views refresh.
            set { SetProperty(ref _uri, value); }
        }
        #endregion

        #region Bindings


        /// <summary>
        /// Built on first read and cached, so every read returns one instance.
        /// </summary>
        public DelegateCommand OpenLinkCmd => _OpenLinkCmd ?? (_OpenLinkCmd = new DelegateCommand(ExecuteOpenLinkCmd));

        private void ExecuteOpenLinkCmd()
        {
            // Opens this literal address, not the current Uri value.
            Device.OpenUri(new System.Uri("http://seraj.org.kw/Seraj/default.aspx"));
        }
        #endregion

        private async Task LoadData()
        {
           
        }
    }
}
