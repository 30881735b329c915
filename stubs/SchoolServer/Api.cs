// Stand-in for the school's REST server: the route table, and the routes of login, announcements, the school page,
// the student and parent screens, to-dos, worries, surveys and notifications (ApiStaff.cs has the staff routes and uploads).
// Replies are {"Status":…, "Response":…} with the key names of the app's models; lists are never null.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace SchoolServer;

internal static partial class Api
{
    public static readonly Dictionary<string, Func<Store, Req, object>> Routes = new Dictionary<string, Func<Store, Req, object>>(StringComparer.OrdinalIgnoreCase)
    {
        ["GetSchoolDetails"] = Login, ["GetSchoolDetails2"] = Login,
        // announcements
        ["getSchoolAnnouncements"] = (s, r) => Ok(AnnList(s, r, "School", null)),
        ["GetStaffAnnouncements"] = (s, r) => Ok(AnnList(s, r, "Staff", null)),
        ["GetSubjectAnnouncements"] = (s, r) => Ok(AnnList(s, r, "Dept", DeptOf(s, r))),
        ["AddDeparmtmentAnnouncemnet"] = (s, r) => AddAnn(s, r, "Dept", DeptOf(s, r)),
        ["DeleteDeparmtmentAnnouncemnet"] = (s, r) => DeleteAnn(s, r, "Dept", DeptOf(s, r)),
        ["AddSchoolAnnouncemnet"] = (s, r) => AddAnn(s, r, "School", null),
        ["DeleteSchoolAnnouncemnet"] = (s, r) => DeleteAnn(s, r, "School", null),
        // school page
        ["GetSchoolPageData"] = SchoolPageData,
        ["GetSchoolWall"] = (s, r) => Ok(Wall(s, r)),
        ["AddToSchoolWall"] = AddToWall,
        ["DeleteSchoolWall"] = DeleteWall,
        ["DeleteSchoolDocuments"] = (s, r) => DeleteFileByTitle(s, r, "SchoolDocument", f => true, r["ClassName"]),
        ["DeleteSchoolMoralValues"] = (s, r) => DeleteFileByTitle(s, r, "MoralValue", f => true, r["ClassName"]),
        // student and parent
        ["GetStudentInformation"] = StudentInformation,
        ["GetStudentAttendance"] = Attendance,
        ["GetStudentBehavior"] = (s, r) => Ok(BehaviourRows(s, StudentOf(s, r))),
        ["GetAllExamCalendar"] = StudentExams,
        ["GetSubjectTeachersTimeTableForStudent"] = StudentTimeTable,
        ["GetSubjectDocuments"] = (s, r) => Ok(SubjectFiles(s, r, "SubjectDocument")),
        ["GetSubjectImages"] = (s, r) => Ok(SubjectFiles(s, r, "SubjectImage")),
        ["GetSubjectPlans"] = (s, r) => Ok(SubjectFiles(s, r, "SubjectPlan")),
        ["GetStudentTasksHomeWorkData"] = TasksHomeWork,
        ["GetParentChilds"] = (s, r) => Ok(Children(s, r, null)),
        ["GetParentChildsByChildidAndParent"] = (s, r) => Ok(Children(s, r, Store.NormId(r["ChildCivilID"]))),
        // to-dos
        ["AddTodoList"] = AddTodo, ["AddTodoListbyStaff"] = AddTodo,
        ["DeleteTodoListItem"] = DeleteTodo,
        // worries
        ["GetWorryCategory"] = (s, r) => Ok(s.D.WorryCategories.Select(c => new { c.id, c.TitleEn, c.TitleAr }).ToList()),
        ["GetWorryList"] = WorryList,
        ["AddWorryList"] = AddWorry, ["AddWorryListForStaff"] = AddWorry,
        ["EditWorryList"] = AnswerWorry,
        // survey
        ["GetNewSurvey"] = (s, r) => Ok(Survey(s, r)),
        ["AddNewSuveryAnswer"] = AnswerSurvey,
        // notifications
        ["GetStudentNotification"] = (s, r) => Notifications(s, r, StudentOf(s, r), ParentView(r)),
        ["GetStudentNotificationNewCount"] = (s, r) => Notifications(s, r, StudentOf(s, r), false, countOnly: true),
        ["GetParentNotificationNewCount"] = (s, r) => Notifications(s, r, StudentOf(s, r), true, countOnly: true),
        ["SetStudentNotificationRead"] = (s, r) => MarkRead(s, r, false),
        ["SetParentNotificationRead"] = (s, r) => MarkRead(s, r, true),
        ["AddStudentNotification"] = AddNotification,
        // staff (ApiStaff.cs)
        ["GetTeacherClasses"] = TeacherClasses,
        ["GetAllSchoolClasses"] = (s, r) => Ok(s.D.Classes.Select(ClassOut).ToList()),
        ["GetAllSchoolSubjects"] = (s, r) => Ok(s.D.Subjects.Select(SubjectOut).ToList()),
        ["GetMyClassStudents"] = (s, r) => Ok(StudentsOut(s, s.StudentsOf(s.ResolveClass(r["ClassName"], r["SubjectName"])))),
        ["GetAllStudentsForTeacher"] = AllStudentsForTeacher,
        ["GetClassDocuments"] = (s, r) => Ok(ClassFiles(s, r, "ClassDocument")),
        ["GetClassStudyPlan"] = (s, r) => Ok(ClassFiles(s, r, "ClassPlan")),
        ["DeleteClassDocuments"] = (s, r) => DeleteClassFile(s, r, "ClassDocument"),
        ["DeleteClassStudyPlan"] = (s, r) => DeleteClassFile(s, r, "ClassPlan"),
        ["AddExamCalendarForClass"] = AddExam,
        ["GetAllExamCalendarForTeacher"] = (s, r) => Ok(ClassExams(s, s.ResolveClass(r["ClassName"], r["SubjectName"]), r["userSID"])),
        ["DeleteAllExamCalendarForTeacher"] = DeleteExam,
        ["GetAllExamCalendarForTopMang"] = (s, r) => Ok(ClassExams(s, s.ResolveClass(r["ClassName"], r["SubjectName"]), null)),
        ["GetTeacherTimeTable"] = TeacherTimeTable,
        ["GetTopMangTimeTable"] = (s, r) => Ok(TimeTableT(s, s.ResolveClass(r["ClassName"], r["SubjectName"]), null)),
        ["AddBehaviour"] = AddBehaviour,
        ["GetTeacherBehaviorByStudentCivilID"] = (s, r) => Ok(BehaviourRows(s, s.UserByCivil(r["ClassName"]))),
        ["GetStaffHomeWorkByClassName"] = StaffHomeWork,
        ["GetStaffInformation"] = StaffInformation,
        ["GetMyDocuments"] = (s, r) => Ok(MyDocuments(s, r)),
        ["DeleteMyDocument"] = (s, r) => DeleteFileByTitle(s, r, "MyDocument", f => f.Owner == OwnerId(s, r), r["ClassName"], MyDocuments),
        ["GetSubjectDepartmentDocuments"] = (s, r) => Ok(s.D.Files.Where(f => f.Kind == "DeptDocument" && Eq(f.Dept, r["SubjectName"])).OrderByDescending(f => N(f.ID)).Select(f => FileOut(r, f)).ToList()),
        ["GetSubjectDepartmentWall"] = DeptWall,
        // multipart uploads (ApiStaff.cs)
        ["UpdateProfilePicture"] = UpdateProfilePicture,
        ["UploadMyDocument"] = (s, r) => Upload(s, r, "MyDocument"),
        ["UploadSchoolDocument"] = (s, r) => Upload(s, r, "SchoolDocument"),
        ["UploadSchoolMoralValues"] = (s, r) => Upload(s, r, "MoralValue"),
        ["UploadClassDocument"] = (s, r) => Upload(s, r, "ClassDocument"),
        ["UploadClassStudyPlan"] = (s, r) => Upload(s, r, "ClassPlan"),
        ["UploadSubjectDocument"] = (s, r) => Upload(s, r, "SubjectDocument"),
        ["UploadAssignmentDocument"] = UploadAssignment,
    };

    // ---------- shared helpers ----------
    static object Ok(object response) => new { Status = "Success", Response = response };
    static object Fail(string why) => new { Status = "Failed", Response = why };
    static bool Eq(string a, string b) => string.Equals((a ?? "").Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
    static int N(string id) => int.TryParse(id, out var n) ? n : 0;
    const string NewsImage = "files/img/news.png";

    /// <summary>The person the request is about: CivilID first (parent screens send the child's), else the login name.</summary>
    static UserRec Caller(Store s, Req r) => s.UserByCivil(r["CivilID"]) ?? s.UserByLogin(r["UserLoginName"]);
    static string OwnerId(Store s, Req r) => Caller(s, r)?.CivilID ?? Store.NormId(r["CivilID"]);

    /// <summary>The student a student/parent screen means; a parent's own CivilID (sent by some parent refreshes) stands for their first child.</summary>
    static UserRec StudentOf(Store s, Req r)
    {
        var u = Caller(s, r);
        if (u?.Role == Roles.Parent) u = s.ChildrenOf(u).FirstOrDefault();
        return u?.Role == Roles.Student ? u : null;
    }
    static ClassRec StudentClass(Store s, Req r) => s.ClassOf(StudentOf(s, r)) ?? s.ResolveClass(r["ClassName"], r["SubjectName"]);
    /// <summary>The department of department announcements: the request's SubjectName (the login subject/department), else the caller's.</summary>
    static string DeptOf(Store s, Req r) => r["SubjectName"] != "" ? r["SubjectName"] : Caller(s, r)?.Dept ?? "";
    static string RoleOf(Store s, Req r) =>
        Caller(s, r)?.Role ?? Roles.All.FirstOrDefault(x => Eq(x, r["UserRole"])) ?? Roles.All.FirstOrDefault(x => Eq(x, r["UserType"])) ?? "";

    static object FileOut(Req r, FileRec f) => new { Title = f.Title, FileLocation = r.Url(f.File) };

    // ---------- login ----------
    static object Login(Store s, Req r)
    {
        var u = s.UserByLogin(r["UserLoginName"]);
        var role = Roles.All.FirstOrDefault(x => Eq(x, r["UserRole"]));
        string why = u == null ? "Unknown user name"
            : u.Password != r["UserPassword"] ? "Wrong password"
            : role != u.Role ? "The account is not a " + (role ?? "known role") + " account"
            : null;
        if (why != null) return new { Status = "Failed", Response = (object)null, Message = why };
        var c = s.ClassOf(u);
        return Ok(new
        {
            CivilID = u.CivilID, ClassName = c?.Key ?? "", LinkUrl = s.D.School.LinkUrl, SiteUrl = s.D.School.SiteUrl,
            SubjectName = u.Dept ?? "", UserLoginName = u.Login, UserPassword = u.Password, UserRole = u.Role,
            userSID = "S-1-5-21-" + u.CivilID, UserType = u.UserType ?? u.Role,
            Percentage = u.Percentage ?? "0", ProfileImage = r.Url(u.Image), SchoolName = s.D.School.NameAr,
            Name = u.NameAr, Level = c?.LevelNum ?? "", Class = c?.NameAr ?? "",
        });
    }

    // ---------- announcements ----------
    static List<object> AnnList(Store s, Req r, string kind, string dept) =>
        s.D.Announcements.Where(a => a.Kind == kind && (dept == null || Eq(a.Dept, dept)))
            .OrderByDescending(a => Store.Date(a.Date)).ThenByDescending(a => N(a.ID))
            .Select(a => (object)new { Title = a.Title, Description = a.Body ?? "", Modified = Store.Show(a.Date), NewsImage = r.Url(a.Image ?? NewsImage) })
            .ToList();

    /// <summary>Title arrives as ClassName and the body as userSID.</summary>
    static object AddAnn(Store s, Req r, string kind, string dept)
    {
        if (r["ClassName"] != "")
            s.D.Announcements.Add(new Post { ID = s.NewId(), Kind = kind, Dept = dept, Author = OwnerId(s, r), Title = r["ClassName"], Body = r["userSID"], Date = Store.Now() });
        return Ok(AnnList(s, r, kind, dept));
    }

    static object DeleteAnn(Store s, Req r, string kind, string dept)
    {
        var a = Store.ByTitle(s.D.Announcements.Where(x => x.Kind == kind && (dept == null || Eq(x.Dept, dept))), x => x.Title, r["ClassName"]);
        if (a != null) s.D.Announcements.Remove(a);
        return Ok(AnnList(s, r, kind, dept));
    }

    // ---------- school page ----------
    static List<object> Wall(Store s, Req r)
    {
        string me = OwnerId(s, r);
        return s.D.Wall.OrderByDescending(p => Store.Date(p.Date)).ThenByDescending(p => N(p.ID)).Select(p =>
        {
            var a = s.UserByCivil(p.Author);
            return (object)new
            {
                ID = p.ID, Body = p.Body ?? "", PostedBy = a?.NameAr ?? "", PostedTime = Store.ShowTime(p.Date),
                UserImage = r.Url(a?.Image), mine = p.Author == me && me != "" ? "True" : "False",
            };
        }).ToList();
    }

    static List<object> SchoolFiles(Store s, Req r, string kind) =>
        s.D.Files.Where(f => f.Kind == kind).OrderByDescending(f => N(f.ID)).Select(f => FileOut(r, f)).ToList();

    static object SchoolPageData(Store s, Req r) => Ok(new
    {
        SchoolWalls = Wall(s, r),
        SchoolDocuments = SchoolFiles(s, r, "SchoolDocument"),
        SchoolMoralValues = SchoolFiles(s, r, "MoralValue"),
        SchoolInfo = new { Status = "Success", AboutEn = s.D.School.AboutEn, AboutAr = s.D.School.AboutAr },
    });

    /// <summary>The post text arrives as ClassName.</summary>
    static object AddToWall(Store s, Req r)
    {
        if (r["ClassName"] != "")
            s.D.Wall.Add(new Post { ID = s.NewId(), Kind = "Wall", Author = OwnerId(s, r), Body = r["ClassName"], Date = Store.Now() });
        return Ok(Wall(s, r));
    }

    /// <summary>By ID: the author's own post, or any post when the caller is school management.</summary>
    static object DeleteWall(Store s, Req r)
    {
        var p = s.D.Wall.FirstOrDefault(x => x.ID == r["ID"]);
        if (p != null && (p.Author == OwnerId(s, r) || Caller(s, r)?.Role == Roles.SchoolMgmt)) s.D.Wall.Remove(p);
        return Ok(Wall(s, r));
    }

    static object DeleteFileByTitle(Store s, Req r, string kind, Func<FileRec, bool> scope, string title, Func<Store, Req, List<object>> list = null)
    {
        var f = Store.ByTitle(s.D.Files.Where(x => x.Kind == kind && scope(x)), x => x.Title, title);
        if (f != null) s.D.Files.Remove(f);
        return Ok(list != null ? list(s, r) : s.D.Files.Where(x => x.Kind == kind && scope(x)).OrderByDescending(x => N(x.ID)).Select(x => FileOut(r, x)).ToList());
    }

    // ---------- student / parent ----------
    static object StudentInformation(Store s, Req r)
    {
        var u = StudentOf(s, r);
        if (u == null) return Ok(new List<object>());
        return Ok(new List<object> { new
        {
            Name = u.NameAr, ProfileImage = r.Url(u.Image), CivilId = u.CivilID, Year = Store.SchoolYear(), Gender = u.Gender ?? "",
            Dob = u.Dob ?? "", Nationality = u.Nationality ?? "", Special = u.Special ?? "لا يوجد", Class = s.ClassOf(u)?.NameAr ?? "",
            Email = u.Email ?? "", Status = "منتظم",
            StudentParentInformation = s.ParentsOf(u).Select(p => new { Name = p.NameAr, CivilId = p.CivilID, Mobile = p.Mobile ?? "" }).ToList(),
        } });
    }

    static object Attendance(Store s, Req r)
    {
        var u = StudentOf(s, r);
        DateTime from = Store.TryDate(r["FromDate"]) ?? DateTime.MinValue, to = Store.TryDate(r["ToDate"]) ?? DateTime.MaxValue;
        return Ok(s.D.Absences.Where(a => u != null && a.CivilID == u.CivilID)
            .Select(a => Store.Date(a.Date).Date).Where(d => d >= from.Date && d <= to.Date).Distinct().OrderByDescending(d => d)
            .Select(d => (object)new { AbsentDate = d.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) }).ToList());
    }

    static List<object> BehaviourRows(Store s, UserRec st)
    {
        var rows = new List<object>();
        if (st == null) return rows;
        foreach (var b in s.D.Behaviour.Where(x => x.CivilID == st.CivilID)
                     .OrderBy(x => Array.FindIndex(Store.Months, m => m.ID == x.Month)).ThenBy(x => x.Subject))
        {
            var m = Store.Months.FirstOrDefault(x => x.ID == b.Month);
            var subj = s.Subject(b.Subject);
            for (int i = 0; i < Math.Min(b.Results.Length, s.D.BehaviourCriteria.Count); i++)
            {
                bool ok = b.Results[i] == '1';
                rows.Add(new
                {
                    MonthEn = m.En ?? b.Month, BehaviorEn = s.D.BehaviourCriteria[i].En, CategoryEn = ok ? "Positive" : "Needs improvement", SubjectEn = subj?.En ?? b.Subject ?? "",
                    MonthAr = m.Ar ?? b.Month, BehaviorAr = s.D.BehaviourCriteria[i].Ar, CategoryAr = ok ? "إيجابي" : "يحتاج إلى تحسين", SubjectAr = subj?.Ar ?? b.Subject ?? "",
                    StudentName = st.NameAr,
                });
            }
        }
        return rows;
    }

    static object StudentExams(Store s, Req r)
    {
        var c = StudentClass(s, r);
        return Ok(s.D.Exams.Where(e => c != null && e.Class == c.ClassID).OrderBy(e => Store.Date(e.Start))
            .Select(e => (object)new { Title = e.Title, Modified = Store.Show(e.Start), SubjectName = s.Subject(e.Subject)?.Ar ?? e.Subject ?? "" }).ToList());
    }

    static readonly string[] DaysAr = { "الأحد", "الاثنين", "الثلاثاء", "الأربعاء", "الخميس" }, DaysEn = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday" };
    static readonly string[] SessionsAr = { "الأولى", "الثانية", "الثالثة", "الرابعة", "الخامسة", "السادسة", "السابعة" };

    /// <summary>The class week: (day 1..5, session 1.., subject).</summary>
    static IEnumerable<(int Day, int Session, SubjectRec Subject)> Slots(Store s, ClassRec c)
    {
        if (c == null) yield break;
        for (int d = 0; d < Math.Min(c.Week.Count, 5); d++)
        {
            var ids = c.Week[d].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            for (int k = 0; k < ids.Length; k++)
            {
                var subj = s.Subject(ids[k]);
                if (subj != null) yield return (d + 1, k + 1, subj);
            }
        }
    }

    static Dictionary<string, object> SlotOut((int Day, int Session, SubjectRec Subject) x) => new Dictionary<string, object>
    {
        ["SubjectEnglishName"] = x.Subject.En, ["SubjectArabicName"] = x.Subject.Ar,
        ["DayofWeek"] = x.Day.ToString(CultureInfo.InvariantCulture), ["Session"] = x.Session.ToString(CultureInfo.InvariantCulture),
        ["DayofWeekEn"] = DaysEn[x.Day - 1], ["SessionEn"] = "Session " + x.Session,
        ["DayofWeekAr"] = DaysAr[x.Day - 1], ["SessionAr"] = "الحصة " + SessionsAr[Math.Min(x.Session, SessionsAr.Length) - 1],
    };

    static object StudentTimeTable(Store s, Req r)
    {
        var c = StudentClass(s, r);
        var teach = s.Teachings().Where(t => c != null && t.Class == c).ToList();
        return Ok(new
        {
            StudentTimeTable = Slots(s, c).Select(SlotOut).ToList(),
            StudentSubjcets = teach.Select(t => new { SubjectEn = t.Subject.En, SubjectAr = t.Subject.Ar, Type = "أساسية" }).ToList(),
            StudentTeachers = teach.Select(t => new { SubjectEn = t.Subject.En, SubjectAr = t.Subject.Ar, TeacherName = t.Teacher.NameAr, TeacherEmail = t.Teacher.Email ?? "" }).ToList(),
        });
    }

    /// <summary>
    /// A subject's files (SubjectName = English name). ClassName "_1" (staff) means the whole subject; otherwise the
    /// student's level keeps the files meant for it and those for every level.
    /// </summary>
    static List<object> SubjectFiles(Store s, Req r, string kind)
    {
        var subj = s.Subject(r["SubjectName"]);
        if (subj == null) return new List<object>();
        string level = r["ClassName"].StartsWith("_") ? null : (s.ResolveClass(r["ClassName"]) ?? s.ClassOf(StudentOf(s, r)))?.LevelNum;
        return s.D.Files.Where(f => f.Kind == kind && s.Subject(f.Subject) == subj && (level == null || string.IsNullOrEmpty(f.Level) || Eq(f.Level, level)))
            .OrderByDescending(f => N(f.ID))
            .Select(f => kind == "SubjectImage" ? new { Title = f.Title, FileLocation = r.Url(f.File), Date = Store.Show(f.Date) } : FileOut(r, f)).ToList();
    }

    static object TodoOut(TodoRec t) => new
    {
        ID = t.ID, Title = t.Title, DateAr = Store.ShowAr(t.Date), Date = Store.Show(t.Date),
        FormattedDate = Store.Date(t.Date).ToString("yyyyMMdd", CultureInfo.InvariantCulture), Finished = t.Done ? "نعم" : "لا", Attachments = "",
    };

    static object HomeWorkItem(AssignmentRec a, UserRec st)
    {
        var sub = a.Submissions.FirstOrDefault(x => x.CivilID == st.CivilID);
        bool graded = !string.IsNullOrEmpty(sub?.Score);
        return new
        {
            AssignmentTitle = a.Title, DueDate = Store.Show(a.Due), SubmittedDate = sub == null ? "" : Store.Show(sub.Date),
            AssignmentStatusAr = sub == null ? "لم يتم التسليم" : graded ? "تم التصحيح" : "تم التسليم",
            AssignmentStatusEn = sub == null ? "Not submitted" : graded ? "Graded" : "Submitted",
            Score = sub?.Score ?? "", TeacherComments = sub?.Comment ?? "", AssignmentType = "واجب",
        };
    }

    /// <summary>To-dos of CivilID; for a student also the class's assignments grouped by subject.</summary>
    static object TasksHomeWork(Store s, Req r)
    {
        var owner = Caller(s, r);
        if (owner?.Role == Roles.Parent) owner = s.ChildrenOf(owner).FirstOrDefault();
        string id = owner?.CivilID ?? Store.NormId(r["CivilID"]);
        var c = s.ClassOf(owner);
        var homework = c == null ? new List<object>() : s.D.Assignments.Where(a => a.Class == c.ClassID).GroupBy(a => a.Subject).Select(g =>
        {
            var subj = s.Subject(g.Key);
            return (object)new
            {
                SubjectAr = subj?.Ar ?? g.Key, SubjectEn = subj?.En ?? g.Key,
                HomeWorkItemsListSub = g.OrderByDescending(a => Store.Date(a.Due)).Select(a => HomeWorkItem(a, owner)).ToList(),
            };
        }).ToList();
        var todos = s.D.Todos.Where(t => id != "" && t.CivilID == id).OrderBy(t => Store.Date(t.Date)).ThenBy(t => N(t.ID)).Select(TodoOut).ToList();
        return Ok(new { HomeWorkList = homework, ToDolist = todos });
    }

    static object Children(Store s, Req r, string onlyChild)
    {
        var p = s.UserByCivil(r["ParentCivilID"]) ?? s.UserByLogin(r["UserName"]) ?? s.UserByLogin(r["UserLoginName"]);
        if (p?.Role != Roles.Parent) return new List<object>();
        return s.ChildrenOf(p).Where(ch => onlyChild == null || ch.CivilID == onlyChild).Select(ch =>
        {
            var parts = (ch.NameAr ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            long.TryParse(p.CivilID, out var pid);
            long.TryParse(ch.CivilID, out var cid);
            return (object)new
            {
                Parent_ID = pid, Student_Civil_ID = cid, Parent_Full_name = p.NameAr, parent_Mobile_No = p.Mobile ?? "",
                Student_FirstName = parts.ElementAtOrDefault(0) ?? "", student_Second_Name = parts.ElementAtOrDefault(1) ?? "",
                student_Third_Name = parts.Length > 3 ? parts[2] : "", student_Family_Name = parts.Length > 2 ? parts[parts.Length - 1] : "",
                student_school_Name_En = s.D.School.NameEn, student_school_Name_ar = s.D.School.NameAr, student_sex = ch.Gender ?? "",
                student_religion = "مسلم", student_handiCap = ch.Special ?? "لا يوجد", student_nationality = ch.Nationality ?? "",
                student_SchoolUrl = s.D.School.LinkUrl, student_level_num = s.ClassOf(ch)?.LevelNum ?? "", parent_Email = p.Email ?? "",
                student_Full_Name = ch.NameAr, profile_Image = r.Url(ch.Image),
            };
        }).ToList();
    }

    // ---------- to-dos ----------
    static object AddTodo(Store s, Req r)
    {
        string owner = OwnerId(s, r);
        if (owner == "" || r["Title"] == "") return Fail("CivilID and Title are required");
        var t = new TodoRec
        {
            ID = s.NewId(), CivilID = owner, Title = r["Title"], Done = r["Finished"] == "1" || Eq(r["Finished"], "true"),
            Date = (Store.TryDate(r["Date"]) ?? DateTime.Today).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        };
        s.D.Todos.Add(t);
        return new { Status = "Success", Response = t.ID };
    }

    /// <summary>By ID alone (a parent deletes the child's item with the parent's own CivilID).</summary>
    static object DeleteTodo(Store s, Req r) =>
        s.D.Todos.RemoveAll(t => t.ID == r["ID"]) > 0 ? new { Status = "Success", Response = r["ID"] } : Fail("No to-do with ID " + r["ID"]);

    // ---------- worries ----------
    static object WorryList(Store s, Req r)
    {
        bool all = RoleOf(s, r) == Roles.SchoolMgmt;
        string me = OwnerId(s, r);
        return Ok(s.D.Worries.Where(w => all || w.CivilID == me).OrderByDescending(w => Store.Date(w.Date)).ThenByDescending(w => N(w.ID)).Select(w => (object)new
        {
            ID = w.ID, Title = w.Title, Body = w.Body ?? "", SentTo = s.D.WorryCategories.FirstOrDefault(c => c.id == w.Category)?.TitleAr ?? "",
            CreatedDate = Store.Show(w.Date), Answered = string.IsNullOrEmpty(w.Answer) ? "لا" : "نعم", Answer = w.Answer ?? "",
        }).ToList());
    }

    /// <summary>Userrole carries the chosen WorryCategory id.</summary>
    static object AddWorry(Store s, Req r)
    {
        string owner = OwnerId(s, r);
        if (owner == "" || r["Title"] == "") return Fail("CivilID and Title are required");
        var w = new WorryRec { ID = s.NewId(), CivilID = owner, Category = r["Userrole"], Title = r["Title"], Body = r["Body"], Date = Store.Now(), Answer = "" };
        s.D.Worries.Add(w);
        return new { Status = "Success", Response = w.ID };
    }

    static object AnswerWorry(Store s, Req r)
    {
        var w = s.D.Worries.FirstOrDefault(x => x.ID == r["ID"]);
        if (w == null) return Fail("No worry with ID " + r["ID"]);
        w.Answer = r["Answer"] != "" ? r["Answer"] : r["Class"];
        return new { Status = "Success", Response = w.ID };
    }

    // ---------- survey ----------
    static List<object> Survey(Store s, Req r)
    {
        string role = RoleOf(s, r), me = OwnerId(s, r);
        return s.D.Surveys.Where(q => Eq(q.Target, role) || Eq(q.Target, "All")).Select(q =>
        {
            var a = s.D.SurveyAnswers.FirstOrDefault(x => x.Question == q.ID && x.CivilID == me);
            string text = a?.Answer == "1" ? q.A1 : a?.Answer == "2" ? q.A2 : a?.Answer == "3" ? q.A3 : "";
            return (object)new
            {
                ID = q.ID, QuestionText = q.Question, Answer1 = q.A1, Answer2 = q.A2, Answer3 = q.A3, TargetUsers = q.Target, OpenClose = "Yes",
                Author = q.Author ?? "", ResponseStatus = a != null, ResponseAnswer = text, ResponseDate = a == null ? "" : Store.Show(a.Date),
            };
        }).ToList();
    }

    /// <summary>One answer per (question, CivilID); a second answer replaces the first.</summary>
    static object AnswerSurvey(Store s, Req r)
    {
        string me = OwnerId(s, r), q = r["QuestionID"], ans = r["SubmittedAnswer"];
        if (me == "" || s.D.Surveys.All(x => x.ID != q) || !(ans == "1" || ans == "2" || ans == "3")) return Fail("CivilID, QuestionID and SubmittedAnswer 1..3 are required");
        s.D.SurveyAnswers.RemoveAll(x => x.Question == q && x.CivilID == me);
        s.D.SurveyAnswers.Add(new SurveyAnswer { Question = q, CivilID = me, Answer = ans, Date = Store.Now() });
        return new { Status = "Success", Response = q };
    }

    // ---------- notifications ----------
    /// <summary>Read flags are kept for the student and the parent apart; the parent's calls carry UserRole "Parent" or blank credentials.</summary>
    static bool ParentView(Req r) => Eq(r["UserRole"], Roles.Parent) || (r["UserLoginName"] == "" && r["UserRole"] == "");

    static object Notifications(Store s, Req r, UserRec st, bool parent, bool countOnly = false)
    {
        var mine = s.D.Notifications.Where(n => st != null && n.CivilID == st.CivilID).OrderByDescending(n => Store.Date(n.Date)).ThenByDescending(n => N(n.ID)).ToList();
        int unread = mine.Count(n => !(parent ? n.ReadParent : n.ReadStudent));
        var list = countOnly ? new List<object>() : mine.Select(n => (object)new
        {
            Title = n.Title, CID = n.CivilID, Body = n.Body ?? "", NotificationType = n.Type, ID = n.ID, NotificationTitle = n.Title,
            NoftificationDate = Store.Show(n.Date), StudentName = st.NameAr, IsRead = parent ? n.ReadParent : n.ReadStudent, color = "",
        }).ToList();
        return new { Status = "Success", Response = list, count = unread.ToString(CultureInfo.InvariantCulture) };
    }

    static object MarkRead(Store s, Req r, bool parent)
    {
        var n = s.D.Notifications.FirstOrDefault(x => x.ID == r["ID"]);
        if (n != null) { if (parent) n.ReadParent = true; else n.ReadStudent = true; }
        return Notifications(s, r, n == null ? null : s.UserByCivil(n.CivilID), parent);
    }

    /// <summary>CivilID is the target student; unread for the student and the parent.</summary>
    static object AddNotification(Store s, Req r)
    {
        var st = s.UserByCivil(r["CivilID"]);
        if (st?.Role != Roles.Student) return new { Status = "Failed", Response = new List<object>(), count = "0" };
        string type = r["NotificationType"] != "" ? r["NotificationType"] : "2";
        var from = s.UserByLogin(r["UserLoginName"]);
        s.D.Notifications.Add(new NotificationRec
        {
            ID = s.NewId(), CivilID = st.CivilID, Type = type, Date = Store.Now(),
            Title = r["NotificationTitle"] != "" ? r["NotificationTitle"] : type == "1" ? "تقييم سلوكي جديد" : type == "3" ? "صدرت نتيجة الشهادة" : "إشعار جديد من المدرسة",
            Body = from == null ? "" : "من: " + from.NameAr,
        });
        return Notifications(s, r, st, false);
    }

    // ---------- outside the Refit API: exam results and the news feed ----------
    /// <summary>The results service: [{"PersonalInfo":…,"Results":{"Term1":{total,percentage,Subjects:[…]},"Term2":"",…}}], [] when none.</summary>
    public static object ExamResults(Store s, string cid)
    {
        var st = s.UserByCivil(cid);
        var res = s.D.Results.FirstOrDefault(x => x.CivilID == Store.NormId(cid));
        if (st == null || res == null) return new List<object>();
        double D(List<string> m, int i) => double.TryParse(m.ElementAtOrDefault(i), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
        double total = res.Marks.Sum(m => D(m, 1)), max = res.Marks.Sum(m => D(m, 3));
        double pct = max > 0 ? Math.Round(total * 100 / max, 2) : 0;
        bool passed = res.Marks.All(m => D(m, 1) >= D(m, 2));
        var c = s.ClassOf(st);
        long.TryParse(st.CivilID, out var civil);
        return new List<object> { new
        {
            PersonalInfo = new { year = Store.SchoolYear(), cid = (double)civil, fullName = st.NameAr, EnglishName = st.NameEn ?? "", level = c?.NameAr ?? "", school = s.D.School.NameAr },
            Results = new
            {
                Term1 = (object)new
                {
                    termid = 1, total, totalMax = max, percentage = pct, result = passed ? 1 : 0, resultDesc = passed ? "ناجح" : "دور ثان",
                    Subjects = res.Marks.Select(m => new { subject = m.ElementAtOrDefault(0) ?? "", mark = m.ElementAtOrDefault(1) ?? "", mininum = m.ElementAtOrDefault(2) ?? "", maximum = m.ElementAtOrDefault(3) ?? "", Resultstat = D(m, 1) >= D(m, 2) ? "ناجح" : "راسب" }).ToList(),
                },
                Term2 = "", Term3 = "", Term4 = "", Term5 = "",
            },
        } };
    }

    /// <summary>RSS 2.0; each link is the item's article address as seeded; each description is "&lt;img src='URL'/&gt;&lt;br/&gt;text" as the home pages split it (items without a picture have no image part).</summary>
    public static string Rss(Store s, string baseUrl)
    {
        var items = s.D.News.OrderByDescending(n => Store.Date(n.Date)).Select(n => new XElement("item",
            new XElement("title", n.Title),
            new XElement("link", n.Link),
            new XElement("description", new XCData(string.IsNullOrEmpty(n.Image) ? n.Text : "<img src='" + baseUrl + "/" + n.Image.TrimStart('/') + "'/><br/>" + n.Text)),
            new XElement("pubDate", Store.Date(n.Date).ToString("r", CultureInfo.InvariantCulture))));
        var doc = new XDocument(new XDeclaration("1.0", "utf-8", null), new XElement("rss", new XAttribute("version", "2.0"),
            new XElement("channel", new XElement("title", "أخبار التعليم"), new XElement("link", baseUrl + "/rss/education/"),
                new XElement("description", "Education news (local stand-in feed)"), items)));
        return doc.Declaration + "\n" + doc.ToString();
    }
}
