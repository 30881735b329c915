/*
 * Shapes exam-calendar JSON for Newtonsoft.Json. AllExamCalendarResponse wraps a string Status and
 * a Response array of AllExamCalendar items. SiteLinkObjectAddExam carries site and user fields
 * plus exam details. APIResponse pairs Status with a plain string Response. Every value, dates and
 * flags included, is held as a string, so nothing is parsed here.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
   public class AllExamCalendarResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        /// <summary>
        /// The JSON key is Response, not the property name; if the key is absent the list stays
        /// null rather than empty.
        /// </summary>
        [JsonProperty(PropertyName = "Response")]
        public List<AllExamCalendar> AllExamCalendarList { get; set; }
    }
    public class AllExamCalendar
    {
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "Modified")]
        public string Modified { get; set; }
        [JsonProperty(PropertyName = "SubjectName")]
        public string SubjectName { get; set; }

        /// <summary>
        /// This property has no JsonProperty attribute, yet Newtonsoft.Json still maps it under its
        /// own name, ItemTemplate.
        /// </summary>
        public string ItemTemplate { get; set; }
    }

    public class SiteLinkObjectAddExam
    {
        [JsonProperty(PropertyName = "LinkUrl")]
        public string LinkUrl { get; set; }
        [JsonProperty(PropertyName = "UserLoginName")]
        public string UserLoginName { get; set; }
        [JsonProperty(PropertyName = "UserPassword")]
        public string UserPassword { get; set; }
        [JsonProperty(PropertyName = "SiteUrl")]
        public string SiteUrl { get; set; }
        [JsonProperty(PropertyName = "CivilID")]
        public string CivilID { get; set; }
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "ClassName")]
        public string ClassName { get; set; }
        /// <summary>
        /// Start and end times stay as text, so their format is whatever the sender writes; nothing
        /// here checks or converts it.
        /// </summary>
        [JsonProperty(PropertyName = "StartDateTime")]
        public string StartDateTime { get; set; }
        [JsonProperty(PropertyName = "EndDateTime")]
        public string EndDateTime { get; set; }
        [JsonProperty(PropertyName = "Location")]
        public string Location { get; set; }
        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "IsAllDayEvent")]
        public string IsAllDayEvent { get; set; }
        /// <summary>
        /// Without an attribute this serializes under the key SubJID.
        /// </summary>
        public string  SubJID { get; set; }
        [JsonProperty(PropertyName = "ID")]
        public string ID { get; set; }
       

    }
    public class APIResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        /// <summary>
        /// Unlike the list responses, Response here is a single string.
        /// </summary>
        [JsonProperty(PropertyName = "Response")]
        public string Response { get; set; }
    }
}
