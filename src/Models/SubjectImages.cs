/*
 * Maps a reply of Status plus a Response array of subject images, each with a title, a date and a
 * file location, all plain strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    /// <summary>
    /// Date is a raw string with no parsing, and the list stays null when the reply lacks a
    /// "Response" key.
    /// </summary>
    public class SubjectImagesResponse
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
        public  IList<SubjectImages>  SubjectImagesList { get; set; }
    }
    /// <summary>
    /// SubjectImages
    /// </summary>
    public class SubjectImages
    {

        /// <summary>
        /// Title
        /// </summary>
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }

        /// <summary>
        /// Date
        /// </summary>
        [JsonProperty(PropertyName = "Date")]
        public string Date { get; set; }

        /// <summary>
        /// FileLocation
        /// </summary>
        [JsonProperty(PropertyName = "FileLocation")]
        public string FileLocation { get; set; }
    }
}
