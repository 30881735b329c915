/*
 * Maps class wall JSON. ClassWallResponse holds a Status string and a Response array of ClassWall
 * posts with body, poster, time and user image strings. SiteLinkObjectWall has no JsonProperty
 * attributes, so Newtonsoft.Json reads and writes each of its properties under its exact C# name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
   public class ClassWallResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<ClassWall> ClassWallList { get; set; }
    }

    public class ClassWall
    {
        [JsonProperty(PropertyName = "Body")]
        public string Body { get; set; }
        [JsonProperty(PropertyName = "PostedBy")]
        public string PostedBy { get; set; }
        [JsonProperty(PropertyName = "PostedTime")]
        public string PostedTime { get; set; }
        [JsonProperty(PropertyName = "UserImage")]
        public string UserImage { get; set; }
    }

    public class SiteLinkObjectWall
    {
        public string LinkUrl { get; set; }
       
        public string UserLoginName { get; set; }
     
        public string UserPassword { get; set; }
    
        public string SiteUrl { get; set; }
        public string CivilID { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        /// <summary>
        /// This serializes as Userrole with a lower-case r, unlike UserRole in LoginReturnType.
        /// </summary>
        public string Userrole { get; set; }
        public string Class { get; set; }
        public string Answer { get; set; }
    
        public string ID { get; set; }
    }
}
