/*
 * Maps a reply of Status plus a Response array of subjects, each with English and Arabic names and
 * a type, all kept as plain strings.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{

    /// <summary>
    /// The list binds to "Response" and stays null when that key is missing; Type is a string, so
    /// its values are whatever text the reply holds.
    /// </summary>
    public class StudentSubjectsResponse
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
        public  IList<StudentSubjects>  StudentSubjectsList { get; set; }
    }
    /// <summary>
    /// StudentSubjects
    /// </summary>
    public class StudentSubjects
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
        /// Type
        /// </summary>
        [JsonProperty("Type")]
        public string Type { get; set; }
    }
}
