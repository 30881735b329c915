/*
 * Maps the school wall reply: Status plus a Response array of posts, each with body, author, time
 * and image text, plus a few extra fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class SchoolWallResponse
    {

        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "Response")]
        public List<SchoolWall> SchoolWallList { get; set; }
    }

    public class SchoolWall
    {
        /// <summary>
        /// Body
        /// </summary>
        [JsonProperty("Body")]
        public string Body { get; set; }

        /// <summary>
        /// PostedBy
        /// </summary>
        [JsonProperty("PostedBy")]
        public string PostedBy { get; set; }

        /// <summary>
        /// PostedTime
        /// </summary>
        [JsonProperty("PostedTime")]
        public string PostedTime { get; set; }

        /// <summary>
        /// UserImage
        /// </summary>
        [JsonProperty("UserImage")]
        public string UserImage { get; set; }

        /// <summary>
        /// ItemTemplate
        /// </summary>
        public string ItemTemplate { get; set; }

        /// <summary>
        /// ItemHeight
        /// </summary>
        public int ItemHeight { get; set; }

        /// <summary>
        /// Read from the lowercase "mine" key and kept as a string, not parsed to a bool.
        /// </summary>
        [JsonProperty("mine")]
        public string IsMine { get; set; }

        /// <summary>
        /// ID, like ItemHeight and ItemTemplate, has no attribute and is filled only from a key
        /// with the same name; otherwise it stays null and ItemHeight stays 0.
        /// </summary>
        public string  ID { get; set; }
    }


}
