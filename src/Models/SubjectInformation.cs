/*
 * Maps a reply of Status plus a Response array of subject links, each with a title and a file
 * location, both strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    /// <summary>
    /// The list binds to "Response" and stays null, not empty, when that key is missing; each entry
    /// has the same two fields as subject documents and plans.
    /// </summary>
    public class SubjectLinksResponse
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
        public  IList<SubjectLinks>  SubjectLinksList { get; set; }
    }
    /// <summary>
    /// SubjectLinks
    /// </summary>
    public class SubjectLinks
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
