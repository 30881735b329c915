/*
 * Maps a reply of Status plus a Response array of subject announcements, each holding only a title
 * and a modified date kept as a string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    /// <summary>
    /// Unlike the school announcements reply, these entries carry no description or image; a
    /// missing "Response" key leaves the list null.
    /// </summary>
    public class SubjectAnnouncementsResponse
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
        public  IList<SubjectAnnouncement>  SubjectAnnouncementsList { get; set; }
    }
    /// <summary>
    /// SubjectAnnouncement
    /// </summary>
    public class SubjectAnnouncement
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
