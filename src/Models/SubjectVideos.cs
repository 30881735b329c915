using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    /// <summary>
    /// SubjectVideosResponse
    /// </summary>
    public class SubjectVideosResponse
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
        public  IList<SubjectVideos>  SubjectVideosList { get; set; }
    }


    /// <summary>
    /// SubjectVideos
    /// </summary>
    public class SubjectVideos
    {
        /// <summary>
        /// Title
        /// </summary>
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }

        /// <summary>
        /// FileLocation
        /// </summary>
        [JsonProperty(PropertyName = "FileLocation")]
        public string FileLocation { get; set; }
    }
}
