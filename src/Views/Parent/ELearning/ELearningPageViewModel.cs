/*
 * Picks a learning-portal address from the selected student's level when the view model is built,
 * and exposes it as a bindable Uri alongside a command that opens a browser. The constructor hands
 * the master view model to the base class, then runs the level lookup, which reads
 * MasterVM.SelectedStudnet. A view binding to Uri receives change notifications through Prism's
 * SetProperty.
 */
using System;
using System.Threading.Tasks;
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Views.Parent.ParentMaster;
using Prism.Commands;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.ELearning
{
    public class ELearningPageViewModel : ParentViewModelBase
    {
        /// <summary>
        /// Backing field for Uri; it stays null until InitiatePage assigns it, and it is left unset
        /// if the lookup throws.
        /// </summary>
        private string _uri;
        DelegateCommand _OpenLinkCmd;

        /// <summary>
        /// The base constructor runs first, so MasterVM is already available when InitiatePage
        /// reads the selected student.
        /// </summary>
        public ELearningPageViewModel(ParentMasterPageViewModel masterVM): base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// There is no await inside, so the whole body runs synchronously within the constructor
        /// despite the async void signature. Any exception is swallowed by the empty catch, for
        /// example when SelectedStudnet is null, and Uri then keeps its previous value.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "ELearningPageViewModel";

            try
            {
                {
                    // The level is turned into a string and lowercased before each comparison, so
                    // "11L" and "11l" both match the same branch. Each recognised value from "1"
                    // to "10", plus "11l", "11s", "12l" and "12s", gets its own address.
                    if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "1")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=3";

                    }
                    else if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "2")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=4";

                    }
                    else if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "3")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=5";

                    }
                    else if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "4")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=6";

                    }
                    else if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "5")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=7";

                    }
                    else if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "6")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=8";

                    }
                    else if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "7")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=9";

                    }
                    else if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "8")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=10";

                    }
                    else if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "9")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=11";

                    }
                    else if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "10")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=12";

                    }
                    else if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "11l")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=13";

                    }
                    else if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "11s")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=14";

                    }
                    else if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "12l")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=15";

                    }
                    else if (Utilities.ToStr(MasterVM.SelectedStudnet.student_level_num).ToLower() == "12s")
                    {
                        Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=16";

                    }
                    else
                    {
                        // Any level outside the list, including an empty string, falls through to
                        // the general portal address.
                        Uri = "http://seraj.org.kw/Seraj/default.aspx";
                    }

                }
            }

            catch (Exception)
            {

            }
        }

        public string Uri
        {
            get { return _uri; }
            // SetProperty stores the value and raises PropertyChanged only when it differs from
            // the current one.
            set { this.SetProperty(ref _uri, value); }
        }

        /// <summary>
        /// The command is created on first access and cached in _OpenLinkCmd, so later reads return
        /// the same instance.
        /// </summary>
        public DelegateCommand OpenLinkCmd => _OpenLinkCmd ?? (_OpenLinkCmd = new DelegateCommand(ExecuteOpenLinkCmd));

        void ExecuteOpenLinkCmd()
        {
            // Opens the fixed general portal address in the device browser, whatever
            // level-specific value Uri holds.
            Device.OpenUri(new System.Uri("http://seraj.org.kw/Seraj/default.aspx"));

        }

        private async Task LoadData()
        {

        }
    }
}
