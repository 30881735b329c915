/*
 * Maps a JSON reply whose Status string sits beside a Response array of class activities, each
 * with a Title and a Date kept as text.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MELVILIN.Models
{
    public class ClassActivityResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<ClassActivities> ClassActivitiesList { get; set; }
    }

    public class ClassActivities
    {
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "Date")]
        public string Date { get; set; }
        
    }
}
