/*
 * Maps a JSON reply holding a Status string and a Response array of recent updates. Each has
 * paired Title/EnTitle and Source/EnSource fields plus Body and Date strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class RecentUpdateResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<RecentUpdate> RecentUpdateList { get; set; }
    }

    public class RecentUpdate
    {
        [JsonProperty("Title")]
        public string Title { get; set; }

        [JsonProperty("EnTitle")]
        public string EnTitle { get; set; }

        [JsonProperty("Body")]
        public string Body { get; set; }

        /// <summary>
        /// Date stays as unparsed text.
        /// </summary>
        [JsonProperty("Date")]
        public string Date { get; set; }

        [JsonProperty("Source")]
        public string Source { get; set; }

        [JsonProperty("EnSource")]
        public string EnSource { get; set; }
    }
}
