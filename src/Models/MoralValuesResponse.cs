/*
 * Maps a JSON reply holding a Status string and a Response array of moral values with Title and
 * FileLocation.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MELVILIN.Models
{
    public class MoralValuesResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<MoralValues> MoralValuesList { get; set; }
    }
    public class MoralValues
    {
        [JsonProperty("Title")]
        public string Title { get; set; }
        [JsonProperty("FileLocation")]
        public string FileLocation { get; set; }
        /// <summary>
        /// ItemTemplate and IconText have no attributes but are still mapped by their own names.
        /// </summary>
        public string ItemTemplate { get; set; }
        public string IconText { get; set; }
    }
}
