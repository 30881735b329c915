/*
 * Maps a JSON reply holding a Status string and a Response array of teachers with SubjectEn,
 * SubjectAr, TeacherName and TeacherEmail strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MELVILIN.Models
{
    public class MyTeachersResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<MyTeacher> MyTeachersList { get; set; }
    }
    public class MyTeacher
    {
        [JsonProperty("SubjectEn")]
        public string SubjectEn { get; set; }

        [JsonProperty("SubjectAr")]
        public string SubjectAr { get; set; }
        
        [JsonProperty("TeacherName")]
        public string TeacherName { get; set; }
        
        [JsonProperty("TeacherEmail")]
        public string TeacherEmail { get; set; }
        /// <summary>
        /// This property is not tied to a JSON key by an attribute, so it maps under ItemTemplate.
        /// </summary>
        public string  ItemTemplate { get; set; }
    }
}
