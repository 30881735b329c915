using System;
using System.Collections.Generic;
using Headless;
using MELVILIN.Models;
using MELVILIN.ViewModels.Login;
using MELVILIN.Views.Login;
using Xamarin.Forms;
using Xunit;

namespace MELVILIN.Tests
{
    /// <summary>The start: PreLogin, the login page, show/hide password, logging in.</summary>
    public class StartTests
    {
        [Fact]
        public void App_starts_on_PreLogin_and_a_role_opens_the_login_page_with_that_role()
        {
            AppDriver.Start();
            Assert.IsType<PreLogin>(AppDriver.Current);

            // Buttons are found by name; the tap must push LoginPage, and its view model must hold
            // the role as "Teacher".
            AppDriver.Do(() => Screen.Tap("TeacherButton"));

            var login = Assert.IsType<LoginPage>(AppDriver.Current);
            Assert.Equal("Teacher", ((LoginPageViewModel)login.BindingContext).UserRole);
            // LoginButton in the printed screen shows the login form itself is displayed, not only
            // that the page has the right type.
            Assert.Contains("LoginButton", AppDriver.Shown);
        }

        [Fact]
        public void Show_password_swaps_the_hidden_and_the_plain_entry()
        {
            AppDriver.Start();
            AppDriver.Do(() => Screen.Tap("StudentButton"));
            // EntryText is the masked entry: Shown prints its text as asterisks, six for "secret".
            AppDriver.Do(() => Screen.Type("EntryText", "secret"));
            Assert.Contains("[entry EntryText: ******]", AppDriver.Shown);

            // The tap swaps entries: EntryPassword shows the same text in plain and EntryText
            // leaves the printed screen, so the text is carried across the swap.
            AppDriver.Do(() => Screen.Tap("ShowPasswordButton"));
            Assert.Contains("[entry EntryPassword: secret]", AppDriver.Shown);
            Assert.DoesNotContain("EntryText", AppDriver.Shown);

            // A second tap swaps back, and the masked entry still holds the text.
            AppDriver.Do(() => Screen.Tap("ShowPasswordButton"));
            Assert.Contains("[entry EntryText: ******]", AppDriver.Shown);
        }

        [Fact]
        public void Return_moves_from_the_user_name_to_the_password_on_screen_and_there_logs_in()
        {
            AppDriver.Start();
            AppDriver.Do(() => Screen.Tap("TeacherButton"));
            var asked = new List<string>();
            // On the UI thread, records each named entry that is asked for focus; FindByName must
            // find all three, or subscribing throws. The expected list below never contains
            // "Password".
            Phone.Run(() => { foreach (var name in new[] { "Password", "EntryText", "EntryPassword" }) AppDriver.Current.FindByName<Entry>(name).FocusChangeRequested += (s, e) => asked.Add(name); });
            AppDriver.Do(() => Screen.Type("Email", "teacher1"));
            // Return on the user name asks EntryText, the visible masked entry, for focus.
            AppDriver.Do(() => Screen.Complete("Email"));
            AppDriver.Do(() => Screen.Type("EntryText", "wrong"));
            // Return on the password entry logs in; the wrong password brings the refusal text.
            AppDriver.Do(() => Screen.Complete("EntryText"));
            Assert.Contains("كلمة المرور غير صحيحة", AppDriver.Shown);

            AppDriver.Do(() => Screen.Tap("ShowPasswordButton"));
            // With the plain entry showing, Return on the user name must ask EntryPassword, the
            // entry on screen, so asked ends as EntryText then EntryPassword.
            AppDriver.Do(() => Screen.Complete("Email"));
            Assert.Equal(new[] { "EntryText", "EntryPassword" }, asked);
            AppDriver.Do(() => Screen.Type("EntryPassword", "t1-pass"));
            // Return on the plain entry also logs in; the teacher's right password opens the
            // teacher master, compared by type name.
            AppDriver.Do(() => Screen.Complete("EntryPassword"));
            Assert.Equal("TeacherMasterPage", AppDriver.Current.GetType().Name);
        }

        [Fact]
        public void Help_and_privacy_panels_open_and_close()
        {
            AppDriver.Start();
            AppDriver.Do(() => Screen.Tap("StudentButton"));
            // The privacy panel covers the form: its address ending in privacy_policy.aspx is
            // shown and LoginButton leaves the printed screen.
            AppDriver.Do(() => Screen.Tap("Privacy_Policy"));
            Assert.Contains("privacy_policy.aspx", AppDriver.Shown);
            Assert.DoesNotContain("LoginButton", AppDriver.Shown);

            // The close control is found by its one-character text; tapping it brings the form
            // back.
            AppDriver.Do(() => Screen.Tap("\uF00D"));
            Assert.Contains("LoginButton", AppDriver.Shown);

            // The link text opens the second panel in the same way, this time with LMS.aspx.
            AppDriver.Do(() => Screen.Tap("اضغط هنا"));
            Assert.Contains("LMS.aspx", AppDriver.Shown);
            Assert.DoesNotContain("LoginButton", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("\uF00D"));
            Assert.Contains("LoginButton", AppDriver.Shown);
        }

        [Fact]
        public void A_right_login_fills_the_setting_and_opens_the_role_master()
        {
            var app = AppDriver.LogIn("StudentButton", "student1", "s1-pass");

            // The StudentSetting resolved from this app's container is the one the login filled.
            var setting = (StudentSetting)app.Container.Resolve(typeof(StudentSetting));
            Assert.Equal("310010100011", setting.userInfo.CivilID);
            Assert.Equal("Student", setting.userInfo.UserRole);
            Assert.False(string.IsNullOrEmpty(setting.stdDetails.Name));
            // A student lands on MasterPage, whereas a teacher lands on TeacherMasterPage.
            Assert.Equal("MasterPage", AppDriver.Current.GetType().Name);
        }

        [Fact]
        public void A_refused_login_shows_the_alert_and_stays()
        {
            AppDriver.LogIn("ParentButton", "parent1", "wrong");
            Assert.IsType<LoginPage>(AppDriver.Current);
            Assert.Contains("كلمة المرور غير صحيحة", AppDriver.Shown);
        }

        [Fact]
        public void A_server_that_does_not_answer_shows_the_cant_reach_alert()
        {
            AppDriver.Start();
            // For the whole block MELVILIN_SERVER points at a port that was free a moment before,
            // with nothing listening; the address is restored afterwards even if an assert throws.
            AppDriver.ServerDown(() =>
            {
                AppDriver.Do(() => Screen.Tap("TeacherButton"));
                AppDriver.Do(() => Screen.Type("Email", "teacher1"));
                AppDriver.Do(() => Screen.Type("EntryText", "t1-pass"));
                AppDriver.Do(() => Screen.Tap("LoginButton"));
                // The failure appears in the page's lblAlert label with its own text, which
                // differs from the wrong-password text.
                Assert.Contains("lblAlert: تعذر الاتصال بالخادم", AppDriver.Shown);
                Assert.IsType<LoginPage>(AppDriver.Current);
            });
        }

        [Fact]
        public void An_empty_field_shows_the_alert_and_sends_nothing()
        {
            AppDriver.Start();
            AppDriver.Do(() => Screen.Tap("TeacherButton"));
            // Only the user name is typed, so the password stays empty.
            AppDriver.Do(() => Screen.Type("Email", "teacher1"));
            // The page is kept before the tap so that its view model can still be read afterwards.
            var login = (LoginPage)AppDriver.Current;
            AppDriver.Do(() => Screen.Tap("LoginButton"));

            var vm = (LoginPageViewModel)login.BindingContext;
            Assert.True(vm.AlertVisible);
            Assert.Contains("يرجى إدخال", vm.AlertText);
            // The wrong-password text that a refused login shows is absent here.
            Assert.DoesNotContain("غير صحيحة", AppDriver.Shown);
            Assert.IsType<LoginPage>(AppDriver.Current);
        }
    }
}
