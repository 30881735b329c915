/*
 * Declares the HTTP contract for the school-detail service as a Refit interface. Refit generates a
 * client from it that turns each method call into a POST request under /api/SchoolDetail/. Every
 * method takes one Dictionary<string, object>, which is sent as an
 * application/x-www-form-urlencoded body with each entry becoming one form field. GetSchoolDetails
 * returns the raw response text. Every other method deserializes the JSON reply into the model
 * type named in its Task. The interface holds no state, so any order or dependency between calls
 * is the business of the callers and the server.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MELVILIN.Models;
using MELVILIN.Models.Parent;
using Refit;
using MELVILIN.Models.Teacher;

namespace MELVILIN.Interfaces
{
    /// <summary>
    /// Has no access modifier, so it is internal to its assembly. Refit takes each route from the
    /// Post attribute, resolved against the base address the client is built with. Method names
    /// never reach the wire: renaming a method leaves the request unchanged, while editing a route
    /// string changes which endpoint is called. With a non-success status code, Refit throws
    /// ApiException instead of returning a value.
    /// </summary>
    interface ISchoolApi
    {
        /// <summary>
        /// Task&lt;string&gt; makes Refit skip deserialization and hand back the body text
        /// unchanged, so callers parse it themselves. Entries are written as key=value pairs joined
        /// by &amp;, with the values percent-encoded. For example, the entries a=5 and b=7 are sent
        /// as a=5&amp;b=7.
        /// </summary>
        [Post("/api/SchoolDetail/GetSchoolDetails")]
        Task<string> GetSchoolDetails([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        /// <summary>
        /// Uses the same route prefix as GetSchoolDetails but returns a typed result. The reply is
        /// deserialized into LoginReturnTypeResponse, so any member the JSON lacks keeps its
        /// default value instead of raising an error.
        /// </summary>
        [Post("/api/SchoolDetail/GetSchoolDetails2")]
        Task<LoginReturnTypeResponse> GetSchoolDetails2([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        /// <summary>
        /// The lowercase name has no effect on the request; only the attribute path is used. The
        /// Get/get casing differs from most members, so callers must use the name exactly as
        /// written here.
        /// </summary>
        [Post("/api/SchoolDetail/GetSchoolAnnouncements")]
        Task<SchoolAnnouncementsResponse> getSchoolAnnouncements([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetSchoolActivities")]
        Task<SchoolActivitiesResponse> getSchoolActivities([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        /// <summary>
        /// GetSchoolDocuments and DeleteSchoolDocuments return the same SchoolDocumentsResponse
        /// shape, so one handler can read the result of either call.
        /// </summary>
        [Post("/api/SchoolDetail/GetSchoolDocuments")]
        Task<SchoolDocumentsResponse> GetSchoolDocuments([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        [Post("/api/SchoolDetail/DeleteSchoolDocuments")]
        Task<SchoolDocumentsResponse> DeleteSchoolDocuments([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        /// <summary>
        /// Returns MoralValuesResponse, the same model GetMoralValues uses, so a delete result has
        /// the same structure as a fetch result.
        /// </summary>
        [Post("/api/SchoolDetail/DeleteSchoolMoralValues")]
        Task<MoralValuesResponse> DeleteSchoolMoralValues([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        /// <summary>
        /// The three wall routes (get, add, delete) all deserialize into SchoolWallResponse. A
        /// change to that model affects all three calls at once.
        /// </summary>
        [Post("/api/SchoolDetail/GetSchoolWall")]
        Task<SchoolWallResponse> GetSchoolWall([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        [Post("/api/SchoolDetail/AddToSchoolWall")]
        Task<SchoolWallResponse> AddToSchoolWall([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        [Post("/api/SchoolDetail/DeleteSchoolWall")]
        Task<SchoolWallResponse> DeleteSchoolWall([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        /// <summary>
        /// Returns SchoolAbout directly rather than a ...Response type, so this route's JSON must
        /// map onto that model's members.
        /// </summary>
        [Post("/api/SchoolDetail/GetAboutSchool")]
        Task<SchoolAbout> GetAboutSchool([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetRecentUpdatedDetails")]
        Task<RecentUpdateResponse> GetRecentUpdatedDetails([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        
        
        /// <summary>
        /// GetStudentDetails and GetStudentDetails2 call different routes but share
        /// StudentDetailsResponse. A model change has to fit the JSON of both routes.
        /// </summary>
        [Post("/api/SchoolDetail/GetStudentDetails")]
        Task<StudentDetailsResponse> GetStudentDetails([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetStudentDetails2")]
        Task<StudentDetailsResponse> GetStudentDetails2([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        /// <summary>
        /// Teacher details are read into StaffDetailsResponse, not a teacher-named type.
        /// </summary>
        [Post("/api/SchoolDetail/GetTeacherDetails")]
        Task<StaffDetailsResponse> GetTeacherDetails([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetMoralValues")]
        Task<MoralValuesResponse> GetMoralValues([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetMyCollegues")]
        Task<MyColleguesResponse> GetMyCollegues([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        /// <summary>
        /// GetMyDocuments and DeleteMyDocument both return MyDocumentsResponse, so a caller can
        /// handle both results the same way.
        /// </summary>
        [Post("/api/SchoolDetail/GetMyDocuments")]
        Task<MyDocumentsResponse> GetMyDocuments([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        [Post("/api/SchoolDetail/DeleteMyDocument")]
        Task<MyDocumentsResponse> DeleteMyDocument([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetMyTeachers")]
        Task<MyTeachersResponse> GetMyTeachers([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        /// <summary>
        /// The personal to-do and worry lists each have their own model. The writes to these lists
        /// further down return the generic APIResponse.
        /// </summary>
        [Post("/api/SchoolDetail/GetMyToDoList")]
        Task<MyToDoListResponse> GetMyToDoList([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetMyWorryList")]
        Task<MyWorryListResponse> GetMyWorryList([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        
        /// <summary>
        /// From here on, many return types are written with the full MELVILIN.Models prefix. This
        /// pins the type to that namespace regardless of what the Parent and Teacher usings above
        /// bring in.
        /// </summary>
        [Post("/api/SchoolDetail/GetStudentAttendance")]
        Task<MELVILIN.Models.StudentAttendanceResponse> GetStudentAttendance([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetStudentBehavior")]
        Task<MELVILIN.Models.StudentBehaviorResponse> GetStudentBehavior([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);

        /// <summary>
        /// A separate route with its own model, StudentBehaviorNewResponse. Its result can't be
        /// passed where a StudentBehaviorResponse from GetStudentBehavior is expected.
        /// </summary>
        [Post("/api/SchoolDetail/GetStudentBehaviorNew")]
        Task<MELVILIN.Models.StudentBehaviorNewResponse> GetStudentBehaviorNew([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);

        [Post("/api/SchoolDetail/GetStudentClasses")]
        Task<MELVILIN.Models.StudentClassesResponse> GetStudentClasses([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetStudentHomeWork")]
        Task<MELVILIN.Models.StudentHomeWorkResponse> GetStudentHomeWork([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetStudentInformation")]
        Task<MELVILIN.Models.StudentInformationResponse> GetStudentInformation([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetStudentPercentage")]
        Task<MELVILIN.Models.StudentPercentageResponse> GetStudentPercentage([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetStudentSubjects")]
        Task<MELVILIN.Models.StudentSubjectsResponse> GetStudentSubjects([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetStudentTimeTable")]
        Task<MELVILIN.Models.StudentTimeTableResponse> GetStudentTimeTable([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        /// <summary>
        /// The class-level routes (activities, announcements, exam calendar, moral values, wall)
        /// each deserialize into their own Class... model.
        /// </summary>
        [Post("/api/SchoolDetail/GetClassActivities")]
        Task<MELVILIN.Models.ClassActivityResponse> GetClassActivities([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetClassAnnouncements")]
        Task<MELVILIN.Models.ClassAnnouncementsResponse> GetClassAnnouncements([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetClassExamCalendar")]
        Task<MELVILIN.Models.ClassExamCalendarResponse> GetClassExamCalendar([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        
        [Post("/api/SchoolDetail/GetClassMoralValues")]
        Task<MELVILIN.Models.ClassMoralValuesResponse> GetClassMoralValues([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetClassWall")]
        Task<MELVILIN.Models.ClassWallResponse> GetClassWall([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        /// <summary>
        /// The subject-level routes each have a dedicated Subject... model; none of them share a
        /// type with another route in this group.
        /// </summary>
        [Post("/api/SchoolDetail/GetSubjectCalendar")]
        Task<MELVILIN.Models.SubjectCalendarResponse> GetSubjectCalendar([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetSubjectDocuments")]
        Task<MELVILIN.Models.SubjectDocumentsResponse> GetSubjectDocuments([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetSubjectImages")]
        Task<MELVILIN.Models.SubjectImagesResponse> GetSubjectImages([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetSubjectLinks")]
        Task<MELVILIN.Models.SubjectLinksResponse> GetSubjectLinks([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetSubjectPlans")]
        Task<MELVILIN.Models.SubjectPlansResponse> GetSubjectPlans([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetSubjectVideos")]
        Task<MELVILIN.Models.SubjectVideosResponse> GetSubjectVideos([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetSubjectWall")]
        Task<MELVILIN.Models.SubjectWallResponse> GetSubjectWall([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        
        /// <summary>
        /// GetSurvey reads into SurveyResponse, while GetNewSurvey further down reads into
        /// NewSurveyResponse. The two survey models are distinct types.
        /// </summary>
        [Post("/api/SchoolDetail/GetSurvey")]
        Task<MELVILIN.Models.SurveyResponse> GetSurvey([Body(BodySerializationMethod.UrlEncoded)]
               Dictionary<string, object> data);
        /// <summary>
        /// Both teacher-behaviour queries deserialize into BehaviorTeacherResponse. The second one
        /// filters by a student field supplied in the form data.
        /// </summary>
        [Post("/api/SchoolDetail/GetTeacherBehavior")]
        Task<MELVILIN.Models.BehaviorTeacherResponse> GetTeacherBehavior([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetTeacherBehaviorByStudentCivilID")]
        Task<MELVILIN.Models.BehaviorTeacherResponse> GetTeacherBehaviorByStudentCivilID([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetStaffHomeWorkByClassName")]
        Task<MELVILIN.Models.HomeWorkTeacherResponse> GetStaffHomeWorkByClassName([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetTeacherSubjects")]
        Task<MELVILIN.Models.TeacherSubjectsResponse> GetTeacherSubjects([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        /// <summary>
        /// Worry categories and the worry list are fetched separately, each with its own model.
        /// </summary>
        [Post("/api/SchoolDetail/GetWorryCategory")]
        Task<MELVILIN.Models.WorryCategoryResponse> GetWorryCategory([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetWorryList")]
        Task<MELVILIN.Models.WorryListResponse> GetWorryList([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        
        /// <summary>
        /// Every notification route, including the count queries and the read and pushed markers,
        /// returns NotificationListResponse. Callers of the count and set routes therefore read
        /// their result from that list model. The parameter list starting on the next line is only
        /// layout.
        /// </summary>
        [Post("/api/SchoolDetail/GetStudentNotification")]
        Task<NotificationListResponse> GetStudentNotification
               ([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        /// <summary>
        /// Uses the Parent variant of the notification routes. Student and parent notifications are
        /// served by separate, parallel endpoints.
        /// </summary>
        [Post("/api/SchoolDetail/GetParentNotificationNewCount")]
        Task<NotificationListResponse> GetParentNotificationNewCount
               ([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        /// <summary>
        /// The two local-notification fetches differ only by the trailing "parent" in the route and
        /// method name. That spelling must be kept as is, because the path string is the exact
        /// address that is called.
        /// </summary>
        [Post("/api/SchoolDetail/GetStudentNotificationNewLocalNotification")]
        Task<NotificationListResponse> GetStudentNotificationNewLocalNotification
               ([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetStudentNotificationNewLocalNotificationparent")]
        Task<NotificationListResponse> GetStudentNotificationNewLocalNotificationparent
       ([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        /// <summary>
        /// Marks notifications as read through a POST with form fields. Its reply is still parsed
        /// as NotificationListResponse.
        /// </summary>
        [Post("/api/SchoolDetail/SetStudentNotificationRead")]
        Task<NotificationListResponse> SetStudentNotificationRead
               ([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        [Post("/api/SchoolDetail/SetParentNotificationRead")]
        Task<NotificationListResponse> SetParentNotificationRead
               ([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        /// <summary>
        /// The student and parent LocalPushed routes mirror the read-marking pair above, one for
        /// each audience.
        /// </summary>
        [Post("/api/SchoolDetail/SetStudentNotificationLocalPushed")]
        Task<NotificationListResponse> SetStudentNotificationLocalPushed
               ([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        [Post("/api/SchoolDetail/SetParentNotificationLocalPushed")]
        Task<NotificationListResponse> SetParentNotificationLocalPushed
       ([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        /// <summary>
        /// Adds a notification and returns the same list model as the fetch calls.
        /// </summary>
        [Post("/api/SchoolDetail/AddStudentNotification")]
        Task<NotificationListResponse> AddStudentNotification
      ([Body(BodySerializationMethod.UrlEncoded)]
              Dictionary<string, object> data);

        [Post("/api/SchoolDetail/GetStudentNotificationNewCount")]
        Task<NotificationListResponse> GetStudentNotificationNewCount
               ([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);


        /// <summary>
        /// Returns SubjectTeachersTimeTableForStudentResponse, a model separate from the student
        /// and teacher timetables.
        /// </summary>
        [Post("/api/SchoolDetail/GetSubjectTeachersTimeTableForStudent")]
        Task<SubjectTeachersTimeTableForStudentResponse> GetSubjectTeachersTimeTableForStudent([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);


        /// <summary>
        /// Fetches page data for the school into SchoolPageDataResponse.
        /// </summary>
        [Post("/api/SchoolDetail/GetSchoolPageData")]
        Task<SchoolPageDataResponse> GetSchoolPageData(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);

        /// <summary>
        /// Write operations from here on mostly return the shared APIResponse type rather than a
        /// route-specific model. Callers can use one result check for all of them.
        /// </summary>
        [Post("/api/SchoolDetail/AddWorryList")]
        Task<APIResponse> AddWorryList(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);

        /// <summary>
        /// Edits a worry-list entry. The form entries carry whatever identifies the entry being
        /// edited; the interface does not fix which keys are needed.
        /// </summary>
        [Post("/api/SchoolDetail/EditWorryList")]
        Task<APIResponse> EditWorryList(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);

        /// <summary>
        /// The spelling Behaviour here differs from Behavior in other names. Each route string must
        /// stay as written, because it is the exact address called.
        /// </summary>
        [Post("/api/SchoolDetail/AddBehaviour")]
        Task<APIResponse> AddBehaviour(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);
        /// <summary>
        /// A staff-side counterpart of AddWorryList, posted to its own route.
        /// </summary>
        [Post("/api/SchoolDetail/AddWorryListForStaff")]
        Task<APIResponse> AddWorryListForStaff(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);

        /// <summary>
        /// Adds a to-do item; the staff variant below posts to a separate route.
        /// </summary>
        [Post("/api/SchoolDetail/AddTodoList")]
        Task<APIResponse> AddTodoList(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);
        // To-do list by staff
        [Post("/api/SchoolDetail/AddTodoListbyStaff")]
        Task<APIResponse> AddTodoListbyStaff(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);

        /// <summary>
        /// Combined tasks and homework data for a student, returned as
        /// StudentTasksHomeWorkDataResponse.
        /// </summary>
        [Post("/api/SchoolDetail/GetStudentTasksHomeWorkData")]
        Task<StudentTasksHomeWorkDataResponse> GetStudentTasksHomeWorkData(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);
        /// <summary>
        /// Deletes a to-do item and returns APIResponse rather than a refreshed list.
        /// </summary>
        [Post("/api/SchoolDetail/DeleteTodoListItem")]
        Task<APIResponse> DeleteTodoListItem(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);

        /// <summary>
        /// Survey questions for the newer survey flow. Answers are posted back with
        /// AddNewSuveryAnswer.
        /// </summary>
        [Post("/api/SchoolDetail/GetNewSurvey")]
        Task<NewSurveyResponse> GetNewSurvey(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);

        /// <summary>
        /// The method name matches the route spelling. Changing either one alone breaks the link
        /// between caller code and the endpoint.
        /// </summary>
        [Post("/api/SchoolDetail/AddNewSuveryAnswer")]
        Task<APIResponse> AddNewSuveryAnswer(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);

        // Exam calendar - teacher scope
        [Post("/api/SchoolDetail/DeleteAllExamCalendarForTeacher")]
        Task<ClassExamCalendarResponse> DeleteAllExamCalendarForTeacher([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);

            /// <summary>
            /// Returns AllExamCalendarResponse. The teacher and top-management exam-calendar routes
            /// and DeleteAllExamCalendarForTeacher use ClassExamCalendarResponse instead.
            /// </summary>
            [Post("/api/SchoolDetail/GetAllExamCalendar")]
        Task<AllExamCalendarResponse> GetAllExamCalendar([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);

        // Staff scope
        [Post("/api/SchoolDetail/GetStaffAnnouncements")]
        Task<SchoolAnnouncementsResponse> GetStaffAnnouncements([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        // Staff
        [Post("/api/SchoolDetail/GetTeacherClasses")]
        Task<TeacherClassResponse> GetTeacherClasses([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);

        /// <summary>
        /// GetAllSchoolSubjects and GetAllSchoolClasses both reuse TeacherClassResponse. Subject
        /// and class lists therefore come back in the same shape as a teacher's classes.
        /// </summary>
        [Post("/api/SchoolDetail/GetAllSchoolSubjects")]
        Task<TeacherClassResponse> GetAllSchoolSubjects([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);

        [Post("/api/SchoolDetail/GetAllSchoolClasses")]
        Task<TeacherClassResponse> GetAllSchoolClasses([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);

        /// <summary>
        /// GetMyClassStudents and GetAllStudentsForTeacher share MyClassStudentsResponse. They
        /// differ only in route and in the form fields the caller sends.
        /// </summary>
        [Post("/api/SchoolDetail/GetMyClassStudents")]
        Task<MyClassStudentsResponse> GetMyClassStudents([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);

        [Post("/api/SchoolDetail/GetAllStudentsForTeacher")]
        Task<MyClassStudentsResponse> GetAllStudentsForTeacher([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);

        /// <summary>
        /// The subject, department and school announcement routes, including their add and delete
        /// operations, all return SchoolAnnouncementsResponse.
        /// </summary>
        [Post("/api/SchoolDetail/GetSubjectAnnouncements")]
        Task<SchoolAnnouncementsResponse> GetSubjectAnnouncements([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        /// <summary>
        /// The misspelled path and method name must stay exactly as written, because the route
        /// string is the address that is called.
        /// </summary>
        [Post("/api/SchoolDetail/AddDeparmtmentAnnouncemnet")]
        Task<SchoolAnnouncementsResponse> AddDeparmtmentAnnouncemnet([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        [Post("/api/SchoolDetail/AddSchoolAnnouncemnet")]
        Task<SchoolAnnouncementsResponse> AddSchoolAnnouncemnet([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        /// <summary>
        /// The delete routes for department and school announcements mirror their add routes, with
        /// the same spelling and the same result model.
        /// </summary>
        [Post("/api/SchoolDetail/DeleteDeparmtmentAnnouncemnet")]
        Task<SchoolAnnouncementsResponse> DeleteDeparmtmentAnnouncemnet([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        [Post("/api/SchoolDetail/DeleteSchoolAnnouncemnet")]
        Task<SchoolAnnouncementsResponse> DeleteSchoolAnnouncemnet([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        [Post("/api/SchoolDetail/GetTeacherTimeTable")]
        Task<TeacherTimeTableResponse> GetTeacherTimeTable([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        /// <summary>
        /// Top-management timetables reuse TeacherTimeTableResponse, so both timetable routes share
        /// one model.
        /// </summary>
        [Post("/api/SchoolDetail/GetTopMangTimeTable")]
        Task<TeacherTimeTableResponse> GetTopMangTimeTable([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);

        /// <summary>
        /// Class documents and class study plans each have a model that their delete routes return
        /// as well.
        /// </summary>
        [Post("/api/SchoolDetail/GetClassDocuments")]
        Task<ClassDocumentResponse> GetClassDocuments([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        [Post("/api/SchoolDetail/GetClassStudyPlan")]
        Task<ClassStudyPlanResponse> GetClassStudyPlan([Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);
        [Post("/api/SchoolDetail/DeleteClassDocuments")]
        Task<ClassDocumentResponse> DeleteClassDocuments([Body(BodySerializationMethod.UrlEncoded)]
               Dictionary<string, object> data);
        [Post("/api/SchoolDetail/DeleteClassStudyPlan")]
        Task<ClassStudyPlanResponse> DeleteClassStudyPlan([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);


        /// <summary>
        /// The teacher and top-management exam-calendar routes share ClassExamCalendarResponse with
        /// the class-level calendar.
        /// </summary>
        [Post("/api/SchoolDetail/GetAllExamCalendarForTeacher")]
        Task<ClassExamCalendarResponse> GetAllExamCalendarForTeacher([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);
        [Post("/api/SchoolDetail/GetAllExamCalendarForTopMang")]
        Task<ClassExamCalendarResponse> GetAllExamCalendarForTopMang([Body(BodySerializationMethod.UrlEncoded)]
       Dictionary<string, object> data);

        /// <summary>
        /// Adds a behaviour grade. It pairs with DeleteStudentBehaviorGrade below, and both return
        /// APIResponse.
        /// </summary>
        [Post("/api/SchoolDetail/AddStudentBehaviorGrade")]
        Task<APIResponse> AddStudentBehaviorGrade(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);

        // Staff attendance
        [Post("/api/SchoolDetail/GetMonthsDT")]
        Task<MonthsResponse> GetMonthsDT([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        // Staff behavior
        [Post("/api/SchoolDetail/GetBehaviorCategory")]
        Task<BehaviorCategoryResponse> GetBehaviorCategory([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        /// <summary>
        /// Behaviour items are fetched separately from categories into BehaviorItemResponse. Any
        /// link between an item and its category comes from the form fields the caller sends.
        /// </summary>
        [Post("/api/SchoolDetail/GetBehaviorItems")]
        Task<BehaviorItemResponse> GetBehaviorItems([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);
        /// <summary>
        /// Removes a behaviour grade. The form fields identify which grade; the interface sets no
        /// key names.
        /// </summary>
        [Post("/api/SchoolDetail/DeleteStudentBehaviorGrade")]
        Task<APIResponse> DeleteStudentBehaviorGrade(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);

        // Staff profile
        [Post("/api/SchoolDetail/GetStaffPhoto")]
        Task<APIResponse> GetStaffPhoto([Body(BodySerializationMethod.UrlEncoded)]
               Dictionary<string, object> data);
        /// <summary>
        /// Personal staff details are returned as StaffPersonalInformationResponse. The staff photo
        /// route above returns only the generic APIResponse.
        /// </summary>
        [Post("/api/SchoolDetail/GetStaffInformation")]
        Task<StaffPersonalInformationResponse> GetStaffInformation(
               [Body(BodySerializationMethod.UrlEncoded)]
                        Dictionary<string, object> data);

        /// <summary>
        /// Department documents and the department wall reuse the class-level models
        /// ClassDocumentResponse and ClassWallResponse.
        /// </summary>
        [Post("/api/SchoolDetail/GetSubjectDepartmentDocuments")]
        Task<ClassDocumentResponse> GetSubjectDepartmentDocuments([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        [Post("/api/SchoolDetail/GetSubjectDepartmentWall")]
        Task<ClassWallResponse> GetSubjectDepartmentWall([Body(BodySerializationMethod.UrlEncoded)]
                Dictionary<string, object> data);

        /// <summary>
        /// Creates a class exam-calendar entry and returns APIResponse.
        /// </summary>
        [Post("/api/SchoolDetail/AddExamCalendarForClass")]
        Task<APIResponse> AddExamCalendarForClass([Body(BodySerializationMethod.UrlEncoded)]
               Dictionary<string, object> data);

        /// <summary>
        /// GetParentChilds and GetParentChildsByChildidAndParent both read into
        /// My_Parent_Student_Response. The second narrows the result through the form fields sent.
        /// </summary>
        [Post("/api/SchoolDetail/GetParentChilds")]
        Task<My_Parent_Student_Response> GetParentChilds([Body(BodySerializationMethod.UrlEncoded)]
               Dictionary<string, object> data);

        [Post("/api/SchoolDetail/GetParentChildsByChildidAndParent")]
        Task<My_Parent_Student_Response> GetParentChildsByChildidAndParent([Body(BodySerializationMethod.UrlEncoded)]
               Dictionary<string, object> data);



    }
}
