/*
 * Maps an internal announcement item with lower-case JSON keys; description is typed object, so it
 * accepts any JSON value shape.
 */
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    class EllatecAnnouncement
    {
        [JsonProperty("title")]
        public string title { get; set; }

        [JsonProperty("pubDate")]
        public string pubDate { get; set; }

        [JsonProperty("description")]
        public object description { get; set; }

        [JsonProperty("link")]
        public string link { get; set; }
    }
}
