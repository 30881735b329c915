// Stand-in for the school's REST server: the school's data (seeded from seed.json) held in memory,
// with the look-ups the routes share. Every route runs under Store.Gate, so adds, edits and deletes
// are seen by the next call. The host's services hold it, so the in-process tests (InternalsVisibleTo)
// can change what no route changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace SchoolServer;

public static class Roles
{
    public const string Student = "Student", Parent = "Parent", Teacher = "Teacher", SchoolMgmt = "SchoolMgmt", Staff = "NonTeachingStaff";
    public static readonly string[] All = { Student, Parent, Teacher, SchoolMgmt, Staff };
}

// The seed's records: public fields, which System.Text.Json fills (IncludeFields); CS0649 does not see that.
#pragma warning disable CS0649
internal class SchoolInfo { public string NameAr, NameEn, LinkUrl, SiteUrl, AboutAr, AboutEn; }
internal class SubjectRec { public string ID, En, Ar; }
internal class DeptRec { public string En, Ar; }
internal class ClassRec
{
    public string ClassID, LevelNum, NameAr, NameEn;
    /// <summary>One line a day (Sunday..Thursday): the subject IDs of sessions 1, 2, 3 … separated by spaces.</summary>
    public List<string> Week = new();
    public string ClassLink => LevelNum + "-" + ClassID;
    public string Key => LevelNum + "_" + ClassID;
}
internal class UserRec
{
    public string Login, Password, Role, UserType, CivilID, NameAr, NameEn, Gender, Dob, Nationality, Email, Mobile, Image, Percentage, Special;
    /// <summary>Student: ClassID. Teacher: the ClassIDs taught (in the subject named by Dept).</summary>
    public string Class; public List<string> Classes = new();
    /// <summary>Teacher: subject (English); management and staff: department (English).</summary>
    public string Dept;
    public List<string> Children = new();
}
/// <summary>Announcements (Kind School/Staff/Dept), school wall posts and department wall posts.</summary>
internal class Post { public string ID, Kind, Dept, Author, Title, Body, Date, Image; }
/// <summary>Kind: SchoolDocument, MoralValue, SubjectDocument, SubjectImage, SubjectPlan, ClassDocument, ClassPlan, DeptDocument, MyDocument.</summary>
internal class FileRec { public string ID, Kind, Owner, Subject, Level, Class, Dept, Title, File, Date; }
internal class Absence { public string CivilID, Date; }
internal class Criterion { public string Ar, En; }
/// <summary>One monthly evaluation: Results holds one '1'/'0' per criterion.</summary>
internal class BehaviourRec { public string CivilID, Month, Subject, Teacher, Results; }
internal class ExamRec { public string ID, Class, Subject, SubjID, Title, Start, End, Author; }
/// <summary>Marks: [subject, mark, minimum, maximum].</summary>
internal class ResultRec { public string CivilID; public List<List<string>> Marks = new(); }
internal class NotificationRec { public string ID, CivilID, Type, Title, Body, Date; public bool ReadStudent, ReadParent; }
internal class SurveyRec { public string ID, Target, Question, A1, A2, A3, Author; }
internal class SurveyAnswer { public string Question, CivilID, Answer, Date; }
internal class TodoRec { public string ID, CivilID, Title, Date; public bool Done; }
internal class WorryCategoryRec { public string id, TitleAr, TitleEn; }
internal class WorryRec { public string ID, CivilID, Category, Title, Body, Date, Answer; }
internal class Submission { public string CivilID, Date, Score, Comment; }
internal class AssignmentRec { public string ID, Class, Subject, Teacher, Title, File, Due; public List<Submission> Submissions = new(); }
internal class NewsRec { public string Title, Text, Image, Date, Link; }

internal class Seed
{
    public SchoolInfo School;
    public List<SubjectRec> Subjects = new(); public List<DeptRec> Departments = new(); public List<ClassRec> Classes = new();
    public List<UserRec> Users = new(); public List<Criterion> BehaviourCriteria = new();
    public List<Post> Announcements = new(), Wall = new(), DeptWall = new();
    public List<FileRec> Files = new(); public List<Absence> Absences = new(); public List<BehaviourRec> Behaviour = new();
    public List<ExamRec> Exams = new(); public List<ResultRec> Results = new(); public List<NotificationRec> Notifications = new();
    public List<SurveyRec> Surveys = new(); public List<SurveyAnswer> SurveyAnswers = new(); public List<TodoRec> Todos = new();
    public List<WorryCategoryRec> WorryCategories = new(); public List<WorryRec> Worries = new();
    public List<AssignmentRec> Assignments = new(); public List<NewsRec> News = new();
}
#pragma warning restore CS0649

/// <summary>A (class, subject, teacher) teaching assignment; its ClassLink is unique.</summary>
internal class Teaching
{
    public ClassRec Class; public SubjectRec Subject; public UserRec Teacher;
    public string ClassLink => Class.ClassLink + "-" + Subject.En;
}

internal class Store
{
    public readonly object Gate = new object();
    public Seed D;
    /// <summary>Uploaded files by their path under the server ("files/up/…").</summary>
    public readonly Dictionary<string, byte[]> Uploads = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
    /// <summary>Paths the seed names: served as small placeholder files.</summary>
    public readonly HashSet<string> SeedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    int nextId = 1000;

    public static Store Load(string seedPath)
    {
        string json;
        if (!string.IsNullOrEmpty(seedPath)) json = File.ReadAllText(seedPath);
        else
        {
            using (var s = typeof(Store).Assembly.GetManifestResourceStream("SchoolServer.seed.json"))
            using (var r = new StreamReader(s)) json = r.ReadToEnd();
        }
        var st = new Store { D = JsonSerializer.Deserialize<Seed>(json, new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }) };
        var d = st.D;
        foreach (var p in d.Announcements.Concat(d.Wall).Concat(d.DeptWall)) p.ID ??= st.NewId();
        foreach (var f in d.Files) f.ID ??= st.NewId();
        foreach (var x in d.Exams) x.ID ??= st.NewId();
        foreach (var x in d.Notifications) x.ID ??= st.NewId();
        foreach (var x in d.Surveys) x.ID ??= st.NewId();
        foreach (var x in d.Todos) x.ID ??= st.NewId();
        foreach (var x in d.Worries) x.ID ??= st.NewId();
        foreach (var x in d.Assignments) x.ID ??= st.NewId();
        foreach (var path in d.Files.Select(f => f.File).Concat(d.Users.Select(u => u.Image)).Concat(d.Announcements.Select(a => a.Image))
                     .Concat(d.News.Select(n => n.Image)).Concat(d.Assignments.Select(a => a.File)).Append(DefaultImage))
            if (!string.IsNullOrEmpty(path)) st.SeedFiles.Add(path.TrimStart('/'));
        return st;
    }

    public const string DefaultImage = "files/img/avatar.png";
    public string NewId() => (++nextId).ToString(CultureInfo.InvariantCulture);

    // ---- people ----
    public UserRec UserByCivil(string id)
    {
        id = NormId(id);
        return id == "" ? null : D.Users.FirstOrDefault(u => u.CivilID == id);
    }
    public UserRec UserByLogin(string login) =>
        string.IsNullOrEmpty(login) ? null : D.Users.FirstOrDefault(u => string.Equals(u.Login, login.Trim(), StringComparison.OrdinalIgnoreCase));
    /// <summary>CivilID as sent: a number, a string, possibly with a decimal part or spaces.</summary>
    public static string NormId(string id)
    {
        id = (id ?? "").Trim();
        if (id.EndsWith(".0")) id = id.Substring(0, id.Length - 2);
        return id;
    }
    public IEnumerable<UserRec> ChildrenOf(UserRec parent) =>
        parent == null ? Enumerable.Empty<UserRec>() : parent.Children.Select(UserByCivil).Where(c => c != null);
    public IEnumerable<UserRec> ParentsOf(UserRec student) =>
        D.Users.Where(u => u.Role == Roles.Parent && u.Children.Contains(student.CivilID));
    public IEnumerable<UserRec> StudentsOf(ClassRec c) =>
        c == null ? Enumerable.Empty<UserRec>() : D.Users.Where(u => u.Role == Roles.Student && u.Class == c.ClassID).OrderBy(u => u.NameAr, StringComparer.Ordinal);
    public ClassRec ClassOf(UserRec student) => student?.Role == Roles.Student ? ClassById(student.Class) : null;

    // ---- classes and subjects ----
    public ClassRec ClassById(string id) => D.Classes.FirstOrDefault(c => c.ClassID == (id ?? "").Trim());
    public SubjectRec Subject(string key)
    {
        key = (key ?? "").Trim();
        return key == "" ? null : D.Subjects.FirstOrDefault(s => string.Equals(s.En, key, StringComparison.OrdinalIgnoreCase) || s.Ar == key || s.ID == key);
    }
    public IEnumerable<Teaching> Teachings() =>
        from t in D.Users where t.Role == Roles.Teacher
        let s = Subject(t.Dept) where s != null
        from cid in t.Classes let c = ClassById(cid) where c != null
        select new Teaching { Class = c, Subject = s, Teacher = t };
    public Teaching TeachingByLink(string link) =>
        string.IsNullOrEmpty(link) ? null : Teachings().FirstOrDefault(t => string.Equals(t.ClassLink, link.Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Finds a class from the shapes the app sends: a ClassLink ("10-1", or a teaching link "10-1-Math"),
    /// "Level_ClassID" / "Level-ClassID", or a bare ClassID with the level beside it (SubjectName).
    /// "_1" (a whole subject) and "" give null.
    /// </summary>
    public ClassRec ResolveClass(string className, string level = null)
    {
        className = (className ?? "").Trim();
        if (className == "") return null;
        var byLink = D.Classes.FirstOrDefault(c => string.Equals(c.ClassLink, className, StringComparison.OrdinalIgnoreCase)) ?? TeachingByLink(className)?.Class;
        if (byLink != null) return byLink;
        var parts = className.Split('_', '-');
        if (parts.Length >= 2 && parts[0] != "" && parts[1] != "")
            return D.Classes.FirstOrDefault(c => c.ClassID == parts[1] && string.Equals(c.LevelNum, parts[0], StringComparison.OrdinalIgnoreCase));
        if (parts.Length == 1)
            return D.Classes.FirstOrDefault(c => c.ClassID == className && (string.IsNullOrEmpty(level) || string.Equals(c.LevelNum, level.Trim(), StringComparison.OrdinalIgnoreCase)));
        return null;
    }

    public string DeptAr(string dept) =>
        Subject(dept)?.Ar ?? D.Departments.FirstOrDefault(x => string.Equals(x.En, dept, StringComparison.OrdinalIgnoreCase))?.Ar ?? dept ?? "";

    /// <summary>Delete keys are titles the app may have cut to 40 characters: the exact title first, then a unique prefix.</summary>
    public static T ByTitle<T>(IEnumerable<T> items, Func<T, string> title, string key) where T : class
    {
        key = (key ?? "").Trim();
        if (key == "") return null;
        var list = items.ToList();
        var exact = list.FirstOrDefault(i => string.Equals((title(i) ?? "").Trim(), key, StringComparison.OrdinalIgnoreCase));
        if (exact != null) return exact;
        var pre = list.Where(i => (title(i) ?? "").Trim().StartsWith(key, StringComparison.OrdinalIgnoreCase)).ToList();
        return pre.Count == 1 ? pre[0] : null;
    }

    // ---- dates ----
    static readonly string[] Formats = { "yyyy-MM-dd", "yyyy-MM-ddTHH:mm", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm", "yyyyMMdd", "dd/MM/yyyy", "dd/MM/yyyy HH:mm" };
    static readonly CultureInfo[] Cultures = { CultureInfo.InvariantCulture, CultureInfo.CurrentCulture, new CultureInfo("en-US"), new CultureInfo("en-GB"), new CultureInfo("ar-KW") };

    /// <summary>
    /// Seed dates are "today", "today+N" / "today-N" (days, optionally followed by " HH:mm"), or absolute.
    /// Dates the app sends (yyyyMMdd, yyyy-MM-dd, or DateTime.ToString() in the phone's culture) are parsed leniently.
    /// </summary>
    public static DateTime? TryDate(string s)
    {
        s = (s ?? "").Trim();
        if (s == "") return null;
        if (s.StartsWith("today", StringComparison.OrdinalIgnoreCase))
        {
            var rest = s.Substring(5).Trim();
            var time = TimeSpan.Zero;
            int sp = rest.IndexOf(' ');
            if (sp >= 0) { TimeSpan.TryParse(rest.Substring(sp + 1), CultureInfo.InvariantCulture, out time); rest = rest.Substring(0, sp); }
            int days = 0;
            if (rest != "") int.TryParse(rest, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out days);
            return DateTime.Today.AddDays(days) + time;
        }
        if (DateTime.TryParseExact(s, Formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return d;
        foreach (var c in Cultures)
            if (DateTime.TryParse(s, c, DateTimeStyles.None, out d)) return d;
        return null;
    }
    public static DateTime Date(string s) => TryDate(s) ?? DateTime.Today;
    public static string Now() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm", CultureInfo.InvariantCulture);
    public static string Show(string s) => Date(s).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
    public static string ShowTime(string s) => Date(s).ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
    static readonly string[] ArMonths = { "يناير", "فبراير", "مارس", "أبريل", "مايو", "يونيو", "يوليو", "أغسطس", "سبتمبر", "أكتوبر", "نوفمبر", "ديسمبر" };
    public static string ShowAr(string s) { var d = Date(s); return d.Day + " " + ArMonths[d.Month - 1] + " " + d.Year; }
    public static string SchoolYear() { var t = DateTime.Today; int y = t.Month >= 9 ? t.Year : t.Year - 1; return y + "/" + (y + 1); }

    /// <summary>School months as the teacher's behaviour page lists them (ID = calendar month).</summary>
    public static readonly (string ID, string Ar, string En)[] Months =
    {
        ("9", "سبتمبر", "September"), ("10", "أكتوبر", "October"), ("11", "نوفمبر", "November"), ("12", "ديسمبر", "December"),
        ("1", "يناير", "January"), ("2", "فبراير", "February"), ("3", "مارس", "March"), ("4", "أبريل", "April"), ("5", "مايو", "May"), ("6", "يونيو", "June"),
    };
}
