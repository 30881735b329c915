/*
 * Drives the app headlessly as non-teaching staff and checks the text the screen renders. Each
 * test logs in through LogIn, acts through Do and Type, and asserts on AppDriver.Shown, the
 * rendered screen as one string. Shows waits for slow loads, and Content reads the view model
 * behind the current page. Some tests change server data behind the app's back, either through the
 * school service or a raw HTTP upload, so that a pull-to-refresh is shown to pick it up. Unique
 * titles keep each test's rows apart from seeded data and from rows left by earlier runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Headless;
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.Login;
using MELVILIN.Views.NonTeachingStaff.TasksAndFiles;
using MELVILIN.Views.NonTeachingStaff.TeacherMaster;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace MELVILIN.Tests
{
    /// <summary>
    /// The non-teaching staff (jobs.md §7, N1–N38, and the master jobs of §8): staff1 is a
    /// department head, staff2 is not.
    /// </summary>
    public class NonTeachingStaffTests
    {
        /// <summary>
        /// The cast assumes the page shown after login is bound to a TeacherMasterPageViewModel, so
        /// a failed login throws InvalidCastException here rather than a plain assertion failure.
        /// Calling it again mid-test switches user without logging out.
        /// </summary>
        static TeacherMasterPageViewModel LogIn(string user = "staff1", string password = "n1-pass")
        {
            AppDriver.LogIn("NonTeachingStaffButton", user, password);
            return (TeacherMasterPageViewModel)AppDriver.Current.BindingContext;
        }

        /// <summary>
        /// Each tap runs in its own AppDriver.Do call, in order, so each later name is looked up on
        /// the screen the earlier tap left behind.
        /// </summary>
        static void Do(params string[] taps) { foreach (var t in taps) AppDriver.Do(() => Screen.Tap(t)); }
        static void Type(string name, string text) => AppDriver.Do(() => Screen.Type(name, text));

        /// <summary>The screen once it shows <paramref name="text"/> (loads run on after the requests settle).</summary>
        static string Shows(string text)
        {
            // Polls at most 100 times, sleeping 50 ms and settling each time, which is about five
            // seconds of sleep before the assertion fails. It does not wait at all when the text
            // is already shown.
            for (int i = 0; i < 100 && !AppDriver.Shown.Contains(text); i++) { Thread.Sleep(50); AppDriver.Settle(); }
            Assert.Contains(text, AppDriver.Shown);
            return AppDriver.Shown;
        }

        /// <summary>
        /// The content view's binding context is read on the phone side through Phone.Run, and the
        /// cast throws if the page shown is not bound to a T.
        /// </summary>
        static T Content<T>(TeacherMasterPageViewModel master) => (T)Phone.Run(() => master.MainContentView.Content.BindingContext);
        /// <summary>
        /// Appends a space and the first 6 hex digits of a GUID in "N" form (32 digits, no
        /// hyphens), giving for example "اجتماع القسم 3f9a1c". A title then matches only the row
        /// this test made.
        /// </summary>
        static string Unique(string text) => text + " " + Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>
        /// Writes the same short text whatever the extension, overwriting any earlier temp file of
        /// that name. It sets the path as the file the next pick returns and also returns it.
        /// </summary>
        static string PickFile(string name)
        {
            var path = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(path, "a small file");
            return Phone.PickedFile = path;
        }

        [Fact]
        public void Every_menu_item_opens_its_page()
        {
            LogIn();
            Shows("الوزارة");
            // Pairs of a menu item and text its page must render. The last pair goes back to
            // MainPage, so the home page is checked to reload after the other pages.
            foreach (var (menu, shows) in new[] { ("SchoolWallInfoFilesMoralPage", "عن المدرسة"), ("TasksAndFilesPage", "list listView:"), ("AddToDoListPage", "[entry TaskTitle:"),
                ("MyWorryPage", "(pull to refresh pullToRefresh)"), ("AddWorryPage", "[entry WorryTitle:"), ("SurveyPage", "[غير موافق]"), ("PersonalInfoPage", "المعلومات الشخصية"),
                ("EmailPage", "[web WebContent:"), ("MainPage", "الوزارة") })
            {
                Do("Menu" + menu);
                Shows(shows);
            }
        }

        [Fact]
        public void Home_shows_ministry_school_staff_and_department_news_and_a_tap_opens_a_card()
        {
            LogIn();
            Assert.Contains("انطلاق الفصل الدراسي الثاني", Shows("list listView3:"));
            // The full body of the first news card stays hidden until its row is tapped.
            Assert.DoesNotContain("انطلق الفصل الدراسي الثاني وفق الخطة", AppDriver.Shown);

            AppDriver.Do(() => Screen.Row("listView3", 1));
            // The dot is escaped, and \d+ accepts whatever tap number the details button is given.
            Assert.Matches(@"انطلق الفصل الدراسي الثاني وفق الخطة\. \| \[tap #\d+\] التفاصيل", AppDriver.Shown);

            Do("المدرسة");
            Assert.Contains("بدء الاختبارات القصيرة للفترة الثانية", Shows("list listViewschool:"));
            Do("الموظفين");
            Assert.Contains("اجتماع الهيئة التعليمية", Shows("list listViewstaff:"));
            Do("القسم");
            Assert.Contains("متابعة غياب الطلبة", Shows("list listViewdepartment:"));
        }

        [Fact]
        public void A_department_head_adds_and_deletes_a_department_announcement()
        {
            LogIn();
            Do("القسم", "اضافة");
            var title = Unique("اجتماع القسم");
            Type("AddAnnouncementTitle", title);
            Type("AddAnnouncementBody", "يوم الأحد في المكتبة");
            Do("حفظ");
            // Saving closes the add panel, so its heading must be gone by the time the new title
            // shows.
            Assert.DoesNotContain("اضافة اعلانات القسم", Shows(title));

            AppDriver.Do(() => Screen.Row("listViewdepartment", 1));
            Assert.Matches(title + @" \| يوم الأحد في المكتبة \| \[tap #\d+\] حذف الاعلان", AppDriver.Shown);
            Do("حذف الاعلان");
            Assert.DoesNotContain(title, AppDriver.Shown);
            Assert.Contains("متابعة غياب الطلبة", AppDriver.Shown);
        }

        [Fact]
        public async System.Threading.Tasks.Task A_pull_on_a_news_tab_shows_an_announcement_added_meanwhile()
        {
            var master = LogIn();
            Do("القسم");
            Shows("list listViewdepartment:");
            var title = Unique("تعميم القسم");
            // The announcement is added through the service, not the screen. The page is not told,
            // so the title has to stay absent until the pull reloads the department list.
            var ss = SchoolServiceFactory.GetSchoolService(master.studentSetting);
            ss.UserInfobj.ClassName = title;
            ss.UserInfobj.userSID = "نص التعميم";
            await ss.AddDeparmtmentAnnouncemnet();
            Assert.DoesNotContain(title, AppDriver.Shown);

            AppDriver.Do(() => Screen.Refresh("pullToRefreshDepartment"));
            Assert.Contains(title, AppDriver.Shown);
        }

        [Fact]
        public void An_announcement_needs_a_title_and_only_a_department_head_may_add_or_delete()
        {
            LogIn();
            // Saving with an empty title must raise the missing-title alert rather than add a row.
            Do("القسم", "اضافة", "حفظ");
            Assert.Contains("[alert خطأ: العنوان مطلوب]", AppDriver.Shown);

            // Logs in as staff2, the non-head, with the same helper, and the rest of the test runs
            // as that user.
            LogIn("staff2", "n2-pass");
            Do("القسم");
            // A row is tapped as the non-head too, to show that no delete button appears even with
            // a card opened.
            AppDriver.Do(() => Screen.Row("listViewdepartment", 1));
            Assert.Contains("متابعة غياب الطلبة", Shows("list listViewdepartment:"));
            Assert.DoesNotContain("اضافة", AppDriver.Shown);
            Assert.DoesNotContain("حذف الاعلان", AppDriver.Shown);
        }

        [Fact]
        public void The_menu_colour_buttons_recolour_the_pages_and_the_menu()
        {
            var master = LogIn();
            // Recolouring and its checks sit inside AppDriver.Recolour. The test passes the
            // settings object and one colour value.
            AppDriver.Recolour(() => master.studentSetting, "#d30474");
        }

        [Fact]
        public void Back_closes_the_add_panels_first_then_asks_No_stays_Yes_leaves_the_app()
        {
            LogIn();
            Do("القسم", "اضافة");
            AppDriver.Do(Screen.Back);
            Assert.DoesNotContain("اضافة اعلانات القسم", AppDriver.Shown);

            // The school wall's add panel must close on Back the same way the department panel
            // does, leaving the wall tab open.
            Do("MenuSchoolWallInfoFilesMoralPage", "الحائط", "اضافة");
            Assert.Contains("اضافة - حائط المدرسة", AppDriver.Shown);
            AppDriver.Do(Screen.Back);
            Assert.DoesNotContain("اضافة - حائط المدرسة", AppDriver.Shown);
            Assert.Contains("الحائط", AppDriver.Shown);

            // Back from a non-home page returns home. Only on the home page does Back ask to
            // leave.
            AppDriver.Do(Screen.Back);
            Shows("الوزارة");
            AppDriver.Do(Screen.Back);
            Assert.Contains("[alert !: هل انت متاكد من الخروج?] [Yes] [No]", AppDriver.Shown);
            // After No, the app stays open, and Back from another page still goes home before
            // asking again.
            Do("No", "MenuMyWorryPage");
            AppDriver.Do(Screen.Back);
            Shows("الوزارة");
            AppDriver.Do(Screen.Back);
            Assert.Contains("[alert !: هل انت متاكد من الخروج?] [Yes] [No]", AppDriver.Shown);
            Do("Yes");
            Assert.True(AppDriver.Closed);
        }

        [Fact]
        public void School_page_shows_moral_values_files_and_about_and_a_file_opens()
        {
            LogIn();
            Do("MenuSchoolWallInfoFilesMoralPage");
            Shows("مدرسة ثانوية تأسست عام 1998");
            Do("القيم");
            Assert.Contains("قيمة الأمانة", Shows("list listView1:"));
            Do("الملفات");
            Shows("list listView21:");
            Do("لائحة الانضباط المدرسي");
            // The last entry of Phone.OutsideLog is the file opened outside the app: its server
            // path here, and its prefix on the next line.
            Assert.EndsWith("/files/school/discipline-rules.pdf", Phone.OutsideLog.Last());
            Assert.StartsWith("browser " + Environment.GetEnvironmentVariable("MELVILIN_SERVER"), Phone.OutsideLog.Last());
        }

        [Fact]
        public async System.Threading.Tasks.Task A_school_document_is_deleted_from_its_row()
        {
            var title = Unique("old-timetable");
            LogIn();
            using (var http = new System.Net.Http.HttpClient())
            using (var form = new System.Net.Http.MultipartFormDataContent { { new System.Net.Http.StringContent("t"), "CivilID" }, { new System.Net.Http.ByteArrayContent(new byte[] { 1 }), "profile_pic", title + ".pdf" } })
                (await http.PostAsync(Environment.GetEnvironmentVariable("MELVILIN_SERVER") + "/api/SchoolDetail/UploadSchoolDocument", form)).EnsureSuccessStatusCode();
            Do("MenuSchoolWallInfoFilesMoralPage", "الملفات");
            AppDriver.Do(() => Screen.Refresh("pullToRefreshFiles")); // the page shows what it cached first
            Shows(title);

            // The row's delete area: the tappable view in the row apart from its title, which opens the file.
            AppDriver.Do(() =>
            {
                // Picks the row in listView21 whose flattened text contains the uploaded title.
                // First throws if no such row is shown.
                var row = ((IRowList)Screen.FindList("listView21")).Rows.Cast<View>().First(r => Screen.Flatten(r).Contains(title));
                var taps = Screen.Tappables();
                // Tap targets are addressed as "#n" counted from 1, while IndexOf counts from 0,
                // hence the +1. The view chosen is the row's first tappable one that does not
                // contain the title.
                Screen.Tap("#" + (taps.IndexOf(Screen.Visible(row).OfType<View>().First(v => taps.Contains(v) && !Screen.Flatten(v).Contains(title))) + 1));
            });
            Assert.DoesNotContain(title, AppDriver.Shown);
            Assert.Contains("لائحة الانضباط المدرسي", AppDriver.Shown);
        }

        [Fact]
        public void A_post_goes_on_the_school_wall_and_its_author_deletes_it_and_a_pull_reloads_the_wall()
        {
            LogIn();
            Do("MenuSchoolWallInfoFilesMoralPage", "الحائط", "اضافة");
            var post = Unique("منشور الحائط");
            Type("AddToWallText", post);
            Do("حفظ");
            Assert.DoesNotContain("اضافة - حائط المدرسة", Shows(post));
            // Kept so the seeded post can be checked to have been listed together with the new one
            // before the delete.
            var posts = AppDriver.Shown;

            // Taps by the glyph's text, after which the new post must be gone at once.
            Do("\uF014");
            Assert.DoesNotContain(post, AppDriver.Shown);
            // Leaving the page and coming back reloads the wall, which must still lack the deleted
            // post.
            Do("MenuMainPage", "MenuSchoolWallInfoFilesMoralPage", "الحائط");
            Assert.DoesNotContain(post, Shows("نرحب بالطلبة في الفترة الثانية"));

            AppDriver.Do(() => Screen.Refresh("pullToRefreshWall"));
            Assert.DoesNotContain(post, AppDriver.Shown);
            Assert.Contains("نرحب بالطلبة في الفترة الثانية", posts);
            Assert.Contains("نرحب بالطلبة في الفترة الثانية", AppDriver.Shown);
        }

        [Fact]
        public void A_to_do_is_added_then_edited_then_deleted()
        {
            var master = LogIn();
            // Back from the add screen shows again the work list that opened it.
            Do("MenuTasksAndFilesPage", "إضافة");
            AppDriver.Do(Screen.Back);
            Assert.IsType<TasksAndFilesPage>(Phone.Run(() => master.MainContentView.Content));
            // This save label carries a tatweel, unlike the "حفظ" used elsewhere. Taps match text,
            // so the exact spelling matters.
            Do("إضافة", "حفـظ");
            Assert.Contains("[alert خطأ: يجب كتابة عنوان]", AppDriver.Shown);
            Do("OK");
            var title = Unique("تجهيز القاعة");
            Type("TaskTitle", title);
            Do("حفـظ");
            Assert.Contains(title + " | " , Shows("list listView:"));

            // Edit and delete sit in the row's swipe content, shown under it as if swiped open.
            Do(AppDriver.NumberInRow(title, "\uF044"));
            Assert.Contains("[entry TaskTitle: " + title + "]", Shows("تعديل عمل"));
            Type("TaskTitle", title + " معدل");
            // Single also asserts that the edit screen has exactly one switch.
            var done = AppDriver.Numbers("switch").Single();
            AppDriver.Do(() => Screen.Toggle(done));
            Do("حفـظ");
            Assert.Contains(title + " معدل | ", Shows("list listView:"));
            // The " | " suffix stops the edited title, which starts with the old one, from
            // matching.
            Assert.DoesNotContain(title + " | ", AppDriver.Shown);
            // After the toggle the saved item reads "نعم" in Finished, checked on the view model
            // rather than the rendered text.
            Assert.Equal("نعم", Content<TasksAndFilesPageViewModel>(master).MyWorkListList.Single(t => t.Title == title + " معدل").Finished);

            Do(AppDriver.NumberInRow(title + " معدل", "\uF1F8"));
            Assert.DoesNotContain(title, AppDriver.Shown);
            Do("MenuTasksAndFilesPage");
            Assert.DoesNotContain(title, Shows("list listView:"));
        }

        [Fact]
        public async System.Threading.Tasks.Task A_pull_on_the_work_list_shows_a_to_do_added_meanwhile()
        {
            var master = LogIn();
            Do("MenuTasksAndFilesPage");
            Shows("list listView:");
            var title = Unique("مراجعة السجلات");
            var ss = SchoolServiceFactory.GetSchoolService(master.studentSetting);
            var info = master.studentSetting.userInfo;
            // The record copies the logged-in user's login fields, with the date in yyyyMMdd form
            // (for example 20240305) and Finished as "0".
            await ss.AddTodoListbyStaff(new SiteLinkObjectTodoStaff { CivilID = info.CivilID, UserLoginName = info.UserLoginName, UserPassword = info.UserPassword, SiteUrl = info.SiteUrl, LinkUrl = info.LinkUrl, Title = title, Date = DateTime.Today.ToString("yyyyMMdd"), Finished = "0" });
            Assert.DoesNotContain(title, AppDriver.Shown);

            // The pull is on the list named listView itself. Afterwards IsTasksRefreshing must be
            // false again, so the spinner stops.
            AppDriver.Do(() => Screen.Refresh("listView"));
            Assert.Contains(title + " | ", AppDriver.Shown);
            Assert.False(Content<TasksAndFilesPageViewModel>(master).IsTasksRefreshing);
        }

        [Fact]
        public void A_document_is_refused_by_type_then_uploaded_opened_and_deleted()
        {
            LogIn();
            Do("MenuTasksAndFilesPage", "الملفات");
            Shows("list listView2:");
            // A .txt file must be refused with the file-type alert and nothing uploaded.
            PickFile("staff-notes.txt");
            Do("إضافة");
            Assert.Contains("[alert خطأ: عفوا نوع ملف غير مقبول]", AppDriver.Shown);
            Do("OK");

            // Spaces become hyphens, so the file name and the expected link have none, for example
            // "staff-plan-3f9a1c".
            var name = Unique("staff-plan").Replace(" ", "-");
            PickFile(name + ".pdf");
            Do("إضافة");
            Assert.Contains("تم", Shows(name));

            Do(name);
            // Tapping the uploaded name opens it in the browser from the local test server's
            // uploads path.
            Assert.Matches("^browser http://127.0.0.1:\\d+/files/up/.*" + name + ".pdf$", Phone.OutsideLog.Last());

            Do("\uF014");
            // The uploaded file must be gone after the delete while the seeded form stays listed.
            Assert.DoesNotContain(name, AppDriver.Shown);
            Assert.Contains("نموذج طلب شهادة", AppDriver.Shown);
        }

        [Fact]
        public void A_suggestion_is_sent_and_listed_and_a_pull_reloads_the_list()
        {
            LogIn();
            Do("MenuMyWorryPage");
            Assert.Contains("نقص في الطابعات", Shows("list listView:"));
            Do("اضافة", "ارسال الاقتراح");
            Assert.Contains("[alert خطأ: يجب كتابة عنوان]", AppDriver.Shown);
            Do("OK");

            var title = Unique("نقص في المقاعد");
            Type("WorryTitle", title);
            Type("WorryBody", "نحتاج مقاعد في قاعة الاجتماعات");
            Do("ارسال الاقتراح");
            // The new row shows its title, body and a third field, joined by " | ".
            Assert.Contains(title + " | نحتاج مقاعد في قاعة الاجتماعات | الإدارة المدرسية", Shows(title));

            AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
            Assert.Contains(title, AppDriver.Shown);
            Assert.Contains("نقص في الطابعات", AppDriver.Shown);
        }

        [Fact]
        public void A_suggestion_sent_while_the_server_cannot_be_reached_shows_an_alert_and_can_be_sent_again()
        {
            LogIn();
            Do("MenuAddWorryPage");
            var title = Unique("تعطل المكيف");
            Type("WorryTitle", title);
            Type("WorryBody", "المكيف لا يعمل في غرفة المعلمين");
            // Runs the block while the server is unreachable. The send must fail with an alert and
            // keep the typed title in its entry.
            AppDriver.ServerDown(() =>
            {
                Do("ارسال الاقتراح");
                Shows("[alert خطأ:");
                Do("OK");
                Assert.Contains("[entry WorryTitle: " + title + "]", AppDriver.Shown);
            });
            // With the server back, the same typed text is sent without retyping.
            Do("ارسال الاقتراح");
            Shows(title + " | المكيف لا يعمل في غرفة المعلمين");
        }

        [Fact]
        public void A_survey_question_is_answered()
        {
            LogIn("staff2", "n2-pass");
            Do("MenuSurveyPage");
            Assert.Contains("بيئة العمل في المدرسة مريحة | [موافق] | [محايد] | [غير موافق]", Shows("بيئة العمل في المدرسة مريحة"));
            Do("غير موافق");
            // The answered question shows the chosen answer and a date line, while the next
            // question still offers all three buttons.
            Assert.Matches("بيئة العمل في المدرسة مريحة \\| غير موافق \\| .* \\| تم بتاريخ :", Shows("تم بتاريخ"));
            Assert.Contains("الإجراءات الإدارية واضحة | [موافق] | [محايد] | [غير موافق]", AppDriver.Shown);

            // Leaving and coming back must show the answer loaded from the server, not from the
            // page's earlier state.
            Do("MenuMainPage", "MenuSurveyPage");
            Assert.Contains("بيئة العمل في المدرسة مريحة | غير موافق", Shows("تم بتاريخ"));
        }

        [Fact]
        public void Personal_info_shows_the_staff_record_and_a_new_photo_is_uploaded()
        {
            var master = LogIn("staff2", "n2-pass");
            Do("MenuPersonalInfoPage");
            Shows("المعلومات الشخصية");
            AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
            // The civil ID is checked only after the pull has reloaded the record.
            Assert.Contains(master.studentSetting.userInfo.CivilID, Shows("الرقم المدني"));

            PickFile("staff2-photo.jpg");
            Do("تغير الصورة");
            Assert.Contains("LoadingImageLabel: تم", AppDriver.Shown);
            // After the upload the settings hold the new image path on the server.
            Assert.Matches("/files/up/.*\\.jpg$", master.studentSetting.stdDetails.ProfileImage);
        }

        [Fact]
        public void Email_page_opens_webmail_and_the_menu_mails_the_school_and_logs_out_to_the_login_page()
        {
            LogIn();
            Do("MenuEmailPage");
            Assert.Contains("[web WebContent: https://login.microsoftonline.com]", AppDriver.Shown);
            Do("btnSubMenu");
            // The sub-menu opens the web mail outside the app, and the school mail button opens a
            // mail link. Each shows up as the newest OutsideLog entry.
            Assert.Equal("open https://login.microsoftonline.com", Phone.OutsideLog.Last());
            Do("EmailSchoolButton");
            Assert.Equal("open mailto:office@portal.example", Phone.OutsideLog.Last());

            Do("LogOutButton");
            // Logging out must show the login page, and logging back in as staff2 must land on the
            // master page again.
            Assert.IsType<LoginPage>(AppDriver.Current);
            Type("Email", "staff2");
            Type("EntryText", "n2-pass");
            Do("LoginButton");
            Assert.IsType<TeacherMasterPage>(AppDriver.Current);
        }
    }
}
