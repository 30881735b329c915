/*
 * Maps a reply of Status plus a Response array of classes, each with an Arabic name, an English
 * name and a link, all plain strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class StudentClassesResponse
    {


        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        /// <summary>
        /// Left null, not an empty list, if the reply has no "Response" key.
        /// </summary>
        [JsonProperty(PropertyName = "Response")]
        public List<StudentClasses> StudentClassesList { get; set; }
    }

    public class StudentClasses
    {
        /// <summary>
        /// ClassNameAr
        /// </summary>
        [JsonProperty("ClassNameAr")]
        public string ClassNameAr { get; set; }

        /// <summary>
        /// ClassNameEn
        /// </summary>
        [JsonProperty("ClassNameEn")]
        public string ClassNameEn { get; set; }

        /// <summary>
        /// ClassLink
        /// </summary>
        [JsonProperty("ClassLink")]
        public string ClassLink { get; set; }
    }


}
