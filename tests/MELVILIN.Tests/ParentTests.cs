/*
 * Drives the parent side of the app through AppDriver and Screen, one scenario per test. Each test
 * logs a parent in, waits for the master page, optionally picks a child row, then opens menu
 * entries and checks the printed screen in AppDriver.Shown or the view models behind it. The field
 * app holds the App that LogIn returns, and Dispose stops its polling timer; xUnit builds a new
 * instance for every test, so no app is shared between tests. Master and Shown<T> read
 * AppDriver.Current, so they only work after LogIn has reached the master page. Until and Shows
 * poll through Phone.Run with at most 50 settle rounds, and WentOutside reads Phone.OutsideLog
 * under its lock.
 */
using System;
using System.Globalization;
using System.Linq;
using Headless;
using MELVILIN.Views.Login;
using MELVILIN.Views.Parent.ParentMaster;
using Xamarin.Forms;
using Xunit;

namespace MELVILIN.Tests
{
    /// <summary>
    /// The parent: parent1 has two children (student1, student2), parent2 one (student3). Every
    /// screen shows the selected child's data from the server stand-in.
    /// </summary>
    public class ParentTests : IDisposable
    {
        /// <summary>
        /// The two children's full names exactly as the screen prints them; the checks match them
        /// as substrings of the whole screen text.
        /// </summary>
        const string Ahmad = "أحمد خالد محمد الصالح", Yousef = "يوسف خالد محمد الصالح";
        /// <summary>
        /// Null until LogIn runs, which is why Dispose uses the null-conditional call.
        /// </summary>
        App app;

        // The polling timer is App's; it stops with the test.
        public void Dispose() => app?.Timer.Stop();

        /// <summary>Logs a parent in and, when <paramref name="child"/> is given, picks that row of the children list.</summary>
        void LogIn(string user, string password, int child = 0)
        {
            // Presses the parent role button, submits the credentials and keeps the returned App
            // so its Timer can be stopped and its sleep and resume events can be sent.
            app = AppDriver.LogIn("ParentButton", user, password);
            // Gives the app up to 50 settle rounds to land on the master page; Until does not fail
            // by itself, so a login that never arrives shows up as a failure in a later step.
            Until(() => AppDriver.Current is ParentMasterPage);
            // Rows count from 1, as the child: 1 and child: 2 calls show; the default 0 leaves the
            // list untouched for one-child parents and for tests that check the list itself.
            if (child > 0) AppDriver.Do(() => Screen.Row("listViewChilds", child));
        }

        /// <summary>
        /// Each round evaluates done on the phone's thread and, if it is still false, lets the app
        /// settle once. For example, a condition that becomes true after three settles ends the
        /// loop on the fourth check. After 50 false rounds it returns quietly, so the caller must
        /// assert afterwards.
        /// </summary>
        static void Until(Func<bool> done) { for (int i = 0; i < 50 && !Phone.Run(done); i++) AppDriver.Settle(); }
        /// <summary>
        /// Waits on the live print of the screen but asserts on AppDriver.Shown, so a text that
        /// never appears fails here with that text in the message.
        /// </summary>
        static void Shows(string text) { Until(() => Screen.Print().Contains(text)); Assert.Contains(text, AppDriver.Shown); }
        static void Tap(string nameOrText) => AppDriver.Do(() => Screen.Tap(nameOrText));
        static void Menu(string page) => Tap("Menu" + page);
        static void Refresh(string name) => AppDriver.Do(() => Screen.Refresh(name));
        /// <summary>
        /// The cast throws if the current page is not the parent master page, for example after
        /// logging out.
        /// </summary>
        static ParentMasterPageViewModel Master => (ParentMasterPageViewModel)AppDriver.Current.BindingContext;
        /// <summary>
        /// The view model of whatever page sits inside the master's MainContentView, read on the
        /// phone's thread; the cast fails if another page is showing.
        /// </summary>
        static T Shown<T>() => (T)Phone.Run(() => Master.MainContentView.Content.BindingContext);
        /// <summary>
        /// OutsideLog is shared with the app's threads, hence the lock; a match is a substring
        /// anywhere in any entry, not only in the last one.
        /// </summary>
        static bool WentOutside(string what) { lock (Phone.OutsideLog) return Phone.OutsideLog.Any(x => x.Contains(what)); }

        [Fact]
        public void The_children_list_shows_both_children_and_picking_one_opens_its_home()
        {
            LogIn("parent1", "p1-pass");
            Shows(Ahmad);
            Assert.Contains(Yousef, AppDriver.Shown);

            // Picking the second row selects the second child; the home content then loads and the
            // select button carries that child's name.
            AppDriver.Do(() => Screen.Row("listViewChilds", 2));
            Shows("انطلاق الفصل الدراسي الثاني في جميع المدارس");
            Assert.Contains("[button SelectChildButton: " + Yousef + "]", AppDriver.Shown);
            // Once a child is picked, the children list is no longer on screen.
            Assert.DoesNotContain("listViewChilds", AppDriver.Shown);

            // SelectChildButton reopens the list, and CloseSelectChildButton hides it again
            // without picking a child.
            Tap("SelectChildButton");
            Assert.Contains("list listViewChilds:", AppDriver.Shown);
            Tap("CloseSelectChildButton");
            Assert.DoesNotContain("listViewChilds", AppDriver.Shown);
        }

        [Fact]
        public void A_parent_with_one_child_goes_straight_to_that_childs_home()
        {
            LogIn("parent2", "p2-pass");
            // With only one child there is no list to choose from, and the home content of that
            // child shows at once.
            Shows("انطلاق الفصل الدراسي الثاني في جميع المدارس");
            Assert.Contains("[button SelectChildButton: فهد ناصر فهد العتيبي]", AppDriver.Shown);
            Assert.DoesNotContain("listViewChilds", AppDriver.Shown);
        }

        [Fact]
        public void Finding_a_child_by_id_keeps_only_that_child_and_an_empty_id_is_refused()
        {
            LogIn("parent1", "p1-pass");
            // Searching with an empty ID field brings up a refusal alert; OK dismisses it before
            // the real search.
            Tap("FindChildButton");
            Assert.Contains("يرجى كتابة اسم المستخدم", AppDriver.Shown);
            Tap("OK");

            AppDriver.Do(() => Screen.Type("ChildID", "309020200022"));
            Tap("FindChildButton");
            Shows("[button SelectChildButton: " + Yousef + "]");
            // Assert.Single proves the search narrowed ChildList to one entry instead of only
            // scrolling to it.
            Assert.Single(Master.ChildList);
        }

        [Fact]
        public void The_unread_count_polls_on_Apps_timer_so_sleep_and_resume_stop_and_start_it()
        {
            LogIn("parent1", "p1-pass", child: 1);
            // NotificationCount stays null until the first poll has answered, so the test waits
            // for that before comparing.
            Until(() => Master.studentSetting.NotificationCount != null);
            Assert.NotEqual("0", Master.studentSetting.NotificationCount);
            Assert.Contains("NotificationCount: " + Master.studentSetting.NotificationCount, AppDriver.Shown);
            // Assert.Same shows the master polls with App's own timer object, so App's sleep and
            // resume handling controls the polling.
            Assert.Same(app.Timer, Master.Timer);

            // Sleep must disable the shared timer and resume must enable it again; both run
            // through AppDriver.Do so the app processes them as it would at runtime.
            AppDriver.Do(() => app.SendSleep());
            Assert.False(app.Timer.Enabled);
            AppDriver.Do(() => app.SendResume());
            Assert.True(app.Timer.Enabled);
        }

        [Fact]
        public void Home_shows_ministry_news_opens_a_card_and_refreshes_the_school_news()
        {
            LogIn("parent1", "p1-pass", child: 2);
            Shows("مسابقة وطنية للعلوم والتكنولوجيا");
            // Opens the first ministry news card, whose body text then appears.
            AppDriver.Do(() => Screen.Row("listView3", 1));
            Assert.Contains("انطلق الفصل الدراسي الثاني وفق الخطة.", AppDriver.Shown);

            // Switches tab by its visible label, then pulls the school news list to check that a
            // reload keeps the entries.
            Tap("إعلانات المدرسة");
            Shows("بدء الاختبارات القصيرة للفترة الثانية");
            Refresh("pullToRefreshSchool");
            Assert.Contains("يوم الأنشطة المفتوح", AppDriver.Shown);
        }

        [Fact]
        public void Attendance_lists_the_childs_absence_days_in_the_range_and_refuses_a_reversed_range()
        {
            LogIn("parent1", "p1-pass", child: 2);
            Menu("AttendanceReportPage");
            // Takes the first entry that AppDriver.Numbers returns for "date", which Screen.Date
            // then uses as its target for the from-date.
            var start = AppDriver.Numbers("date")[0];
            // With the from-date 30 days back, absences 7 and 25 days ago both fall in the range
            // and must both be listed.
            AppDriver.Do(() => Screen.Date(start, DateTime.Today.AddDays(-30)));
            Tap("SearchBtn");
            // Dates print as dd/MM/yyyy and are formatted with the invariant culture, so the
            // comparison does not depend on the machine's locale.
            Shows(DateTime.Today.AddDays(-7).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
            Assert.Contains(DateTime.Today.AddDays(-25).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), AppDriver.Shown);

            // A from-date of tomorrow comes after the to-date, so the search is refused with a
            // validation message.
            AppDriver.Do(() => Screen.Date(start, DateTime.Today.AddDays(1)));
            Tap("SearchBtn");
            Assert.Contains("التاريخ من - لابد ان يكون اقل من التاريخ الى", AppDriver.Shown);
        }

        [Fact]
        public void Behaviour_shows_the_selected_childs_report_also_after_a_refresh()
        {
            LogIn("parent1", "p1-pass", child: 2);
            Menu("BehaviourReportPage");
            Shows("الالتزام بمواعيد الحضور | العلوم");
            // The page without the master's unread count, which the polling timer may change meanwhile.
            static string Page() => Phone.Run(() => Screen.Flatten(Master.MainContentView));
            // Snapshot of the page content taken before the pull.
            var before = Page();

            Refresh("pullToRefresh");
            // Equal content before and after the pull shows the refresh reloads the same child's
            // report instead of clearing it or switching child.
            Assert.Equal(before, Page());
        }

        [Fact]
        public void The_certificate_shows_the_childs_results_and_follows_a_change_of_child()
        {
            LogIn("parent1", "p1-pass", child: 2);
            Menu("CertificatePage");
            Shows("82% | النسبة المئوية");
            // A pull reloads the certificate and the total is shown again.
            Refresh("pullToRefresh");
            Shows("123 | المجموع");
            // With the server down, neither a pull nor leaving for another page and coming back
            // loses the certificate last shown.
            AppDriver.ServerDown(() =>
            {
                Refresh("pullToRefresh");
                Shows("123 | المجموع");
                Menu("ExamPage");
                Menu("CertificatePage");
                Shows("123 | المجموع");
            });

            // Switching to the first child and reopening the certificate shows that child's own
            // percentage, so the page follows the selection.
            Tap("SelectChildButton");
            AppDriver.Do(() => Screen.Row("listViewChilds", 1));
            Menu("CertificatePage");
            Shows("89.41% | النسبة المئوية");
        }

        [Fact]
        public void E_learning_opens_the_page_of_the_childs_grade_and_the_browser()
        {
            LogIn("parent1", "p1-pass", child: 2);
            Menu("ELearningPage");
            // The web view loads the portal page for the selected child's grade, and btnSubMenu
            // hands a site address to the outside log for the browser.
            Assert.Contains("[web WebContent: http://www.seraj.org.kw/portal/default.aspx?tp=14]", AppDriver.Shown);
            Tap("btnSubMenu");
            Assert.True(WentOutside("open http://seraj.org.kw/Seraj/default.aspx"));
        }

        [Fact]
        public void Exams_list_the_calendar_of_the_childs_class()
        {
            LogIn("parent1", "p1-pass", child: 2);
            Menu("ExamPage");
            Shows("اختبار التفاضل");
            Refresh("pullToRefresh");
            Assert.Contains("اختبار عملي في المختبر", AppDriver.Shown);
            // An exam of another class must not appear, so the calendar is filtered to the child's
            // class.
            Assert.DoesNotContain("اختبار الإملاء", AppDriver.Shown);
        }

        [Fact]
        public void Notifications_show_the_selected_childs_list_also_after_a_refresh_and_offline()
        {
            LogIn("parent1", "p1-pass", child: 2);
            Menu("NotificationsParentPage");
            Shows("تقييم سلوكي جديد في العلوم");
            // Phone.Online is process-wide state; the finally block turns it back on even if the
            // assertion fails, so later tests do not run offline.
            try
            {
                Phone.Online = false;
                Menu("NotificationsParentPage");
                // Offline, reopening the page still shows the list loaded earlier.
                Assert.Contains("تقييم سلوكي جديد في العلوم", AppDriver.Shown);
            }
            finally
            {
                Phone.Online = true;
            }

            Refresh("pullToRefresh");
            Assert.Contains("تقييم سلوكي جديد في العلوم", AppDriver.Shown);
            // A notification that belongs to another child is absent after the pull.
            Assert.DoesNotContain("صدرت نتيجة الفترة الأولى", AppDriver.Shown);
            // Unread rows stay highlighted after the pull.
            var rows = Shown<MELVILIN.Views.Parent.NotifacationsParent.NotificationsParentPageViewModel>().Notificationslist;
            // Every unread row must still carry the light gray background after the pull, so the
            // count of unread items equals the count of gray grids.
            Assert.Equal(rows.Count(n => !n.IsRead), Phone.Run(() => Screen.Visible().OfType<Grid>().Count(g => g.BackgroundColor == Color.LightGray)));
        }

        [Fact]
        public void Opening_a_notification_marks_it_read_and_opens_its_page()
        {
            LogIn("parent2", "p2-pass");
            Menu("NotificationsParentPage");
            Shows("تقييم سلوكي جديد في الرياضيات");
            // ToList takes a list so FindIndex can be used; the unread count is read before any
            // notification is opened.
            var rows = Shown<MELVILIN.Views.Parent.NotifacationsParent.NotificationsParentPageViewModel>().Notificationslist.ToList();
            int unread = rows.Count(n => !n.IsRead);

            // With the server down, opening the first unread type "1" row shows an error alert and
            // no page opens. FindIndex is 0-based and rows are 1-based, hence the +1.
            AppDriver.ServerDown(() => AppDriver.Do(() => Screen.Row("listView", rows.FindIndex(n => n.NotificationType == "1" && !n.IsRead) + 1)));
            Shows("[alert خطأ");
            Tap("OK");
            Assert.DoesNotContain("التقييم السلوكي", AppDriver.Shown);
            // The failed attempt left that row unread, so searching the same items again finds the
            // same row, which now opens.
            AppDriver.Do(() => Screen.Row("listView", rows.FindIndex(n => n.NotificationType == "1" && !n.IsRead) + 1));
            Shows("التقييم السلوكي");
            // Opening one unread item lowers the master's count by one; with 3 unread before, it
            // reads "2".
            Assert.Equal((unread - 1).ToString(), Master.studentSetting.NotificationCount);

            Menu("NotificationsParentPage");
            Shows("صدرت نتيجة الفترة الأولى");
            // A type "3" notification opens the results page, and the count drops by a second
            // item.
            AppDriver.Do(() => Screen.Row("listView", rows.FindIndex(n => n.NotificationType == "3" && !n.IsRead) + 1));
            Shows("النسبة المئوية");
            Assert.Equal((unread - 2).ToString(), Master.studentSetting.NotificationCount);
        }

        [Fact]
        public void Personal_info_shows_the_child_and_the_parents_contacts()
        {
            LogIn("parent1", "p1-pass", child: 2);
            Menu("PersonalInfoPage");
            Shows("خالد محمد الصالح | : | 96550000101");
            var vm = Shown<MELVILIN.Views.Parent.PersonalInfo.PersonalInfoPageViewModel>();
            // The page's record is the selected second child, not the first child of the list.
            Assert.Equal(Yousef, vm.studentPersonalInfo.Name);

            Refresh("pullToRefresh");
            // The refreshing flag is cleared once the pull completes, and the contact data is
            // still shown.
            Assert.False(vm.IsRefreshing);
            Assert.Contains("96550000101", AppDriver.Shown);
        }

        [Fact]
        public void The_school_page_shows_values_files_wall_and_about_and_opens_a_file()
        {
            LogIn("parent1", "p1-pass", child: 2);
            Menu("SchoolWallInfoFilesMoralPage");
            var vm = Shown<MELVILIN.Views.Parent.SchoolWallInfoFilesMoral.SchoolWallInfoFilesMoralPageViewModel>();
            // The values list loads after the page opens, so the test waits for it before pulling.
            Until(() => vm.MoralValueList.Count > 0);
            Refresh("pullToRefreshMoral");
            Assert.Contains(vm.MoralValueList[0].Title, AppDriver.Shown);

            Tap("الملفات");
            var file = vm.SchoolDocumentList[0];
            Tap(file.Title);
            // Tapping a file by its title hands that file's location to the browser.
            Assert.True(WentOutside("browser " + file.FileLocation));

            Tap("الحائط");
            Refresh("pullToRefreshWall");
            // Wall entries print as body and author separated by " | ".
            Assert.Contains(vm.SchoolWallList[0].Body + " | " + vm.SchoolWallList[0].PostedBy, AppDriver.Shown);

            Tap("عن المدرسة");
            Assert.Contains("مدرسة ثانوية تأسست عام 1998", AppDriver.Shown);
        }

        [Fact]
        public void Timetable_teachers_and_subject_files_of_the_child()
        {
            LogIn("parent1", "p1-pass", child: 2);
            Menu("TableAndSubjectPage");
            Shows("1. العلوم | عمر سالم الهاجري");
            Tap("الاثنين");
            Assert.Contains("1. الرياضيات | محمد عبدالله الرشيد", AppDriver.Shown);

            Tap("المعلمين");
            Assert.Contains("الرياضيات | محمد عبدالله الرشيد", AppDriver.Shown);
            // The teacher row is found through its bound MyTeacher instead of its text. Its tap is
            // a gesture recognizer, not a button, so the tap is sent to the recognizer directly.
            var mail = Phone.Run(() => Screen.Tappables().First(v => v.BindingContext is MELVILIN.Models.MyTeacher t && t.SubjectEn == "Math"));
            AppDriver.Do(() => mail.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(mail));
            Assert.True(WentOutside("open mailto:m.rashed@school.example"));

            Tap("المواد الدراسية");
            Refresh("pullToRefreshSubjects");
            // The subjects list holds several entries per subject; this finds the Math files
            // entry, and the +1 turns its 0-based index into a row number.
            var math = Phone.Run(() => Shown<MELVILIN.Views.Parent.TableAndSubject.TableAndSubjectPageViewModel>().StudentSubjectsList
                .ToList().FindIndex(s => s.SubjectEn == "Math" && s.PageTitleEn == "files"));
            AppDriver.Do(() => Screen.Row("listView6", math + 1));
            Shows("الرياضيات - ملفات المادة");
            Assert.Contains("تمارين التفاضل", AppDriver.Shown);
            Tap("تمارين التفاضل");
            Assert.True(WentOutside("/files/subject/math-11s-calculus.docx"));

            // Tapping this glyph leaves the subject's files view.
            Tap("\uF00D");
            Assert.DoesNotContain("الرياضيات - ملفات المادة", AppDriver.Shown);
        }

        [Fact]
        public void A_subjects_files_page_opens_from_the_subject_lists_the_files_of_the_childs_grade_and_goes_back()
        {
            LogIn("parent1", "p1-pass", child: 2);
            Menu("TableAndSubjectPage");
            Tap("المواد الدراسية");
            Shows("ملفات المادة");
            var math = Phone.Run(() => Shown<MELVILIN.Views.Parent.TableAndSubject.TableAndSubjectPageViewModel>().StudentSubjectsList
                .ToList().FindIndex(s => s.SubjectEn == "Math" && s.PageTitleEn == "files"));
            AppDriver.Do(() => Screen.Row("listView6", math + 1));
            // Tapping this glyph from the subject entry puts a SubjectFilesDetailsPage into the
            // master's content area.
            Tap("\uF08E");
            Assert.IsType<MELVILIN.Views.Parent.TableAndSubject.SubjectFilesDetailsPage>(Phone.Run(() => Master.MainContentView.Content));
            Shows("تمارين التفاضل");
            Assert.Contains("الرياضيات - ملفات المادة", AppDriver.Shown);
            // A file of another grade is absent, so the files are filtered to the child's grade.
            Assert.DoesNotContain("ملخص الوحدة الثالثة", AppDriver.Shown);

            Tap("\uF00D");
            // The glyph returns to the timetable page.
            Shows("الجدول الدراسي");
        }

        [Fact]
        public void Tasks_and_homework_show_the_childs_items()
        {
            LogIn("parent1", "p1-pass", child: 2);
            Menu("TasksHomeWorkPage");
            Shows("حل تمارين التفاضل");
            Refresh("pullToRefreshTasks");
            Assert.Contains("حل تمارين التفاضل", AppDriver.Shown);

            Tap("الواجبات");
            Shows("تقرير تجربة الكثافة");
            // The homework row shows its mark and, after a pull, the teacher's remark; the
            // empty-list text is not shown while rows exist.
            Assert.Contains("8/10", AppDriver.Shown);
            Refresh("pullToRefreshHomeWork");
            Assert.Contains("أحسنت، أضف الاستنتاج", AppDriver.Shown);
            Assert.DoesNotContain("لا يوجد بيانات", AppDriver.Shown);

            // Holds the server's assignments so the undo lambda can restore exactly what was
            // there.
            var assignments = new System.Collections.Generic.List<SchoolServer.AssignmentRec>();
            // The first lambda saves all assignments and removes those of class "3"; the second
            // clears the list and puts the saved ones back. Disposing at the end of the using
            // block runs that undo even if an assertion fails.
            using (AppDriver.Change(d => { assignments.AddRange(d.Assignments); d.Assignments.RemoveAll(a => a.Class == "3"); }, d => { d.Assignments.Clear(); d.Assignments.AddRange(assignments); }))
            {
                Refresh("pullToRefreshHomeWork");
                Assert.DoesNotContain("تقرير تجربة الكثافة", AppDriver.Shown);
                // With no assignments left for the class, a pull replaces the rows with the
                // empty-list text.
                Assert.Contains("لا يوجد بيانات", AppDriver.Shown);
            }
        }

        [Fact]
        public void Deleting_a_to_do_removes_it_from_the_childs_list()
        {
            LogIn("parent3", "p3-pass");
            Menu("TasksHomeWorkPage");
            Shows("إحضار أدوات المختبر");
            var vm = Shown<MELVILIN.Views.Parent.TasksHomeWork.TasksHomeWorkPageViewModel>();
            // The to-do ID is read on the phone's thread, since the list belongs to the app's view
            // model.
            var id = Phone.Run(() => vm.MyWorkListList.Single(t => t.Title == "إحضار أدوات المختبر").ID);

            // Runs the delete command directly with that ID; the following pull shows the item is
            // gone from the server and not only from the screen.
            AppDriver.Do(() => vm.DeleteCMD.Execute(id));
            Refresh("pullToRefreshTasks");
            Assert.DoesNotContain("إحضار أدوات المختبر", AppDriver.Shown);
        }

        [Fact]
        public void Back_returns_to_the_previous_page_and_on_home_asks_No_stays_Yes_closes_the_app()
        {
            LogIn("parent2", "p2-pass");
            Menu("ExamPage");
            Shows("اختبار قصير - الكسور والمعادلات");
            // From a section page, Back returns to the home content with the ministry news.
            AppDriver.Do(Screen.Back);
            Shows("إعلانات الوزارة");

            AppDriver.Do(Screen.Back);
            // On home, Back asks to confirm leaving; No keeps the app open and navigation still
            // works afterwards.
            Assert.Contains("هل انت متاكد من الخروج?", AppDriver.Shown);
            Tap("No");
            Menu("CertificatePage");
            AppDriver.Do(Screen.Back);
            Shows("إعلانات الوزارة");
            AppDriver.Do(Screen.Back);
            Assert.Contains("هل انت متاكد من الخروج?", AppDriver.Shown);
            // Yes on the same question closes the app.
            Tap("Yes");
            Assert.True(AppDriver.Closed);
        }

        [Fact]
        public void The_menu_colour_buttons_recolour_the_pages_and_the_menu()
        {
            LogIn("parent2", "p2-pass");
            // AppDriver.Recolour receives a way to read the master's setting object and the colour
            // value it checks against.
            AppDriver.Recolour(() => Master.studentSetting, "#5f1f91");
        }

        [Fact]
        public void E_mail_opens_the_mail_app_and_log_out_returns_to_login()
        {
            LogIn("parent2", "p2-pass");
            Tap("EmailButton");
            // The e-mail button hands a mailto address to the outside log.
            Assert.True(WentOutside("open mailto:contact@mail.example"));

            Tap("LogOutButton");
            // Logging out replaces the current page with the login page.
            Assert.IsType<LoginPage>(AppDriver.Current);
        }
    }
}
