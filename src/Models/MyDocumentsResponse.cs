/*
 * Maps a JSON reply holding a Status string and a Response array of documents, each with a Title,
 * a FileLocation and a Modified value, all kept as unparsed strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MELVILIN.Models
{
   public class MyDocumentsResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<MyDocuments> MyDocumentsList { get; set; }
    }

    public class MyDocuments
    {
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "FileLocation")]
        public string FileLocation{ get; set; }
        [JsonProperty(PropertyName = "Modified")]
        public string Modified { get; set; }
    }
}
