/*
 * Maps a reply of Status plus a Response array of calendar entries, each with a title and a
 * modified date left as an unparsed string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    /// <summary>
    /// Same shape as the subject announcements reply; the list stays null when "Response" is
    /// absent.
    /// </summary>
    public class SubjectCalendarResponse
    {

        /// <summary>
        /// Status
        /// </summary>
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }


        /// <summary>
        /// Response
        /// </summary>
        [JsonProperty(PropertyName = "Response")]
        public  IList<SubjectCalendar>  SubjectCalendarList { get; set; }
    }
    /// <summary>
    /// SubjectCalendar
    /// </summary>
    public class SubjectCalendar
    {
        /// <summary>
        /// Title
        /// </summary>
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }

        /// <summary>
        /// Modified
        /// </summary>
        [JsonProperty(PropertyName = "Modified")]
        public string Modified { get; set; }
    }
}
