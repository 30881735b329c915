/*
 * Maps a JSON reply holding a Status string and a Response array of study plans, each a Title with
 * a FileLocation string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
   public class ClassStudyPlanResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<ClassStudyPlan> ClassStudyPlanList { get; set; }
    }
    public class ClassStudyPlan
    {
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "FileLocation")]
        public string FileLocation { get; set; }

    }
}
