using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    /// <summary>
    /// SchoolPageDataResponse
    /// </summary>
    public class SchoolPageDataResponse
    {
        /// <summary>
        /// Status
        /// </summary>
        [JsonProperty("Status")]
        public string Status { get; set; }

        /// <summary>
        /// Response
        /// </summary>
        [JsonProperty("Response")]
        public SchoolPageData SchoolPageDataListt { get; set; }
    }

    /// <summary>
    /// SchoolPageData
    /// </summary>
    public class SchoolPageData
    {
        /// <summary>
        /// SchoolWalls
        /// </summary>
        [JsonProperty("SchoolWalls")]
        public IList<SchoolWall> SchoolWallList { get; set; }

        /// <summary>
        /// SchoolDocuments
        /// </summary>
        [JsonProperty("SchoolDocuments")]
        public IList<SchoolDocument> SchoolDocumentList { get; set; }

        /// <summary>
        /// SchoolMoralValues
        /// </summary>
        [JsonProperty("SchoolMoralValues")]
        public IList<MoralValues> MoralValues { get; set; }

        /// <summary>
        /// SchoolInfo
        /// </summary>
        [JsonProperty("SchoolInfo")]
        public SchoolAbout AboutSchool { get; set; }
    }

}
