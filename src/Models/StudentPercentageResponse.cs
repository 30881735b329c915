using Newtonsoft.Json;

namespace MELVILIN.Models
{ 
    /// <summary>
    /// StudentPercentageResponse
    /// </summary>
    public class StudentPercentageResponse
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
        public  string  StudentPercentage { get; set; }
    }
}
