/*
 * Holds a user's role, login name, password, site URL and civil ID under fixed JSON keys, so
 * Newtonsoft.Json can read or write them as one flat object.
 */
using Newtonsoft.Json;


namespace MELVILIN.Models
{
    /// <summary>
    /// Holds the School object. 
    /// </summary>
    public class SchoolObject
    {
        [JsonProperty(PropertyName = "UserRole")]
        public string UserRole { get; set; }
        [JsonProperty(PropertyName = "UserLoginName")]
        public string UserLoginName { get; set; }
        [JsonProperty(PropertyName = "UserPassword")]
        public string UserPassword { get; set; }
        [JsonProperty(PropertyName = "SiteUrl")]
        public string SiteUrl { get; set; }
        [JsonProperty(PropertyName = "CivilID")]
        public string CivilID { get; set; }
    }
}
