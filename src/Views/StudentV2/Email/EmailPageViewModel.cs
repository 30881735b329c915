/*
 * Backs an email page: construction sets a title and a sign-in address on a bindable Uri property,
 * and a command opens the sign-in address through Device.OpenUri.
 */
using System;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Views.StudentV2.Master;
using Prism.Commands;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.Email
{
    public class EmailPageViewModel : StudentViewModelBase
    {
        #region PrivateVariables
        private string _uri;
        #endregion

        #region Commands
        DelegateCommand _OpenLinkCmd;
        #endregion

        /// <summary>
        /// The master view model goes to the base class before the page state is set.
        /// </summary>
        public EmailPageViewModel(MasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        private async void InitiatePage()
        {
            Title = "EmailPageViewModel";
            Uri = "https://login.microsoftonline.com";
        }

        #region Properties
        public string Uri
        {
            get { return _uri; }
            // SetProperty notifies bound views only when the value changes.
            set { SetProperty(ref _uri, value); }
        }
        #endregion

        #region Commands
        /// <summary>
        /// The command is built on first read and reused afterwards.
        /// </summary>
        public DelegateCommand OpenLinkCmd => _OpenLinkCmd ?? (_OpenLinkCmd = new DelegateCommand(ExecuteOpenLinkCmd));
        private void ExecuteOpenLinkCmd()
        {
            Device.OpenUri(new Uri("https://login.microsoftonline.com"));
        }
        #endregion
    }
}
