/*
 * Wraps a Refit-generated ISchoolApi client so callers can read and change school portal data
 * through typed method calls. Apart from GetStudentSurveys, each method first gets a
 * Dictionary<string, object> of request fields, either built from its argument or taken from the
 * shared UserInfobj. It passes that dictionary to the matching ISchoolApi method and awaits the
 * response. It then returns one member of the response: a list, a single record, a count or a
 * status string. GetSchoolAbout returns the response itself. UserInfobj and the client are the
 * only per-instance state, so UserInfobj must be filled in before any parameterless network call.
 * Lists meant for binding are copied into new ObservableCollection instances, and no method
 * catches exceptions, so request and deserialization failures reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MELVILIN.Models;
using MELVILIN.Interfaces;
using MELVILIN.InfraStructure;
using Refit;
using System.Net.Http;

namespace MELVILIN.Services
{
    /// <summary>
    /// Holds one API client and one user context. Each parameterless call reads UserInfobj before
    /// its first await, so replacing UserInfobj with a new object after a call has started does not
    /// change that call's request.
    /// </summary>
    public class SchoolServices
    {
        /// <summary>
        /// The Refit implementation of ISchoolApi, assigned in both constructors and used by every
        /// network call in this class. It is not readonly, but nothing here reassigns it after
        /// construction.
        /// </summary>
        ISchoolApi SchoolApi;
        /// <summary>
        /// Per-user request context. Most parameterless methods turn it into their request through
        /// GetUserInfoAsDictionaryForCallingApi, and GetTeacherClasses uses the WithUserType
        /// variant. It starts as a fresh UserInfoData, so until callers fill it in or replace it,
        /// those requests carry whatever a new UserInfoData holds.
        /// </summary>
        public UserInfoData UserInfobj { get; set; }

        /// <summary>
        /// Targets the address that Utilities.ServerAddress returns for the built-in base URL, and
        /// creates an empty UserInfoData as the user context.
        /// </summary>
        public SchoolServices()
        {
            UserInfobj = new UserInfoData();
            // JsonSettings is a static field, so it is initialized before this constructor runs
            // even though it is declared further down. Every instance shares that one settings
            // object.
            SchoolApi = RestService.For<ISchoolApi>(Utilities.ServerAddress("https://api.school-portal.example"), JsonSettings);

        }

        /// <summary>
        /// Lets the caller supply the HttpClient, so its base address, message handlers and
        /// lifetime belong to the caller rather than to this class.
        /// </summary>
        public SchoolServices(HttpClient client)
        {
            UserInfobj = new UserInfoData();
            // No base address is passed here, so Refit resolves the endpoint paths against the
            // supplied client's own BaseAddress.
            SchoolApi = RestService.For<ISchoolApi>(client, JsonSettings);
        }

        // The models name their JSON keys with Newtonsoft's [JsonProperty].
        static readonly RefitSettings JsonSettings = new RefitSettings(new NewtonsoftJsonContentSerializer());




        /// <summary>
        /// Sends the four login fields taken from stdObject rather than from UserInfobj, and
        /// returns the API method's string result as it is, with no parsing.
        /// </summary>
        public async Task<String> GetSchoolDetails(SchoolObject stdObject)
        {


            // The key strings are exactly what the API method receives, so changing their spelling
            // or case alters the request. GetSchoolDetails2 builds the same four keys again.
            var obj = new Dictionary<string, object>

                  {
                    {"UserLoginName", stdObject.UserLoginName },
                    {"UserPassword",stdObject.UserPassword},
                    {"SiteUrl",stdObject.SiteUrl},
                    {"UserRole",stdObject.UserRole},                  

                  };

            // Any exception thrown by the API call propagates unchanged, because nothing in this
            // method catches it.
            var SchoolDetailsResponseObj = await SchoolApi.GetSchoolDetails(obj);
            return SchoolDetailsResponseObj;
        }

        /// <summary>
        /// Builds the same request as GetSchoolDetails but sends it through the typed
        /// GetSchoolDetails2 endpoint, then unwraps the LoginReturn member of the deserialized
        /// response.
        /// </summary>
        public async Task<LoginReturnType> GetSchoolDetails2(SchoolObject stdObject)
        {


            var obj = new Dictionary<string, object>

                  {
                    {"UserLoginName", stdObject.UserLoginName },
                    {"UserPassword",stdObject.UserPassword},
                    {"SiteUrl",stdObject.SiteUrl},
                    {"UserRole",stdObject.UserRole},

                  };

            var SchoolDetailsResponseObj = await SchoolApi.GetSchoolDetails2(obj);
            // If the awaited response is null, this member access throws NullReferenceException.
            // The same holds for every method here that reads a member of its response.
            return SchoolDetailsResponseObj.LoginReturn;
        }

        /// <summary>
        /// Builds its result in memory with no network call and no use of UserInfobj: two
        /// NewSurveyItem entries, both targeted at Students. The first has ResponseStatus false and
        /// an empty answer and date. The second is already answered, with answer and date filled
        /// in. The method is async but contains no await, so it returns a task that has already
        /// completed.
        /// </summary>
        public async Task<IEnumerable<NewSurveyItem>> GetStudentSurveys()
        {
            return new List<NewSurveyItem>()
            {
                new NewSurveyItem()
                {
                    // Both items share the same three Arabic answer choices. The second item's
                    // ResponseAnswer equals its Answer2, so an answered item records one of its
                    // own choices as the response.
                    Answer1 = "الى حد كبير",
                    Answer2 = "الى حد ما",
                    Answer3 = "لا يوجد",
                    OpenClose = "Yes",
                    QuestionText = "تمثل لي الدراسة متعة محببة",
                    ResponseAnswer = "",
                    ResponseDate = "",
                    ResponseStatus = false,
                    TargetUsers = "Students"

                },
                new NewSurveyItem()
                {
                    Answer1 = "الى حد كبير",
                    Answer2 = "الى حد ما",
                    Answer3 = "لا يوجد",
                    OpenClose = "Yes",
                    ResponseAnswer = "الى حد ما",
                    ResponseDate = "15-4-2018",
                    ResponseStatus = true,
                    QuestionText = "المعلمون يشرحون الدروس لنا بشكل سهل و واضح",
                    TargetUsers = "Students"

                },
            };

        }

        /// <summary>
        /// Fetches announcements for the UserInfobj context and returns the response's List object
        /// directly, without copying it.
        /// </summary>
        public async Task<List<SchoolAnnouncement>> GetSchoolAnnouncements()
        {


            SchoolAnnouncementsResponse SchoolAnnouncementsResponseObj = await SchoolApi.getSchoolAnnouncements(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            // Callers get the deserialized list itself, so changes they make to it change the
            // response object's list as well.
            return SchoolAnnouncementsResponseObj.SchoolAnnouncementsList;
        }
        /// <summary>
        /// Works like GetSchoolAnnouncements, except that it copies the activities into a new
        /// ObservableCollection, which UI bindings can observe for later adds and removes.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<SchoolActivitie>> GetSchoolActivities()
        {


            SchoolActivitiesResponse SchoolActivitiesResponseObj = await SchoolApi.getSchoolActivities(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            // The ObservableCollection constructor copies the elements and throws
            // ArgumentNullException if SchoolActivitiesList is null, so an empty result has to
            // arrive as an empty list.
            return new System.Collections.ObjectModel.ObservableCollection<SchoolActivitie>(SchoolActivitiesResponseObj.SchoolActivitiesList);
        }


        /// <summary>
        /// Reads the school document list for the UserInfobj context and returns it as the response
        /// holds it.
        /// </summary>
        public async Task<IEnumerable<SchoolDocument>> GetSchoolDocuments()
        {

            SchoolDocumentsResponse SchoolDocumentsResponseObj = await SchoolApi.GetSchoolDocuments(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return SchoolDocumentsResponseObj.SchoolDocumentsList;
        }
        /// <summary>
        /// This is the read counterpart of AddToSchoolWall and DeleteSchoolWall. All three return
        /// the SchoolWallList of a SchoolWallResponse.
        /// </summary>
        public async Task<IEnumerable<SchoolWall>> GetSchoolWall()
        {

            SchoolWallResponse SchoolWallResponseObj = await SchoolApi.GetSchoolWall(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return SchoolWallResponseObj.SchoolWallList;
        }

        /// <summary>
        /// Sends nothing but the UserInfobj dictionary, so whatever describes the new wall entry
        /// must already be in UserInfobj when this runs. The wall list from the response is
        /// returned.
        /// </summary>
        public async Task<IEnumerable<SchoolWall>> AddToSchoolWall()
        {

            SchoolWallResponse SchoolWallResponseObj = await SchoolApi.AddToSchoolWall(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return SchoolWallResponseObj.SchoolWallList;
        }
        /// <summary>
        /// Sends the full exam record to DeleteAllExamCalendarForTeacher, including SubjID and ID,
        /// and returns the exam calendar list from the response.
        /// </summary>
        public async Task<IEnumerable<ClassExamCalendar>> DeleteCalendars(SiteLinkObjectAddExam ExamObj)
        {
            // The SubjID key is filled from the SubJID property. The key and the property differ
            // in case, and only the key string reaches the API.
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", ExamObj.LinkUrl },
                    {"UserLoginName", ExamObj.UserLoginName},
                    {"UserPassword",ExamObj.UserPassword},
                    {"SiteUrl",ExamObj.SiteUrl},
                    {"CivilID",ExamObj.CivilID},
                    { "ClassName",ExamObj.ClassName },
                    { "StartDateTime" ,ExamObj.StartDateTime},
                    { "EndDateTime" , ExamObj.EndDateTime},
                    {"Location",ExamObj.Location },
                    {"Description" , ExamObj.Description},
                    {"Title" , ExamObj.Title},
                    {"SubjID" , ExamObj.SubJID},
                    {"ID" , ExamObj.ID},
                  };

            ClassExamCalendarResponse CalendarResponseObj = await SchoolApi.DeleteAllExamCalendarForTeacher(obj);

            return CalendarResponseObj.ClassExamCalendarList;
        }



        /// <summary>
        /// The deletion is described only by UserInfobj, as in the other parameterless delete
        /// methods (moral values, my documents, announcements, class documents, study plans). The
        /// list in the response is returned.
        /// </summary>
        public async Task<IEnumerable<SchoolDocument>> DeleteSchoolDocuments()
        {
            SchoolDocumentsResponse SchoolducResponseObj = await SchoolApi.DeleteSchoolDocuments(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return SchoolducResponseObj.SchoolDocumentsList;

        }
        /// <summary>
        /// Returns MoralValuesList from the delete response, which has the same shape
        /// GetMoralValues returns.
        /// </summary>
        public async Task<IEnumerable<MoralValues>> DeleteSchoolMoralValues()
        {

            MoralValuesResponse SchoolducResponseObj = await SchoolApi.DeleteSchoolMoralValues(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return SchoolducResponseObj.MoralValuesList;
        }

        /// <summary>
        /// Unlike the parameterless deletes, the item is described by objwall. All eleven of its
        /// fields, including Answer and ID, are copied into the request.
        /// </summary>
        public async Task<IEnumerable<SchoolWall>> DeleteSchoolWall(SiteLinkObjectWall objwall)
        {
            // This request uses the key Userrole, while the login requests use UserRole. Each
            // method's keys are sent exactly as written, so they cannot be unified without
            // changing what the API receives.
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", objwall.LinkUrl },
                    {"UserLoginName", objwall.UserLoginName},
                    {"UserPassword",objwall.UserPassword},
                    {"SiteUrl",objwall.SiteUrl},
                    {"CivilID",objwall.CivilID},
                    { "Class",objwall.Class },
                    { "Title" ,objwall.Title},
                    { "Body" ,objwall.Body},
                    {"Userrole", objwall.Userrole },
                    {"Answer" , objwall.Answer},
                    {"ID" , objwall.ID}


                  };
            SchoolWallResponse SchoolWallResponseObj = await SchoolApi.DeleteSchoolWall(obj);

            return SchoolWallResponseObj.SchoolWallList;



        }

        /// <summary>
        /// Returns the deserialized SchoolAbout directly, because GetAboutSchool yields the record
        /// itself rather than a response wrapper holding a list.
        /// </summary>
        public async Task<SchoolAbout> GetSchoolAbout()
        {

            return await SchoolApi.GetAboutSchool(UserInfobj.GetUserInfoAsDictionaryForCallingApi()); ;
        }

        /// <summary>
        /// Copies the recent-update list into a new ObservableCollection. A null RecentUpdateList
        /// makes that constructor throw ArgumentNullException.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<RecentUpdate>> GetRecentUpdate()
        {



            RecentUpdateResponse RecentUpdateResponseObj = await SchoolApi.GetRecentUpdatedDetails(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return new System.Collections.ObjectModel.ObservableCollection<RecentUpdate>(RecentUpdateResponseObj.RecentUpdateList);
        }

        /// <summary>
        /// Returns the timetable rows for the UserInfobj context without copying them.
        /// </summary>
        public async Task<IEnumerable<StudentTimeTable>> GetStudentTimeTable()
        {

            StudentTimeTableResponse StudentTimeTableResponseObj = await SchoolApi.GetStudentTimeTable(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return StudentTimeTableResponseObj.StudentTimeTableList;
        }


        /// <summary>
        /// GetStudentDetails and GetStudentDetails2 differ only in the ISchoolApi endpoint they
        /// call. Both read StudentDetailsList from a StudentDetailsResponse and copy it into a new
        /// ObservableCollection.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<StudentDetails>> GetStudentDetails()
        {

            StudentDetailsResponse StudentDetailsResponseObj = await SchoolApi.GetStudentDetails(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return new System.Collections.ObjectModel.ObservableCollection<StudentDetails>(StudentDetailsResponseObj.StudentDetailsList);
        }


        /// <summary>
        /// Calls the GetStudentDetails2 endpoint with the same UserInfobj dictionary.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<StudentDetails>> GetStudentDetails2()
        {

            StudentDetailsResponse StudentDetailsResponseObj = await SchoolApi.GetStudentDetails2(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return new System.Collections.ObjectModel.ObservableCollection<StudentDetails>(StudentDetailsResponseObj.StudentDetailsList);
        }

        /// <summary>
        /// Teacher records arrive in a Models.Teacher.StaffDetailsResponse whose list member is
        /// named StudentDetailsList, and the method reads it under that name.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<Models.Teacher.StaffDetails>> GetTeacherDetails()
        {
            Models.Teacher.StaffDetailsResponse StudentDetailsResponseObj = await SchoolApi.GetTeacherDetails(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return new System.Collections.ObjectModel.ObservableCollection<Models.Teacher.StaffDetails>(StudentDetailsResponseObj.StudentDetailsList);
        }

        /// <summary>
        /// Returns the moral values list as it was received.
        /// </summary>
        public async Task<IEnumerable<MoralValues>> GetMoralValues()
        {

            MoralValuesResponse MoralValuesResponseObj = await SchoolApi.GetMoralValues(UserInfobj.GetUserInfoAsDictionaryForCallingApi());




            return MoralValuesResponseObj.MoralValuesList;
        }



        /// <summary>
        /// Each call copies the colleague list into a fresh ObservableCollection, so two calls
        /// never return the same collection instance.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<MyCollegues>> GetMyCollegues()
        {



            MyColleguesResponse MyColleguesResponseObj = await SchoolApi.GetMyCollegues(UserInfobj.GetUserInfoAsDictionaryForCallingApi());



            return new System.Collections.ObjectModel.ObservableCollection<MyCollegues>(MyColleguesResponseObj.MyColleguesList);
        }


        /// <summary>
        /// Copies MyDocumentsList into a new ObservableCollection, which throws
        /// ArgumentNullException if that list is null.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<MyDocuments>> GetMyDocuments()
        {



            MyDocumentsResponse MyDocumentsResponseObj = await SchoolApi.GetMyDocuments(UserInfobj.GetUserInfoAsDictionaryForCallingApi());



            return new System.Collections.ObjectModel.ObservableCollection<MyDocuments>(MyDocumentsResponseObj.MyDocumentsList);
        }
        /// <summary>
        /// Builds the delete request only from UserInfobj and returns the MyDocumentsList of the
        /// delete response uncopied, unlike GetMyDocuments.
        /// </summary>
        public async Task<IEnumerable<MyDocuments>> DeleteMyDocument()
        {



            MyDocumentsResponse MyDocumentsResponseObj = await SchoolApi.DeleteMyDocument(UserInfobj.GetUserInfoAsDictionaryForCallingApi());



            return MyDocumentsResponseObj.MyDocumentsList;
        }


        /// <summary>
        /// Returns the teachers list from MyTeachersResponse as it was received.
        /// </summary>
        public async Task<IEnumerable<MyTeacher>> GetMyTeachers()
        {
            MyTeachersResponse MyTeachersResponseObj = await SchoolApi.GetMyTeachers(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return MyTeachersResponseObj.MyTeachersList;
        }

        /// <summary>
        /// The response's list member is named MyToDoListt, and it is returned as it stands.
        /// </summary>
        public async Task<IEnumerable<MyToDoList>> GetMyToDoList()
        {
            MyToDoListResponse MyToDoListResponseObj = await SchoolApi.GetMyToDoList(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return MyToDoListResponseObj.MyToDoListt;

        }
        /// <summary>
        /// The declared return type is IEnumerable, but the object actually returned is an
        /// ObservableCollection copy, so callers can cast it if they need change notifications.
        /// </summary>
        public async Task<IEnumerable<MyWorryList>> GetMyWorryList()
        {
            // Sends the dictionary built from UserInfobj, like the other read calls.
            var obj = UserInfobj.GetUserInfoAsDictionaryForCallingApi();
            MyWorryListResponse MyWorryListResponseObj = await SchoolApi.GetMyWorryList(obj);
            // Because the list is copied, a null MyWorryListt throws ArgumentNullException here
            // instead of being passed back as null.
            return new System.Collections.ObjectModel.ObservableCollection<MyWorryList>(MyWorryListResponseObj.MyWorryListt);
        }

        /// <summary>
        /// The request carries only CivilID, FromDate and ToDate from input. No credentials and
        /// nothing from UserInfobj are sent, so the student and the date range depend entirely on
        /// the caller.
        /// </summary>
        public async Task<IEnumerable<StudentAttendance>> GetStudentAttendance(Models.DTO.AttendanceInput input)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"CivilID", input.CivilID },
                    {"FromDate",input.FromDate},
                    {"ToDate",input.ToDate},



                  };
            StudentAttendanceResponse StudentAttendanceResponseObj = await SchoolApi.GetStudentAttendance(obj);
            return StudentAttendanceResponseObj.StudentAttendanceList;
        }

        /// <summary>
        /// Returns flat StudentBehavior items as received. GetStudentBehaviorNew calls a different
        /// endpoint.
        /// </summary>
        public async Task<IEnumerable<StudentBehavior>> GetStudentBehavior()
        {
            StudentBehaviorResponse StudentBehaviorResponseObj = await SchoolApi.GetStudentBehavior(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return StudentBehaviorResponseObj.StudentBehaviorList;
        }


        /// <summary>
        /// Reads StudentBehaviorNewList, which holds BehaviorMonth records, and copies it into a
        /// new ObservableCollection.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<BehaviorMonth>> GetStudentBehaviorNew()
        {
            StudentBehaviorNewResponse StudentBehaviorNewResponseObj = await SchoolApi.GetStudentBehaviorNew(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return new System.Collections.ObjectModel.ObservableCollection<BehaviorMonth>(StudentBehaviorNewResponseObj.StudentBehaviorNewList);
        }

        /// <summary>
        /// Copies the student's classes into a new ObservableCollection, which throws
        /// ArgumentNullException if StudentClassesList is null.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<StudentClasses>> GetStudentClasses()
        {
            StudentClassesResponse StudentClassesResponseObj = await SchoolApi.GetStudentClasses(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return new System.Collections.ObjectModel.ObservableCollection<StudentClasses>(StudentClassesResponseObj.StudentClassesList);
        }

        /// <summary>
        /// Returns homework items for the UserInfobj context uncopied.
        /// </summary>
        public async Task<IEnumerable<StudentHomeWork>> GetStudentHomeWork()
        {
            StudentHomeWorkResponse StudentHomeWorkResponseObj = await SchoolApi.GetStudentHomeWork(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return StudentHomeWorkResponseObj.StudentHomeWorkList;
        }

        /// <summary>
        /// Copies StudentInformationList into a new ObservableCollection.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<StudentInformation>> GetStudentInformation()
        {


            StudentInformationResponse StudentInformationResponseObj = await SchoolApi.GetStudentInformation(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return new System.Collections.ObjectModel.ObservableCollection<StudentInformation>(StudentInformationResponseObj.StudentInformationList);
        }

        /// <summary>
        /// Returns the StudentPercentage string exactly as the response carries it. No numeric
        /// parsing happens here.
        /// </summary>
        public async Task<String> GetStudentPercentage()
        {
            StudentPercentageResponse StudentPercentageResponseObj = await SchoolApi.GetStudentPercentage(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return StudentPercentageResponseObj.StudentPercentage;
        }

        /// <summary>
        /// Returns the subject list uncopied.
        /// </summary>
        public async Task<IEnumerable<StudentSubjects>> GetStudentSubjects()
        {
            StudentSubjectsResponse StudentSubjectsResponseObj = await SchoolApi.GetStudentSubjects(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return StudentSubjectsResponseObj.StudentSubjectsList;
        }

        /// <summary>
        /// Returns the class exam calendar from ClassExamCalendarResponse, the same response type
        /// used by the teacher, top-management and delete calendar calls.
        /// </summary>
        public async Task<IEnumerable<ClassExamCalendar>> GetClassExamCalendar()
        {
            ClassExamCalendarResponse ClassExamCalendarResponseObj = await SchoolApi.GetClassExamCalendar(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return ClassExamCalendarResponseObj.ClassExamCalendarList;
        }

        /// <summary>
        /// Copies ClassMoralValuesList into a new ObservableCollection.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<ClassMoralValues>> GetClassMoralValues()
        {
            ClassMoralValuesResponse ClassMoralValuesResponseObj = await SchoolApi.GetClassMoralValues(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return new System.Collections.ObjectModel.ObservableCollection<ClassMoralValues>(ClassMoralValuesResponseObj.ClassMoralValuesList);
        }

        /// <summary>
        /// Copies SubjectCalendarList into a new ObservableCollection.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<SubjectCalendar>> GetSubjectCalendar()
        {
            SubjectCalendarResponse SubjectCalendarResponseObj = await SchoolApi.GetSubjectCalendar(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return new System.Collections.ObjectModel.ObservableCollection<SubjectCalendar>(SubjectCalendarResponseObj.SubjectCalendarList);
        }

        /// <summary>
        /// Returns subject documents uncopied, unlike the subject images, links, plans, videos and
        /// wall methods that follow, which copy their lists.
        /// </summary>
        public async Task<IEnumerable<SubjectDocument>> GetSubjectDocuments()
        {
            SubjectDocumentsResponse SubjectDocumentsResponseObj = await SchoolApi.GetSubjectDocuments(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return SubjectDocumentsResponseObj.SubjectDocumentsList;
        }

        /// <summary>
        /// Copies SubjectImagesList into a new ObservableCollection.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<SubjectImages>> GetSubjectImages()
        {
            SubjectImagesResponse SubjectImagesResponseObj = await SchoolApi.GetSubjectImages(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return new System.Collections.ObjectModel.ObservableCollection<SubjectImages>(SubjectImagesResponseObj.SubjectImagesList);
        }

        /// <summary>
        /// Copies SubjectLinksList into a new ObservableCollection.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<SubjectLinks>> GetSubjectLinks()
        {
            SubjectLinksResponse SubjectLinksResponseObj = await SchoolApi.GetSubjectLinks(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return new System.Collections.ObjectModel.ObservableCollection<SubjectLinks>(SubjectLinksResponseObj.SubjectLinksList);
        }

        /// <summary>
        /// The local variable is named for links but holds a SubjectPlansResponse, and the method
        /// returns its SubjectPlansList.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<SubjectPlans>> GetSubjectPlans()
        {
            SubjectPlansResponse SubjectLinksResponseObj = await SchoolApi.GetSubjectPlans(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return new System.Collections.ObjectModel.ObservableCollection<SubjectPlans>(SubjectLinksResponseObj.SubjectPlansList);
        }

        /// <summary>
        /// Copies SubjectVideosList into a new ObservableCollection.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<SubjectVideos>> GetSubjectVideos()
        {

            SubjectVideosResponse SubjectVideosResponseObj = await SchoolApi.GetSubjectVideos(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return new System.Collections.ObjectModel.ObservableCollection<SubjectVideos>(SubjectVideosResponseObj.SubjectVideosList);
        }

        /// <summary>
        /// Copies SubjectWallList into a new ObservableCollection.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<SubjectWall>> GetSubjectWall()
        {
            SubjectWallResponse SubjectWallResponseObj = await SchoolApi.GetSubjectWall(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return new System.Collections.ObjectModel.ObservableCollection<SubjectWall>(SubjectWallResponseObj.SubjectWallList);
        }

        /// <summary>
        /// Copies SurveyQuestionList into a new ObservableCollection. GetNewSurvey returns
        /// NewSurveyItem entries from a different endpoint.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<SurveyQuestion>> GetSurvey()
        {
            SurveyResponse SurveyResponseObj = await SchoolApi.GetSurvey(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return new System.Collections.ObjectModel.ObservableCollection<SurveyQuestion>(SurveyResponseObj.SurveyQuestionList);
        }

        /// <summary>
        /// Copies TeacherSubjectsList into a new ObservableCollection.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<TeacherSubjects>> GetTeacherSubjects()
        {
            TeacherSubjectsResponse TeacherSubjectsResponseObj = await SchoolApi.GetTeacherSubjects(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return new System.Collections.ObjectModel.ObservableCollection<TeacherSubjects>(TeacherSubjectsResponseObj.TeacherSubjectsList);
        }

        /// <summary>
        /// Copies WorryCategoryList into a new ObservableCollection.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<WorryCategory>> GetWorryCategory()
        {
            WorryCategoryResponse WorryCategoryResponseObj = await SchoolApi.GetWorryCategory(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return new System.Collections.ObjectModel.ObservableCollection<WorryCategory>(WorryCategoryResponseObj.WorryCategoryList);
        }
        /// <summary>
        /// The response's list member is named WorryListt, and it is returned uncopied.
        /// </summary>
        public async Task<IEnumerable<WorryList>> GetWorryList()
        {
            WorryListResponse WorryListResponseObj = await SchoolApi.GetWorryList(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return WorryListResponseObj.WorryListt;
        }
        /// <summary>
        /// This overload takes no argument and requests notifications for the UserInfobj context.
        /// </summary>
        public async Task<IEnumerable<Notificationslist>> GetStudentNotification()
        {
            NotificationListResponse NotificationListResponseObj = await SchoolApi.GetStudentNotification(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return NotificationListResponseObj.Notificationslistt;
        }
        /// <summary>
        /// Overload for a parent's child. Only CivilID carries data, taken from Student_Civil_ID,
        /// and the other five keys are sent as empty strings.
        /// </summary>
        public async Task<IEnumerable<Notificationslist>> GetStudentNotification(Models.Parent.My_Parent_Student object_)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"UserLoginName", "" },
                    {"UserPassword","" },
                    {"SiteUrl","" },
                    {"UserRole","" },
                    {"CivilID", object_.Student_Civil_ID},
                    {"LinkUrl","" }


                  };
            NotificationListResponse NotificationListResponseObj = await SchoolApi.GetStudentNotification(obj);


            return NotificationListResponseObj.Notificationslistt;
        }




        /// <summary>
        /// Reads CivilID through siteLinkObjectNotification.userInfo, so userInfo must be non-null,
        /// otherwise this throws NullReferenceException before any request is sent. The other four
        /// keys are empty strings.
        /// </summary>
        public async Task<IEnumerable<Notificationslist>> GetStudentNotificationNewLocalNotification(StudentSetting siteLinkObjectNotification)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", "" },
                    {"UserLoginName", "" },
                    {"UserPassword","" },
                    {"SiteUrl","" },
                    {"CivilID", siteLinkObjectNotification.userInfo.CivilID}

                  };
            NotificationListResponse NotificationListResponseObj = await SchoolApi.GetStudentNotificationNewLocalNotification(obj);


            return NotificationListResponseObj.Notificationslistt;
        }

        /// <summary>
        /// Builds the same five-key request as the StudentSetting overload of
        /// GetStudentNotificationNewLocalNotification and sends it to the parent variant of the
        /// endpoint.
        /// </summary>
        public async Task<IEnumerable<Notificationslist>> GetStudentNotificationNewLocalNotificationparent(StudentSetting siteLinkObjectNotification)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", "" },
                    {"UserLoginName", "" },
                    {"UserPassword","" },
                    {"SiteUrl","" },
                    {"CivilID", siteLinkObjectNotification.userInfo.CivilID}

                  };
            NotificationListResponse NotificationListResponseObj = await SchoolApi.GetStudentNotificationNewLocalNotificationparent(obj);


            return NotificationListResponseObj.Notificationslistt;
        }
        /// <summary>
        /// Uses the same endpoint as the StudentSetting overload but takes CivilID from the child's
        /// Student_Civil_ID. The compile-time type of the argument decides which overload runs.
        /// </summary>
        public async Task<IEnumerable<Notificationslist>> GetStudentNotificationNewLocalNotification(Models.Parent.My_Parent_Student siteLinkObjectNotification)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", "" },
                    {"UserLoginName", "" },
                    {"UserPassword","" },
                    {"SiteUrl","" },
                    {"CivilID", siteLinkObjectNotification.Student_Civil_ID}

                  };
            NotificationListResponse NotificationListResponseObj = await SchoolApi.GetStudentNotificationNewLocalNotification(obj);


            return NotificationListResponseObj.Notificationslistt;
        }

        /// <summary>
        /// Counts new notifications using the caller's SchoolObject instead of UserInfobj and
        /// returns the response's count member, which is a string, unparsed.
        /// </summary>
        public async Task<string> GetStudentNotificationNewCount(SchoolObject object_)
        {

            // LinkUrl is filled from object_.SiteUrl, so both keys carry the same value. For
            // example, a SiteUrl of "s" is sent under both SiteUrl and LinkUrl.
            var obj = new Dictionary<string, object>

                  {
                    {"UserLoginName", object_.UserLoginName },
                    {"UserPassword",object_.UserPassword},
                    {"SiteUrl",object_.SiteUrl},
                    {"UserRole",object_.UserRole},
                    {"CivilID",object_.CivilID},
                    {"LinkUrl",object_.SiteUrl}


                  };
            NotificationListResponse NotificationListResponseObj = await SchoolApi.GetStudentNotificationNewCount(obj);


            return NotificationListResponseObj.count;
        }
        /// <summary>
        /// Parent counterpart of the SchoolObject overload. It sends the same six keys with only
        /// CivilID set, from Student_Civil_ID, to GetParentNotificationNewCount.
        /// </summary>
        public async Task<string> GetParentNotificationNewCount(Models.Parent.My_Parent_Student object_)
        {

            var obj = new Dictionary<string, object>

                  {
                    {"UserLoginName", "" },
                    {"UserPassword","" },
                    {"SiteUrl","" },
                    {"UserRole","" },
                    {"CivilID",object_.Student_Civil_ID},
                    {"LinkUrl","" }


                  };
            NotificationListResponse NotificationListResponseObj = await SchoolApi.GetParentNotificationNewCount(obj);


            return NotificationListResponseObj.count;
        }

        /// <summary>
        /// Third count overload. It copies ten fields of a SiteLinkObjectNotification, including
        /// date, title, type and ID, to the same GetStudentNotificationNewCount endpoint that the
        /// SchoolObject overload uses.
        /// </summary>
        public async Task<string> GetStudentNotificationNewCount(SiteLinkObjectNotification siteLinkObjectNotification)
        {

            // The key NoftificationDate matches the property name and is repeated in
            // AddStudentNotification, so renaming it here alone would make the two requests use
            // different keys.
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", siteLinkObjectNotification.LinkUrl },
                    {"UserLoginName", siteLinkObjectNotification.UserLoginName },
                    {"UserPassword",siteLinkObjectNotification.UserPassword},
                    {"SiteUrl",siteLinkObjectNotification.SiteUrl},
                    {"CivilID",siteLinkObjectNotification.CivilID},
                    {"NoftificationDate", siteLinkObjectNotification.NoftificationDate },
                    {"NotificationTitle",siteLinkObjectNotification.NotificationTitle},
                    {"NotificationType",siteLinkObjectNotification.NotificationType},
                    {"Userrole",siteLinkObjectNotification.Userrole},
                    {"ID",siteLinkObjectNotification.ID}

                  };
            NotificationListResponse NotificationListResponseObj = await SchoolApi.GetStudentNotificationNewCount(obj);


            return NotificationListResponseObj.count;
        }

        /// <summary>
        /// Marks one notification as read. ID is the only value taken from the argument, and the
        /// other nine keys go out as empty strings, so the request contains no user fields at all.
        /// </summary>
        public async Task<IEnumerable<Notificationslist>> SetStudentNotificationRead(SiteLinkObjectNotification siteLinkObjectNotification)
        {

            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", "" },
                    {"UserLoginName", "" },
                    {"UserPassword","" },
                    {"SiteUrl","" },
                    {"CivilID","" },

                    {"Class","" },
                    {"Title","" },
                    {"Body","" },
                    {"Userrole","" },
                    {"ID",siteLinkObjectNotification.ID}

                  };
            NotificationListResponse NotificationListResponseObj = await SchoolApi.SetStudentNotificationRead(obj);


            return NotificationListResponseObj.Notificationslistt;
        }


        /// <summary>
        /// Parent variant. It sends the same ten-key request, with only ID filled, to
        /// SetParentNotificationRead.
        /// </summary>
        public async Task<IEnumerable<Notificationslist>> SetParentNotificationRead(SiteLinkObjectNotification siteLinkObjectNotification)
        {

            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", "" },
                    {"UserLoginName", "" },
                    {"UserPassword","" },
                    {"SiteUrl","" },
                    {"CivilID","" },

                    {"Class","" },
                    {"Title","" },
                    {"Body","" },
                    {"Userrole","" },
                    {"ID",siteLinkObjectNotification.ID}

                  };
            NotificationListResponse NotificationListResponseObj = await SchoolApi.SetParentNotificationRead(obj);


            return NotificationListResponseObj.Notificationslistt;
        }

        /// <summary>
        /// NotificationType, CivilID and ID are taken from the argument, so the request is
        /// narrowed to one user and one notification.
        /// </summary>
        public async Task<IEnumerable<Notificationslist>> SetStudentNotificationLocalPushed(SiteLinkObjectNotification siteLinkObjectNotification)
        {

            // Apart from the three fields taken from the argument, the eight remaining keys are
            // empty strings. The notification list in the response is returned as received.
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", "" },
                    {"UserLoginName", "" },
                    {"UserPassword","" },
                    {"SiteUrl","" },
                    {"CivilID",siteLinkObjectNotification.CivilID },
                    {"Class","" },
                    {"Title","" },
                    {"Body","" },
                    {"Userrole","" },
                    {"NotificationType",siteLinkObjectNotification.NotificationType},
                    {"ID",siteLinkObjectNotification.ID}

                  };
            NotificationListResponse NotificationListResponseObj = await SchoolApi.SetStudentNotificationLocalPushed(obj);


            return NotificationListResponseObj.Notificationslistt;
        }

        /// <summary>
        /// Like the student version, this sends CivilID and ID alongside NotificationType.
        /// </summary>
        public async Task<IEnumerable<Notificationslist>> SetParentNotificationLocalPushed(SiteLinkObjectNotification siteLinkObjectNotification)
        {

            // Goes to SetParentNotificationLocalPushed. Its key set and its empty-string keys
            // match the student request exactly.
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", "" },
                    {"UserLoginName", "" },
                    {"UserPassword","" },
                    {"SiteUrl","" },
                    {"CivilID",siteLinkObjectNotification.CivilID },
                    {"Class","" },
                    {"Title","" },
                    {"Body","" },
                    {"Userrole","" },
                    {"NotificationType",siteLinkObjectNotification.NotificationType},
                    {"ID",siteLinkObjectNotification.ID}

                  };
            NotificationListResponse NotificationListResponseObj = await SchoolApi.SetParentNotificationLocalPushed(obj);


            return NotificationListResponseObj.Notificationslistt;
        }

        /// <summary>
        /// Copies the same ten fields that the SiteLinkObjectNotification overload of
        /// GetStudentNotificationNewCount sends, but to AddStudentNotification, and returns the
        /// list from the response.
        /// </summary>
        public async Task<IEnumerable<Notificationslist>> AddStudentNotification(SiteLinkObjectNotification siteLinkObjectNotification)
        {

            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", siteLinkObjectNotification.LinkUrl },
                    {"UserLoginName", siteLinkObjectNotification.UserLoginName },
                    {"UserPassword",siteLinkObjectNotification.UserPassword},
                    {"SiteUrl",siteLinkObjectNotification.SiteUrl},
                    {"CivilID",siteLinkObjectNotification.CivilID},
                    {"NoftificationDate", siteLinkObjectNotification.NoftificationDate },
                    {"NotificationTitle",siteLinkObjectNotification.NotificationTitle},
                    {"NotificationType",siteLinkObjectNotification.NotificationType},
                    {"Userrole",siteLinkObjectNotification.Userrole},

                    {"ID",siteLinkObjectNotification.ID}

                  };
            NotificationListResponse NotificationListResponseObj = await SchoolApi.AddStudentNotification(obj);


            return NotificationListResponseObj.Notificationslistt;
        }

        /// <summary>
        /// Returns a single SubjectTeachersTimeTableForStudent object, read from a response member
        /// named SubjectTeachersTimeTableForStudentListt.
        /// </summary>
        public async Task<SubjectTeachersTimeTableForStudent> GetSubjectTeachersTimeTableForStudent()
        {


            SubjectTeachersTimeTableForStudentResponse ListResponseObj = await SchoolApi.GetSubjectTeachersTimeTableForStudent(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return ListResponseObj.SubjectTeachersTimeTableForStudentListt;
        }

        /// <summary>
        /// Returns the single SchoolPageData object held in the response member
        /// SchoolPageDataListt.
        /// </summary>
        public async Task<SchoolPageData> GetSchoolPageData()
        {


            SchoolPageDataResponse ListResponseObj = await SchoolApi.GetSchoolPageData(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return ListResponseObj.SchoolPageDataListt;
        }

        /// <summary>
        /// Creates a worry entry from nine fields of WorryObj and returns only the APIResponse
        /// Status string. This method does not interpret that string; the caller must decide from
        /// it whether the entry was accepted.
        /// </summary>
        public async Task<string> AddWorryList(SiteLinkObjectWorry WorryObj)
        {

            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", WorryObj.LinkUrl },
                    {"UserLoginName", WorryObj.UserLoginName },
                    {"UserPassword",WorryObj.UserPassword},
                    {"SiteUrl",WorryObj.SiteUrl},
                    {"CivilID",WorryObj.CivilID},
                    {"Class", WorryObj.Class },
                    {"Title",WorryObj.Title},
                    {"Body",WorryObj.Body},
                    {"Userrole",WorryObj.Userrole},

                  };

            APIResponse Res = await SchoolApi.AddWorryList(obj);
            return Res.Status;
        }

        /// <summary>
        /// Sends the same fields as AddWorryList plus ID and Answer, and returns Status
        /// uninterpreted.
        /// </summary>
        public async Task<string> EditWorryList(SiteLinkObjectWorry WorryObj)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", WorryObj.LinkUrl },
                    {"UserLoginName", WorryObj.UserLoginName },
                    {"UserPassword",WorryObj.UserPassword},
                    {"SiteUrl",WorryObj.SiteUrl},
                    {"CivilID",WorryObj.CivilID},
                    {"Class", WorryObj.Class },
                    {"Title",WorryObj.Title},
                    {"Body",WorryObj.Body},
                    {"Userrole",WorryObj.Userrole},

                    {"ID",WorryObj.ID},
                    {"Answer",WorryObj.Answer},

                  };
            APIResponse Res = await SchoolApi.EditWorryList(obj);

            return Res.Status;
        }

        /// <summary>
        /// Sends CivilID and StudentCivilID as separate keys, seven EvalCrieriaResult values, the
        /// month as MonthEn, MonthAr and MonthID, SubjectNameEn, and the login pair. No LinkUrl or
        /// SiteUrl key is included.
        /// </summary>
        public async Task<string> AddBehaviour(Models.Teacher.BehaviourRecordDTO beaviour)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"CivilID",beaviour.CivilID},
                    { "EvalCrieriaResult1" ,beaviour.EvalCrieriaResult1 },
                    { "EvalCrieriaResult2" ,beaviour.EvalCrieriaResult2},
                    { "EvalCrieriaResult3" ,beaviour.EvalCrieriaResult3},
                    { "EvalCrieriaResult4" ,beaviour.EvalCrieriaResult4},
                    { "EvalCrieriaResult5" ,beaviour.EvalCrieriaResult5},
                    { "EvalCrieriaResult6" ,beaviour.EvalCrieriaResult6},
                    { "EvalCrieriaResult7" ,beaviour.EvalCrieriaResult7},
                    { "MonthEn" ,beaviour.MonthEn},
                    { "MonthAr" ,beaviour.MonthAr},
                    { "MonthID" ,beaviour.MonthID},
                    { "StudentCivilID" ,beaviour.StudentCivilID},
                    { "SubjectNameEn" ,beaviour.SubjectNameEn},
                    { "UserLoginName" ,beaviour.UserLoginName},
                    { "UserPassword" ,beaviour.UserPassword}
                  };

            APIResponse Res = await SchoolApi.AddBehaviour(obj);
            return Res.Status;


        }


        /// <summary>
        /// Sends the same nine keys as AddWorryList, routed to AddWorryListForStaff.
        /// </summary>
        public async Task<string> AddWorryListForStaff(SiteLinkObjectWorry WorryObj)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", WorryObj.LinkUrl },
                    {"UserLoginName", WorryObj.UserLoginName },
                    {"UserPassword",WorryObj.UserPassword},
                    {"SiteUrl",WorryObj.SiteUrl},
                    {"CivilID",WorryObj.CivilID},
                    {"Class", WorryObj.Class },
                    {"Title",WorryObj.Title},
                    {"Body",WorryObj.Body},
                    {"Userrole",WorryObj.Userrole},

                  };

            APIResponse Res = await SchoolApi.AddWorryListForStaff(obj);
            return Res.Status;
        }
        /// <summary>
        /// Adds a to-do item. Date and Finished are sent as whatever values the argument holds, and
        /// the Status string is returned uninterpreted.
        /// </summary>
        public async Task<string> AddTodoList(SiteLinkObjectTodo TodoObj)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", TodoObj.LinkUrl },
                    {"UserLoginName", TodoObj.UserLoginName },
                    {"UserPassword",TodoObj.UserPassword},
                    {"SiteUrl",TodoObj.SiteUrl},
                    {"CivilID",TodoObj.CivilID},
                    {"Title",TodoObj.Title},
                    {"Date", TodoObj.Date },
                    {"Finished",TodoObj.Finished},

                  };

            APIResponse Res = await SchoolApi.AddTodoList(obj);
            return Res.Status;
        }

        public async Task<string> AddTodoListbyStaff(SiteLinkObjectTodoStaff TodoObj)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", TodoObj.LinkUrl },
                    {"UserLoginName", TodoObj.UserLoginName },
                    {"UserPassword",TodoObj.UserPassword},
                    {"UserType","staff"},
                    {"UserRole","staff"},
                    {"SiteUrl",TodoObj.SiteUrl},
                    {"CivilID",TodoObj.CivilID},
                    {"Title",TodoObj.Title},
                    {"Date", TodoObj.Date },
                     {"Finished",TodoObj.Finished}
                  };


            APIResponse Res = await SchoolApi.AddTodoListbyStaff(obj);
            return Res.Status;
        }



        /// <summary>
        /// Returns the single StudentTasksHomeWorkData object held in
        /// StudentTasksHomeWorkDataListt.
        /// </summary>
        public async Task<StudentTasksHomeWorkData> GetStudentTasksHomeWorkData()
        {
            StudentTasksHomeWorkDataResponse ListResponseObj = await SchoolApi.GetStudentTasksHomeWorkData(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return ListResponseObj.StudentTasksHomeWorkDataListt;
        }

        /// <summary>
        /// The delete request sends the whole item, including Title, Date and Finished along with
        /// ID, and returns Status.
        /// </summary>
        public async Task<string> DeleteTodoListItem(SiteLinkObjectTodo TodoObj)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", TodoObj.LinkUrl },
                    {"UserLoginName", TodoObj.UserLoginName },
                    {"UserPassword",TodoObj.UserPassword},
                    {"SiteUrl",TodoObj.SiteUrl},
                    {"CivilID",TodoObj.CivilID},
                    {"Title",TodoObj.Title},
                    {"Date", TodoObj.Date },
                    {"ID",TodoObj.ID},
                    {"Finished",TodoObj.Finished},
                  };

            APIResponse Res = await SchoolApi.DeleteTodoListItem(obj);
            return Res.Status;
        }



        /// <summary>
        /// Fetches NewSurveyItem entries from the server. GetStudentSurveys returns entries of the
        /// same type but builds them locally.
        /// </summary>
        public async Task<IEnumerable<NewSurveyItem>> GetNewSurvey()
        {
            NewSurveyResponse ListResponseObj = await SchoolApi.GetNewSurvey(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ListResponseObj.NewSurveyQuestions;
        }

        /// <summary>
        /// Returns AllExamCalendarList uncopied.
        /// </summary>
        public async Task<IEnumerable<AllExamCalendar>> GetAllExamCalendar()
        {
            AllExamCalendarResponse ListResponseObj = await SchoolApi.GetAllExamCalendar(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ListResponseObj.AllExamCalendarList;
        }

        /// <summary>
        /// Submits one survey answer. QuestionID, SubmittedAnswer, OtherAnswer, Submitted_By and
        /// UserType all come from the argument, together with the login fields and CivilID.
        /// </summary>
        public async Task<string> AddNewSuveryAnswer(SiteLinkObjectNewSurveyAnswer SurveyAnswerObj)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", SurveyAnswerObj.LinkUrl },
                    {"UserLoginName", SurveyAnswerObj.UserLoginName },
                    {"UserPassword",SurveyAnswerObj.UserPassword},
                    {"SiteUrl",SurveyAnswerObj.SiteUrl},
                    {"CivilID",SurveyAnswerObj.CivilID},
                    {"QuestionID",SurveyAnswerObj.QuestionID},
                    {"OtherAnswer",SurveyAnswerObj.OtherAnswer},
                    {"SubmittedAnswer",SurveyAnswerObj.SubmittedAnswer},
                    {"Submitted_By",SurveyAnswerObj.Submitted_By},
                    {"UserType",SurveyAnswerObj.UserType}
                  };

            APIResponse Res = await SchoolApi.AddNewSuveryAnswer(obj);
            return Res.Status;
        }
        /// <summary>
        /// The staff, subject and school announcement calls, and the add and delete announcement
        /// calls, all return the SchoolAnnouncementsList of a SchoolAnnouncementsResponse.
        /// </summary>
        public async Task<IEnumerable<SchoolAnnouncement>> GetStaffAnnouncements()
        {
            SchoolAnnouncementsResponse ListResponseObj = await SchoolApi.GetStaffAnnouncements(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ListResponseObj.SchoolAnnouncementsList;
        }

        /// <summary>
        /// Same shape as GetStaffAnnouncements, but calls the GetSubjectAnnouncements endpoint.
        /// </summary>
        public async Task<IEnumerable<SchoolAnnouncement>> GetSubjectAnnouncements()
        {
            SchoolAnnouncementsResponse ListResponseObj = await SchoolApi.GetSubjectAnnouncements(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ListResponseObj.SchoolAnnouncementsList;

        }
        /// <summary>
        /// The add and delete announcement methods send only the UserInfobj dictionary, so the
        /// announcement being added or removed must be described by UserInfobj. They return the
        /// announcement list from the response.
        /// </summary>
        public async Task<IEnumerable<SchoolAnnouncement>> AddDeparmtmentAnnouncemnet()
        {
            SchoolAnnouncementsResponse ListResponseObj = await SchoolApi.AddDeparmtmentAnnouncemnet(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ListResponseObj.SchoolAnnouncementsList;

        }
        /// <summary>
        /// Calls AddSchoolAnnouncemnet with the UserInfobj dictionary.
        /// </summary>
        public async Task<IEnumerable<SchoolAnnouncement>> AddSchoolAnnouncemnet()
        {
            SchoolAnnouncementsResponse ListResponseObj = await SchoolApi.AddSchoolAnnouncemnet(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ListResponseObj.SchoolAnnouncementsList;

        }
        /// <summary>
        /// Calls DeleteDeparmtmentAnnouncemnet with the UserInfobj dictionary.
        /// </summary>
        public async Task<IEnumerable<SchoolAnnouncement>> DeleteDeparmtmentAnnouncemnet()
        {
            SchoolAnnouncementsResponse ListResponseObj = await SchoolApi.DeleteDeparmtmentAnnouncemnet(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ListResponseObj.SchoolAnnouncementsList;

        }

        /// <summary>
        /// Calls DeleteSchoolAnnouncemnet with the UserInfobj dictionary.
        /// </summary>
        public async Task<IEnumerable<SchoolAnnouncement>> DeleteSchoolAnnouncemnet()
        {
            SchoolAnnouncementsResponse ListResponseObj = await SchoolApi.DeleteSchoolAnnouncemnet(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ListResponseObj.SchoolAnnouncementsList;

        }
        /// <summary>
        /// Returns TeacherTimeTableList uncopied.
        /// </summary>
        public async Task<IEnumerable<TeacherTimeTable>> GetTeacherTimeTable()
        {

            TeacherTimeTableResponse TeacherSubjectsResponseObj = await SchoolApi.GetTeacherTimeTable(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return TeacherSubjectsResponseObj.TeacherTimeTableList;
        }
        /// <summary>
        /// Uses the same response type and list as GetTeacherTimeTable, but from the
        /// GetTopMangTimeTable endpoint.
        /// </summary>
        public async Task<IEnumerable<TeacherTimeTable>> GetTopMangTimeTable()
        {

            TeacherTimeTableResponse TeacherSubjectsResponseObj = await SchoolApi.GetTopMangTimeTable(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return TeacherSubjectsResponseObj.TeacherTimeTableList;
        }
        /// <summary>
        /// This is the only call in the class whose request dictionary comes from
        /// GetUserInfoAsDictionaryForCallingApiWithUserType instead of the plain method.
        /// </summary>
        public async Task<IEnumerable<TeacherClass>> GetTeacherClasses()
        {

            TeacherClassResponse TeacherSubjectsResponseObj = await SchoolApi.GetTeacherClasses(UserInfobj.GetUserInfoAsDictionaryForCallingApiWithUserType());

            return TeacherSubjectsResponseObj.TeacherClassList;
        }
        /// <summary>
        /// Subjects arrive as TeacherClass items in a TeacherClassResponse, the same shape as
        /// GetTeacherClasses and GetAllSchoolClasses.
        /// </summary>
        public async Task<IEnumerable<TeacherClass>> GetAllSchoolSubjects()
        {

            TeacherClassResponse TeacherSubjectsResponseObj = await SchoolApi.GetAllSchoolSubjects(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return TeacherSubjectsResponseObj.TeacherClassList;
        }
        /// <summary>
        /// Returns TeacherClassList from the GetAllSchoolClasses endpoint.
        /// </summary>
        public async Task<IEnumerable<TeacherClass>> GetAllSchoolClasses()
        {
            TeacherClassResponse TeacherSubjectsResponseObj = await SchoolApi.GetAllSchoolClasses(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return TeacherSubjectsResponseObj.TeacherClassList;
        }
        /// <summary>
        /// Returns MyClassStudentsList uncopied. GetAllStudentsForTeacher uses the same response
        /// type.
        /// </summary>
        public async Task<IEnumerable<MyClassStudents>> GetMyClassStudents()
        {
            MyClassStudentsResponse MyClassStudentsResponseObj = await SchoolApi.GetMyClassStudents(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return MyClassStudentsResponseObj.MyClassStudentsList;
        }
        /// <summary>
        /// Calls the GetAllStudentsForTeacher endpoint with the UserInfobj dictionary.
        /// </summary>
        public async Task<IEnumerable<MyClassStudents>> GetAllStudentsForTeacher()
        {
            MyClassStudentsResponse MyClassStudentsResponseObj = await SchoolApi.GetAllStudentsForTeacher(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return MyClassStudentsResponseObj.MyClassStudentsList;
        }
        /// <summary>
        /// Returns ClassDocumentsList, which DeleteClassDocuments and the department documents call
        /// also return.
        /// </summary>
        public async Task<IEnumerable<ClassDocument>> GetClassDocuments()
        {
            ClassDocumentResponse ClassDocumentResponseObj = await SchoolApi.GetClassDocuments(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ClassDocumentResponseObj.ClassDocumentsList;
        }
        /// <summary>
        /// Returns ClassStudyPlanList uncopied.
        /// </summary>
        public async Task<IEnumerable<ClassStudyPlan>> GetClassStudyPlan()
        {
            ClassStudyPlanResponse ClassStudyPlanResponseObj = await SchoolApi.GetClassStudyPlan(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ClassStudyPlanResponseObj.ClassStudyPlanList;
        }

        /// <summary>
        /// The delete is described only by UserInfobj, and the document list from the response is
        /// returned.
        /// </summary>
        public async Task<IEnumerable<ClassDocument>> DeleteClassDocuments()
        {
            ClassDocumentResponse ClassDocumentResponseObj = await SchoolApi.DeleteClassDocuments(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ClassDocumentResponseObj.ClassDocumentsList;
        }

        /// <summary>
        /// The delete is described only by UserInfobj, and the study plan list from the response is
        /// returned.
        /// </summary>
        public async Task<IEnumerable<ClassStudyPlan>> DeleteClassStudyPlan()
        {
            ClassStudyPlanResponse ClassStudyPlanResponseObj = await SchoolApi.DeleteClassStudyPlan(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ClassStudyPlanResponseObj.ClassStudyPlanList;
        }

        /// <summary>
        /// Returns ClassExamCalendarList from the GetAllExamCalendarForTeacher endpoint.
        /// </summary>
        public async Task<IEnumerable<ClassExamCalendar>> GetAllExamCalendarForTeacher()
        {
            ClassExamCalendarResponse ClassStudyPlanResponseObj = await SchoolApi.GetAllExamCalendarForTeacher(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ClassStudyPlanResponseObj.ClassExamCalendarList;
        }
        /// <summary>
        /// Calls the top-management variant of the exam calendar endpoint, with the same response
        /// shape.
        /// </summary>
        public async Task<IEnumerable<ClassExamCalendar>> GetAllExamCalendarForTopMang()
        {
            ClassExamCalendarResponse ClassStudyPlanResponseObj = await SchoolApi.GetAllExamCalendarForTopMang(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ClassStudyPlanResponseObj.ClassExamCalendarList;
        }

        /// <summary>
        /// Returns ClassAnnouncementsList uncopied.
        /// </summary>
        public async Task<IEnumerable<ClassAnnouncements>> GetClassAnnouncements()
        {
            ClassAnnouncementsResponse ClassAnnouncementsResponseObj = await SchoolApi.GetClassAnnouncements(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ClassAnnouncementsResponseObj.ClassAnnouncementsList;
        }

        /// <summary>
        /// Returns ClassActivitiesList uncopied.
        /// </summary>
        public async Task<IEnumerable<ClassActivities>> GetClassActivities()
        {
            ClassActivityResponse ClassActivityResponseObj = await SchoolApi.GetClassActivities(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ClassActivityResponseObj.ClassActivitiesList;
        }

        /// <summary>
        /// Returns ClassWallList, which the department wall call also returns.
        /// </summary>
        public async Task<IEnumerable<ClassWall>> GetClassWall()
        {
            ClassWallResponse ClassWallResponseObj = await SchoolApi.GetClassWall(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return ClassWallResponseObj.ClassWallList;
        }
        /// <summary>
        /// Returns BehaviorListTeacherList from a BehaviorTeacherResponse.
        /// </summary>
        public async Task<IEnumerable<BehaviorListTeacher>> GetTeacherBehavior()
        {
            BehaviorTeacherResponse BehaviorTeacherResponseObj = await SchoolApi.GetTeacherBehavior(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return BehaviorTeacherResponseObj.BehaviorListTeacherList;
        }

        /// <summary>
        /// The request is the plain UserInfobj dictionary, so the student CivilID in the name has
        /// to be supplied through UserInfobj before this is called.
        /// </summary>
        public async Task<IEnumerable<BehaviorListTeacher>> GetTeacherBehaviorByStudentCivilID()
        {
            BehaviorTeacherResponse BehaviorTeacherResponseObj = await SchoolApi.GetTeacherBehaviorByStudentCivilID(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return BehaviorTeacherResponseObj.BehaviorListTeacherList;
        }
        

        /// <summary>
        /// The request is the plain UserInfobj dictionary, so the class name in the method name has
        /// to be supplied through UserInfobj.
        /// </summary>
        public async Task<IEnumerable<HomeWorkTeacher>> GetStaffHomeWorkByClassName()
        {
            HomeWorkTeacherResponse retObj = await SchoolApi.GetStaffHomeWorkByClassName(UserInfobj.GetUserInfoAsDictionaryForCallingApi());
            return retObj.HomeWorkTeacherList;
        }

        /// <summary>
        /// Posts the behaviour grade through the AddStudentBehaviorGrade endpoint. The student's name is
        /// sent under the "Title" key.
        /// </summary>
        public async Task<string> AddStudentBehaviorGrade(SiteLinkObjectBehavior BehaviorObj)
        {
            // Besides Title, the request carries BehaviorItem, Category, Class_Subject_ID, Month,
            // StudentCivilID and CreatedDate from BehaviorObj, along with the login fields and
            // CivilID.
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", BehaviorObj.LinkUrl },
                    {"UserLoginName", BehaviorObj.UserLoginName },
                    {"UserPassword",BehaviorObj.UserPassword},
                    {"SiteUrl",BehaviorObj.SiteUrl},
                    {"CivilID",BehaviorObj.CivilID},
                    {"BehaviorItem",BehaviorObj.BehaviorItem},
                    {"Category",BehaviorObj.Category},
                    {"Class_Subject_ID",BehaviorObj.Class_Subject_ID},
                    {"Month",BehaviorObj.Month},
                    {"StudentCivilID",BehaviorObj.StudentCivilID},
                    {"CreatedDate",BehaviorObj.CreatedDate},
                    {"Title",BehaviorObj.StudentName}

                  };
            APIResponse Res = await SchoolApi.AddStudentBehaviorGrade(obj);

            return Res.Status;
        }

        /// <summary>
        /// Returns MonthsList from a MonthsResponse.
        /// </summary>
        public async Task<IEnumerable<Month>> GetMonthsDT()
        {

            MonthsResponse MonthsResponseObj = await SchoolApi.GetMonthsDT(UserInfobj.GetUserInfoAsDictionaryForCallingApi());



            return MonthsResponseObj.MonthsList;
        }

        /// <summary>
        /// Returns BehaviorCategoryList uncopied.
        /// </summary>
        public async Task<IEnumerable<BehaviorCategory>> GetBehaviorCategory()
        {

            BehaviorCategoryResponse BehaviorCategoryResponseObj = await SchoolApi.GetBehaviorCategory(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return BehaviorCategoryResponseObj.BehaviorCategoryList;
        }

        /// <summary>
        /// Returns BehaviorItemList uncopied.
        /// </summary>
        public async Task<IEnumerable<BehaviorItem>> GetBehaviorItems()
        {

            BehaviorItemResponse BehaviorItemsObj = await SchoolApi.GetBehaviorItems(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return BehaviorItemsObj.BehaviorItemList;
        }
        /// <summary>
        /// Deletes one behaviour grade identified by ID. Only six keys are sent, none of them the
        /// grade's content.
        /// </summary>
        public async Task<string> DeleteStudentBehaviorGrade(SiteLinkObjectBehavior BehaviorObj)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", BehaviorObj.LinkUrl },
                    {"UserLoginName", BehaviorObj.UserLoginName },
                    {"UserPassword",BehaviorObj.UserPassword},
                    {"SiteUrl",BehaviorObj.SiteUrl},
                    {"CivilID",BehaviorObj.CivilID},
                    {"ID",BehaviorObj.ID}

                  };

            APIResponse Res = await SchoolApi.DeleteStudentBehaviorGrade(obj);

            return Res.Status;
        }
        /// <summary>
        /// Returns the Response string of the APIResponse, not its Status, so the photo arrives in
        /// whatever form the API puts into that string.
        /// </summary>
        public async Task<String> GetStaffPhoto()
        {


            APIResponse ItemsObj = await SchoolApi.GetStaffPhoto(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return ItemsObj.Response;
        }

        /// <summary>
        /// Returns StaffPersonalInformationList uncopied.
        /// </summary>
        public async Task<IEnumerable<StaffPersonalInformation>> GetStaffInformation()
        {
            StaffPersonalInformationResponse ItemsObj = await SchoolApi.GetStaffInformation(UserInfobj.GetUserInfoAsDictionaryForCallingApi());


            return ItemsObj.StaffPersonalInformationList;
        }
        /// <summary>
        /// Department documents reuse ClassDocumentResponse and ClassDocumentsList, as
        /// GetClassDocuments does.
        /// </summary>
        public async Task<IEnumerable<ClassDocument>> GetSubjectDepartmentDocuments()
        {

            ClassDocumentResponse ClassDocumentObj = await SchoolApi.GetSubjectDepartmentDocuments(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return ClassDocumentObj.ClassDocumentsList;
        }

        /// <summary>
        /// Department wall posts reuse ClassWallResponse and ClassWallList, as GetClassWall does.
        /// </summary>
        public async Task<IEnumerable<ClassWall>> GetSubjectDepartmentWall()
        {
            ClassWallResponse ClassWallObj = await SchoolApi.GetSubjectDepartmentWall(UserInfobj.GetUserInfoAsDictionaryForCallingApi());

            return ClassWallObj.ClassWallList;
        }

        /// <summary>
        /// Uses the parent's own key names: UserName and Password instead of the UserLoginName and
        /// UserPassword used elsewhere, and ParentCivilID instead of CivilID.
        /// </summary>
        public async Task<IEnumerable<Models.Parent.My_Parent_Student>> GetParentChilds(Models.Parent.ParentBasicInfo parentInfo)
        {

            var obj = new Dictionary<string, object>


                  {
                    {"ParentCivilID" ,  parentInfo.ParentCivilID    },
                    {"UserName"      ,  parentInfo.UserName         }  ,
                    {"Password"      ,  parentInfo.Password         }  ,
                    {"LinkUrl"       ,  parentInfo.LinkUrl          }  ,
                    {"SiteUrl"       ,  parentInfo.SiteUrl          }

                  };
            Models.Parent.My_Parent_Student_Response response = await SchoolApi.GetParentChilds(obj);


            return response.ResponseList;
        }

        /// <summary>
        /// Sends the same five keys as GetParentChilds plus ChildCivilID, taken from ChildID, to
        /// GetParentChildsByChildidAndParent. The result is still returned as a list.
        /// </summary>
        public async Task<IEnumerable<Models.Parent.My_Parent_Student>> GetParentOneChilds(Models.Parent.ParentBasicInfo parentInfo, string ChildID)
        {
            var obj = new Dictionary<string, object>
                    {
                        {"ParentCivilID" ,  parentInfo.ParentCivilID        },
                        {"UserName"      ,  parentInfo.UserName             },
                        {"Password"      ,  parentInfo.Password             },
                        {"LinkUrl"       ,  parentInfo.LinkUrl              },
                        {"SiteUrl"       ,  parentInfo.SiteUrl              },
                        { "ChildCivilID" ,   ChildID}
                  };

            Models.Parent.My_Parent_Student_Response response = await SchoolApi.GetParentChildsByChildidAndParent(obj);
            return response.ResponseList;
        }


        /// <summary>
        /// This overload of AddStudentBehaviorGrade is chosen when the argument is a
        /// SiteLinkObjectAddExam. It sends the exam fields to AddExamCalendarForClass rather than
        /// to the endpoint the other overload uses.
        /// </summary>
        public async Task<String> AddStudentBehaviorGrade(SiteLinkObjectAddExam ExamObj)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", ExamObj.LinkUrl },
                    {"UserLoginName", ExamObj.UserLoginName },
                    {"UserPassword",ExamObj.UserPassword},
                    {"SiteUrl",ExamObj.SiteUrl},
                    {"CivilID",ExamObj.CivilID},
                    {"ClassName",ExamObj.ClassName},
                    {"StartDateTime",ExamObj.StartDateTime},
                    {"EndDateTime",ExamObj.EndDateTime},
                    {"Location",ExamObj.Location},
                    {"Description",ExamObj.Description},
                    {"Title",ExamObj.Title}

                  };

            APIResponse Res = await SchoolApi.AddExamCalendarForClass(obj);

            return Res.Status;
        }

        /// <summary>
        /// Uses the same endpoint and fields as the SiteLinkObjectAddExam overload of
        /// AddStudentBehaviorGrade, plus SubjID taken from SubJID. That extra key is the only
        /// difference between the two requests.
        /// </summary>
        public async Task<String> AddExamsbyStaff(SiteLinkObjectAddExam ExamObj)
        {
            var obj = new Dictionary<string, object>

                  {
                    {"LinkUrl", ExamObj.LinkUrl },
                    {"UserLoginName", ExamObj.UserLoginName },
                    {"UserPassword",ExamObj.UserPassword},
                    {"SiteUrl",ExamObj.SiteUrl},
                    {"CivilID",ExamObj.CivilID},
                    {"ClassName",ExamObj.ClassName},
                    {"StartDateTime",ExamObj.StartDateTime},
                    {"EndDateTime",ExamObj.EndDateTime},
                    {"Location",ExamObj.Location},
                    {"Description",ExamObj.Description},
                    {"Title",ExamObj.Title},
                    {"SubjID" , ExamObj.SubJID},

                  };

            // Returns the Status string of the APIResponse as received.
            APIResponse Res = await SchoolApi.AddExamCalendarForClass(obj);

            return Res.Status;
        }
    }
}
