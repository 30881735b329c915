/*
 * Maps a JSON reply holding a Status string and a Response array of worry-list entries with Title,
 * Body, SentTo, CreatedDate, Answered and Answer strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MELVILIN.Models
{
   public class MyWorryListResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<MyWorryList> MyWorryListt { get; set; }
    }

    public class MyWorryList
    {
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "Body")]
        public string Body { get; set; }
        [JsonProperty(PropertyName = "SentTo")]
        public string SentTo { get; set; }

        [JsonProperty(PropertyName = "CreatedDate")]
        public string CreatedDate { get; set; }

        /// <summary>
        /// Answered is text rather than a bool, so its value is compared as a string.
        /// </summary>
        [JsonProperty(PropertyName = "Answered")]
        public string Answered { get; set; }
        [JsonProperty(PropertyName = "Answer")]
        public string Answer { get; set; }
    }
}
