/*
 * Maps a JSON reply holding a Status string and a Response array of months with MonthAr, MonthEn
 * and ID strings. Because ID is text, ordering it as-is compares characters, so "10" sorts before
 * "2".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MELVILIN.Models
{
   public class MonthsResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<Month> MonthsList { get; set; }
    }
    public class Month
    {
        [JsonProperty(PropertyName = "MonthAr")]
        public string MonthAr { get; set; }
        [JsonProperty(PropertyName = "MonthEn")]
        public string MonthEn { get; set; }
        [JsonProperty(PropertyName = "ID")]
        public string ID { get; set; }
    }
}
