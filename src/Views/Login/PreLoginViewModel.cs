using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

namespace MELVILIN.Views.Login
{
    /// <summary>
    /// Goes on to the login page with the role the user chose ("Student", "Parent", "Teacher",
    /// "SchoolMgmt" or "NonTeachingStaff"), which the login request sends as UserRole.
    /// </summary>
    public class PreLoginViewModel : BindableBase
    {
        private readonly INavigationService NavigationService;
        private DelegateCommand<string> _ChooseRoleCmd;

        public PreLoginViewModel(INavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        public DelegateCommand<string> ChooseRoleCmd => _ChooseRoleCmd ?? (_ChooseRoleCmd = new DelegateCommand<string>(ChooseRole));

        private async void ChooseRole(string role)
        {
            await NavigationService.NavigateAsync("LoginPage", new NavigationParameters { { "UserRole", role } });
        }
    }
}
