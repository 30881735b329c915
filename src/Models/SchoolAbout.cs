/*
 * Maps a flat JSON object with Status, AboutEn and AboutAr strings and no Response wrapper.
 */
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class SchoolAbout
    {
        [JsonProperty("Status")]
        public string Status { get; set; }

        [JsonProperty("AboutEn")]
        public string AboutEn { get; set; }

        [JsonProperty("AboutAr")]
        public string AboutAr { get; set; }
    }
}
