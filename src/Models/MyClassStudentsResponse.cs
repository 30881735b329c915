/*
 * Maps a JSON reply holding a Status string and a Response array, typed as IList, of students with
 * name, email, civil id and class strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MELVILIN.Models
{
    public class MyClassStudentsResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public IList<MyClassStudents> MyClassStudentsList { get; set; }
    }
    public class MyClassStudents  
    {
        [JsonProperty(PropertyName = "StudentName")]
        public string StudentName { get; set; }

        [JsonProperty(PropertyName = "EmailAddress")]
        public string EmailAddress { get; set; }
        /// <summary>
        /// The key keeps its underscores, Student_Civil_id, while other models spell this CivilID
        /// or StudentCivilID.
        /// </summary>
        [JsonProperty(PropertyName = "Student_Civil_id")]
        public string Student_Civil_id { get; set; }
        [JsonProperty(PropertyName = "ClassName")]
        public string ClassName { get; set; }
    }
}
