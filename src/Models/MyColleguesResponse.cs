/*
 * Maps a JSON reply with a Status string and an IList under Response whose entries pair a
 * StudentName with a CivilId, both strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MELVILIN.Models
{
   public class MyColleguesResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public IList<MyCollegues> MyColleguesList { get; set; }
    }
    public class MyCollegues
    {
        [JsonProperty(PropertyName = "StudentName")]
        public string StudentName { get; set; }
        [JsonProperty(PropertyName = "CivilId")]
        public string CivilId { get; set; }
    }
}
