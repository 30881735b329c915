// Stand-in for the school's REST server: the routes of the teacher, school-management and non-teaching-staff screens
// (classes, students, class files, exams, timetables, behaviour, homework, personal files, departments) and the
// multipart uploads posted to /api/SchoolDetail/… (file part "profile_pic"), whose files are then served under /files/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SchoolServer;

internal static partial class Api
{
    static object TeachingOut(Teaching t) => new
    {
        ClassNameAr = t.Class.NameAr, ClassNameEn = t.Class.NameEn, ClassLink = t.ClassLink, ClassID = t.Class.ClassID,
        SubjectNmAr = t.Subject.Ar, SubjectNmEn = t.Subject.En, LevelNum = t.Class.LevelNum, SubjectID = t.Subject.ID,
    };
    static object ClassOut(ClassRec c) => new
    {
        ClassNameAr = c.NameAr, ClassNameEn = c.NameEn, ClassLink = c.ClassLink, ClassID = c.ClassID,
        SubjectNmAr = "", SubjectNmEn = "", LevelNum = c.LevelNum, SubjectID = "",
    };
    static object SubjectOut(SubjectRec x) => new
    {
        ClassNameAr = "", ClassNameEn = "", ClassLink = "", ClassID = "", SubjectNmAr = x.Ar, SubjectNmEn = x.En, LevelNum = "", SubjectID = x.ID,
    };

    /// <summary>A teacher gets each (class × subject) taught; anyone else the class named by ClassName (a ClassLink), or every class.</summary>
    static object TeacherClasses(Store s, Req r)
    {
        var u = Caller(s, r);
        if (u?.Role == Roles.Teacher) return Ok(s.Teachings().Where(t => t.Teacher == u).Select(TeachingOut).ToList());
        var c = s.ResolveClass(r["ClassName"], r["SubjectName"]);
        return Ok((c != null ? new[] { c } : s.D.Classes.AsEnumerable()).Select(ClassOut).ToList());
    }

    static List<object> StudentsOut(Store s, IEnumerable<UserRec> students) =>
        students.Select(st => (object)new { StudentName = st.NameAr, EmailAddress = st.Email ?? "", Student_Civil_id = st.CivilID, ClassName = s.ClassOf(st)?.NameAr ?? "" }).ToList();

    static object AllStudentsForTeacher(Store s, Req r)
    {
        var u = Caller(s, r);
        var classes = s.Teachings().Where(t => t.Teacher == u).Select(t => t.Class).Distinct();
        return Ok(StudentsOut(s, classes.SelectMany(s.StudentsOf)));
    }

    /// <summary>The class arrives as ClassName = ClassID with SubjectName = LevelNum (userSID carries SubjectID or ClassLink and is not needed).</summary>
    static List<object> ClassFiles(Store s, Req r, string kind)
    {
        var c = s.ResolveClass(r["ClassName"], r["SubjectName"]);
        return s.D.Files.Where(f => c != null && f.Kind == kind && f.Class == c.ClassID).OrderByDescending(f => N(f.ID)).Select(f => FileOut(r, f)).ToList();
    }

    /// <summary>The title to delete arrives as DocTitle.</summary>
    static object DeleteClassFile(Store s, Req r, string kind)
    {
        var c = s.ResolveClass(r["ClassName"], r["SubjectName"]);
        var f = Store.ByTitle(s.D.Files.Where(x => c != null && x.Kind == kind && x.Class == c.ClassID), x => x.Title, r["DocTitle"]);
        if (f != null) s.D.Files.Remove(f);
        return Ok(ClassFiles(s, r, kind));
    }

    // ---------- exams ----------
    /// <summary>The class's exams; with a teaching ClassLink (userSID / SubjID) only that subject's.</summary>
    static List<object> ClassExams(Store s, ClassRec c, string teachingLink)
    {
        var t = s.TeachingByLink(teachingLink);
        return s.D.Exams.Where(e => c != null && e.Class == c.ClassID && (t == null || s.Subject(e.Subject) == t.Subject))
            .OrderBy(e => Store.Date(e.Start)).ThenBy(e => N(e.ID))
            .Select(e => (object)new { Title = e.Title, Modified = Store.Show(e.Start), SubjID = e.SubjID ?? c.ClassLink + "-" + (s.Subject(e.Subject)?.En ?? ""), ID = e.ID })
            .ToList();
    }

    /// <summary>ClassName = "Level_ClassID", SubjID = the teaching ClassLink; the dates come in the phone's culture and are parsed leniently.</summary>
    static object AddExam(Store s, Req r)
    {
        var c = s.ResolveClass(r["ClassName"]);
        if (c == null || r["Title"] == "") return Fail("A known ClassName (Level_ClassID) and a Title are required");
        var t = s.TeachingByLink(r["SubjID"]);
        string Iso(string raw) => Store.TryDate(raw)?.ToString("yyyy-MM-ddTHH:mm", CultureInfo.InvariantCulture) ?? (raw == "" ? Store.Now() : raw);
        var e = new ExamRec
        {
            ID = s.NewId(), Class = c.ClassID, Subject = t?.Subject.En ?? Caller(s, r)?.Dept ?? "", SubjID = r["SubjID"] != "" ? r["SubjID"] : null,
            Title = r["Title"], Start = Iso(r["StartDateTime"]), End = Iso(r["EndDateTime"]), Author = OwnerId(s, r),
        };
        s.D.Exams.Add(e);
        return new { Status = "Success", Response = e.ID };
    }

    static object DeleteExam(Store s, Req r)
    {
        var e = s.D.Exams.FirstOrDefault(x => x.ID == r["ID"]);
        var c = s.ResolveClass(r["ClassName"]) ?? (e == null ? null : s.ClassById(e.Class));
        if (e != null) s.D.Exams.Remove(e);
        return Ok(ClassExams(s, c, r["SubjID"]));
    }

    // ---------- timetables ----------
    static List<object> TimeTableT(Store s, ClassRec only, UserRec teacher)
    {
        var rows = new List<(int Day, int Session, Dictionary<string, object> Row)>();
        foreach (var c in only != null ? new[] { only } : s.D.Classes.ToArray())
            foreach (var x in Slots(s, c))
            {
                var t = s.Teachings().FirstOrDefault(k => k.Class == c && k.Subject == x.Subject)?.Teacher;
                if (teacher != null && t != teacher) continue;
                var row = SlotOut(x);
                row["ClasssName"] = c.NameAr;
                row["TeacherName"] = t?.NameAr ?? "";
                rows.Add((x.Day, x.Session, row));
            }
        return rows.OrderBy(x => x.Day).ThenBy(x => x.Session).Select(x => (object)x.Row).ToList();
    }

    /// <summary>A teacher's own week; for anyone else the week of the class named by ClassName, if any.</summary>
    static object TeacherTimeTable(Store s, Req r)
    {
        var u = Caller(s, r);
        if (u?.Role == Roles.Teacher) return Ok(TimeTableT(s, null, u));
        var c = s.ResolveClass(r["ClassName"], r["SubjectName"]);
        return Ok(c == null ? new List<object>() : TimeTableT(s, c, null));
    }

    // ---------- behaviour ----------
    /// <summary>One evaluation per (student, subject, month): the seven EvalCrieriaResult values, replacing an earlier one.</summary>
    static object AddBehaviour(Store s, Req r)
    {
        var st = s.UserByCivil(r["StudentCivilID"]);
        var teacher = Caller(s, r);
        var subj = s.Subject(r["SubjectNameEn"]) ?? s.Subject(teacher?.Dept);
        var month = Store.Months.FirstOrDefault(m => m.ID == r["MonthID"] || Eq(m.En, r["MonthEn"]) || m.Ar == r["MonthAr"]).ID;
        if (st?.Role != Roles.Student || month == null) return Fail("A known StudentCivilID and MonthID are required");
        string results = string.Concat(Enumerable.Range(1, s.D.BehaviourCriteria.Count).Select(i => r["EvalCrieriaResult" + i] == "1" ? '1' : '0'));
        string subject = subj?.En ?? r["SubjectNameEn"];
        s.D.Behaviour.RemoveAll(b => b.CivilID == st.CivilID && b.Month == month && Eq(b.Subject, subject));
        s.D.Behaviour.Add(new BehaviourRec { CivilID = st.CivilID, Month = month, Subject = subject, Teacher = teacher?.CivilID, Results = results });
        return new { Status = "Success", Response = st.CivilID };
    }

    // ---------- homework ----------
    /// <summary>ClassName = "Level_ClassID"; a teacher sees their own assignments, with the class size and the number handed in.</summary>
    static object StaffHomeWork(Store s, Req r)
    {
        var c = s.ResolveClass(r["ClassName"], r["SubjectName"]);
        var u = Caller(s, r);
        int size = s.StudentsOf(c).Count();
        return Ok(s.D.Assignments.Where(a => c != null && a.Class == c.ClassID && (u?.Role != Roles.Teacher || a.Teacher == u.CivilID))
            .OrderByDescending(a => Store.Date(a.Due)).Select(a => (object)new
            {
                AssignmentSPWebGuid = "", AssignmentSPSiteGuid = "", AssignmentTitle = a.Title, AssignmentId = N(a.ID),
                AssignmentDueDate = Store.TryDate(a.Due)?.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                CountCompletedOrFinal = a.Submissions.Count, CountTotal = size,
            }).ToList());
    }

    // ---------- staff person, files and department ----------
    static object StaffInformation(Store s, Req r)
    {
        var u = Caller(s, r);
        if (u == null) return Ok(new List<object>());
        return Ok(new List<object> { new
        {
            Name = u.NameAr, ProfileImage = r.Url(u.Image), CivilId = u.CivilID, Year = Store.SchoolYear(), Dob = u.Dob ?? "",
            Department = s.DeptAr(u.Dept), Email = u.Email ?? "", Status = "على رأس العمل",
        } });
    }

    static List<object> MyDocuments(Store s, Req r)
    {
        string me = OwnerId(s, r);
        return s.D.Files.Where(f => f.Kind == "MyDocument" && f.Owner == me).OrderByDescending(f => N(f.ID))
            .Select(f => (object)new { Title = f.Title, FileLocation = r.Url(f.File), Modified = Store.Show(f.Date) }).ToList();
    }

    static object DeptWall(Store s, Req r) =>
        Ok(s.D.DeptWall.Where(p => Eq(p.Dept, r["SubjectName"])).OrderByDescending(p => Store.Date(p.Date)).ThenByDescending(p => N(p.ID)).Select(p =>
        {
            var a = s.UserByCivil(p.Author);
            return (object)new { Body = p.Body ?? "", PostedBy = a?.NameAr ?? "", PostedTime = Store.ShowTime(p.Date), UserImage = r.Url(a?.Image) };
        }).ToList());

    // ---------- uploads ----------
    /// <summary>Keeps the uploaded bytes under files/up/{id}/{name}; the title is the file name without its extension.</summary>
    static FileRec Save(Store s, Req r, string kind)
    {
        if (r.FileBytes == null) return null;
        string id = s.NewId(), name = Path.GetFileName((r.FileName ?? "").Trim('"', ' '));
        if (name == "") name = id + ".bin";
        string safe = new string(name.Select(ch => char.IsLetterOrDigit(ch) || ch == '.' || ch == '-' || ch == '_' ? ch : '_').ToArray());
        string path = "files/up/" + id + "/" + safe;
        s.Uploads[path] = r.FileBytes;
        return new FileRec { ID = id, Kind = kind, Title = Path.GetFileNameWithoutExtension(name), File = path, Date = Store.Now() };
    }

    static object UpdateProfilePicture(Store s, Req r)
    {
        var f = Save(s, r, "Profile");
        if (f == null) return Fail("No file part");
        var u = Caller(s, r);
        if (u != null) u.Image = f.File;
        return new { Status = "Success", Response = r.Url(f.File) };
    }

    /// <summary>MyDocument: CivilID's. ClassDocument/ClassPlan: ClassName "Level_ClassID". SubjectDocument: SubjectName. School files: the school's.</summary>
    static object Upload(Store s, Req r, string kind)
    {
        var f = Save(s, r, kind);
        if (f == null) return Fail("No file part");
        switch (kind)
        {
            case "MyDocument": f.Owner = OwnerId(s, r); break;
            case "ClassDocument": case "ClassPlan":
                var c = s.ResolveClass(r["ClassName"]);
                if (c == null) return Fail("Unknown ClassName " + r["ClassName"]);
                f.Class = c.ClassID; f.Subject = s.Subject(r["SubjectID"])?.En;
                break;
            case "SubjectDocument":
                var subj = s.Subject(r["SubjectName"]);
                if (subj == null) return Fail("Unknown SubjectName " + r["SubjectName"]);
                f.Subject = subj.En;
                break;
        }
        s.D.Files.Add(f);
        return new { Status = "Success", Response = r.Url(f.File) };
    }

    /// <summary>A teacher's assignment for ClassName "Level_ClassID" in the teacher's subject, due in a week; it appears in the class's homework.</summary>
    static object UploadAssignment(Store s, Req r)
    {
        var c = s.ResolveClass(r["ClassName"]);
        if (c == null) return Fail("Unknown ClassName " + r["ClassName"]);
        var f = Save(s, r, "Assignment");
        if (f == null) return Fail("No file part");
        var u = Caller(s, r);
        s.D.Assignments.Add(new AssignmentRec
        {
            ID = f.ID, Class = c.ClassID, Subject = s.Subject(u?.Dept)?.En ?? "", Teacher = u?.CivilID ?? Store.NormId(r["CivilID"]),
            Title = f.Title, File = f.File, Due = DateTime.Today.AddDays(7).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        });
        return new { Status = "Success", Response = r.Url(f.File) };
    }
}
