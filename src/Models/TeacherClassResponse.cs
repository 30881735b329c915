/*
 * Binds the teacher class list reply: Status plus a Response array of TeacherClass entries, each
 * with class and subject names in Arabic and English, a link and ids.
 */
#region Directives

using System.Collections.Generic;
using Newtonsoft.Json;

#endregion

namespace MELVILIN.Models
{
    public class TeacherClassResponse
	{
	    [JsonProperty(PropertyName = "Status")]
	    public string Status { get; set; }

	    /// <summary>
	    /// Declared as IList, so Json.NET fills it with a List instance; it stays null if Response
	    /// is missing.
	    /// </summary>
	    [JsonProperty(PropertyName = "Response")]
	    public IList<TeacherClass> TeacherClassList { get; set; }
	}

    public class TeacherClass
    {
        [JsonProperty(PropertyName = "ClassNameAr")]
        public string ClassNameAr { get; set; }

        [JsonProperty(PropertyName = "ClassNameEn")]
        public string ClassNameEn { get; set; }

        [JsonProperty(PropertyName = "ClassLink")]
        public string ClassLink { get; set; }

        [JsonProperty(PropertyName = "ClassID")]
        public string ClassID { get; set; }

        [JsonProperty(PropertyName = "SubjectNmAr")]
        public string SubjectNmAr { get; set; }

        [JsonProperty(PropertyName = "SubjectNmEn")]
        public string SubjectNmEn { get; set; }

        /// <summary>
        /// LevelNum and the ids are strings, so numbers in the JSON arrive as text.
        /// </summary>
        [JsonProperty(PropertyName = "LevelNum")]
        public string LevelNum { get; set; }

        [JsonProperty(PropertyName = "SubjectID")]
        public string SubjectID { get; set; }
    }


}
