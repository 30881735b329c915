/*
 * Maps a JSON reply holding a Status string and a Response array of class announcements, each
 * carrying a Title and a Modified value as plain text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
   public class ClassAnnouncementsResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<ClassAnnouncements> ClassAnnouncementsList { get; set; }
    }
    public class ClassAnnouncements
    {
        
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "Modified")]
        public string Modified { get; set; }
      
    }
}
