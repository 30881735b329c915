using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    /// <summary>
    /// SubjectDocumentsResponse
    /// </summary>
    public class SubjectDocumentsResponse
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
        public  IList<SubjectDocument>  SubjectDocumentsList { get; set; }
    }
    /// <summary>
    /// SubjectDocument
    /// </summary>
    public class SubjectDocument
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
