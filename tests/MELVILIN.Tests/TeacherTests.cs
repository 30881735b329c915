/*
 * Drives the teacher side of the app headlessly and checks what each teacher job shows. Each test
 * logs in through AppDriver as a seeded teacher, taps menu items, buttons and rows by name through
 * Screen, and asserts on the text dump in Shown, on links in Browsed, or on the view model behind
 * the page in MainContentView. Do, Tap, Content and Vm route every action and read through
 * AppDriver or Phone.Run, so tests never touch controls directly. Server data is changed for a
 * while through AppDriver.Change, which takes an apply step and an undo step and is used inside
 * using blocks. Files to upload are written to disk and handed to the phone's picker before the
 * upload button is tapped.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Headless;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.Login;
using MELVILIN.Views.Teacher.TeacherMaster;
using SchoolServer;
using Xamarin.Forms;
using Xunit;

namespace MELVILIN.Tests
{
    /// <summary>
    /// The teacher's jobs (catalogue section 5, T1–T72, and the teacher master), through the
    /// TeacherMasterPage's menu and the pages it shows, against the school server stand-in.
    /// teacher1 is a department head, teacher2 a plain teacher.
    /// </summary>
    public class TeacherTests
    {
        /// <summary>
        /// Defaults to teacher1. It passes the login screen's role button name along with the
        /// credentials and returns the App, so tests can resolve services such as StudentSetting
        /// from its container.
        /// </summary>
        static App LogIn(string user = "teacher1", string password = "t1-pass") => AppDriver.LogIn("TeacherButton", user, password);

        /// <summary>
        /// Every tap, typing step, row pick and pull goes through this single driver step.
        /// </summary>
        static void Do(Action action) => AppDriver.Do(action);
        static void Tap(string what) => Do(() => Screen.Tap(what));
        /// <summary>
        /// Reads the page currently shown in the master page's MainContentView. The cast throws if
        /// the current page has no view of that name, so Content is only usable after a teacher
        /// login.
        /// </summary>
        static View Content => Phone.Run(() => ((ContentView)AppDriver.Current.FindByName("MainContentView")).Content);
        /// <summary>
        /// Casts that page's BindingContext to the requested type. A wrong T throws
        /// InvalidCastException instead of returning null.
        /// </summary>
        static T Vm<T>() => (T)Phone.Run(() => Content.BindingContext);
        static string Shown => AppDriver.Shown;

        /// <summary>
        /// Writes a small text file into a new temp folder and sets it as the file the phone's
        /// picker returns. It gives back the name without its extension, which is what the lists
        /// show: for "plan-week5.pdf" it returns "plan-week5". Every file gets the same text
        /// whatever its extension.
        /// </summary>
        static string Pick(string name)
        {
            // The folder name uses the first six hex characters of a new Guid, so files from
            // different tests or runs do not collide.
            var path = Path.Combine(Path.GetTempPath(), "melvilin-teacher-" + Guid.NewGuid().ToString("N").Substring(0, 6), name);
            // Path.Combine puts the file one level under the new folder, and that folder must
            // exist before WriteAllText runs.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "a teacher's file");
            Phone.PickedFile = path;
            return Path.GetFileNameWithoutExtension(name);
        }

        /// <summary>
        /// Used where a row holds several tap targets that have no names. The driver returns the
        /// tap number found in the row containing the given text, next to the given icon glyph when
        /// one is passed, and that number is then tapped.
        /// </summary>
        static void TapInRow(string row, string icon = "")
        {
            var number = AppDriver.NumberInRow(row, icon);
            Do(() => Screen.Tap(number));
        }

        /// <summary>
        /// Joins everything the phone opened outside the app, one entry per line, so tests can
        /// check a URL fragment with Contains.
        /// </summary>
        static string Browsed => string.Join("\n", Phone.OutsideLog);

        /// <summary>
        /// Glyph text shown on delete targets; Tap finds it as shown text.
        /// </summary>
        const string Trash = "\uF014";

        /// <summary>Takes teacher1's classes away on the server until disposed.</summary>
        static IDisposable WithoutClasses()
        {
            // Holds teacher1's class ids from the apply step, so the undo step can add the same
            // ids back.
            var had = new System.Collections.Generic.List<string>();
            UserRec Teacher(Seed d) => d.Users.First(u => u.Login == "teacher1");
            // Apply copies the class ids and then clears them. Undo appends the saved ids. If
            // apply never ran, had stays empty and undo adds nothing.
            return AppDriver.Change(d => { had.AddRange(Teacher(d).Classes); Teacher(d).Classes.Clear(); }, d => Teacher(d).Classes.AddRange(had));
        }

        [Fact]
        public void A_teacher_lands_on_the_master_home_and_every_menu_item_opens_its_page()
        {
            LogIn();
            Assert.IsType<TeacherMasterPage>(AppDriver.Current);
            Assert.Equal("HomePage", Content.GetType().Name);

            // An entry is either the menu suffix alone or "suffix:page type" when the two differ;
            // MainPage opens HomePage.
            var pages = new[] { "MainPage:HomePage", "ELearningPage", "TasksAndFilesPage", "AddToDoListPage", "ClassesPage", "ExamsPage",
                "TimeTablePage", "HomeWorkPage", "SchoolWallInfoFilesMoralPage", "DepartmentPage", "BehaviourPage", "AttendancePage",
                "MyWorryPage", "SurveyPage", "EmailPage", "PersonalInfoPage", "SubjectPage", "AddWorryPage" };
            // The menu offers just these (EditToDoListPage opens from a to-do's row).
            var menu = Phone.Run(() => Screen.Visible().Select(Screen.NameOf).Where(n => n?.StartsWith("Menu") == true).ToList());
            // Both sides are sorted, so only the set of menu names is compared. An extra or a
            // missing Menu item fails the test, but screen order does not matter.
            Assert.Equal(pages.Select(p => "Menu" + p.Split(':')[0]).OrderBy(n => n), menu.OrderBy(n => n));
            foreach (var entry in pages)
            {
                var name = entry.Split(':');
                Tap("Menu" + name[0]);
                // name.Last() is the expected page type: "HomePage" for "MainPage:HomePage", and
                // the entry itself for a plain entry.
                Assert.Equal(name.Last(), Content.GetType().Name);
            }
        }

        [Fact]
        public void The_menu_colour_buttons_recolour_the_pages_and_the_menu()
        {
            // Resolves the shared setting object from the container; the recolour check reads the
            // colour through it, and "#5f1f91" is the colour it applies.
            var setting = (StudentSetting)LogIn().Container.Resolve(typeof(StudentSetting));
            AppDriver.Recolour(() => setting, "#5f1f91");
        }

        [Fact]
        public void Email_opens_a_mail_to_the_school_and_log_out_returns_to_login()
        {
            LogIn();
            Tap("EmailButton");
            // The email button must hand a mail link to the phone rather than open a page.
            Assert.Contains("mailto:contact@mail.example", Browsed);

            Tap("LogOutButton");
            Assert.IsType<LoginPage>(AppDriver.Current);
            // The login is typed by hand here instead of using LogIn, which proves the login form
            // still works after a logout.
            Do(() => Screen.Type("Email", "teacher1"));
            Do(() => Screen.Type("EntryText", "t1-pass"));
            Tap("LoginButton");
            Assert.IsType<TeacherMasterPage>(AppDriver.Current);
        }

        [Fact]
        public void Back_closes_an_open_panel_first_and_on_home_asks_No_stays_Yes_leaves()
        {
            LogIn();
            Tap("MenuClassesPage");
            // Opening a class row shows its student-list panel. The first Back must only close
            // that panel, so the page stays and IsDetailsVisible turns false.
            Do(() => Screen.Row("listView6", 1));
            Assert.Contains("قائمة الطلاب", Shown);
            Do(Screen.Back);
            Assert.False(Vm<MELVILIN.Views.Teacher.Classes.ClassesPageViewModel>().IsDetailsVisible);

            Tap("MenuMainPage");
            // On the home page Back asks whether to leave; answering No keeps HomePage in place.
            Do(Screen.Back);
            Assert.Contains("هل انت متاكد من الخروج?", Shown);
            Tap("No");
            Assert.Equal("HomePage", Content.GetType().Name);
            Tap("MenuExamsPage");
            // From any other page Back first returns home, and only a second Back asks again.
            // Answering Yes closes the app.
            Do(Screen.Back);
            Assert.Equal("HomePage", Content.GetType().Name);
            Do(Screen.Back);
            Assert.Contains("هل انت متاكد من الخروج?", Shown);
            Tap("Yes");
            Assert.True(AppDriver.Closed);
        }

        [Fact]
        public void Home_shows_ministry_school_and_staff_news_expands_a_card_and_refreshes()
        {
            LogIn();
            Assert.Contains("انطلاق الفصل الدراسي الثاني", Shown);   // the RSS feed, through the server address setting
            // Tapping the first ministry news row expands its card to show the details text.
            Do(() => Screen.Row("listView3", 1));
            Assert.Contains("التفاصيل", Shown);

            Tap("المدرسة");
            Assert.Contains("بدء الاختبارات القصيرة للفترة الثانية", Shown);
            // After the pull, a further school item must be listed besides the one seen on the
            // first load.
            Do(() => Screen.Refresh("pullToRefreshSchool"));
            Assert.Contains("يوم الأنشطة المفتوح", Shown);

            Tap("الموظفين");
            // The staff tab is only checked for having at least a first row.
            Assert.Contains("list listViewstaff:\n    1.", Shown);
        }

        [Fact]
        public void A_department_head_adds_a_department_announcement_and_deletes_it()
        {
            LogIn();
            Tap("القسم");
            Tap("AddAnnouncementButton");
            // Saving with an empty title raises the title-required alert. OK must dismiss it
            // before any more typing.
            Tap("SaveAnnouncementButton");
            Assert.Contains("العنوان مطلوب", Shown);
            Tap("OK");

            Do(() => Screen.Type("AddAnnouncementTitle", "اجتماع معلمي الرياضيات"));
            Do(() => Screen.Type("AddAnnouncementBody", "يوم الأحد في غرفة القسم"));
            Tap("SaveAnnouncementButton");
            // The new announcement is listed first, dated with today's date as dd/MM/yyyy, so this
            // check follows the clock of the machine running it.
            Assert.Contains("1. " + DateTime.Today.ToString("dd/MM/yyyy") + " | اجتماع معلمي الرياضيات", Shown);

            Do(() => Screen.Row("listViewdepartment", 1));
            // Deleting from the opened row removes only the new announcement; the seeded one must
            // remain.
            Tap("حذف الاعلان");
            Assert.DoesNotContain("اجتماع معلمي الرياضيات", Shown);
            Assert.Contains("ورشة استخدام الآلة الحاسبة البيانية", Shown);
        }

        [Fact]
        public void A_plain_teacher_sees_department_news_but_cannot_add_or_delete_them()
        {
            // teacher2 is not a department head, so neither the add button nor the delete action
            // in an opened row may appear.
            LogIn("teacher2", "t2-pass");
            Tap("القسم");
            Assert.DoesNotContain("AddAnnouncementButton", Shown);
            Do(() => Screen.Row("listViewdepartment", 1));
            Assert.DoesNotContain("حذف الاعلان", Shown);
        }

        [Fact]
        public void Attendance_lists_the_students_and_a_students_absence_days()
        {
            LogIn();
            Tap("MenuAttendancePage");
            Do(() => Screen.Refresh("pullToRefreshSubjects"));
            Assert.Contains("عبدالله سعد علي المطيري", Shown);
            Do(() => Screen.Row("listView6", 1));
            Assert.Contains("أحمد خالد محمد الصالح -  الغياب", Shown);
            // The absence list must have a first row that contains a dd/MM/yyyy date.
            Assert.Matches(@"list listView:\n\s+1\. .*\d\d/\d\d/\d{4}", Shown);
            // btnSubMenu leaves the absence detail, so its heading is gone.
            Tap("btnSubMenu");
            Assert.DoesNotContain("-  الغياب", Shown);
        }

        [Fact]
        public void Attendance_shows_each_class_once_with_its_students_also_after_the_behaviour_page()
        {
            LogIn();
            Tap("MenuBehaviourPage"); // caches the students sorted by name
            Tap("MenuAttendancePage");
            // Students must be grouped under their class headers, with numbering that runs on
            // across groups, so the second class starts at 3. The Single check then proves a class
            // header is not repeated after the behaviour page cached its sorted list.
            Assert.Matches(@"\[العاشر - 1\]\n\s+1\. .*أحمد خالد محمد الصالح\n\s+2\. .*فهد ناصر فهد العتيبي\n\s+\[العاشر - 2\]\n\s+3\. ", Shown);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(Shown, @"\[العاشر - 1\]"));
            // Row 2 is the second student of the first class.
            Do(() => Screen.Row("listView6", 2));
            Assert.Contains("فهد ناصر فهد العتيبي -  الغياب", Shown);
        }

        [Fact]
        public void Attendance_and_behaviour_pulls_reload_the_teachers_students()
        {
            LogIn();
            // A student in class "2" who exists on the server only inside the using block below.
            var student = new UserRec { Login = "student9", Role = "Student", CivilID = "310090900099", NameAr = "سالم مبارك الدوسري", Class = "2" };
            foreach (var page in new[] { "MenuAttendancePage", "MenuBehaviourPage" })
            {
                Tap(page);
                // Inside the block the pull must list the new student. After disposal the next
                // pull must drop them, which shows the pull reloads rather than appends.
                using (AppDriver.Change(d => d.Users.Add(student), d => d.Users.Remove(student)))
                {
                    Do(() => Screen.Refresh("pullToRefreshSubjects"));
                    Assert.Contains("سالم مبارك الدوسري", Shown);
                }
                Do(() => Screen.Refresh("pullToRefreshSubjects"));
                Assert.DoesNotContain("سالم مبارك الدوسري", Shown);
                // A pull that finds no student any more shows the no-data message.
                using (WithoutClasses())
                {
                    Do(() => Screen.Refresh("pullToRefreshSubjects"));
                    Assert.Contains("لا يوجد بيانات", Shown);
                }
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task Behaviour_shows_a_students_evaluations_and_adds_one_that_notifies_the_student()
        {
            LogIn();
            Tap("MenuBehaviourPage");
            // The row is found from the view model: the student's position in ClassesList by
            // PageName, plus one because rows count from 1.
            Do(() => Screen.Row("listView6", Phone.Run(() => Vm<MELVILIN.Views.Teacher.Behaviour.BehaviourPageViewModel>().ClassesList
                .Select(x => x.PageName).ToList().IndexOf("عبدالله سعد علي المطيري")) + 1));
            Assert.Contains("عبدالله سعد علي المطيري -  التقييم السلوكي", Shown);

            Tap("ShowAddBehaviourButton");
            // Adding before choosing a month raises the month-required alert.
            Tap("AddBehaviourButton");
            Assert.Contains("يجب اختيار شهر", Shown);
            Tap("OK");

            Do(() => Screen.Row("MonthsList", 10));   // June
            // Only criterion 3 is toggled. The two asserted rows show that criterion with a
            // different rating from an untoggled one, both for the chosen month.
            Do(() => Screen.Toggle("EvalCrieria3"));
            Tap("AddBehaviourButton");
            Assert.Contains("يحتاج إلى تحسين | المشاركة الفعالة في الحصة | يونيو", Shown);
            Assert.Contains("إيجابي | الالتزام بالزي المدرسي | يونيو", Shown);

            // A separate SchoolServices with the student's CivilID reads that student's
            // notifications straight from the server. One of type "1" must mention the teacher,
            // which proves the added evaluation notified the student.
            var student = new SchoolServices();
            student.UserInfobj.CivilID = "310040400044";
            Assert.Contains(await student.GetStudentNotification(), n => n.NotificationType == "1" && n.Body.Contains("محمد عبدالله الرشيد"));
        }

        [Fact]
        public void Classes_show_students_files_and_plans_and_a_plan_is_uploaded_opened_and_deleted()
        {
            LogIn();
            Tap("MenuClassesPage");
            // Rows 1, 2 and 3 of listView6 open a class's students, files and plans. btnSubMenu
            // returns to the list between them.
            Do(() => Screen.Row("listView6", 1));
            Assert.Contains("العاشر - 1 - قائمة الطلاب", Shown);
            Assert.Contains("أحمد خالد محمد الصالح", Shown);

            Tap("btnSubMenu");
            Do(() => Screen.Row("listView6", 2));
            Tap("ورقة عمل الفصل - الكسور");
            // Tapping a class file opens a URL under /files/class/.
            Assert.Contains("/files/class/", Browsed);

            Tap("btnSubMenu");
            Do(() => Screen.Row("listView6", 3));
            // A .txt plan is refused with the file-type alert, and nothing is uploaded.
            Pick("notes.txt");
            Tap("اضافة");
            Assert.Contains("عفوا نوع ملف غير مقبول", Shown);
            Tap("OK");

            var plan = Pick("plan-week5.pdf");
            Tap("اضافة");
            // The accepted .pdf is listed first, with a tap target before its name. Deleting it
            // must leave the seeded plan.
            Assert.Matches(@"1\. [^\n]*\| \[tap #\d+\] " + plan + @" \|", Shown);
            Tap(Trash);
            Assert.DoesNotContain(plan, Shown);
            Assert.Contains("خطة الأسبوع للعاشر 1", Shown);
        }

        [Fact]
        public void Classes_exams_homework_subjects_and_department_pulls_reload_the_teachers_classes()
        {
            LogIn();
            // Class "4" exists on the server only while the change below is applied.
            var added = new ClassRec { ClassID = "4", LevelNum = "12", NameAr = "الثاني عشر أدبي - 4" };
            UserRec Teacher(Seed d) => d.Users.First(u => u.Login == "teacher1");
            // The exams rows name no class: the new class is a fourth row there.
            foreach (var (page, pull, shows) in new[] { ("MenuClassesPage", "pullToRefreshSubjects", "[الثاني عشر أدبي - 4]"), ("MenuExamsPage", "pullToRefresh", "\n    4. "),
                ("MenuHomeWorkPage", "pullToRefreshSubjects", "[الثاني عشر أدبي - 4]"), ("MenuSubjectPage", "pullToRefreshSubjects", "العلوم"),
                ("MenuDepartmentPage", "pullToRefreshSubjects", "العلوم") })
            {
                Tap(page);
                // Apply adds the class, gives it to teacher1 and moves teacher1 to the Science
                // department; undo reverses each step and sets Math again. The department move is
                // what makes the subject and department pages show the other subject.
                using (AppDriver.Change(d => { d.Classes.Add(added); Teacher(d).Classes.Add("4"); Teacher(d).Dept = "Science"; },
                    d => { d.Classes.Remove(added); Teacher(d).Classes.Remove("4"); Teacher(d).Dept = "Math"; }))
                {
                    Do(() => Screen.Refresh(pull));
                    Assert.Contains(shows, Shown);
                }
                // Once the change is undone, the same pull must drop the class or subject again.
                Do(() => Screen.Refresh(pull));
                Assert.DoesNotContain(shows, Shown);
                // A pull that finds no class any more shows the no-data message.
                using (WithoutClasses())
                {
                    Do(() => Screen.Refresh(pull));
                    Assert.Contains("لا يوجد بيانات", Shown);
                }
                Tap(page); // a visit drops the empty list that pull cached
            }
        }

        [Fact]
        public void Department_shows_its_files_and_wall_and_opens_a_file()
        {
            LogIn();
            Tap("MenuDepartmentPage");
            Do(() => Screen.Row("listView6", 1));
            Assert.Contains("الرياضيات - ملفات القسم", Shown);
            Tap("معايير تصحيح الاختبار القصير");
            Assert.Contains("/files/dept/", Browsed);

            Tap("btnSubMenu");
            Do(() => Screen.Row("listView6", 2));
            Assert.Contains("اجتماع القسم الأسبوعي يوم الاثنين. | محمد عبدالله الرشيد", Shown);
        }

        [Fact]
        public void ELearning_shows_the_site_and_opens_it_in_the_browser()
        {
            LogIn();
            Tap("MenuELearningPage");
            Assert.Contains("[web WebContent: http://seraj.org.kw/Seraj/default.aspx]", Shown);
            Tap("btnSubMenu");
            Assert.Contains("seraj", Browsed);
        }

        [Fact]
        public void Exams_of_a_class_are_listed_added_and_deleted()
        {
            // Exams are grouped under class headers and numbered continuously, so the second
            // class's first exam is row 2.
            LogIn();
            Tap("MenuExamsPage");
            Assert.Matches(@"\[العاشر - 1\]\s+1\. [^\n]*\n\s+\[العاشر - 2\]\s+2\. ", Shown);
            Do(() => Screen.Row("ExamsListView", 1));
            Assert.Contains("اختبار قصير - الكسور والمعادلات", Shown);

            Tap("AddExamButton");
            // Saving without a title raises the title-required alert.
            Tap("SaveExamButton");
            Assert.Contains("يجب كتابة عنوان", Shown);
            Tap("OK");

            Do(() => Screen.Type("TestTitle", "اختبار الوحدة الرابعة"));
            // The start date is three days ahead, and it must show in dd/MM/yyyy in the saved
            // exam's row.
            Do(() => Screen.Date("StartDate", DateTime.Today.AddDays(3)));
            Tap("SaveExamButton");
            // The new exam sorts first, so it is opened as row 1 and deleted from there.
            Do(() => Screen.Row("ExamsListView", 1));
            Assert.Contains("اختبار الوحدة الرابعة | : | " + DateTime.Today.AddDays(3).ToString("dd/MM/yyyy"), Shown);

            Tap(Trash);
            Assert.DoesNotContain("اختبار الوحدة الرابعة", Shown);
            Assert.Contains("اختبار قصير - الكسور والمعادلات", Shown);
        }

        [Fact]
        public void Homework_of_a_class_is_listed_and_an_uploaded_assignment_shows_at_once()
        {
            LogIn();
            Tap("MenuHomeWorkPage");
            // Row 3 is the third class; the upload must show the done label and list the file
            // first without reopening the class.
            Do(() => Screen.Row("listView6", 3));
            Assert.Contains("الحادي عشر علمي - 3 - عرض الواجبات", Shown);

            var name = Pick("revision-sheet.docx");
            Tap("إضافة");
            Assert.Contains("LoadingImageLabel: تم", Shown);
            Assert.Contains("1. " + name + " | الواجب", Shown);
        }

        [Fact]
        public void A_worry_is_sent_and_listed_with_its_recipient()
        {
            LogIn();
            Tap("MenuMyWorryPage");
            Tap("اضافة");
            Do(() => Screen.Type("WorryTitle", "تعطل جهاز العرض"));
            Do(() => Screen.Type("WorryBody", "جهاز العرض في الحادي عشر لا يعمل"));
            // The send tap runs while the server is unreachable. An error alert must show and the
            // page must stay on AddWorryPage. The second tap sends the same title and body, so the
            // failure must leave the typed fields in place.
            AppDriver.ServerDown(() => Tap("ارسال الاقتراح"));
            Assert.Contains("[alert خطأ:", Shown);
            Tap("OK");
            Assert.Equal("AddWorryPage", Content.GetType().Name);
            Tap("ارسال الاقتراح");
            Assert.Equal("MyWorryPage", Content.GetType().Name);
            // The list row shows title, body and the recipient chosen by default.
            Assert.Contains("تعطل جهاز العرض | جهاز العرض في الحادي عشر لا يعمل | الإدارة المدرسية", Shown);
        }

        [Fact]
        public void My_worries_pull_shows_a_worry_sent_meanwhile()
        {
            LogIn("teacher2", "t2-pass");   // a teacher with a worry: an empty list shows no pull
            Tap("MenuMyWorryPage");
            // Posts a worry for teacher2's CivilID straight to the server, so only the pull can
            // bring it into the open list.
            AppDriver.Post("AddWorryList", "CivilID", "282020200302", "Userrole", "2", "Title", "ضعف الإنترنت في المختبر", "Body", "الشبكة تنقطع أثناء الحصة");
            Do(() => Screen.Refresh("pullToRefresh"));
            Assert.Contains("ضعف الإنترنت في المختبر | الشبكة تنقطع أثناء الحصة | الأخصائي الاجتماعي", Shown);
        }

        [Fact]
        public void Personal_info_shows_the_teacher_and_a_new_photo_is_posted()
        {
            LogIn();
            Tap("MenuPersonalInfoPage");
            // The pull must show the teacher's name and CivilID.
            Do(() => Screen.Refresh("pullToRefresh"));
            Assert.Contains("محمد عبدالله الرشيد", Shown);
            Assert.Contains("280010100301", Shown);

            Pick("me.jpg");
            Tap("تغير الصورة");
            Assert.Contains("LoadingImageLabel: تم", Shown);
            // After the photo upload, the master page's shared setting must hold a profile image
            // URL under /files/up/.
            var setting = Phone.Run(() => ((TeacherMasterPageViewModel)AppDriver.Current.BindingContext).studentSetting);
            Assert.Contains("/files/up/", setting.stdDetails.ProfileImage);
        }

        [Fact]
        public async System.Threading.Tasks.Task School_page_opens_a_file_deletes_a_document_and_posts_to_and_deletes_from_the_wall()
        {
            // A school document to delete, as school management uploads it.
            using (var http = new HttpClient())
            using (var form = new MultipartFormDataContent { { new StringContent("t"), "CivilID" }, { new ByteArrayContent(new byte[] { 1 }), "profile_pic", "old-timetable.pdf" } })
            {
                // Logs in inside the using block, then uploads a school document directly to the
                // server address taken from MELVILIN_SERVER. EnsureSuccessStatusCode stops the
                // test if the upload fails.
                LogIn();
                (await http.PostAsync(Environment.GetEnvironmentVariable("MELVILIN_SERVER") + "/api/SchoolDetail/UploadSchoolDocument", form)).EnsureSuccessStatusCode();
            }
            Tap("MenuSchoolWallInfoFilesMoralPage");
            Assert.Contains("مدرسة ثانوية تأسست", Shown);
            Tap("الملفات");
            // Opening a seeded school file sends a URL under /files/school/ to the phone.
            Tap("لائحة الانضباط المدرسي");
            Assert.Contains("/files/school/", Browsed);
            Assert.Matches(@"1\. \[tap #\d+\] \uf1f8 \| \[tap #\d+\] old-timetable", Shown);   // the delete icon shows
            TapInRow("old-timetable");   // the row's first number: its delete area
            Assert.DoesNotContain("old-timetable", Shown);
            Assert.Contains("لائحة الانضباط المدرسي", Shown);
            Tap("MenuMainPage");
            // Leaving and reopening the page must show the cached file list, and that list must
            // already reflect the deletion.
            Tap("MenuSchoolWallInfoFilesMoralPage");   // the page opens from its cache
            Tap("الملفات");
            Assert.Contains("لائحة الانضباط المدرسي", Shown);
            Assert.DoesNotContain("old-timetable", Shown);

            Tap("الحائط");
            Tap("اضافة");
            Do(() => Screen.Type("AddToWallText", "تذكير بموعد تسليم المشاريع"));
            Tap("حفظ");
            // A new wall post is listed first.
            Assert.Contains("1. تذكير بموعد تسليم المشاريع", Shown);
            Tap(Trash);
            Assert.DoesNotContain("تذكير بموعد تسليم المشاريع", Shown);
            Assert.Contains("نرحب بالطلبة في الفترة الثانية.", Shown);
            Tap("MenuMainPage");
            // After delete, reopening from the cache must keep the seeded post and not the deleted
            // one.
            Tap("MenuSchoolWallInfoFilesMoralPage");
            Tap("الحائط");
            Assert.Contains("نرحب بالطلبة في الفترة الثانية.", Shown);
            Assert.DoesNotContain("تذكير بموعد تسليم المشاريع", Shown);
        }

        [Fact]
        public void School_wall_post_without_the_server_shows_an_error_and_keeps_the_panel_and_the_posts()
        {
            LogIn("teacher2", "t2-pass");
            Tap("MenuSchoolWallInfoFilesMoralPage");
            Tap("الحائط");
            Tap("اضافة");
            Do(() => Screen.Type("AddToWallText", "الرحلة المدرسية يوم الخميس"));
            // The save tap runs with the server unreachable. After the error alert, the add panel
            // must keep the typed text and the wall must keep its existing posts.
            AppDriver.ServerDown(() => Tap("حفظ"));
            Assert.Contains("[alert خطأ:", Shown);
            Tap("OK");
            Assert.Contains("AddToWallText: الرحلة المدرسية يوم الخميس", Shown);
            Assert.Contains("نرحب بالطلبة في الفترة الثانية.", Shown);
        }

        [Fact]
        public void School_page_pulls_reload_values_files_wall_and_about()
        {
            LogIn("teacher2", "t2-pass");   // the pulls cache the page per user: teacher1's page test reads it fresh
            Tap("MenuSchoolWallInfoFilesMoralPage");
            Tap("القيم");
            // Each tab gets a server-side upload or post made outside the app, and only that tab's
            // pull can bring it in.
            AppDriver.Post("UploadSchoolMoralValues", "CivilID", "270010100401", "profile_pic", "value-teamwork.pptx");
            Do(() => Screen.Refresh("pullToRefreshMoral"));
            Assert.Contains("value-teamwork", Shown);

            Tap("الملفات");
            AppDriver.Post("UploadSchoolDocument", "CivilID", "270010100401", "profile_pic", "exam-halls.pdf");
            Do(() => Screen.Refresh("pullToRefreshFiles"));
            Assert.Contains("exam-halls", Shown);

            Tap("الحائط");
            AppDriver.Post("AddToSchoolWall", "CivilID", "270010100401", "ClassName", "تبدأ الاختبارات النهائية يوم الأحد");
            Do(() => Screen.Refresh("pullToRefreshWall"));
            Assert.Contains("1. تبدأ الاختبارات النهائية يوم الأحد", Shown);

            Tap("عن المدرسة");
            var about = "";
            // The current about text is saved before it is replaced, so undo can restore it and
            // the final pull can be checked against it.
            using (AppDriver.Change(d => { about = d.School.AboutAr; d.School.AboutAr = "مدرسة ثانوية بنظام المقررات"; }, d => d.School.AboutAr = about))
            {
                Do(() => Screen.Refresh("pullToRefreshInfo"));
                Assert.Contains("مدرسة ثانوية بنظام المقررات", Shown);
            }
            Do(() => Screen.Refresh("pullToRefreshInfo"));
            Assert.Contains(about, Shown);
        }

        [Fact]
        public void A_department_head_uploads_a_subject_file_and_opens_one()
        {
            LogIn();
            Tap("MenuSubjectPage");
            Do(() => Screen.Row("listView6", 1));
            Assert.Contains("الرياضيات - ملفات المادة", Shown);
            var name = Pick("formulas-sheet.pdf");
            Tap("اضافة");
            Assert.Matches(@"1\. [^\n]*\| \[tap #\d+\] " + name + @" \|", Shown);
            // A second upload fails with the server down and must raise the error alert.
            Pick("formulas-sheet-2.pdf");
            AppDriver.ServerDown(() => Tap("اضافة"));
            Assert.Contains("[alert خطأ:", Shown);
            Tap("OK");
            // Opening a seeded subject file still works after the failed upload.
            Tap("تمارين التفاضل");
            Assert.Contains("/files/", Browsed);
        }

        [Fact]
        public void Subject_upload_is_for_department_heads_and_a_missing_user_type_hides_it()
        {
            LogIn("teacher2", "t2-pass");
            Tap("MenuSubjectPage");
            Do(() => Screen.Row("listView6", 1));
            // teacher2 is not a department head, so the subject files panel shows no add button.
            Assert.DoesNotContain("[button اضافة]", Shown);

            var app = LogIn();
            // Clears teacher1's user type on the UI thread after login. The page must still open
            // and list files, but without the add button.
            Phone.Run(() => ((StudentSetting)app.Container.Resolve(typeof(StudentSetting))).userInfo.UserType = null);
            Tap("MenuSubjectPage");
            Assert.Equal("SubjectPage", Content.GetType().Name);
            Do(() => Screen.Row("listView6", 1));
            Assert.Contains("الرياضيات - ملفات المادة", Shown);
            Assert.DoesNotContain("[button اضافة]", Shown);
        }

        [Fact]
        public void A_survey_question_is_answered_and_shows_as_answered()
        {
            LogIn();
            Tap("MenuSurveyPage");
            // An unanswered question shows its three answer buttons.
            Assert.Contains("الوسائل التعليمية المتوفرة كافية | [موافق] | [محايد] | [غير موافق]", Shown);
            Tap("محايد");
            // After answering, the row shows the chosen answer and today's date in place of the
            // buttons.
            Assert.Contains("الوسائل التعليمية المتوفرة كافية | محايد | - | " + DateTime.Today.ToString("dd/MM/yyyy"), Shown);
        }

        [Fact]
        public void To_dos_are_added_edited_and_deleted()
        {
            LogIn();
            Tap("MenuTasksAndFilesPage");
            // Back from the add screen shows again the work list that opened it.
            Tap("إضافة");
            Do(Screen.Back);
            Assert.IsType<MELVILIN.Views.Teacher.TasksAndFiles.TasksAndFilesPage>(Content);
            Tap("إضافة");
            // Saving without a title raises an alert that mentions the title.
            Tap("حفـظ");
            Assert.Contains("عنوان", Shown);
            Tap("OK");
            Do(() => Screen.Type("TaskTitle", "تجهيز أوراق العمل"));
            Tap("حفـظ");
            Assert.Equal("TasksAndFilesPage", Content.GetType().Name);
            Assert.Contains("تجهيز أوراق العمل | ", Shown);

            // Edit and delete sit in the row's swipe content, shown under it as if swiped open.
            TapInRow("تجهيز أوراق العمل", "\uF044");
            Assert.Contains("[entry TaskTitle: تجهيز أوراق العمل]", Shown);
            Do(() => Screen.Type("TaskTitle", "تجهيز أوراق العمل للوحدة الرابعة"));
            Tap("حفـظ");
            Assert.Contains("تجهيز أوراق العمل للوحدة الرابعة | ", Shown);

            // The delete target is found by the original title, which the renamed title still
            // contains.
            TapInRow("تجهيز أوراق العمل", "\uF1F8");
            // Reopening the menu reloads the list. Since the check uses the shared title prefix,
            // both the old and the renamed to-do must be gone, while the seeded to-do stays.
            Tap("MenuTasksAndFilesPage");
            Assert.DoesNotContain("تجهيز أوراق العمل", Shown);
            Assert.Contains("تصحيح اختبار العاشر 1", Shown);
        }

        [Fact]
        public void My_documents_are_uploaded_opened_and_deleted()
        {
            LogIn();
            Tap("MenuTasksAndFilesPage");
            Tap("الملفات");
            Tap("كشف درجات العاشر 1");
            // Opening a seeded document sends a URL under /files/my/ to the phone.
            Assert.Contains("/files/my/", Browsed);

            var name = Pick("attendance-sheet.xlsx");
            Tap("إضافة");
            // The upload is listed first, and Trash then removes it while the seeded document
            // stays.
            Assert.Matches(@"1\. [^\n]*\| \[tap #\d+\] " + name + @" \|", Shown);
            Tap(Trash);
            Assert.DoesNotContain(name, Shown);
            Assert.Contains("كشف درجات العاشر 1", Shown);
        }

        [Fact]
        public void The_timetable_shows_the_chosen_days_sessions_and_no_data_on_an_empty_day()
        {
            LogIn();
            Tap("MenuTimeTablePage");
            // The first day shown must list the first class's first session for teacher1.
            Assert.Matches(@"1\. العاشر - 1 \| محمد عبدالله الرشيد [^\n]*الحصة الأولى", Shown);
            Tap("الخميس");
            Assert.Matches(@"1\. العاشر - 2 \| محمد عبدالله الرشيد [^\n]*الحصة الأولى", Shown);

            var vm = Vm<MELVILIN.Views.Teacher.TimeTable.TimeTablePageViewModel>();
            // Runs the day command directly with the day keys "7" and "2": the seeded timetable
            // has no sessions for "7" and does for "2", so the empty-data flag flips both ways.
            Do(() => vm.DaySelectedCmd.Execute("7"));
            Assert.False(vm.IsThereDataForTable);
            Do(() => vm.DaySelectedCmd.Execute("2"));
            Assert.True(vm.IsThereDataForTable);
            // A pull on a day with sessions must keep the sessions listed.
            Do(() => Screen.Refresh("pullToRefreshTable"));
            Assert.Contains("الحصة الأولى", Shown);
        }
    }
}
