/*
 * Maps one JSON object linking a parent to a student: Link, StudentName, ParentName and
 * StudentCivilID, each a string bound to an explicit key.
 */
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class ParentDetails
    {
        [JsonProperty(PropertyName = "Link")]
        public string Link { get; set; }

        [JsonProperty(PropertyName = "StudentName")]
        public string StudentName { get; set; }

        [JsonProperty(PropertyName = "ParentName")]
        public string ParentName { get; set; }

        [JsonProperty(PropertyName = "StudentCivilID")]
        public string StudentCivilID { get; set; }
    }
}
