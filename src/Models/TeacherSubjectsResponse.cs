/*
 * Binds a teacher subjects reply: Status plus a Response list whose items give a subject's English
 * and Arabic names and a Type string.
 */
#region Directives

using System.Collections.Generic;
using Newtonsoft.Json;

#endregion

namespace MELVILIN.Models
{
    public class TeacherSubjectsResponse
	{
	    [JsonProperty("Status")]
	    public string Status { get; set; }

	    [JsonProperty("Response")]
	    public IList<TeacherSubjects> TeacherSubjectsList { get; set; }
	}

    public class TeacherSubjects
    {
        [JsonProperty("SubjectEn")]
        public string SubjectEn { get; set; }

        [JsonProperty("SubjectAr")]
        public string SubjectAr { get; set; }

        /// <summary>
        /// Kept as raw text; no set of allowed values is checked here.
        /// </summary>
        [JsonProperty("Type")]
        public string Type { get; set; }
    }
}
