/*
 * Drives the school management side of the app, logged in as the principal or the vice, through
 * the drawer menu of a master page that uses TeacherMasterPageViewModel. Each test opens sections
 * with Open and checks the printed screen, the type of the content in the master's
 * MainContentView, the last alert message, or the last entry of the outside log. Picked writes a
 * temporary file and sets Phone.PickedFile, so the next upload tap uses it. Server data is changed
 * either with AppDriver.Change, whose undo lambda runs when the using block ends, or with
 * AppDriver.Post, which writes to the server behind the app's back. The class holds no state
 * between tests.
 */
using System;
using System.IO;
using System.Linq;
using Headless;
using MELVILIN.Views.SchoolMgmt.Home;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using MELVILIN.Views.SchoolMgmt.TimeTable;
using SchoolServer;
using Xamarin.Forms;
using Xunit;

namespace MELVILIN.Tests
{
    /// <summary>School management: the master's menu and every management screen, logged in as principal or vice.</summary>
    public class SchoolMgmtTests
    {
        /// <summary>
        /// The defaults log in as the principal; tests pass the vice's credentials explicitly.
        /// </summary>
        static void LogIn(string user = "principal", string password = "m1-pass") => AppDriver.LogIn("SchoolMgmtButton", user, password);
        static void Open(string page)
        {
            // The drawer must be opened first, because the menu items are only on screen while it
            // is open.
            AppDriver.Do(() => Screen.Tap("DrawerButton"));
            AppDriver.Do(() => Screen.Tap("Menu" + page));
        }
        // The class picker, by the title it shows ("الفصل"); index counts from 0.
        static void ChooseClass(int index) => AppDriver.Do(() => Screen.Choose("الفصل", index + 1));
        /// <summary>
        /// The cast throws if the current page is not the management master, for example after
        /// logging out.
        /// </summary>
        static object Content => Phone.Run(() => ((TeacherMasterPageViewModel)AppDriver.Current.BindingContext).MainContentView.Content);
        /// <summary>
        /// LastOrDefault gives null when no alert was shown, so Assert.Equal with the expected
        /// message then fails instead of throwing.
        /// </summary>
        static string Alert => Phone.Run(() => { lock (Phone.Alerts) return Phone.Alerts.LastOrDefault()?.Message; });
        static string Outside => Phone.Run(() => { lock (Phone.OutsideLog) return Phone.OutsideLog.LastOrDefault(); });
        static string Picked(string name, string text)
        {
            // Eight hex digits from a new Guid make the name unique, so it does not clash with
            // files from earlier tests or runs. For example, "minutes.docx" becomes
            // "mgmt-1a2b3c4d-minutes.docx".
            var path = Path.Combine(Path.GetTempPath(), "mgmt-" + Guid.NewGuid().ToString("N").Substring(0, 8) + "-" + name);
            File.WriteAllText(path, text);
            Phone.PickedFile = path;
            // Returns the name without its extension, "mgmt-1a2b3c4d-minutes" in the example,
            // which is the text the tests then look for on screen.
            return Path.GetFileNameWithoutExtension(path);
        }

        [Fact]
        public void Every_menu_item_opens_its_page_and_the_email_item_writes_a_mail()
        {
            LogIn("vice", "m2-pass");
            Assert.IsType<HomePage>(Content);
            foreach (var page in new[] { "ClassesPage", "AttendancePage", "BehaviourPage", "ExamsPage", "SubjectPage", "TimeTablePage",
                "SchoolWallInfoFilesMoralPage", "MyWorryPage", "AddWorryPage", "TasksAndFilesPage", "AddToDoListPage", "ELearningPage",
                "EmailPage", "PersonalInfoPage", "MainPage" })
            {
                Open(page);
                // Every page's content type name ends with the menu key, except MainPage, whose
                // content is HomePage.
                Assert.EndsWith(page == "MainPage" ? "HomePage" : page, Content.GetType().Name);
                // After each pick the drawer's items, MenuLogOut among them, are no longer part of
                // the shown text.
                Assert.DoesNotContain("MenuLogOut", AppDriver.Shown);
            }
            Open("OpenEmailApp");
            // The e-mail item opens a mailto address through the outside log instead of a page.
            Assert.Equal("open mailto:contact@mail.example", Outside);
        }

        [Fact]
        public void Home_shows_ministry_school_and_staff_news_and_only_a_department_head_may_add_or_delete()
        {
            LogIn("vice", "m2-pass");
            Assert.Contains("انطلاق الفصل الدراسي الثاني في جميع المدارس", AppDriver.Shown);
            // Opens the first row of the ministry list, which shows the full body of that card.
            AppDriver.Do(() => Screen.Row("1", 1));
            Assert.Contains("انطلق الفصل الدراسي الثاني وفق الخطة.", AppDriver.Shown);

            // vice is no department head: no adding or deleting school announcements.
            AppDriver.Do(() => Screen.Tap("المدرسة"));
            AppDriver.Do(() => Screen.Row("listViewschool", 2));
            Assert.Contains("يوم الأنشطة المفتوح | ندعو أولياء الأمور لحضور يوم الأنشطة.", AppDriver.Shown);
            // For the vice neither the add button nor the delete button appears, although the list
            // and its pull still work.
            Assert.DoesNotContain("اضافة", AppDriver.Shown);
            Assert.DoesNotContain("حذف الاعلان", AppDriver.Shown);
            AppDriver.Do(() => Screen.Refresh("listViewschool"));
            Assert.Contains("يوم الأنشطة المفتوح", AppDriver.Shown);

            AppDriver.Do(() => Screen.Tap("الموظفين"));
            // The staff tab shows the staff news.
            Assert.Contains("اجتماع الهيئة التعليمية", AppDriver.Shown);
        }

        [Fact]
        public void Home_adds_a_school_announcement_and_deletes_it()
        {
            LogIn();
            AppDriver.Do(() => Screen.Tap("المدرسة"));
            AppDriver.Do(() => Screen.Tap("اضافة"));
            Assert.Contains("اضافة اعلانات المدرسة", AppDriver.Shown);
            AppDriver.Do(() => Screen.Type("AddAnnouncementTitle", "إغلاق المكتبة للجرد"));
            AppDriver.Do(() => Screen.Type("AddAnnouncementBody", "تغلق المكتبة يوم الخميس."));
            AppDriver.Do(() => Screen.Tap("حفظ"));
            Assert.DoesNotContain("اضافة اعلانات المدرسة", AppDriver.Shown);
            // The new announcement is listed first with today's date; the date here uses the
            // current culture, not the invariant one.
            Assert.Contains("1. " + DateTime.Today.ToString("dd/MM/yyyy") + " | إغلاق المكتبة للجرد", AppDriver.Shown);

            // Opening that first row and deleting it removes it again, while the older
            // announcement stays.
            AppDriver.Do(() => Screen.Row("listViewschool", 1));
            AppDriver.Do(() => Screen.Tap("حذف الاعلان"));
            Assert.DoesNotContain("إغلاق المكتبة للجرد", AppDriver.Shown);
            Assert.Contains("يوم الأنشطة المفتوح", AppDriver.Shown);
        }

        [Fact]
        public void Home_refuses_an_announcement_without_title_or_body_and_back_closes_the_panel()
        {
            LogIn();
            AppDriver.Do(() => Screen.Tap("المدرسة"));
            AppDriver.Do(() => Screen.Tap("اضافة"));
            // An empty form is refused for the title first; once the title is filled, it is
            // refused for the body.
            AppDriver.Do(() => Screen.Tap("حفظ"));
            Assert.Equal("العنوان مطلوب", Alert);
            AppDriver.Do(() => Screen.Tap("OK"));
            AppDriver.Do(() => Screen.Type("AddAnnouncementTitle", "بلا محتوى"));
            AppDriver.Do(() => Screen.Tap("حفظ"));
            Assert.Equal("المحتوى مطلوب", Alert);
            AppDriver.Do(() => Screen.Tap("OK"));

            // Back closes the add panel and throws away the typed title, which then appears
            // nowhere on screen.
            AppDriver.Do(() => Screen.Back());
            Assert.DoesNotContain("اضافة اعلانات المدرسة", AppDriver.Shown);
            Assert.DoesNotContain("بلا محتوى", AppDriver.Shown);
        }

        [Fact]
        public void Back_leaves_a_section_for_the_one_before_and_on_home_asks_No_stays_Yes_closes_the_app()
        {
            LogIn("vice", "m2-pass");
            Open("PersonalInfoPage");
            Open("ELearningPage");
            // Back retraces the sections in the order they were opened and ends on home.
            AppDriver.Do(() => Screen.Back());
            Assert.Contains("المعلومات الشخصية", AppDriver.Shown);
            AppDriver.Do(() => Screen.Back());
            Assert.IsType<HomePage>(Content);

            AppDriver.Do(() => Screen.Back());
            // On home, Back asks to confirm leaving; No keeps the app open, and the next home Back
            // asks again.
            Assert.Equal("هل انت متاكد من الخروج?", Alert);
            AppDriver.Do(() => Screen.Tap("No"));
            Open("ClassesPage");
            AppDriver.Do(() => Screen.Back());
            Assert.IsType<HomePage>(Content);
            AppDriver.Do(() => Screen.Back());
            Assert.Equal("هل انت متاكد من الخروج?", Alert);
            // Yes on the question closes the app.
            AppDriver.Do(() => Screen.Tap("Yes"));
            Assert.True(AppDriver.Closed);
        }

        [Fact]
        public void The_menu_colour_buttons_recolour_the_pages_and_the_menu()
        {
            LogIn("vice", "m2-pass");
            AppDriver.Do(() => Screen.Tap("DrawerButton"));
            // The drawer is opened first so the colour buttons in it can be used; the setting is
            // read on the phone's thread.
            AppDriver.Recolour(() => Phone.Run(() => ((TeacherMasterPageViewModel)AppDriver.Current.BindingContext).studentSetting), "#0c79f3");
        }

        [Fact]
        public void Log_out_returns_to_the_login_page()
        {
            LogIn("vice", "m2-pass");
            Open("LogOut");
            Assert.IsType<MELVILIN.Views.Login.LoginPage>(AppDriver.Current);
        }

        [Fact]
        public void Attendance_lists_a_class_and_a_students_absences()
        {
            LogIn();
            Open("AttendancePage");
            ChooseClass(0);
            Assert.Contains("أحمد خالد محمد الصالح", AppDriver.Shown);
            AppDriver.Do(() => Screen.Row("1", 1));
            // The student's row opens that student's absence view, which lists a day four days
            // back.
            Assert.Contains("أحمد خالد محمد الصالح -  الغياب", AppDriver.Shown);
            Assert.Contains(DateTime.Today.AddDays(-4).ToString("dd/MM/yyyy"), AppDriver.Shown);
            // Back closes that view and the class list, with its other students, shows again.
            AppDriver.Do(() => Screen.Back());
            Assert.DoesNotContain("الصالح -  الغياب", AppDriver.Shown);
            Assert.Contains("فهد ناصر فهد العتيبي", AppDriver.Shown);
        }

        [Fact]
        public void Behaviour_lists_a_class_and_a_students_records()
        {
            LogIn("vice", "m2-pass");
            Open("BehaviourPage");
            ChooseClass(2);
            Assert.Contains("يوسف خالد محمد الصالح", AppDriver.Shown);
            AppDriver.Do(() => Screen.Row("1", 1));
            // The first behaviour row shows rating, item and month together.
            Assert.Contains("يحتاج إلى تحسين | احترام المعلم والزملاء | أكتوبر", AppDriver.Shown);
        }

        [Fact]
        public void Classes_pull_then_reopen_shows_a_class_added_meanwhile()
        {
            LogIn();
            Open("ClassesPage");
            // The added class goes into the server's class list, and the undo lambda removes that
            // same instance.
            var added = new ClassRec { ClassID = "4", LevelNum = "12", NameAr = "الثاني عشر أدبي - 4" };
            using (AppDriver.Change(d => d.Classes.Add(added), d => d.Classes.Remove(added)))
            {
                // A pull followed by reopening the page must list the class added meanwhile.
                AppDriver.Do(() => Screen.Refresh("pullToRefreshSubjects"));
                Open("ClassesPage");
                Assert.Contains("/ 4. 12-4", AppDriver.Shown);
            }
            // After the undo has run, another pull and reopen must drop the class again.
            AppDriver.Do(() => Screen.Refresh("pullToRefreshSubjects"));
            Open("ClassesPage");
            Assert.DoesNotContain("4. 12-4", AppDriver.Shown);
        }

        [Fact]
        public void Classes_show_a_class_students_files_and_plans_and_a_plan_opens_and_is_deleted()
        {
            LogIn();
            Open("ClassesPage");
            ChooseClass(2);
            Assert.Contains("ملفات الفصل", AppDriver.Shown);
            // The first entry of the class's menu lists the students, the second its files and the
            // third its plans; btnSubMenu returns to that menu.
            AppDriver.Do(() => Screen.Row("listView6", 1));
            Assert.Contains("lblTitle: الحادي عشر علمي - 3 - قائمة الطلاب", AppDriver.Shown);
            Assert.Contains("يوسف خالد محمد الصالح", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("btnSubMenu"));
            AppDriver.Do(() => Screen.Row("listView6", 2));
            Assert.Contains("lblTitle: الحادي عشر علمي - 3 - ملفات الفصل", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("btnSubMenu"));

            AppDriver.Do(() => Screen.Row("listView6", 3));
            AppDriver.Do(() => Screen.Tap("خطة مشروع العلوم"));
            // Opening a plan hands its file path to the outside log.
            Assert.EndsWith("/files/class/11s-3-project.pdf", Outside);
            // This glyph deletes the plan, which then leaves the list.
            AppDriver.Do(() => Screen.Tap("\uF014"));
            Assert.Contains("lblTitle: الحادي عشر علمي - 3 - الخطط الدراسية", AppDriver.Shown);
            Assert.DoesNotContain("خطة مشروع العلوم", AppDriver.Shown);
        }

        [Fact]
        public void Exams_show_the_chosen_class_exam_calendar_also_after_another_class()
        {
            LogIn("vice", "m2-pass");
            Open("ExamsPage");
            ChooseClass(0);
            Assert.Contains("[العاشر - 1]", AppDriver.Shown);
            // Choosing another class replaces the first class's calendar instead of adding to it.
            ChooseClass(2);
            Assert.Contains("[الحادي عشر علمي - 3]", AppDriver.Shown);
            Assert.DoesNotContain("[العاشر - 1]", AppDriver.Shown);
            AppDriver.Do(() => Screen.Row("listView6", 1));
            // The exam row prints title and date, here four days ahead.
            Assert.Contains("اختبار عملي في المختبر | : | " + DateTime.Today.AddDays(4).ToString("dd/MM/yyyy"), AppDriver.Shown);
        }

        [Fact]
        public void Subjects_list_the_school_subjects_and_a_subjects_files_open()
        {
            LogIn("vice", "m2-pass");
            Open("SubjectPage");
            AppDriver.Do(() => Screen.Row("listView6", 3));
            Assert.Contains("العلوم - ملفات المادة", AppDriver.Shown);
            // Tapping a file hands its path to the outside log, and Back closes the subject's
            // files.
            AppDriver.Do(() => Screen.Tap("تجارب المختبر - الكثافة"));
            Assert.EndsWith("/files/subject/science-lab.pptx", Outside);
            AppDriver.Do(() => Screen.Back());
            Assert.DoesNotContain("تجارب المختبر", AppDriver.Shown);
        }

        [Fact]
        public void Timetable_shows_the_chosen_class_by_day_and_a_pull_keeps_that_class()
        {
            LogIn("vice", "m2-pass");
            Open("TimeTablePage");
            ChooseClass(1);
            Assert.Contains("1. اللغة العربية | علي حسن الكندري", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("الاثنين"));
            Assert.Contains("1. العلوم | عمر سالم الهاجري", AppDriver.Shown);

            // The refresh reads the management route for the chosen class, not the teacher's own week.
            AppDriver.Do(() => Screen.Refresh("pullToRefreshTable"));
            // The content is a ContentView whose binding context is the timetable view model.
            var vm = (TimeTablePageViewModel)Phone.Run(() => ((ContentView)Content).BindingContext);
            // After the pull the chosen class still has data and the refreshing flag is cleared.
            Assert.True(vm.IsThereDataForTable);
            Assert.False(vm.IsTableRefreshing);
            Assert.Contains("1. العلوم | عمر سالم الهاجري", AppDriver.Shown);
        }

        [Fact]
        public void School_page_uploads_opens_and_deletes_a_school_document_and_a_moral_value()
        {
            LogIn();
            Open("SchoolWallInfoFilesMoralPage");
            Assert.Contains("مدرسة ثانوية تأسست عام 1998", AppDriver.Shown);

            AppDriver.Do(() => Screen.Tap("الملفات"));
            // The picked file is used by the next upload tap, and its name without extension is
            // what the list shows.
            var doc = Picked("bus-rules.pdf", "bus rules");
            AppDriver.Do(() => Screen.Tap("UploadSchoolDocumentButton"));
            // The loading label reads the completion text once the upload finishes.
            Assert.Contains("LoadingImageLabel122: تم", AppDriver.Shown);
            Assert.Contains(doc, AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap(doc));
            Assert.Contains("/files/up/", Outside);
            // This glyph deletes the document; leaving the page and coming back shows the delete
            // reached the server.
            AppDriver.Do(() => Screen.Tap("\uF014"));
            Assert.DoesNotContain(doc, AppDriver.Shown);
            Open("MainPage");
            Open("SchoolWallInfoFilesMoralPage");
            AppDriver.Do(() => Screen.Tap("الملفات"));
            Assert.DoesNotContain(doc, AppDriver.Shown);

            AppDriver.Do(() => Screen.Tap("القيم"));
            var value = Picked("value-kindness.docx", "kindness");
            AppDriver.Do(() => Screen.Tap("UploadMoralValueButton"));
            Assert.Contains("LoadingImageLabel121: تم", AppDriver.Shown);
            Assert.Contains(value, AppDriver.Shown);
            // The same glyph on the values tab deletes the uploaded value.
            AppDriver.Do(() => Screen.Tap("\uF014"));
            Assert.DoesNotContain(value, AppDriver.Shown);
        }

        [Fact]
        public void School_page_tabs_about_values_and_files_reload_on_a_pull()
        {
            LogIn("vice", "m2-pass");
            Open("SchoolWallInfoFilesMoralPage");
            string about = null;
            // The old text is saved before appending, so the undo restores it exactly.
            using (AppDriver.Change(d => { about = d.School.AboutAr; d.School.AboutAr += " وتفتح باب التسجيل للعام القادم"; }, d => d.School.AboutAr = about))
            {
                Assert.DoesNotContain("باب التسجيل", AppDriver.Shown);
                // Single throws unless exactly one control matches "pull to refresh", so the about
                // tab's unnamed pull is found without a name.
                var pull = AppDriver.Numbers("pull to refresh").Single(); // the about tab's pull has no name
                AppDriver.Do(() => Screen.Refresh(pull));
                Assert.Contains("وتفتح باب التسجيل للعام القادم", AppDriver.Shown);
            }

            // Added meanwhile, as another manager's phone uploads them.
            var value = "value-" + Guid.NewGuid().ToString("N").Substring(0, 6);
            AppDriver.Do(() => Screen.Tap("القيم"));
            // Post sends name and value pairs; the new value is not on screen until the list is
            // pulled.
            AppDriver.Post("UploadSchoolMoralValues", "CivilID", "270010100401", "profile_pic", value + ".pdf");
            Assert.DoesNotContain(value, AppDriver.Shown);
            AppDriver.Do(() => Screen.Refresh("listView1")); // the list's name reaches the pull-to-refresh around it
            Assert.Contains(value, AppDriver.Shown);

            var doc = "doc-" + Guid.NewGuid().ToString("N").Substring(0, 6);
            AppDriver.Do(() => Screen.Tap("الملفات"));
            AppDriver.Post("UploadSchoolDocument", "CivilID", "270010100401", "profile_pic", doc + ".pdf");
            Assert.DoesNotContain(doc, AppDriver.Shown);
            // After switching to the files tab, again exactly one unnamed pull is expected.
            var files = AppDriver.Numbers("pull to refresh").Single();
            AppDriver.Do(() => Screen.Refresh(files));
            Assert.Contains(doc, AppDriver.Shown);
        }

        [Fact]
        public void School_page_refuses_a_file_of_another_type()
        {
            LogIn("vice", "m2-pass");
            Open("SchoolWallInfoFilesMoralPage");
            AppDriver.Do(() => Screen.Tap("الملفات"));
            Picked("photo.png", "png");
            AppDriver.Do(() => Screen.Tap("UploadSchoolDocumentButton"));
            // A PNG is refused with an alert before any upload starts, so the loading label never
            // appears.
            Assert.Equal("عفوا نوع ملف غير مقبول", Alert);
            Assert.DoesNotContain("LoadingImageLabel122", AppDriver.Shown);
        }

        [Fact]
        public void School_wall_takes_a_post_and_deletes_it()
        {
            LogIn("vice", "m2-pass");
            Open("SchoolWallInfoFilesMoralPage");
            AppDriver.Do(() => Screen.Tap("الحائط"));
            AppDriver.Do(() => Screen.Tap("OpenAddToWallButton"));
            AppDriver.Do(() => Screen.Type("AddToWallEditor", "تذكير بموعد مجلس الآباء"));
            AppDriver.Do(() => Screen.Tap("AddToWallButton"));
            // Posting closes the editor panel and puts the post first in the list.
            Assert.DoesNotContain("AddToWallEditor", AppDriver.Shown);
            Assert.Contains("1. تذكير بموعد مجلس الآباء", AppDriver.Shown);

            // This glyph deletes the post; reopening the page confirms it is gone on the server.
            AppDriver.Do(() => Screen.Tap("\uF014"));
            Assert.DoesNotContain("تذكير بموعد مجلس الآباء", AppDriver.Shown);
            Open("MainPage");
            Open("SchoolWallInfoFilesMoralPage");
            AppDriver.Do(() => Screen.Tap("الحائط"));
            Assert.DoesNotContain("تذكير بموعد مجلس الآباء", AppDriver.Shown);
        }

        [Fact]
        public void School_wall_post_without_the_server_shows_an_error_and_keeps_the_panel_and_the_posts()
        {
            LogIn("vice", "m2-pass");
            Open("SchoolWallInfoFilesMoralPage");
            AppDriver.Do(() => Screen.Tap("الحائط"));
            AppDriver.Do(() => Screen.Tap("OpenAddToWallButton"));
            AppDriver.Do(() => Screen.Type("AddToWallEditor", "موعد الرحلة المدرسية"));
            // Only the post is made with the server down; the alert that follows is checked after
            // the server is back.
            AppDriver.ServerDown(() => AppDriver.Do(() => Screen.Tap("AddToWallButton")));
            Assert.Contains("[alert خطأ: ", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("OK"));
            // After OK the editor keeps the typed text and the existing posts stay listed.
            Assert.Contains("[editor AddToWallEditor: موعد الرحلة المدرسية]", AppDriver.Shown);
            Assert.Contains("نرحب بالطلبة في الفترة الثانية.", AppDriver.Shown);
        }

        [Fact]
        public void School_wall_pull_shows_a_post_made_meanwhile()
        {
            LogIn();
            Open("SchoolWallInfoFilesMoralPage");
            AppDriver.Do(() => Screen.Tap("الحائط"));
            // A post written to the server for another user appears only after the list is pulled.
            AppDriver.Post("AddToSchoolWall", "CivilID", "286010100501", "ClassName", "تسليم الكتب المدرسية يوم الخميس");
            AppDriver.Do(() => Screen.Refresh("listView3"));
            // The regex allows any text between the separator and the author's name.
            Assert.Matches(@"1\. تسليم الكتب المدرسية يوم الخميس \| .*حمد راشد العنزي", AppDriver.Shown);
        }

        [Fact]
        public void Complaints_are_listed_and_a_reply_is_saved_but_an_empty_reply_is_refused()
        {
            LogIn("vice", "m2-pass");
            Open("MyWorryPage");
            Assert.Contains("جهاز العرض في العاشر 2 لا يعمل.", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("إضافة رد"));
            Assert.Contains("الرد على الأقتراح", AppDriver.Shown);
            // An empty reply is refused with an alert before anything is sent.
            AppDriver.Do(() => Screen.Type("Answer", ""));
            AppDriver.Do(() => Screen.Tap("حفظ"));
            Assert.Equal("يجب كتابة الرد", Alert);
            AppDriver.Do(() => Screen.Tap("OK"));

            // A save the server cannot take shows an alert and keeps the reply open to be saved again.
            AppDriver.Do(() => Screen.Type("Answer", "تمت متابعة الموضوع"));
            // With the server down the save shows an error, and after OK the reply panel is still
            // open.
            AppDriver.ServerDown(() => AppDriver.Do(() => Screen.Tap("حفظ")));
            Assert.Contains("[alert خطأ", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("OK"));
            Assert.Contains("الرد على الأقتراح", AppDriver.Shown);

            // The text is typed again before the second save, which then succeeds.
            AppDriver.Do(() => Screen.Type("Answer", "تمت متابعة الموضوع"));
            AppDriver.Do(() => Screen.Tap("حفظ"));
            Assert.Contains("1. ", AppDriver.Shown);
            // Takes the first screen line containing "1. " and checks that it shows the answered
            // state and the reply.
            Assert.Contains("| نعم | تـم الإجابـة | تمت متابعة الموضوع |", AppDriver.Shown.Split('\n').First(l => l.Contains("1. ")));
        }

        [Fact]
        public void Complaints_pull_shows_one_sent_meanwhile()
        {
            LogIn();
            Open("MyWorryPage");
            // The complaint is posted for another user; it appears only after the list is pulled.
            AppDriver.Post("AddWorryList", "CivilID", "310030300033", "Userrole", "3", "Title", "قلق قبل الاختبارات", "Body", "أشعر بالتوتر قبل كل اختبار.");
            AppDriver.Do(() => Screen.Refresh("listView"));
            Assert.Contains("1. قلق قبل الاختبارات | أشعر بالتوتر قبل كل اختبار. | الأخصائي النفسي", AppDriver.Shown);
        }

        [Fact]
        public void A_suggestion_is_sent_and_shows_in_the_list()
        {
            LogIn();
            Open("MyWorryPage");
            AppDriver.Do(() => Screen.Tap("اضافة"));
            AppDriver.Do(() => Screen.Type("WorryTitle", "تنظيم الطابور الصباحي"));
            AppDriver.Do(() => Screen.Type("WorryBody", "اقتراح بتقسيم الطابور حسب المراحل."));
            AppDriver.Do(() => Screen.Tap("ارسال الاقتراح"));
            // Sending the suggestion returns to the complaints page, where it is listed with its
            // sender.
            Assert.IsType<MELVILIN.Views.SchoolMgmt.MyWorry.MyWorryPage>(Content);
            Assert.Contains("تنظيم الطابور الصباحي | اقتراح بتقسيم الطابور حسب المراحل. | الإدارة المدرسية", AppDriver.Shown);
        }

        [Fact]
        public void Todo_is_added_edited_and_deleted()
        {
            LogIn("vice", "m2-pass");
            Open("TasksAndFilesPage");
            Assert.Contains("متابعة المناوبات", AppDriver.Shown);
            // Back from the add screen shows again the work list that opened it.
            AppDriver.Do(() => Screen.Tap("اضافة"));
            // Back from the add screen shows again the work list that opened it.
            AppDriver.Do(Screen.Back);
            Assert.IsType<MELVILIN.Views.SchoolMgmt.TasksAndFiles.TasksAndFilesPage>(Content);
            AppDriver.Do(() => Screen.Tap("اضافة"));
            AppDriver.Do(() => Screen.Type("TaskTitle", "إعداد جدول المراقبة"));
            AppDriver.Do(() => Screen.Tap("حفـظ"));
            Assert.Contains("إعداد جدول المراقبة", AppDriver.Shown);

            // This glyph opens the edit screen for the task; saving replaces the title.
            AppDriver.Do(() => Screen.Tap("\uF044"));
            Assert.Contains("تعديل عمل", AppDriver.Shown);
            AppDriver.Do(() => Screen.Type("TaskTitle", "إعداد جدول المراقبة النهائي"));
            AppDriver.Do(() => Screen.Tap("حفـظ"));
            Assert.Contains("إعداد جدول المراقبة النهائي", AppDriver.Shown);

            // This glyph deletes the task; reopening the page confirms it is gone on the server
            // while the other task stays.
            AppDriver.Do(() => Screen.Tap("\uF1F8"));
            Assert.DoesNotContain("إعداد جدول المراقبة", AppDriver.Shown);
            Open("TasksAndFilesPage");
            Assert.DoesNotContain("إعداد جدول المراقبة", AppDriver.Shown);
            Assert.Contains("متابعة المناوبات", AppDriver.Shown);
        }

        [Fact]
        public void My_document_is_uploaded_opened_and_deleted()
        {
            LogIn();
            Open("TasksAndFilesPage");
            AppDriver.Do(() => Screen.Tap("الملفات"));
            Assert.Contains("تقرير الأداء الشهري", AppDriver.Shown);
            var doc = Picked("minutes.docx", "minutes");
            // The add button on the files tab uploads the picked file, which is then listed by its
            // name.
            AppDriver.Do(() => Screen.Tap("اضافة"));
            Assert.Contains(doc, AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap(doc));
            // Opening it hands a path ending in the file's extension to the outside log.
            Assert.EndsWith(".docx", Outside);
            // This glyph deletes the uploaded document, while the document that was there before
            // remains.
            AppDriver.Do(() => Screen.Tap("\uF014"));
            Assert.DoesNotContain(doc, AppDriver.Shown);
            Assert.Contains("تقرير الأداء الشهري", AppDriver.Shown);
        }

        [Fact]
        public void Personal_info_shows_the_manager_and_a_picked_photo_is_uploaded()
        {
            LogIn("vice", "m2-pass");
            Open("PersonalInfoPage");
            Assert.Contains("جاسم أحمد الفيلكاوي", AppDriver.Shown);
            Assert.Contains("272020200402", AppDriver.Shown);

            Picked("me.jpg", "jpeg");
            // After the upload, the master's setting holds the new profile image path, so the
            // change reaches beyond this page.
            AppDriver.Do(() => Screen.Tap("تغير الصورة"));
            Assert.Contains("تم", AppDriver.Shown);
            var setting = Phone.Run(() => ((TeacherMasterPageViewModel)AppDriver.Current.BindingContext).studentSetting);
            Assert.Contains("/files/up/", setting.stdDetails.ProfileImage);
        }

        [Fact]
        public void Personal_info_pull_reloads_the_managers_record()
        {
            LogIn();
            Open("PersonalInfoPage");
            // The department changes only inside the using block; the undo lambda sets it back to
            // "Administration" when the block ends.
            using (AppDriver.Change(d => d.Users.First(u => u.Login == "principal").Dept = "StudentAffairs", d => d.Users.First(u => u.Login == "principal").Dept = "Administration"))
            {
                // A pull reloads the record and shows the changed department.
                AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
                Assert.Contains("شؤون الطلبة", AppDriver.Shown);
            }
            // After the undo, another pull no longer shows the changed department.
            AppDriver.Do(() => Screen.Refresh("pullToRefresh"));
            Assert.DoesNotContain("شؤون الطلبة", AppDriver.Shown);
        }

        [Fact]
        public void Elearning_and_webmail_show_their_sites_and_open_them_in_the_browser()
        {
            LogIn("vice", "m2-pass");
            Open("ELearningPage");
            // Each page shows its site in the web view, and btnSubMenu hands that same address to
            // the outside log.
            Assert.Contains("[web WebContent: http://elearning-portal.example/Portal/default.aspx]", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("btnSubMenu"));
            Assert.Equal("open http://elearning-portal.example/Portal/default.aspx", Outside);

            Open("EmailPage");
            Assert.Contains("[web WebContent: https://login.microsoftonline.com]", AppDriver.Shown);
            AppDriver.Do(() => Screen.Tap("btnSubMenu"));
            Assert.Equal("open https://login.microsoftonline.com", Outside);
        }
    }
}
