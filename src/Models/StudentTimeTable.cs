using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    /// <summary>
    /// StudentTimeTableResponse
    /// </summary>
    public class StudentTimeTableResponse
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
        public  IList<StudentTimeTable>  StudentTimeTableList { get; set; }
    }

    /// <summary>
    /// StudentTimeTable
    /// </summary>
    public class StudentTimeTable
    {
        /// <summary>
        /// SubjectEnglishName
        /// </summary>
        [JsonProperty("SubjectEnglishName")]
        public string SubjectEnglishName { get; set; }

        /// <summary>
        /// SubjectArabicName
        /// </summary>
        [JsonProperty("SubjectArabicName")]
        public string SubjectArabicName { get; set; }

        /// <summary>
        /// DayofWeek
        /// </summary>
        [JsonProperty("DayofWeek")]
        public string DayofWeek { get; set; }

        /// <summary>
        /// Session
        /// </summary>
        [JsonProperty("Session")]
        public string Session { get; set; }

        /// <summary>
        /// DayofWeekEn
        /// </summary>
        [JsonProperty("DayofWeekEn")]
        public string DayofWeekEn { get; set; }

        /// <summary>
        /// SessionEn
        /// </summary>
        [JsonProperty("SessionEn")]
        public string SessionEn { get; set; }

        /// <summary>
        /// DayofWeekAr
        /// </summary>
        [JsonProperty("DayofWeekAr")]
        public string DayofWeekAr { get; set; }

        /// <summary>
        /// SessionAr
        /// </summary>
        [JsonProperty("SessionAr")]
        public string SessionAr { get; set; }

        /// <summary>
        /// ItemTemplate
        /// </summary>
        public string ItemTemplate { get; set; }

        /// <summary>
        /// TeacherName
        /// </summary>
        public string TeacherName { get; set; }
    }
}
