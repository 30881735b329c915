/*
 * Maps a JSON reply holding a Status string and a Response array of class documents, each a Title
 * paired with its FileLocation string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
   public class ClassDocumentResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<ClassDocument> ClassDocumentsList { get; set; }
    }

    public class ClassDocument
    {
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "FileLocation")]
        public string FileLocation { get; set; }

    }
}
