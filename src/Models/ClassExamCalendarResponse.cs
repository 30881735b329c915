/*
 * Maps a JSON reply holding a Status string and a Response array of class exam entries with Title,
 * Modified, SubjID and ID strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class ClassExamCalendarResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<ClassExamCalendar> ClassExamCalendarList { get; set; }
    }
    public class ClassExamCalendar
    {
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "Modified")]
        public string Modified { get; set; }
        [JsonProperty(PropertyName = "SubjID")]
        public string SubjID { get; set; }
        [JsonProperty(PropertyName = "ID")]
        public string ID { get; set; }

        /// <summary>
        /// This property has no attribute, so it is mapped under its own name.
        /// </summary>
        public string ItemTemplate { get; set; }

    }
}
