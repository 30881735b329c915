/*
 * Maps a JSON reply holding a Status string and a Response array of school activities, each with a
 * Title and a Modified string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MELVILIN.Models
{
    public class SchoolActivitiesResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<SchoolActivitie> SchoolActivitiesList { get; set; }
    }
    public class SchoolActivitie
    {
        [JsonProperty("Title")]
        public string Title { get; set; }
        [JsonProperty("Modified")]
        public string Modified { get; set; }
       
    }
}
