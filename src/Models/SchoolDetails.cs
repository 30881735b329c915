/*
 * Maps a JSON reply holding a Status string and a Response array of school entries; every entry
 * field, including level, class and user ID, is kept as a plain string with no parsing.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class SchoolDetailsResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        /// <summary>
        /// Deserialized from "Response"; a missing key leaves this null rather than an empty list.
        /// </summary>
        [JsonProperty(PropertyName = "Response")]
        public List<SchoolDetails> SchoolDetailsList { get; set; }
    }

    public class SchoolDetails
    {
        /// <summary>
        /// SchoolURL
        /// </summary>
        [JsonProperty("Link")]
        public string Link { get; set; }

        /// <summary>
        /// SchoolName
        /// </summary>
        [JsonProperty("Name")]
        public string Name { get; set; }

        /// <summary>
        /// CivilID
        /// </summary>
        [JsonProperty("CivilID")]
        public string CivilID { get; set; }

        /// <summary>
        /// Level
        /// </summary>
        [JsonProperty("Level")]
        public string Level { get; set; }

        /// <summary>
        /// Class
        /// </summary>
        [JsonProperty("Class")]
        public string Class { get; set; }

        /// <summary>
        /// UserID
        /// </summary>
        [JsonProperty("UserID")]
        public string UserID { get; set; }

        /// <summary>
        /// The one field here without a summary; it binds to the JSON key of the same name and is
        /// separate from Name.
        /// </summary>
        [JsonProperty("SchoolNameAr")]
        public string SchoolNameAr { get; set; }


    }

}
