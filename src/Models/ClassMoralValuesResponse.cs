/*
 * Maps a JSON reply holding a Status string and a Response array of moral-value posts, each with a
 * Name, FileLocation, PostedBy and PostedTime, all as strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class ClassMoralValuesResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<ClassMoralValues> ClassMoralValuesList { get; set; }
    }
    public class ClassMoralValues
    {
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "FileLocation")]
        public string FileLocation { get; set; }
        [JsonProperty(PropertyName = "PostedBy")]
        public string PostedBy { get; set; }
        /// <summary>
        /// PostedTime stays as unparsed text.
        /// </summary>
        [JsonProperty(PropertyName = "PostedTime")]
        public string PostedTime { get; set; }


    }
}
