/*
 * Maps the JSON reply to a login. LoginReturnTypeResponse wraps a Status string and a Response
 * object, which is a single LoginReturnType rather than a list. That object carries the user's
 * identity, class, school and role fields. It also carries LinkUrl, SiteUrl, UserLoginName and
 * UserPassword, names shared with fields of the SiteLinkObject classes in other model files.
 */
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class LoginReturnTypeResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public LoginReturnType LoginReturn { get; set; }
    }
    public class LoginReturnType
    {
        [JsonProperty(PropertyName = "CivilID")]
        public string CivilID { get; set; }

        [JsonProperty(PropertyName = "ClassName")]
        public string ClassName { get; set; }

        [JsonProperty(PropertyName = "LinkUrl")]
        public string LinkUrl { get; set; }

        [JsonProperty(PropertyName = "SiteUrl")]
        public string SiteUrl { get; set; }

        [JsonProperty(PropertyName = "SubjectName")]
        public string SubjectName { get; set; }

        [JsonProperty(PropertyName = "UserLoginName")]
        public string UserLoginName { get; set; }

        [JsonProperty(PropertyName = "UserPassword")]
        public string UserPassword { get; set; }

        [JsonProperty(PropertyName = "UserRole")]
        public string UserRole { get; set; }

        /// <summary>
        /// The JSON key is userSID with a lower-case u, and the attribute pins that exact spelling.
        /// </summary>
        [JsonProperty(PropertyName = "userSID")]
        public string userSID { get; set; }

        [JsonProperty(PropertyName = "UserType")]
        public string UserType { get; set; }

        /// <summary>
        /// Percentage arrives as a string, so any arithmetic needs an explicit parse first.
        /// </summary>
        [JsonProperty(PropertyName = "Percentage")]
        public string Percentage { get; set; }
        [JsonProperty(PropertyName = "ProfileImage")]
        public string ProfileImage { get; set; }
        [JsonProperty(PropertyName = "SchoolName")]
        public string SchoolName { get; set; }
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "Level")]
        public string Level { get; set; }
        [JsonProperty(PropertyName = "Class")]
        public string Class { get; set; }
    }
}
