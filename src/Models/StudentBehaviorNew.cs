using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    /// <summary>
    /// StudentBehaviorNewResponse
    /// </summary>
    public class StudentBehaviorNewResponse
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
        public IList<BehaviorMonth> StudentBehaviorNewList { get; set; }
    }

    /// <summary>
    /// BehaviorMonth
    /// </summary>
    public class BehaviorMonth
    {

        /// <summary>
        /// MonthEn
        /// </summary>
        [JsonProperty("MonthEn")]
        public string MonthEn { get; set; }

        /// <summary>
        /// MonthAr
        /// </summary>
        [JsonProperty("MonthAr")]
        public string MonthAr { get; set; }

        /// <summary>
        /// Behavior
        /// </summary>
        [JsonProperty("Behavior")]
        public IList<BehaviorSubject> BehaviorList { get; set; }
    }

    /// <summary>
    /// BehaviorSubject
    /// </summary>
    public class BehaviorSubject
    {
        /// <summary>
        /// SubjectEn
        /// </summary>
        [JsonProperty("SubjectEn")]
        public string SubjectEn { get; set; }

        /// <summary>
        /// SubjectAr
        /// </summary>
        [JsonProperty("SubjectAr")]
        public string SubjectAr { get; set; }

        /// <summary>
        /// Category
        /// </summary>
        [JsonProperty("Category")]
        public IList<BehaviorCategory> CategoryList { get; set; }
    }

    /// <summary>
    /// BehaviourRecord
    /// </summary>
    public class BehaviourRecord
    {
    }
}
