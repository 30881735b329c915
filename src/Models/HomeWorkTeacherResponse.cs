/*
 * Binds a homework listing reply: Status plus a Response array of assignments, each with site ids,
 * a title, an optional due date and two counts.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class HomeWorkTeacherResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "Response")]

        public List<HomeWorkTeacher> HomeWorkTeacherList { get; set; }
    }
    public class HomeWorkTeacher
    {
        [JsonProperty(PropertyName = "AssignmentSPWebGuid")]
        public string AssignmentSPWebGuid { get; set; }

        [JsonProperty(PropertyName = "AssignmentSPSiteGuid")]
        public string AssignmentSPSiteGuid { get; set; }

        [JsonProperty(PropertyName = "AssignmentTitle")]
        public string AssignmentTitle { get; set; }

        /// <summary>
        /// A plain int, so a JSON null here makes Json.NET throw during deserialization, while a
        /// missing key leaves 0.
        /// </summary>
        [JsonProperty(PropertyName = "AssignmentId")]
        public int AssignmentId { get; set; }

        /// <summary>
        /// Nullable, so a JSON null or a missing due date leaves null instead of failing.
        /// </summary>
        [JsonProperty(PropertyName = "AssignmentDueDate")]
        public DateTime? AssignmentDueDate { get; set; }

        /// <summary>
        /// Both counts are taken as sent; nothing here computes or checks one against the other.
        /// </summary>
        [JsonProperty(PropertyName = "CountCompletedOrFinal")]
        public int CountCompletedOrFinal { get; set; }

        [JsonProperty(PropertyName = "CountTotal")]
        public int CountTotal { get; set; }
    }
}
