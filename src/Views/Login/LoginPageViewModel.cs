/*
 * Logs a user in with a role. The role comes from PreLogin's "UserRole" navigation parameter; if
 * that is absent, the role kept from the shared StudentSetting at construction is used.
 * NavigateCmd runs Login, which checks the fields and calls SchoolServices.GetSchoolDetails2. A
 * reply with a CivilID is copied into StudentSetting's userInfo and stdDetails, then the app goes
 * to the role's master page. Each failure ends by showing a single alert through AlertText and
 * AlertVisible. The help and privacy commands hide the form and show one panel, and GoStepBackCmd
 * brings the form back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MELVILIN.Models;
using MELVILIN.Services;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

namespace MELVILIN.ViewModels.Login
{
    /// <summary>
    /// Log in: sends the user name, password and the role chosen on PreLogin, fills the shared
    /// StudentSetting from the server's reply and opens the role's master page. The page also
    /// opens and closes its help and privacy panels through here.
    /// </summary>
    public class LoginPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>Each role's master page, as App registers them for navigation.</summary>
        private static readonly Dictionary<string, string> MasterPages = new Dictionary<string, string>
        {
            { "Student", "MasterPage" },
            { "Parent", "ParentMasterPage" },
            { "Teacher", "TeacherMasterPage" },
            { "SchoolMgmt", "SchoolMgmtMasterPage" },
            { "NonTeachingStaff", "SchoolNonteachingMasterPage" },
        };

        private readonly INavigationService NavigationService;
        /// <summary>
        /// Shared with the rest of the app; a successful login replaces its userInfo and
        /// stdDetails.
        /// </summary>
        private readonly StudentSetting studentSetting;

        private string _UserName;
        private string _UserPassword;
        private string _UserRole;
        private bool _IsBusy;
        private bool _AlertVisible;
        private string _AlertText;
        /// <summary>
        /// True at start, so the login form shows before either panel is opened.
        /// </summary>
        private bool _ViewMode = true;
        private bool _EditMode;
        private bool _EditMode1;
        private DelegateCommand _NavigateCmd;
        private DelegateCommand<string> _GoResponsepage;
        private DelegateCommand<string> _GoResponsepage2;
        private DelegateCommand _GoStepBackCmd;

        public LoginPageViewModel(INavigationService navigationService, StudentSetting stdSettings)
        {
            NavigationService = navigationService;
            studentSetting = stdSettings;
            // After a log out the page comes back without PreLogin: the last role stays.
            UserRole = stdSettings.userInfo?.UserRole;
        }

        public string UserName { get { return _UserName; } set { SetProperty(ref _UserName, value); } }
        public string UserPassword { get { return _UserPassword; } set { SetProperty(ref _UserPassword, value); } }
        public string UserRole { get { return _UserRole; } set { SetProperty(ref _UserRole, value); } }
        public bool IsBusy { get { return _IsBusy; } set { SetProperty(ref _IsBusy, value); } }
        public bool AlertVisible { get { return _AlertVisible; } set { SetProperty(ref _AlertVisible, value); } }
        public string AlertText { get { return _AlertText; } set { SetProperty(ref _AlertText, value); } }

        /// <summary>The login form, the privacy panel and the help panel: one shows at a time.</summary>
        public bool ViewMode { get { return _ViewMode; } set { SetProperty(ref _ViewMode, value); } }
        /// <summary>
        /// EditMode shows the privacy panel and EditMode1 the help panel.
        /// </summary>
        public bool EditMode { get { return _EditMode; } set { SetProperty(ref _EditMode, value); } }
        public bool EditMode1 { get { return _EditMode1; } set { SetProperty(ref _EditMode1, value); } }

        /// <summary>The panels' command parameters.</summary>
        public string ID => "1";
        public string ID2 => "2";

        /// <summary>
        /// Each command is created on its first read and the same instance is returned after that.
        /// </summary>
        public DelegateCommand NavigateCmd => _NavigateCmd ?? (_NavigateCmd = new DelegateCommand(Login));
        public DelegateCommand<string> GoResponsepage => _GoResponsepage ?? (_GoResponsepage = new DelegateCommand<string>(OpenHelp));
        public DelegateCommand<string> GoResponsepage2 => _GoResponsepage2 ?? (_GoResponsepage2 = new DelegateCommand<string>(OpenPrivacy));
        public DelegateCommand GoStepBackCmd => _GoStepBackCmd ?? (_GoStepBackCmd = new DelegateCommand(ClosePanel));

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // A role passed by PreLogin replaces the one kept from the constructor; without the
            // parameter, that role stays.
            if (parameters.TryGetValue<string>("UserRole", out var role))
                UserRole = role;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// The id parameter is not used; only the visibility flags change.
        /// </summary>
        private void OpenHelp(string id)
        {
            ViewMode = false;
            EditMode1 = true;
        }

        private void OpenPrivacy(string id)
        {
            ViewMode = false;
            EditMode = true;
        }

        /// <summary>
        /// Clears both panel flags, whichever was open, so only the form is visible afterwards.
        /// </summary>
        private void ClosePanel()
        {
            EditMode = false;
            EditMode1 = false;
            ViewMode = true;
        }

        private void ShowAlert(string text)
        {
            AlertText = text;
            AlertVisible = true;
        }

        private async void Login()
        {
            // Login is async void, so the user can tap again while a request is pending; this
            // check drops those taps.
            if (IsBusy)
                return;
            // The user name is trimmed when it is sent, but the password is sent exactly as typed.
            if (string.IsNullOrWhiteSpace(UserName) || string.IsNullOrWhiteSpace(UserPassword))
            {
                ShowAlert("يرجى إدخال اسم المستخدم وكلمة المرور");
                return;
            }
            // Hides any earlier alert before the new request starts.
            AlertVisible = false;
            IsBusy = true;
            LoginReturnType reply = null;
            try
            {
                reply = await new SchoolServices().GetSchoolDetails2(new SchoolObject
                {
                    UserLoginName = UserName.Trim(),
                    UserPassword = UserPassword,
                    UserRole = UserRole
                });
            }
            catch (Exception)
            {
                // Any exception from the request shows the connection alert, and IsBusy is reset
                // first on this path and on the normal path.
                IsBusy = false;
                ShowAlert("تعذر الاتصال بالخادم، حاول مرة أخرى");
                return;
            }
            IsBusy = false;
            // A null reply, or one without a CivilID, counts as a wrong user name or password.
            if (reply == null || string.IsNullOrEmpty(reply.CivilID))
            {
                ShowAlert("اسم المستخدم أو كلمة المرور غير صحيحة");
                return;
            }

            studentSetting.userInfo = new UserInfoData
            {
                CivilID = reply.CivilID,
                ClassName = reply.ClassName,
                LinkUrl = reply.LinkUrl,
                SiteUrl = reply.SiteUrl,
                SubjectName = reply.SubjectName,
                UserLoginName = reply.UserLoginName,
                UserPassword = reply.UserPassword,
                UserRole = reply.UserRole,
                userSID = reply.userSID,
                UserType = reply.UserType
            };
            studentSetting.stdDetails = new StudentDetails
            {
                Name = reply.Name,
                Class = reply.Class,
                Level = reply.Level,
                ProfileImage = reply.ProfileImage,
                SchoolName = reply.SchoolName,
                Percentage = reply.Percentage
            };
            // Parsed with invariant culture and NumberStyles.Float: "87.5" gives true and 87.5,
            // while null or "87,5" gives false and leaves PercentageValue at 0.
            studentSetting.IsTherePercentage = double.TryParse(reply.Percentage, NumberStyles.Float, CultureInfo.InvariantCulture, out var percentage);
            studentSetting.PercentageValue = percentage;

            // The server's role is preferred over the one sent. For example, a null reply role
            // with UserRole "Parent" leads to "/ParentMasterPage". A role that is not in
            // MasterPages shows the wrong-credentials alert, even though StudentSetting has
            // already been filled.
            string role = reply.UserRole ?? UserRole;
            if (role != null && MasterPages.TryGetValue(role, out var master))
                await NavigationService.NavigateAsync("/" + master);
            else
                ShowAlert("اسم المستخدم أو كلمة المرور غير صحيحة");
        }
    }
}
