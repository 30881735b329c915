/*
 * Maps the subject wall reply: Status plus a Response array of posts, each with body, author,
 * posted time and user image, all plain strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    /// <summary>
    /// Unlike school wall posts, these entries have no display fields, ID or "mine" flag; a missing
    /// "Response" key leaves the list null.
    /// </summary>
    public class SubjectWallResponse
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
        public  List<SubjectWall>  SubjectWallList { get; set; }
    }
    /// <summary>
    /// SubjectWall
    /// </summary>
    public class SubjectWall
    {
        /// <summary>
        /// Body
        /// </summary>
        [JsonProperty(PropertyName = "Body")]
        public string Body { get; set; }

        /// <summary>
        /// PostedBy
        /// </summary>
        [JsonProperty(PropertyName = "PostedBy")]
        public string PostedBy { get; set; }

        /// <summary>
        /// PostedTime
        /// </summary>
        [JsonProperty(PropertyName = "PostedTime")]
        public string PostedTime { get; set; }

        /// <summary>
        /// UserImage
        /// </summary>
        [JsonProperty(PropertyName = "UserImage")]
        public string UserImage { get; set; }
    }
}
