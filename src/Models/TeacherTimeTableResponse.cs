/*
 * Binds a teacher timetable reply: Status and a Response list of TeacherTimeTable rows, each
 * naming a subject, day, session, class and teacher, with separate En and Ar copies of the day and
 * session.
 */
#region Directives

using System.Collections.Generic;
using Newtonsoft.Json;

#endregion

namespace MELVILIN.Models
{
    public class TeacherTimeTableResponse
	{
	    [JsonProperty("Status")]
	    public string Status { get; set; }

	    [JsonProperty("Response")]
	    public IList<TeacherTimeTable> TeacherTimeTableList { get; set; }
	}

    public class TeacherTimeTable
    {
        [JsonProperty("SubjectEnglishName")]
        public string SubjectEnglishName { get; set; }

        [JsonProperty("SubjectArabicName")]
        public string SubjectArabicName { get; set; }

        /// <summary>
        /// DayofWeek and Session are read alongside the En and Ar variants; nothing here fills one
        /// from another.
        /// </summary>
        [JsonProperty("DayofWeek")]
        public string DayofWeek { get; set; }

        [JsonProperty("Session")]
        public string Session { get; set; }

        [JsonProperty("DayofWeekEn")]
        public string DayofWeekEn { get; set; }

        [JsonProperty("SessionEn")]
        public string SessionEn { get; set; }

        [JsonProperty("DayofWeekAr")]
        public string DayofWeekAr { get; set; }

        [JsonProperty("SessionAr")]
        public string SessionAr { get; set; }

        /// <summary>
        /// The JSON key is ClasssName with three s, and the property name matches it.
        /// </summary>
        [JsonProperty("ClasssName")]
        public string ClasssName { get; set; }

        [JsonProperty("TeacherName")]
        public string TeacherName { get; set; }
    }
}
