/*
 * Maps the student behavior reply: Status plus a Response array of flat records. Each record
 * repeats month, behavior, category and subject twice, once in the En fields and once in the Ar
 * fields, all as plain strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class StudentBehaviorResponse
    {


        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        /// <summary>
        /// Set from "Response"; it stays null when the key is absent and empty when the array is
        /// empty.
        /// </summary>
        [JsonProperty(PropertyName = "Response")]
        public List<StudentBehavior> StudentBehaviorList { get; set; }
    }

    /// <summary>
    /// Each En/Ar pair maps to separate JSON keys, so one language can be present while the other
    /// is null.
    /// </summary>
    public class StudentBehavior
    {
        /// <summary>
        /// MonthEn
        /// </summary>
        [JsonProperty("MonthEn")]
        public string MonthEn { get; set; }

        /// <summary>
        /// BehaviorEn
        /// </summary>
        [JsonProperty("BehaviorEn")]
        public string BehaviorEn { get; set; }

        /// <summary>
        /// CategoryEn
        /// </summary>
        [JsonProperty("CategoryEn")]
        public string CategoryEn { get; set; }

        /// <summary>
        /// SubjectEn
        /// </summary>
        [JsonProperty("SubjectEn")]
        public string SubjectEn { get; set; }

        /// <summary>
        /// MonthAr
        /// </summary>
        [JsonProperty("MonthAr")]
        public string MonthAr { get; set; }

        /// <summary>
        /// BehaviorAr
        /// </summary>
        [JsonProperty("BehaviorAr")]
        public string BehaviorAr { get; set; }

        /// <summary>
        /// CategoryAr
        /// </summary>
        [JsonProperty("CategoryAr")]
        public string CategoryAr { get; set; }

        /// <summary>
        /// SubjectAr
        /// </summary>
        [JsonProperty("SubjectAr")]
        public string SubjectAr { get; set; }
    }


}
