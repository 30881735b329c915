using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{

    /// <summary>
    /// SubjectTeachersTimeTableForStudentResponse
    /// </summary>
    public class SubjectTeachersTimeTableForStudentResponse
    {
        /// <summary>
        /// Status
        /// </summary>
        [JsonProperty("Status")]
        public string Status { get; set; }

        /// <summary>
        /// Response
        /// </summary>
        [JsonProperty("Response")]
        public SubjectTeachersTimeTableForStudent SubjectTeachersTimeTableForStudentListt { get; set; }
    }

    /// <summary>
    /// SubjectTeachersTimeTableForStudent
    /// </summary>
    public class SubjectTeachersTimeTableForStudent
    {
        /// <summary>
        /// StudentTimeTable
        /// </summary>
        [JsonProperty("StudentTimeTable")]
        public IList<StudentTimeTable> StudentTimeTable { get; set; }

        /// <summary>
        /// StudentSubjcets
        /// </summary>
        [JsonProperty("StudentSubjcets")]
        public IList<StudentSubjects> StudentSubjcets { get; set; }

        /// <summary>
        /// StudentTeachers
        /// </summary>
        [JsonProperty("StudentTeachers")]
        public IList<MyTeacher> StudentTeachers { get; set; }
    }
}
