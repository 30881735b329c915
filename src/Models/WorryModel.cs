/*
 * Shapes for worry entries. WorryCategoryResponse and WorryListResponse each bind Status and a
 * Response array: categories with English and Arabic titles, or entries with title, body,
 * recipient, date, answer state and ID. SiteLinkObjectWorry carries credentials plus one entry's
 * fields for a request and has no JsonProperty attributes, so its C# names become its JSON keys.
 */
using System.Collections.Generic;
using MELVILIN.Converters;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class WorryCategoryResponse
    {
        [JsonProperty("Status")]
        public string Status { get; set; }

        [JsonProperty("Response")]
        public IList<WorryCategory> WorryCategoryList { get; set; }
    }

    public class WorryCategory
    {
        [JsonProperty("id")]
        public string id { get; set; }

        [JsonProperty("TitleEn")]
        public string TitleEn { get; set; }

        [JsonProperty("TitleAr")]
        public string TitleAr { get; set; }
    }

    public class WorryListResponse
    {
        [JsonProperty("Status")]
        public string Status { get; set; }

        /// <summary>
        /// Named WorryListt; callers use that name, while the JSON key is Response.
        /// </summary>
        [JsonProperty("Response")]
        public IList<WorryList> WorryListt { get; set; }
    }

    public class WorryList
    {
        [JsonProperty("Title")]
        public string Title { get; set; }

        [JsonProperty("Body")]
        public string Body { get; set; }

        [JsonProperty("SentTo")]
        public string SentTo { get; set; }

        [JsonProperty("CreatedDate")]
        public string CreatedDate { get; set; }

        /// <summary>
        /// A string, not a bool; its values are not checked here.
        /// </summary>
        [JsonProperty("Answered")]
        public string Answered { get; set; }

        [JsonProperty("Answer")]
        public string Answer { get; set; }

        [JsonProperty("ID")]
        public string ID { get; set; }

        /// <summary>
        /// No attribute, so Json.NET binds it to a key named ItemTemplate when one is present and
        /// writes it when serializing; otherwise it stays null until set in code.
        /// </summary>
        public string ItemTemplate { get; set; }
    }

    public class SiteLinkObjectWorry
    {
        public string LinkUrl { get; set; }
        public string UserLoginName { get; set; }
        public string UserPassword { get; set; }
        public string SiteUrl { get; set; }
        public string CivilID { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public string Userrole { get; set; }
        public string Class { get; set; }
        public string Answer { get; set; }
        public string ID { get; set; }
    }
}
