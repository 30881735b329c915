/*
 * Maps the JSON reply for school announcements: a Status string plus a Response array that
 * Newtonsoft.Json turns into a list of announcement records, each holding only text fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class SchoolAnnouncementsResponse
    {

        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        /// <summary>
        /// Filled from the "Response" key; when that key is missing the list stays null rather than
        /// empty, and Modified stays an unparsed string.
        /// </summary>
        [JsonProperty(PropertyName = "Response")]
        public List<SchoolAnnouncement> SchoolAnnouncementsList { get; set; }
    }

    public class SchoolAnnouncement
    {
        /// <summary>
        /// Title
        /// </summary>
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// Modified Date
        /// </summary>
        [JsonProperty(PropertyName = "Modified")]
        public string Modified { get; set; }

        /// <summary>
        /// News Image
        /// </summary>
        [JsonProperty(PropertyName = "NewsImage")]
        public string NewsImage { get; set; }

    }



}
