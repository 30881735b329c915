/*
 * Maps a reply of Status plus a Response array of subject plans, each with a title and a file
 * location, both strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    /// <summary>
    /// Same shape as the subject links reply; a missing "Response" key leaves the list null rather
    /// than empty.
    /// </summary>
    public class SubjectPlansResponse
    {

        /// <summary>
        /// Status
        /// </summary>
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }


        /// <summary>
        /// Response
        /// </summary>
        [JsonProperty(PropertyName = "Response")]
        public  IList<SubjectPlans>  SubjectPlansList { get; set; }
    }
    /// <summary>
    /// SubjectPlans
    /// </summary>
    public class SubjectPlans
    {

        /// <summary>
        /// Title
        /// </summary>
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }

        /// <summary>
        /// FileLocation
        /// </summary>
        [JsonProperty(PropertyName = "FileLocation")]
        public string FileLocation { get; set; }
    }
}
