/*
 * Drives the student's master page and its StudentV2 screens end to end through a headless
 * harness. Each test logs in through AppDriver, moves around by tapping named controls or visible
 * text, and checks two things: AppDriver.Shown, the text rendering of the current screen, and the
 * bound view models, read on the UI thread through Phone.Run. The helpers below wrap log-in,
 * drawer navigation and lookup of the shown page and its binding context. Some tests change the
 * server's data for a while with AppDriver.Change, cut it off with ServerDown or Phone.Online, or
 * read Phone.OutsideLog, which records what the app hands to the browser or other apps. Tests that
 * read that log clear it first.
 */
using System;
using System.Linq;
using System.Reflection;
using Headless;
using MELVILIN.Models;
using MELVILIN.Views.Login;
using MELVILIN.Views.StudentV2.AttendanceReport;
using MELVILIN.Views.StudentV2.BehaviourReport;
using MELVILIN.Views.StudentV2.Certificate;
using MELVILIN.Views.StudentV2.Home;
using MELVILIN.Views.StudentV2.Master;
using MELVILIN.Views.StudentV2.MyHomeWork;
using MELVILIN.Views.StudentV2.Notifacations;
using MELVILIN.Views.StudentV2.PersonalInfo;
using MELVILIN.Views.StudentV2.TableAndSubject;
using MELVILIN.Views.StudentV2.TasksHomeWork;
using SchoolServer;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xunit;

namespace MELVILIN.Tests
{
    /// <summary>The student's master page and every StudentV2 screen, through the start's own pages.</summary>
    public class StudentTests
    {
        /// <summary>
        /// Builds the password from the text after the "student" prefix: "student1" gives "s1-pass"
        /// and "student2" gives "s2-pass". Substring only drops the first seven characters without
        /// checking them, so a name shorter than that throws. It returns the logged-in App so the
        /// deep-link tests can send it app events.
        /// </summary>
        static App Student(string user = "student1") => AppDriver.LogIn("StudentButton", user, "s" + user.Substring("student".Length) + "-pass");
        /// <summary>
        /// Opens the drawer and taps the entry as two separate Do steps. The entry can be visible
        /// text or a control name such as "MenuSurveyPage".
        /// </summary>
        static void Menu(string item) { AppDriver.Do(() => Screen.Tap("hamburgerButton")); AppDriver.Do(() => Screen.Tap(item)); }
        /// <summary>
        /// The page now hosted in the master page's MainContentView. Menu navigation swaps this
        /// child, not the master page itself.
        /// </summary>
        static View Content => Phone.Run(() => ((ContentView)AppDriver.Current.FindByName("MainContentView")).Content);
        /// <summary>
        /// Casts the shown page's binding context. It throws InvalidCastException if a different
        /// page than the caller expects is on screen.
        /// </summary>
        static T Vm<T>() => (T)Phone.Run(() => Content.BindingContext);
        /// <summary>
        /// The master page's view model, which holds studentSetting (user info, colours, profile
        /// image) across page changes.
        /// </summary>
        static MasterPageViewModel Master => (MasterPageViewModel)Phone.Run(() => AppDriver.Current.BindingContext);
        /// <summary>
        /// Joins the recorded outside actions with newlines, taking the same lock the tests use to
        /// clear the log. It gives "" when nothing was recorded.
        /// </summary>
        static string Outside() { lock (Phone.OutsideLog) return string.Join("\n", Phone.OutsideLog); }
        static void TapIcon(string row, string icon)
        {
            // Finds the icon inside the row holding the given text, so the tap acts on that row
            // rather than on the first matching icon on screen.
            var number = AppDriver.NumberInRow(row, icon);
            AppDriver.Do(() => Screen.Tap(number));
        }

        [Fact]
        public void Home_shows_the_feed_with_pictures_and_the_school_announcements_a_tap_expands_a_card()
        {
            Student();
            // After log-in the student lands on HomePage.
            Assert.IsType<HomePage>(Content);
            Assert.Contains("انطلاق الفصل الدراسي الثاني في جميع المدارس", AppDriver.Shown);
            Assert.DoesNotContain("تعميم بشأن مواعيد الدوام", AppDriver.Shown); // no picture, not shown

            // Switches to the school announcements tab. A card shows only its title until it is
            // tapped, as the next assertion checks.
            AppDriver.Do(() => Screen.Tap("إعلانات المدرسة"));
            Assert.Contains("بدء الاختبارات القصيرة للفترة الثانية", AppDriver.Shown);
            Assert.DoesNotContain("تبدأ الاختبارات القصيرة يوم الأحد", AppDriver.Shown);
            var home = Vm<HomePageViewModel>();
            // FindIndex is zero-based while Screen.Row counts from 1, hence the +1. A missing
            // title would give -1 and so row 0.
            var row = home.FeedItemsSchool.ToList().FindIndex(n => n.Title == "بدء الاختبارات القصيرة للفترة الثانية") + 1;
            AppDriver.Do(() => Screen.Row("listViewschool", row));
            Assert.Contains("تبدأ الاختبارات القصيرة يوم الأحد", AppDriver.Shown);

            // A pull must leave IsSchoolRefreshing false again once it ends, and the reloaded list
            // must still hold the card.
            AppDriver.Do(() => Screen.Refresh("pullToRefreshSchool"));
            Assert.False(home.IsSchoolRefreshing);
            Assert.Contains("بدء الاختبارات القصيرة للفترة الثانية", AppDriver.Shown);
        }

        [Fact]
        public void On_every_roles_home_a_news_cards_details_open_its_link_cut_after_2018_or_whole_without_it_and_a_short_link_opens_nothing()
        {
            const string later = "http://www.alanba.com.kw/ar/kuwait-news/education/912345/05-03-2019-second-term-starts";
            // Every role shares the same news card behaviour, so each one logs in fresh and runs
            // the same two checks.
            foreach (var (role, user, password) in new[] { ("ParentButton", "parent1", "p1-pass"), ("TeacherButton", "teacher1", "t1-pass"),
                ("SchoolMgmtButton", "principal", "m1-pass"), ("NonTeachingStaffButton", "staff1", "n1-pass"), ("StudentButton", "student1", "s1-pass") })
            {
                AppDriver.LogIn(role, user, password);
                // A parent must first pick a child, here the first row, before a home page with
                // news appears.
                if (role == "ParentButton") AppDriver.Do(() => Screen.Row("listViewChilds", 1));
                lock (Phone.OutsideLog) Phone.OutsideLog.Clear();
                // Opens the second news card's details. The expected link stops at its "2018" date
                // segment, so the rest of the card's link is dropped.
                AppDriver.Do(() => Screen.Row("listView3", 2));
                AppDriver.Do(() => Screen.Tap("التفاصيل"));
                Assert.Equal("open http://www.alanba.com.kw/ar/kuwait-news/education/800265/12-02-2018", Outside());

                lock (Phone.OutsideLog) Phone.OutsideLog.Clear();
                // dynamic lets one call reach OpenExternalLinkCmd on whichever role's home view
                // model is bound.
                dynamic home = Phone.Run(() => Content.BindingContext);
                // `later` holds no "2018" segment, so it must be opened exactly as given.
                AppDriver.Do(() => home.OpenExternalLinkCmd.Execute(later));
                Assert.Equal("open " + later, Outside());
            }
            lock (Phone.OutsideLog) Phone.OutsideLog.Clear();
            // The student is the last role logged in. A short local feed link must record nothing
            // at all, so Outside() stays "".
            AppDriver.Do(() => Vm<HomePageViewModel>().OpenExternalLinkCmd.Execute("http://127.0.0.1/rss/education/1"));
            Assert.Equal("", Outside());
        }

        [Fact]
        public void Attendance_lists_the_absent_days_of_a_range_and_refuses_a_wrong_range()
        {
            Student();
            Menu("الغياب");
            // The two date controls in screen order: index 0 is the "from" date and index 1 the
            // "to" date.
            var dates = AppDriver.Numbers("date");
            void Search(DateTime from, DateTime to)
            {
                AppDriver.Do(() => Screen.Date(dates[0], from));
                AppDriver.Do(() => Screen.Date(dates[1], to));
                AppDriver.Do(() => Screen.Tap("SearchBtn"));
            }
            // Formats with the invariant culture so the separators match the dd/MM/yyyy text in
            // the list whatever the machine's culture.
            static string Day(int days) => DateTime.Today.AddDays(days).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

            Search(DateTime.Today.AddDays(-20), DateTime.Today.AddDays(-10)); // student1 was absent 4, 18 and 40 days ago
            var shown = AppDriver.Shown;
            // Of the absences 4, 18 and 40 days ago, only the one 18 days ago falls in the range
            // from 20 to 10 days ago, so it is the list's first numbered entry.
            Assert.Contains("1. " + Day(-18), shown);
            Assert.DoesNotContain(Day(-4), shown);
            Assert.DoesNotContain(Day(-40), shown);

            // "From" after "to" gives the first alert. Each alert is dismissed with OK before the
            // next search.
            Search(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-2));
            Assert.Contains("التاريخ من - لابد ان يكون اقل من التاريخ الى", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("OK"));
            // From today to tomorrow passes the order check but fails the rule that "to" must be
            // before today, so the second alert shows.
            Search(DateTime.Today, DateTime.Today.AddDays(1));
            Assert.Contains("التاريخ الى - لابد ان يكون اقل من اليوم", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("OK"));

            // A range one to two years back holds no absences. The view model's list is empty and
            // the no-data text shows.
            Search(DateTime.Today.AddYears(-2), DateTime.Today.AddYears(-1));
            Assert.Empty(Vm<AttendanceReportPageViewModel>().AttendaceList);
            Assert.Contains("لا يوجد بيانات", AppDriver.Shown);
        }

        [Fact]
        public void A_survey_answer_marks_the_question_answered()
        {
            Student("student2");
            Menu("MenuSurveyPage");
            // The bracketed text is the answer option rendered on the first question's row.
            Assert.Contains("تمثل لي الدراسة متعة محببة | [إلى حد كبير]", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("إلى حد كبير"));
            var rows = AppDriver.Shown;
            // Once answered, the row shows the chosen answer, a dash and today's date. The date
            // here uses the current culture, unlike Day above.
            Assert.Contains("تمثل لي الدراسة متعة محببة | إلى حد كبير | - | " + DateTime.Today.ToString("dd/MM/yyyy") + " | تم بتاريخ", rows);
            // The second question still offers its option, so the tap answered only the first
            // matching question.
            Assert.Contains("المعلمون يشرحون الدروس بشكل سهل وواضح | [إلى حد كبير]", rows);
        }

        [Fact]
        public void Behaviour_exams_and_certificate_list_and_refresh()
        {
            Student();
            Menu("التقييم");
            Assert.Contains("إيجابي | الالتزام بمواعيد الحضور | الرياضيات", AppDriver.Shown);
            AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
            // The behaviour page's pull must reset IsRefreshing and bring in a further item.
            Assert.False(Vm<BehaviourReportPageViewModel>().IsRefreshing);
            Assert.Contains("إحضار الأدوات المدرسية", AppDriver.Shown);

            Menu("الاختبارات");
            Assert.Contains("اختبار الإملاء | - | اللغة العربية", AppDriver.Shown);
            AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
            Assert.Contains("اختبار قصير - الكسور والمعادلات", AppDriver.Shown);

            Menu("الشهادة");
            var shown = AppDriver.Shown;
            // Certificate rows are rendered cell by cell with " | " between them, and the subject
            // or label comes last.
            Assert.Contains("45 | 25 | 50 | الرياضيات", shown);
            Assert.Contains("152 | المجموع", shown);
            Assert.Contains("89.41% | النسبة المئوية", shown);
            AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
            Assert.Contains("152 | المجموع", AppDriver.Shown);
            // While the server is unreachable, both a pull and leaving and re-entering the page
            // must still show the total loaded before.
            AppDriver.ServerDown(() =>
            {
                AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
                Assert.Contains("152 | المجموع", AppDriver.Shown);
                Menu("الاختبارات");
                Menu("الشهادة");
                Assert.Contains("152 | المجموع", AppDriver.Shown);
            });
        }

        [Fact]
        public void ELearning_and_webmail_show_their_sites_and_open_them_in_the_browser()
        {
            Student();
            // Cleared before the menu taps so the final assertion sees exactly the two opens
            // below, in order.
            lock (Phone.OutsideLog) Phone.OutsideLog.Clear();
            Menu("المحتوى الالكتروني");
            // The embedded view shows one address, while btnSubMenu opens a different one in the
            // browser. The assertion at the end pins both.
            Assert.Contains("[web WebContent: http://www.seraj.org.kw/portal/default.aspx?tp=", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("btnSubMenu"));
            Menu("MenuEmailPage");
            Assert.Contains("[web WebContent: https://login.microsoftonline.com]", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("btnSubMenu"));
            Assert.Equal("open http://seraj.org.kw/Seraj/default.aspx\nopen https://login.microsoftonline.com", Outside());
        }

        [Fact]
        public void A_todo_is_added_listed_in_red_edited_and_deleted()
        {
            Student("student2");
            Menu("واجباتي المدرسية");
            // Back from the add screen shows again the page that opened it.
            AppDriver.Do(() => Screen.Tap("اضافة"));
            // Screen.Back is passed as a method group. Back from the add page must return to the
            // task list that opened it.
            AppDriver.Do(Screen.Back);
            Assert.IsType<TasksHomeWorkPage>(Content);
            AppDriver.Do(() => Screen.Tap("اضافة"));
            Assert.IsType<AddToDoListPage>(Content);
            // Saving with an empty title is refused with an alert that must be dismissed before
            // typing.
            AppDriver.Do(() => Screen.Tap("حفـظ"));
            Assert.Contains("يجب كتابة عنوان", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("OK"));

            var due = DateTime.Today.AddDays(5);
            AppDriver.Do(() => Screen.Type("TaskTitle", "قراءة الفصل الخامس"));
            // The add page has exactly one date control. Single throws if there were more.
            AppDriver.Do(() => Screen.Date(AppDriver.Numbers("date").Single(), due));
            AppDriver.Do(() => Screen.Tap("حفـظ"));
            Assert.IsType<TasksHomeWorkPage>(Content);
            // The row shows the title, then the due day number and a space. A due date on the 7th,
            // for example, gives "... | 7 ".
            Assert.Contains("قراءة الفصل الخامس | " + due.Day + " ", AppDriver.Shown);
            var added = Vm<TasksHomeWorkPageViewModel>().MyWorkListList.Single(t => t.Title == "قراءة الفصل الخامس");
            Assert.Equal(Color.FromHex("#FF0000"), added.TaskColor); // not finished: red

            // Tapping this icon on the new task's row opens the edit page, filled with the current
            // title.
            TapIcon("قراءة الفصل الخامس", "\uF044");
            Assert.IsType<EditToDoListPage>(Content);
            Assert.Contains("[entry TaskTitle: قراءة الفصل الخامس]", AppDriver.Shown);
            AppDriver.Do(() => Screen.Type("TaskTitle", "قراءة الفصل السادس"));
            // The edit page has a single switch. Toggling it marks the task done, which the row
            // shows as "نعم".
            AppDriver.Do(() => Screen.Toggle(AppDriver.Numbers("switch").Single()));
            AppDriver.Do(() => Screen.Tap("حفـظ"));
            // `[^|]*` takes whatever follows the day number up to the next cell, since only the
            // day is pinned.
            Assert.Matches("قراءة الفصل السادس \\| " + due.Day + " [^|]*\\| نعم \\|", AppDriver.Shown);
            Assert.DoesNotContain("قراءة الفصل الخامس", AppDriver.Shown);

            // This icon removes the row. The pull that follows checks the server lost it too,
            // while other tasks remain.
            TapIcon("قراءة الفصل السادس", "\uF1F8");
            Assert.DoesNotContain("قراءة الفصل السادس", AppDriver.Shown);
            AppDriver.Do(() => Screen.Refresh("pullToRefreshTasks"));
            Assert.Contains("حل تمارين التفاضل", AppDriver.Shown);
            Assert.DoesNotContain("قراءة الفصل", AppDriver.Shown);
        }

        [Fact]
        public async System.Threading.Tasks.Task Offline_a_visited_page_shows_its_cache_one_never_visited_is_empty_and_online_a_pull_loads_again()
        {
            Student("student3"); // no other test logs in as student3: nothing of theirs is cached yet
            // The worries page opens from a tap on the home page, not from the drawer.
            AppDriver.Do(() => Screen.Tap("الاقتراحات والشكاوى"));
            Assert.Contains("صعوبة في التركيز", AppDriver.Shown);
            var info = Master.studentSetting.userInfo;
            // Adds a worry straight through the service client built from the master's settings,
            // skipping the UI. The list on screen lacks it until a reload reaches the server.
            await MELVILIN.InfraStructure.SchoolServiceFactory.GetSchoolService(Master.studentSetting).AddWorryList(new SiteLinkObjectWorry
            {
                CivilID = info.CivilID, UserLoginName = info.UserLoginName, UserPassword = info.UserPassword, SiteUrl = info.SiteUrl, LinkUrl = info.LinkUrl,
                Class = info.ClassName, Title = "ازدحام المقصف", Body = "الطابور طويل في الفسحة", Userrole = "1",
            });
            try
            {
                // Phone.Online is shared static state. While it is false, the certificate, never
                // visited by student3, has no cache and shows only the no-data text.
                Phone.Online = false;
                Menu("الشهادة");
                Assert.Contains("لا يوجد بيانات", AppDriver.Shown);
                Assert.DoesNotContain("المجموع", AppDriver.Shown);
                AppDriver.Do(() => Screen.Tap("الاقتراحات والشكاوى"));
                // An offline pull falls back to the cached list, so the worry added to the server
                // is missing.
                AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
                Assert.Contains("صعوبة في التركيز", AppDriver.Shown);
                Assert.DoesNotContain("ازدحام المقصف", AppDriver.Shown);
            }
            finally
            {
                // Restored in finally so a failed assertion cannot leave the following tests
                // offline.
                Phone.Online = true;
            }
            // Online again, a pull reads the server and brings in the worry added above.
            AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
            Assert.Contains("ازدحام المقصف", AppDriver.Shown);
        }

        [Fact]
        public void Homework_shows_the_first_subject_and_another_subject_on_choice()
        {
            Student();
            Menu("واجباتي المدرسية");
            AppDriver.Do(() => Screen.Tap("الواجبات"));
            Assert.Contains("واجب المعادلات الخطية", AppDriver.Shown);
            var vm = Vm<TasksHomeWorkPageViewModel>();
            // The choice below needs at least two subjects.
            Assert.True(vm.SubjectList.Count > 1);
            // Selecting through the view model inside Do changes the subject on the UI thread. The
            // first subject's homework then disappears.
            AppDriver.Do(() => vm.SelectedSubject = vm.SubjectList[1]);
            Assert.DoesNotContain("واجب المعادلات الخطية", AppDriver.Shown);
            // A pull reloads with the first subject again, so its homework is back.
            AppDriver.Do(() => Screen.Refresh("pullToRefreshHomeWork"));
            Assert.Contains("واجب المعادلات الخطية", AppDriver.Shown);
            Assert.DoesNotContain("لا يوجد بيانات", AppDriver.Shown);

            var assignments = new System.Collections.Generic.List<AssignmentRec>();
            // The first delegate copies every assignment and then drops class "1"'s. The second
            // puts the copy back when the using block ends, leaving the shared data as it was.
            using (AppDriver.Change(d => { assignments.AddRange(d.Assignments); d.Assignments.RemoveAll(a => a.Class == "1"); }, d => { d.Assignments.Clear(); d.Assignments.AddRange(assignments); }))
            {
                // With no assignments for the class, the pull shows the no-data text in place of
                // the homework.
                AppDriver.Do(() => Screen.Refresh("pullToRefreshHomeWork"));
                Assert.DoesNotContain("واجب المعادلات الخطية", AppDriver.Shown);
                Assert.Contains("لا يوجد بيانات", AppDriver.Shown);
            }
        }

        [Fact]
        public void A_worry_is_sent_and_listed_an_empty_one_is_refused()
        {
            Student("student2");
            AppDriver.Do(() => Screen.Tap("الاقتراحات والشكاوى"));
            AppDriver.Do(() => Screen.Tap("اضافة"));
            // Sending with no title is refused with the same title alert as the to-do page.
            AppDriver.Do(() => Screen.Tap("ارسال الاقتراح"));
            Assert.Contains("يجب كتابة عنوان", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("OK"));

            AppDriver.Do(() => Screen.Type("WorryTitle", "إضاءة الصف"));
            AppDriver.Do(() => Screen.Type("WorryBody", "المصابيح لا تعمل"));
            // The worry page's single picker is set to index 2. The listed row then ends with the
            // recipient that choice stands for.
            AppDriver.Do(() => Screen.Choose(AppDriver.Numbers("picker").Single(), 2));
            AppDriver.Do(() => Screen.Tap("ارسال الاقتراح"));
            Assert.Contains("إضاءة الصف | المصابيح لا تعمل | الأخصائي الاجتماعي", AppDriver.Shown);
            AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
            Assert.Contains("إضاءة الصف | المصابيح لا تعمل", AppDriver.Shown);
        }

        [Fact]
        public void Opening_a_notification_marks_it_read_and_opens_its_page()
        {
            Student("student2");
            Menu("MenuNotificationsPage");
            const string title = "تقييم سلوكي جديد في العلوم";
            // The unread row stays highlighted after a pull.
            AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
            // After a pull exactly one row grid keeps the LightGray background, and that is the
            // one unread notification.
            Assert.Equal(1, Phone.Run(() => Screen.Visible().OfType<Grid>().Count(g => g.BackgroundColor == Color.LightGray)));
            var list = Vm<NotificationsPageViewModel>().Notificationslist.ToList();
            Assert.False(list.Single(n => n.NotificationTitle == title).IsRead);
            // Row numbers count from 1, hence the +1. Opening it while the server is down must
            // raise an error alert and leave the notifications page shown.
            AppDriver.ServerDown(() => AppDriver.Do(() => Screen.Row("listView", list.FindIndex(n => n.NotificationTitle == title) + 1)));
            Assert.Contains("[alert خطأ", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("OK"));
            Assert.IsType<NotificationsPage>(Content);
            // With the server back, opening the same row moves to the behaviour page it points at.
            AppDriver.Do(() => Screen.Row("listView", list.FindIndex(n => n.NotificationTitle == title) + 1));
            Assert.IsType<BehaviourReportPage>(Content);
            Assert.NotNull(Master.studentSetting.NotificationCount);

            Menu("MenuNotificationsPage");
            AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
            // Back on the list, a pull shows the notification now read on the server, and it is
            // still listed.
            Assert.True(Vm<NotificationsPageViewModel>().Notificationslist.Single(n => n.NotificationTitle == title).IsRead);
            Assert.Contains(title, AppDriver.Shown);
        }

        [Fact]
        public void Personal_info_lists_the_parents_and_a_picked_photo_replaces_the_picture()
        {
            Student();
            Menu("MenuPersonalInfoPage");
            // `(.*\n)*` skips any lines between the list header, the name and civil ID lines, and
            // the first numbered parent row.
            Assert.Matches(@"list listView:\n(.*\n)*\s+الاسم : أحمد خالد محمد الصالح\n\s+الرقم المدني : 310010100011\n(.*\n)*\s+1\. خالد محمد الصالح \| : \| 96550000101", AppDriver.Shown);
            AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
            // After a pull the view model holds exactly one parent.
            Assert.Single(Vm<PersonalInfoPageViewModel>().ParentInfoList);

            var before = Master.studentSetting.stdDetails.ProfileImage;
            // A null picked file stands for a cancelled pick, and the profile image must stay as
            // it was.
            Phone.PickedFile = null; // cancelled
            AppDriver.Do(() => Screen.Tap("تغير الصورة"));
            Assert.Equal(before, Master.studentSetting.stdDetails.ProfileImage);

            // A three-byte temp file is enough for an upload. Afterwards the label reports
            // completion and the image address starts with the server address from
            // MELVILIN_SERVER.
            var photo = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(photo, new byte[] { 1, 2, 3 });
            Phone.PickedFile = photo;
            AppDriver.Do(() => Screen.Tap("تغير الصورة"));
            Assert.Contains("LoadingImageLabel: تم", AppDriver.Shown);
            Assert.NotEqual(before, Master.studentSetting.stdDetails.ProfileImage);
            Assert.StartsWith(Environment.GetEnvironmentVariable("MELVILIN_SERVER"), Master.studentSetting.stdDetails.ProfileImage);
        }

        [Fact]
        public void School_page_opens_on_about_and_shows_values_files_and_wall_a_file_opens()
        {
            Student();
            lock (Phone.OutsideLog) Phone.OutsideLog.Clear();
            Menu("صفحة المدرسة");
            // The school page opens on its about tab.
            Assert.Contains("مدرسة ثانوية تأسست عام 1998", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("القيم"));
            Assert.Contains("قيمة احترام الآخرين", AppDriver.Shown);
            // Tapping a value opens its file in the browser, and tapping a document on the files
            // tab opens a second one. So the log holds two "browser" lines.
            AppDriver.Do(() => Screen.Tap("قيمة الأمانة"));
            AppDriver.Do(() => Screen.Tap("الملفات"));
            AppDriver.Do(() => Screen.Tap("لائحة الانضباط المدرسي"));
            // `\d+` allows any port on the local test server. Only the first file's name is
            // pinned.
            Assert.Matches(@"^browser http://127\.0\.0\.1:\d+/files/school/value-honesty\.pptx\nbrowser http://127\.0\.0\.1:\d+/files/school/", Outside());
            AppDriver.Do(() => Screen.Tap("الحائط"));
            Assert.Contains("نرحب بالطلبة في الفترة الثانية. | عبدالرحمن يوسف البدر", AppDriver.Shown);
            AppDriver.Do(() => Screen.Refresh("pullToRefreshWall"));
            Assert.Contains("نرحب بالطلبة في الفترة الثانية.", AppDriver.Shown);
        }

        [Fact]
        public void School_page_pulls_reload_values_files_and_about()
        {
            Student();
            Menu("صفحة المدرسة");
            AppDriver.Do(() => Screen.Tap("القيم"));
            // Uploads a new value file through the server endpoint under a civil ID, outside the
            // app. Only the pull below makes it appear.
            AppDriver.Post("UploadSchoolMoralValues", "CivilID", "270010100401", "profile_pic", "value-patience.pptx");
            AppDriver.Do(() => Screen.Refresh("pullToRefreshMoral"));
            Assert.Contains("value-patience", AppDriver.Shown);

            AppDriver.Do(() => Screen.Tap("الملفات"));
            AppDriver.Post("UploadSchoolDocument", "CivilID", "270010100401", "profile_pic", "bus-routes.pdf");
            AppDriver.Do(() => Screen.Refresh("pullToRefreshFiles"));
            Assert.Contains("bus-routes", AppDriver.Shown);

            AppDriver.Do(() => Screen.Tap("عن المدرسة"));
            // `about` stays "" until the setup delegate saves the real text, which is then
            // restored when the using block ends.
            var about = "";
            using (AppDriver.Change(d => { about = d.School.AboutAr; d.School.AboutAr = "مدرسة ثانوية للبنين بنظام الفصلين"; }, d => d.School.AboutAr = about))
            {
                AppDriver.Do(() => Screen.Refresh("pullToRefreshInfo"));
                Assert.Contains("مدرسة ثانوية للبنين بنظام الفصلين", AppDriver.Shown);
            }
            // After the restore a pull must bring the saved about text back.
            AppDriver.Do(() => Screen.Refresh("pullToRefreshInfo"));
            Assert.Contains(about, AppDriver.Shown);
        }

        [Fact]
        public void Timetable_by_day_teachers_by_mail_and_a_subjects_files_in_the_panel_and_on_their_page()
        {
            Student();
            lock (Phone.OutsideLog) Phone.OutsideLog.Clear();
            Menu("الجدول والمواد");
            // The timetable opens on a default day with the first period listed first.
            Assert.Contains("1. الرياضيات | محمد عبدالله الرشيد | \uF10C | الحصة الأولى", AppDriver.Shown);
            // Tapping a day name swaps the timetable to that day's periods.
            AppDriver.Do(() => Screen.Tap("الاثنين"));
            Assert.Contains("1. اللغة العربية | علي حسن الكندري | \uF10C | الحصة الأولى", AppDriver.Shown);
            AppDriver.Do(() => Screen.Refresh("pullToRefreshTable"));
            Assert.Contains("1. اللغة العربية", AppDriver.Shown); // the day stays

            AppDriver.Do(() => Screen.Tap("المعلمين"));
            // The mail icon on the teacher's row hands a mailto address to the outside.
            TapIcon("علي حسن الكندري", "\uF003");
            Assert.Matches(@"^open mailto:\S+@", Outside());

            AppDriver.Do(() => Screen.Tap("المواد الدراسية"));
            // The second subject row opens its file panel over the page, not a new page.
            AppDriver.Do(() => Screen.Row("listView6", 2));
            Assert.Contains("الرياضيات - ملفات المادة", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("قوانين الرياضيات الأساسية"));
            // The file is opened at the server address from MELVILIN_SERVER followed by its path.
            Assert.EndsWith("browser " + Environment.GetEnvironmentVariable("MELVILIN_SERVER") + "/files/subject/math-formulas.pdf", Outside());
            AppDriver.Do(() => Screen.Back()); // closes the panel first
            Assert.IsType<TableAndSubjectPage>(Content);
            Assert.DoesNotContain("الرياضيات - ملفات المادة", AppDriver.Shown);

            // The fourth subject row's panel has a button that opens a full files page. btnSubMenu
            // there returns to the timetable.
            AppDriver.Do(() => Screen.Row("listView6", 4));
            AppDriver.Do(() => Screen.Tap("OpenSubjectFilesDetailsPage"));
            Assert.IsType<SubjectFilesDetailsPage>(Content);
            Assert.Contains("اللغة العربية - الخطط الدراسية", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("btnSubMenu"));
            Assert.IsType<TableAndSubjectPage>(Content);
        }

        [Fact]
        public void Timetable_page_pulls_reload_the_teachers_and_the_subjects()
        {
            Student();
            Menu("الجدول والمواد");
            // A subject and a teacher added only for the pull below.
            var english = new SubjectRec { ID = "4", En = "English", Ar = "اللغة الإنجليزية" };
            var teacher = new UserRec { Login = "teacher4", Role = "Teacher", CivilID = "285040400304", NameAr = "سارة محمد العلي", Dept = "English", Classes = { "1" } };
            foreach (var (tab, pull, shows) in new[] { ("المعلمين", "pullToRefreshTeachers", "اللغة الإنجليزية | سارة محمد العلي"), ("المواد الدراسية", "pullToRefreshSubjects", "[اللغة الإنجليزية]") })
            {
                AppDriver.Do(() => Screen.Tap(tab));
                // The same objects are added and removed on each pass, so the second tab starts
                // from the original data.
                using (AppDriver.Change(d => { d.Subjects.Add(english); d.Users.Add(teacher); }, d => { d.Subjects.Remove(english); d.Users.Remove(teacher); }))
                {
                    AppDriver.Do(() => Screen.Refresh(pull));
                    Assert.Contains(shows, AppDriver.Shown);
                }
                // Once the data is restored, the same pull no longer shows the addition.
                AppDriver.Do(() => Screen.Refresh(pull));
                Assert.DoesNotContain(shows, AppDriver.Shown);
            }
        }

        [Fact]
        public void Every_menu_item_opens_its_page_and_back_returns_through_them()
        {
            Student();
            // Each menu entry, as text or control name, paired with the page type it must show.
            var pages = new (string item, string page)[]
            {
                ("الشهادة", "CertificatePage"), ("الغياب", "AttendanceReportPage"), ("التقييم", "BehaviourReportPage"),
                ("المحتوى الالكتروني", "ELearningPage"), ("الاختبارات", "ExamPage"), ("واجباتي المدرسية", "TasksHomeWorkPage"),
                ("صفحة المدرسة", "SchoolWallInfoFilesMoralPage"), ("الجدول والمواد", "TableAndSubjectPage"),
                ("MenuPersonalInfoPage", "PersonalInfoPage"), ("MenuNotificationsPage", "NotificationsPage"), ("MenuSurveyPage", "SurveyPage"),
                ("MenuEmailPage", "EmailPage"), ("MenuAddWorryPage", "AddWorryPage"), ("MenuAddToDoListPage", "AddToDoListPage"), ("إعلانات", "HomePage"),
            };
            foreach (var (item, page) in pages)
            {
                Menu(item);
                Assert.Equal(page, Content.GetType().Name);
                // Choosing an entry must also close the drawer.
                Assert.False(Master.IsDrawerOpened);
            }
            // The worries page is reached from a tap, not from the menu.
            AppDriver.Do(() => Screen.Tap("الاقتراحات والشكاوى"));
            Assert.Equal("MyWorryPage", Content.GetType().Name);

            // One Back from the worries page returns to the page before it, the HomePage from the
            // last menu entry.
            AppDriver.Do(() => Screen.Back());
            Assert.Equal("HomePage", Content.GetType().Name);
        }

        [Fact]
        public void Back_on_the_home_page_asks_No_stays_and_Yes_closes_the_app()
        {
            Student();
            // Back on the home page asks before leaving. No keeps the app open.
            AppDriver.Do(() => Screen.Back());
            Assert.Contains("هل انت متاكد من الخروج?", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("No"));
            Menu("الشهادة");
            // Back from another page returns to home without asking.
            AppDriver.Do(() => Screen.Back());
            Assert.IsType<HomePage>(Content);
            AppDriver.Do(() => Screen.Back());
            Assert.Contains("هل انت متاكد من الخروج?", AppDriver.Shown);
            // The app stays open until Yes.
            Assert.False(AppDriver.Closed);
            AppDriver.Do(() => Screen.Tap("Yes"));
            Assert.True(AppDriver.Closed);
        }

        [Fact]
        public void The_certificate_link_opens_the_certificate_after_log_in()
        {
            // A fresh app with no one logged in gets the certificate link first.
            var app = AppDriver.Start();
            try
            {
                AppDriver.Do(() => app.SendOnAppLinkRequestReceived(new Uri("https://deeplink.school.example/items/Two/index.html")));
                AppDriver.Do(() => Screen.Tap("StudentButton"));
                AppDriver.Do(() => Screen.Type("Email", "student1"));
                AppDriver.Do(() => Screen.Type("EntryText", "s1-pass"));
                AppDriver.Do(() => Screen.Tap("LoginButton"));
                // The pending link sends the student to the certificate page after log-in instead
                // of home.
                Assert.IsType<CertificatePage>(Content);
            }
            finally
            {
                AppDriver.Do(() => app.SendSleep()); // the link lasts until the app sleeps
            }
            // After the sleep a new log-in lands on home again, so the link was dropped.
            Student();
            Assert.IsType<HomePage>(Content);
        }

        [Fact]
        public void The_certificate_link_opens_the_certificate_while_the_student_is_logged_in()
        {
            var app = Student();
            try
            {
                // A link to another item is ignored and home stays shown.
                AppDriver.Do(() => app.SendOnAppLinkRequestReceived(new Uri("https://deeplink.school.example/items/Other/page.html")));
                Assert.IsType<HomePage>(Content);
                // The certificate link, sent while logged in, moves straight to the certificate
                // page.
                AppDriver.Do(() => app.SendOnAppLinkRequestReceived(new Uri("https://deeplink.school.example/items/One/index.html")));
                Assert.IsType<CertificatePage>(Content);
            }
            finally
            {
                AppDriver.Do(() => app.SendSleep());
            }
        }

        [Fact]
        public void Log_out_from_the_footer_or_the_menu_returns_to_the_login_page()
        {
            Student();
            // The footer's log-out button returns to LoginPage.
            AppDriver.Do(() => Screen.Tap("تسجيل الخروج"));
            Assert.IsType<LoginPage>(AppDriver.Current);

            Student();
            Menu("MenuLogOut");
            Assert.IsType<LoginPage>(AppDriver.Current);
            // Logging out from the menu also removes the saved studentSetting from the application
            // properties.
            Assert.False(Phone.Run(() => Application.Current.Properties.ContainsKey("studentSetting")));
        }

        [Fact]
        public void Drawer_shows_the_percentage_mails_the_school_and_recolours_the_pages()
        {
            Student();
            lock (Phone.OutsideLog) Phone.OutsideLog.Clear();
            AppDriver.Do(() => Screen.Tap("hamburgerButton"));
            // The drawer shows the percentage twice and then its label.
            Assert.Contains("92\n92\nالنسبة", AppDriver.Shown);
            // The drawer's mail entry hands the school's mailto address to the outside.
            AppDriver.Do(() => Screen.Tap("MenuEmail"));
            Assert.Equal("open mailto:contact@school.example", Outside());

            // The swatches: the pages' #d30474, #5f1f91, #55bbd2, #0c79f3, then the menu's #ffffff, #55bbd2.
            void Swatch(int k)
            {
                // Swatches are found by their order among the buttons on screen, so the index
                // picks the colour.
                var number = AppDriver.Numbers("button")[k];
                AppDriver.Do(() => Screen.Tap(number));
            }
            // Index 0 sets the pages' primary colour.
            Swatch(0);
            // Index 5, the #55bbd2 menu swatch, sets the menu foreground to #ffffff.
            Swatch(5);
            Assert.Equal(Color.FromHex("#d30474"), Master.studentSetting.PrimaryColor);
            Assert.Equal(Color.FromHex("#ffffff"), Master.studentSetting.MenuForeGroundColor);
            // Index 4, the #ffffff swatch, sets it to #111111, so the foreground is never the
            // chosen swatch's own colour.
            Swatch(4);
            Assert.Equal(Color.FromHex("#111111"), Master.studentSetting.MenuForeGroundColor);
        }
    }
}
