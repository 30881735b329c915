/*
 * Maps a JSON reply of Status plus a Response array of documents, each with a title and a file
 * location.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class SchoolDocumentsResponse
    {


        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "Response")]
        public List<SchoolDocument> SchoolDocumentsList { get; set; }
    }

    /// <summary>
    /// ItemTemplate and IconText carry no attribute, so Newtonsoft.Json fills them only from keys
    /// with the same names; otherwise they stay null.
    /// </summary>
    public class SchoolDocument
    {
        /// <summary>
        /// Title
        /// </summary>
        [JsonProperty("Title")]
        public string Title { get; set; }

        /// <summary>
        /// FileLocation
        /// </summary>
        [JsonProperty("FileLocation")]
        public string FileLocation { get; set; }

        /// <summary>
        /// ItemTemplate
        /// </summary>
        public string ItemTemplate { get; set; }

        /// <summary>
        /// IconText
        /// </summary>
        public string IconText { get; set; }
    }

}
