/*
 * Declares the HTTP contract for a school backend as a Refit interface: Refit builds the
 * implementing class at runtime, and each method becomes a POST to its quoted route, resolved
 * against the client's base address. Every call takes a Dictionary<string, object> that Refit
 * serializes as the JSON request body. Nothing here checks the keys or value types, so callers and
 * the server must agree on them for each route. The awaited Task yields the response body
 * deserialized into the named model type, or the raw text for the one Task<string> method. The
 * interface keeps no state, so anything a later call needs, such as an id from an earlier
 * response, must be put into its dictionary by the caller.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using MELVILIN.Models;
using MELVILIN.Models.Parent;
using MELVILIN.Models.Teacher;
using Refit;

namespace MELVILIN.Interfaces
{

    /// <summary>
    /// Because the attribute sits on the interface, Refit applies both headers to every method
    /// below. A route added here inherits them without needing its own Headers attribute.
    /// </summary>
    [Headers("Content-Type:application/json","Accept:application/json")]
    public interface ISchoolApi
    {
        /// <summary>
        /// Declared as Task&lt;string&gt;, so Refit hands back the response body unparsed and the
        /// caller must read or deserialize the text itself. A non-success status still surfaces as
        /// Refit's ApiException rather than as a string.
        /// </summary>
        [Post("/GetSchoolDetails")]
        Task<string> GetSchoolDetails([Body] Dictionary<string, object> data);

        /// <summary>
        /// Hits the same route as GetSchoolDetails, and both issue identical requests. C# cannot
        /// overload on return type alone, so this typed variant needs its own name; it deserializes
        /// the reply into LoginReturnTypeResponse instead of returning text.
        /// </summary>
        [Post("/GetSchoolDetails")]
        Task<LoginReturnTypeResponse> GetSchoolDetails2([Body] Dictionary<string, object> data);

        /// <summary>
        /// The URL is taken only from the quoted route, including its lowercase first letter, never
        /// from the method name. Renaming a method leaves the request unchanged, while editing the
        /// quoted string changes which endpoint is called.
        /// </summary>
        [Post("/getSchoolAnnouncements")]
        Task<SchoolAnnouncementsResponse> getSchoolAnnouncements([Body] Dictionary<string, object> data);

        [Post("/getSchoolActivities")]
        Task<SchoolActivitiesResponse> getSchoolActivities([Body] Dictionary<string, object> data);

        [Post("/GetSchoolDocuments")]
        Task<SchoolDocumentsResponse> GetSchoolDocuments([Body] Dictionary<string, object> data);

        /// <summary>
        /// Typed with the same model as GetSchoolDocuments, so whatever the server returns for a
        /// delete is read through that model.
        /// </summary>
        [Post("/DeleteSchoolDocuments")]
        Task<SchoolDocumentsResponse> DeleteSchoolDocuments([Body] Dictionary<string, object> data);

        [Post("/DeleteSchoolMoralValues")]
        Task<MoralValuesResponse> DeleteSchoolMoralValues([Body] Dictionary<string, object> data);

        /// <summary>
        /// The wall read, add and delete routes all share SchoolWallResponse, following the same
        /// pattern as the school documents pair above.
        /// </summary>
        [Post("/GetSchoolWall")]
        Task<SchoolWallResponse> GetSchoolWall([Body] Dictionary<string, object> data);

        [Post("/AddToSchoolWall")]
        Task<SchoolWallResponse> AddToSchoolWall([Body] Dictionary<string, object> data);

        [Post("/DeleteSchoolWall")]
        Task<SchoolWallResponse> DeleteSchoolWall([Body] Dictionary<string, object> data);

        /// <summary>
        /// Deserializes directly into SchoolAbout, the only model in this block not named as a
        /// Response type.
        /// </summary>
        [Post("/GetAboutSchool")]
        Task<SchoolAbout> GetAboutSchool([Body] Dictionary<string, object> data);

        [Post("/GetRecentUpdatedDetails")]
        Task<RecentUpdateResponse> GetRecentUpdatedDetails([Body] Dictionary<string, object> data);

        [Post("/GetStudentDetails")]
        Task<StudentDetailsResponse> GetStudentDetails([Body] Dictionary<string, object> data);

        /// <summary>
        /// Unlike GetSchoolDetails2, this one posts to its own separate route. It still shares
        /// StudentDetailsResponse with GetStudentDetails, so either can feed the same consumer.
        /// </summary>
        [Post("/GetStudentDetails2")]
        Task<StudentDetailsResponse> GetStudentDetails2([Body] Dictionary<string, object> data);

        /// <summary>
        /// Teacher details come back as StaffDetailsResponse, the same naming used by the staff
        /// routes further down.
        /// </summary>
        [Post("/GetTeacherDetails")]
        Task<StaffDetailsResponse> GetTeacherDetails([Body] Dictionary<string, object> data);

        [Post("/GetMoralValues")]
        Task<MoralValuesResponse> GetMoralValues([Body] Dictionary<string, object> data);

        [Post("/GetMyCollegues")]
        Task<MyColleguesResponse> GetMyCollegues([Body] Dictionary<string, object> data);

        [Post("/GetMyDocuments")]
        Task<MyDocumentsResponse> GetMyDocuments([Body] Dictionary<string, object> data);

        [Post("/DeleteMyDocument")]
        Task<MyDocumentsResponse> DeleteMyDocument([Body] Dictionary<string, object> data);

        [Post("/GetMyTeachers")]
        Task<MyTeachersResponse> GetMyTeachers([Body] Dictionary<string, object> data);

        [Post("/GetMyToDoList")]
        Task<MyToDoListResponse> GetMyToDoList([Body] Dictionary<string, object> data);

        [Post("/GetMyWorryList")]
        Task<MyWorryListResponse> GetMyWorryList([Body] Dictionary<string, object> data);

        [Post("/GetStudentAttendance")]
        Task<StudentAttendanceResponse> GetStudentAttendance([Body] Dictionary<string, object> data);

        [Post("/GetStudentBehavior")]
        Task<StudentBehaviorResponse> GetStudentBehavior([Body] Dictionary<string, object> data);

        /// <summary>
        /// Has its own model, StudentBehaviorNewResponse, separate from GetStudentBehavior's.
        /// Results from the two routes are not interchangeable without mapping.
        /// </summary>
        [Post("/GetStudentBehaviorNew")]
        Task<StudentBehaviorNewResponse> GetStudentBehaviorNew([Body] Dictionary<string, object> data);

        [Post("/GetStudentClasses")]
        Task<StudentClassesResponse> GetStudentClasses([Body] Dictionary<string, object> data);

        [Post("/GetStudentHomeWork")]
        Task<StudentHomeWorkResponse> GetStudentHomeWork([Body] Dictionary<string, object> data);

        [Post("/GetStudentInformation")]
        Task<StudentInformationResponse> GetStudentInformation([Body] Dictionary<string, object> data);

        [Post("/GetStudentPercentage")]
        Task<StudentPercentageResponse> GetStudentPercentage([Body] Dictionary<string, object> data);

        [Post("/GetStudentSubjects")]
        Task<StudentSubjectsResponse> GetStudentSubjects([Body] Dictionary<string, object> data);

        [Post("/GetStudentTimeTable")]
        Task<StudentTimeTableResponse> GetStudentTimeTable([Body] Dictionary<string, object> data);

        [Post("/GetClassActivities")]
        Task<ClassActivityResponse> GetClassActivities([Body] Dictionary<string, object> data);

        [Post("/GetClassAnnouncements")]
        Task<ClassAnnouncementsResponse> GetClassAnnouncements([Body] Dictionary<string, object> data);

        [Post("/GetClassExamCalendar")]
        Task<ClassExamCalendarResponse> GetClassExamCalendar([Body] Dictionary<string, object> data);

        [Post("/GetClassMoralValues")]
        Task<ClassMoralValuesResponse> GetClassMoralValues([Body] Dictionary<string, object> data);

        [Post("/GetClassWall")]
        Task<ClassWallResponse> GetClassWall([Body] Dictionary<string, object> data);

        [Post("/GetSubjectCalendar")]
        Task<SubjectCalendarResponse> GetSubjectCalendar([Body] Dictionary<string, object> data);

        [Post("/GetSubjectDocuments")]
        Task<SubjectDocumentsResponse> GetSubjectDocuments([Body] Dictionary<string, object> data);

        [Post("/GetSubjectImages")]
        Task<SubjectImagesResponse> GetSubjectImages([Body] Dictionary<string, object> data);

        [Post("/GetSubjectLinks")]
        Task<SubjectLinksResponse> GetSubjectLinks([Body] Dictionary<string, object> data);

        [Post("/GetSubjectPlans")]
        Task<SubjectPlansResponse> GetSubjectPlans([Body] Dictionary<string, object> data);

        [Post("/GetSubjectVideos")]
        Task<SubjectVideosResponse> GetSubjectVideos([Body] Dictionary<string, object> data);

        [Post("/GetSubjectWall")]
        Task<SubjectWallResponse> GetSubjectWall([Body] Dictionary<string, object> data);

        [Post("/GetSurvey")]
        Task<SurveyResponse> GetSurvey([Body] Dictionary<string, object> data);

        [Post("/GetTeacherBehavior")]
        Task<BehaviorTeacherResponse> GetTeacherBehavior([Body] Dictionary<string, object> data);

        /// <summary>
        /// Shares BehaviorTeacherResponse with GetTeacherBehavior. The two differ only in path and
        /// in which keys the caller places in the dictionary.
        /// </summary>
        [Post("/GetTeacherBehaviorByStudentCivilID")]
        Task<BehaviorTeacherResponse> GetTeacherBehaviorByStudentCivilID([Body] Dictionary<string, object> data);

        /// <summary>
        /// Returns HomeWorkTeacherResponse, a different model from the StudentHomeWorkResponse used
        /// by GetStudentHomeWork.
        /// </summary>
        [Post("/GetStaffHomeWorkByClassName")]
        Task<HomeWorkTeacherResponse> GetStaffHomeWorkByClassName([Body] Dictionary<string, object> data);

        [Post("/GetTeacherSubjects")]
        Task<TeacherSubjectsResponse> GetTeacherSubjects([Body] Dictionary<string, object> data);

        [Post("/GetWorryCategory")]
        Task<WorryCategoryResponse> GetWorryCategory([Body] Dictionary<string, object> data);

        [Post("/GetWorryList")]
        Task<WorryListResponse> GetWorryList([Body] Dictionary<string, object> data);

        /// <summary>
        /// This and the next nine notification routes all use NotificationListResponse, whether
        /// they list, count, mark as read, mark as pushed or add. Student and parent variants are
        /// separate routes with the same model, so callers read only the members each route fills.
        /// </summary>
        [Post("/GetStudentNotification")]
        Task<NotificationListResponse> GetStudentNotification([Body] Dictionary<string, object> data);

        [Post("/GetParentNotificationNewCount")]
        Task<NotificationListResponse> GetParentNotificationNewCount([Body] Dictionary<string, object> data);

        [Post("/GetStudentNotificationNewLocalNotification")]
        Task<NotificationListResponse> GetStudentNotificationNewLocalNotification([Body] Dictionary<string, object> data);

        [Post("/GetStudentNotificationNewLocalNotificationparent")]
        Task<NotificationListResponse> GetStudentNotificationNewLocalNotificationparent([Body] Dictionary<string, object> data);

        /// <summary>
        /// The Set routes change state on the server, so repeating a call after a timeout sends the
        /// same update again.
        /// </summary>
        [Post("/SetStudentNotificationRead")]
        Task<NotificationListResponse> SetStudentNotificationRead([Body] Dictionary<string, object> data);

        [Post("/SetParentNotificationRead")]
        Task<NotificationListResponse> SetParentNotificationRead([Body] Dictionary<string, object> data);

        [Post("/SetStudentNotificationLocalPushed")]
        Task<NotificationListResponse> SetStudentNotificationLocalPushed([Body] Dictionary<string, object> data);

        [Post("/SetParentNotificationLocalPushed")]
        Task<NotificationListResponse> SetParentNotificationLocalPushed([Body] Dictionary<string, object> data);

        [Post("/AddStudentNotification")]
        Task<NotificationListResponse> AddStudentNotification([Body] Dictionary<string, object> data);

        [Post("/GetStudentNotificationNewCount")]
        Task<NotificationListResponse> GetStudentNotificationNewCount([Body] Dictionary<string, object> data);

        [Post("/GetSubjectTeachersTimeTableForStudent")]
        Task<SubjectTeachersTimeTableForStudentResponse> GetSubjectTeachersTimeTableForStudent([Body] Dictionary<string, object> data);

        [Post("/GetSchoolPageData")]
        Task<SchoolPageDataResponse> GetSchoolPageData([Body] Dictionary<string, object> data);

        /// <summary>
        /// Write routes typed APIResponse are read through the shared generic model rather than a
        /// route-specific one. To see the updated list, a caller issues the matching Get route,
        /// such as GetMyWorryList or GetWorryList.
        /// </summary>
        [Post("/AddWorryList")]
        Task<APIResponse> AddWorryList([Body] Dictionary<string, object> data);

        [Post("/EditWorryList")]
        Task<APIResponse> EditWorryList([Body] Dictionary<string, object> data);

        [Post("/AddBehaviour")]
        Task<APIResponse> AddBehaviour([Body] Dictionary<string, object> data);

        [Post("/AddWorryListForStaff")]
        Task<APIResponse> AddWorryListForStaff([Body] Dictionary<string, object> data);

        [Post("/AddTodoList")]
        Task<APIResponse> AddTodoList([Body] Dictionary<string, object> data);

        [Post("/AddTodoListbyStaff")]
        Task<APIResponse> AddTodoListbyStaff([Body] Dictionary<string, object> data);

        /// <summary>
        /// Has its own StudentTasksHomeWorkDataResponse model, separate from both homework models
        /// above.
        /// </summary>
        [Post("/GetStudentTasksHomeWorkData")]
        Task<StudentTasksHomeWorkDataResponse> GetStudentTasksHomeWorkData([Body] Dictionary<string, object> data);

        [Post("/DeleteTodoListItem")]
        Task<APIResponse> DeleteTodoListItem([Body] Dictionary<string, object> data);

        [Post("/GetNewSurvey")]
        Task<NewSurveyResponse> GetNewSurvey([Body] Dictionary<string, object> data);

        /// <summary>
        /// Pairs with GetNewSurvey, with NewSurveyResponse for reading and APIResponse for
        /// submitting. The quoted path is sent exactly as written.
        /// </summary>
        [Post("/AddNewSuveryAnswer")]
        Task<APIResponse>AddNewSuveryAnswer([Body] Dictionary<string, object> data);

        /// <summary>
        /// Typed ClassExamCalendarResponse, like GetClassExamCalendar and the teacher and
        /// top-management calendar reads below. GetAllExamCalendar instead uses
        /// AllExamCalendarResponse.
        /// </summary>
        [Post("/DeleteAllExamCalendarForTeacher")]
        Task<ClassExamCalendarResponse> DeleteAllExamCalendarForTeacher([Body] Dictionary<string, object> data);

        [Post("/GetAllExamCalendar")]
        Task<AllExamCalendarResponse> GetAllExamCalendar([Body] Dictionary<string, object> data);

        [Post("/GetStaffAnnouncements")]
        Task<SchoolAnnouncementsResponse> GetStaffAnnouncements([Body] Dictionary<string, object> data);

        [Post("/GetTeacherClasses")]
        Task<TeacherClassResponse> GetTeacherClasses([Body] Dictionary<string, object> data);

        /// <summary>
        /// Subject and class lists for the whole school reuse TeacherClassResponse from
        /// GetTeacherClasses, so one model carries all three lists.
        /// </summary>
        [Post("/GetAllSchoolSubjects")]
        Task<TeacherClassResponse> GetAllSchoolSubjects([Body] Dictionary<string, object> data);

        [Post("/GetAllSchoolClasses")]
        Task<TeacherClassResponse> GetAllSchoolClasses([Body] Dictionary<string, object> data);

        /// <summary>
        /// Both student-list routes share MyClassStudentsResponse and differ only in path and
        /// dictionary contents.
        /// </summary>
        [Post("/GetMyClassStudents")]
        Task<MyClassStudentsResponse> GetMyClassStudents([Body] Dictionary<string, object> data);
        [Post("/GetAllStudentsForTeacher")]
        Task<MyClassStudentsResponse> GetAllStudentsForTeacher([Body] Dictionary<string, object> data);
        [Post("/GetSubjectAnnouncements")]
        Task<SchoolAnnouncementsResponse> GetSubjectAnnouncements([Body] Dictionary<string, object> data);

        /// <summary>
        /// Adds and deletes for department and school announcements are typed
        /// SchoolAnnouncementsResponse. This is the same model that getSchoolAnnouncements,
        /// GetStaffAnnouncements and GetSubjectAnnouncements return.
        /// </summary>
        [Post("/AddDeparmtmentAnnouncemnet")]
        Task<SchoolAnnouncementsResponse> AddDeparmtmentAnnouncemnet([Body] Dictionary<string, object> data);

        [Post("/AddSchoolAnnouncemnet")]
        Task<SchoolAnnouncementsResponse> AddSchoolAnnouncemnet([Body] Dictionary<string, object> data);

        [Post("/DeleteDeparmtmentAnnouncemnet")]
        Task<SchoolAnnouncementsResponse> DeleteDeparmtmentAnnouncemnet([Body] Dictionary<string, object> data);

        [Post("/DeleteSchoolAnnouncemnet")]
        Task<SchoolAnnouncementsResponse> DeleteSchoolAnnouncemnet([Body] Dictionary<string, object> data);

        [Post("/GetTeacherTimeTable")]
        Task<TeacherTimeTableResponse> GetTeacherTimeTable([Body] Dictionary<string, object> data);

        /// <summary>
        /// Shares TeacherTimeTableResponse with GetTeacherTimeTable above.
        /// </summary>
        [Post("/GetTopMangTimeTable")]
        Task<TeacherTimeTableResponse> GetTopMangTimeTable([Body] Dictionary<string, object> data);

        [Post("/GetClassDocuments")]
        Task<ClassDocumentResponse> GetClassDocuments([Body] Dictionary<string, object> data);

        [Post("/GetClassStudyPlan")]
        Task<ClassStudyPlanResponse> GetClassStudyPlan([Body] Dictionary<string, object> data);

        /// <summary>
        /// Each delete here reuses the model of its matching Get route: ClassDocumentResponse for
        /// documents and ClassStudyPlanResponse for study plans.
        /// </summary>
        [Post("/DeleteClassDocuments")]
        Task<ClassDocumentResponse> DeleteClassDocuments([Body] Dictionary<string, object> data);

        [Post("/DeleteClassStudyPlan")]
        Task<ClassStudyPlanResponse> DeleteClassStudyPlan([Body] Dictionary<string, object> data);

        [Post("/GetAllExamCalendarForTeacher")]
        Task<ClassExamCalendarResponse> GetAllExamCalendarForTeacher([Body] Dictionary<string, object> data);

        [Post("/GetAllExamCalendarForTopMang")]
        Task<ClassExamCalendarResponse> GetAllExamCalendarForTopMang([Body] Dictionary<string, object> data);

        /// <summary>
        /// Adding and deleting a behavior grade both return APIResponse. GetBehaviorCategory and
        /// GetBehaviorItems in between use their own models.
        /// </summary>
        [Post("/AddStudentBehaviorGrade")]
        Task<APIResponse> AddStudentBehaviorGrade([Body] Dictionary<string, object> data);

        [Post("/GetMonthsDT")]
        Task<MonthsResponse> GetMonthsDT([Body] Dictionary<string, object> data);

        [Post("/GetBehaviorCategory")]
        Task<BehaviorCategoryResponse> GetBehaviorCategory([Body] Dictionary<string, object> data);

        [Post("/GetBehaviorItems")]
        Task<BehaviorItemResponse> GetBehaviorItems([Body] Dictionary<string, object> data);

        [Post("/DeleteStudentBehaviorGrade")]
        Task<APIResponse> DeleteStudentBehaviorGrade([Body] Dictionary<string, object> data);

        /// <summary>
        /// Typed APIResponse, so whatever the server sends is parsed as JSON into that model. Refit
        /// returns an unparsed stream only for Stream, HttpContent or HttpResponseMessage return
        /// types.
        /// </summary>
        [Post("/GetStaffPhoto")]
        Task<APIResponse> GetStaffPhoto([Body] Dictionary<string, object> data);

        /// <summary>
        /// Returns StaffPersonalInformationResponse, a different model from the
        /// StaffDetailsResponse used by GetTeacherDetails.
        /// </summary>
        [Post("/GetStaffInformation")]
        Task<StaffPersonalInformationResponse> GetStaffInformation([Body] Dictionary<string, object> data);

        /// <summary>
        /// The subject department routes reuse ClassDocumentResponse and ClassWallResponse, the
        /// class-level models for documents and walls.
        /// </summary>
        [Post("/GetSubjectDepartmentDocuments")]
        Task<ClassDocumentResponse> GetSubjectDepartmentDocuments([Body] Dictionary<string, object> data);

        [Post("/GetSubjectDepartmentWall")]
        Task<ClassWallResponse> GetSubjectDepartmentWall([Body] Dictionary<string, object> data);

        /// <summary>
        /// Typed APIResponse like the other writes. The new entry is seen only through the exam
        /// calendar read routes above.
        /// </summary>
        [Post("/AddExamCalendarForClass")]
        Task<APIResponse> AddExamCalendarForClass([Body] Dictionary<string, object> data);

        /// <summary>
        /// Both parent routes share My_Parent_Student_Response. They differ only in path and in
        /// which keys the caller puts into the dictionary.
        /// </summary>
        [Post("/GetParentChilds")]
        Task<My_Parent_Student_Response> GetParentChilds([Body] Dictionary<string, object> data);

        [Post("/GetParentChildsByChildidAndParent")]
        Task<My_Parent_Student_Response> GetParentChildsByChildidAndParent([Body] Dictionary<string, object> data);

    }
}
