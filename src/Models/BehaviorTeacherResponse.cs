/*
 * Typed shapes for JSON about student behaviour records, their categories and their items, read
 * and written with Newtonsoft.Json. Each response class pairs a Status string with a list bound to
 * the JSON key Response, so a caller deserializes the whole reply and then reads the list. The
 * element types carry parallel English and Arabic text fields. SiteLinkObjectBehavior holds
 * credentials, site addresses and the fields of one behaviour entry under fixed JSON names, so it
 * can be serialized as a single object. Keys absent from the JSON leave the matching property
 * null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class BehaviorTeacherResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        /// <summary>
        /// The attribute still applies across the blank line, so the list binds to the JSON key
        /// Response, not its C# name, and stays null when that key is missing.
        /// </summary>
        [JsonProperty(PropertyName = "Response")]

        public List<BehaviorListTeacher> BehaviorListTeacherList { get; set; }
    }

    /// <summary>
    /// One behaviour entry as listed for a teacher; every field is a string, and each En and Ar
    /// pair holds the same item in English and Arabic.
    /// </summary>
    public class BehaviorListTeacher
    {
        [JsonProperty(PropertyName = "MonthEn")]
        public string MonthEn { get; set; }

        [JsonProperty(PropertyName = "BehaviorEn")]
        public string BehaviorEn { get; set; }

        [JsonProperty(PropertyName = "CategoryEn")]
        public string CategoryEn { get; set; }

        [JsonProperty(PropertyName = "SubjectEn")]
        public string SubjectEn { get; set; }

        [JsonProperty(PropertyName = "MonthAr")]
        public string MonthAr { get; set; }

        [JsonProperty(PropertyName = "BehaviorAr")]
        public string BehaviorAr { get; set; }

        [JsonProperty(PropertyName = "CategoryAr")]
        public string CategoryAr { get; set; }

        [JsonProperty(PropertyName = "SubjectAr")]
        public string SubjectAr { get; set; }

        [JsonProperty(PropertyName = "StudentName")]
        public string StudentName { get; set; }
    }

    /// <summary>
    /// Serializing this object writes the login fields into the same JSON as the record fields.
    /// </summary>
    public class SiteLinkObjectBehavior
    {
        [JsonProperty(PropertyName = "LinkUrl")]
        public string LinkUrl { get; set; }

        [JsonProperty(PropertyName = "UserLoginName")]
        public string UserLoginName { get; set; }

        [JsonProperty(PropertyName = "UserPassword")]
        public string UserPassword { get; set; }

        [JsonProperty(PropertyName = "SiteUrl")]
        public string SiteUrl { get; set; }

        [JsonProperty(PropertyName = "CivilID")]
        public string CivilID { get; set; }

        [JsonProperty(PropertyName = "BehaviorItem")]
        public string BehaviorItem { get; set; }

        [JsonProperty(PropertyName = "Category")]
        public string Category { get; set; }

        [JsonProperty(PropertyName = "Class_Subject_ID")]
        public string Class_Subject_ID { get; set; }

        [JsonProperty(PropertyName = "Month")]
        public string Month { get; set; }

        [JsonProperty(PropertyName = "StudentCivilID")]
        public string StudentCivilID { get; set; }

        [JsonProperty(PropertyName = "CreatedDate")]
        public string CreatedDate { get; set; }

        [JsonProperty(PropertyName = "Author")]
        public string Author { get; set; }

        /// <summary>
        /// The JSON key here is Title, so the student name travels under Title while C# code reads
        /// StudentName.
        /// </summary>
        [JsonProperty(PropertyName = "Title")]
        public string StudentName { get; set; }

        [JsonProperty(PropertyName = "ID")]
        public string ID { get; set; }
    }

    public class BehaviorCategoryResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "Response")]
        public List<BehaviorCategory> BehaviorCategoryList { get; set; }
    }

    public class BehaviorCategory
    {
        [JsonProperty(PropertyName = "BehaviorCategoryAr")]
        public string BehaviorCategoryAr { get; set; }

        [JsonProperty(PropertyName = "BehaviorCategoryEn")]
        public string BehaviorCategoryEn { get; set; }

        /// <summary>
        /// A string, so a numeric ID in the JSON is converted by Json.NET to its text form.
        /// </summary>
        [JsonProperty(PropertyName = "ID")]
        public string ID { get; set; }
    }

    public class BehaviorItemResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "Response")]
        public List<BehaviorItem> BehaviorItemList { get; set; }
    }

    public class BehaviorItem
    {
        [JsonProperty(PropertyName = "BehaviorAr")]
        public string BehaviorAr { get; set; }

        [JsonProperty(PropertyName = "BehaviorEn")]
        public string BehaviorEn { get; set; }

        [JsonProperty(PropertyName = "ID")]
        public string ID { get; set; }
    }
}
