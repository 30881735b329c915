/*
 * Maps the student details reply: Status plus a Response array of student entries holding name,
 * class, level, profile image, school name, percentage and school URL.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class StudentDetailsResponse
    {


        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        /// <summary>
        /// A missing "Response" key leaves this null instead of an empty list.
        /// </summary>
        [JsonProperty(PropertyName = "Response")]
        public List<StudentDetails> StudentDetailsList { get; set; }
    }

    /// <summary>
    /// Percentage arrives as a string, so any numeric use has to parse it first; a value such as
    /// "85.5" is not a number until then.
    /// </summary>
    public class StudentDetails
    {
        /// <summary>
        /// Name
        /// </summary>
        [JsonProperty("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Class
        /// </summary>
        [JsonProperty("Class")]
        public string Class { get; set; }

        /// <summary>
        /// Level
        /// </summary>
        [JsonProperty("Level")]
        public string Level { get; set; }

        /// <summary>
        /// ProfileImage
        /// </summary>
        [JsonProperty("ProfileImage")]
        public string ProfileImage { get; set; }

        /// <summary>
        /// SchoolName
        /// </summary>
        [JsonProperty("SchoolName")]
        public string SchoolName { get; set; }

        /// <summary>
        /// Percentage
        /// </summary>
        [JsonProperty("Percentage")]
        public string Percentage { get; set; }

        /// <summary>
        /// SchoolUrl
        /// </summary>
        [JsonProperty("SchoolUrl")]
        public string SchoolUrl { get; set; }
    }

}
