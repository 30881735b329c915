using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    /// <summary>
    /// SurveyResponse
    /// </summary>
    public class SurveyResponse
    {
        /// <summary>
        /// Status
        /// </summary>
        [JsonProperty("Status")]
        public string  Status { get; set; }
        /// <summary>
        /// Response
        /// </summary>
        [JsonProperty("Response")]
        public IList<SurveyQuestion>  SurveyQuestionList { get; set; }
    }
}
