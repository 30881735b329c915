/*
 * Binds a staff details reply: Status plus a Response array of StaffDetails records with identity,
 * school, position, nationality, stage, sex, section and profile fields. Numeric fields are typed
 * int or long, so Json.NET converts them on read, and a JSON null in one of them makes
 * deserialization throw. String fields stay null when their key is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models.Teacher
{
    public class StaffDetailsResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        /// <summary>
        /// Named StudentDetailsList, though its items are StaffDetails; callers reach the list by
        /// this name.
        /// </summary>
        [JsonProperty(PropertyName = "Response")]
        public List<StaffDetails> StudentDetailsList { get; set; }
    }

    public class StaffDetails
    {
        /// <summary>
        /// A long, so ids above int's limit of 2,147,483,647 still fit.
        /// </summary>
        [JsonProperty("Staff_Civil_ID")]
        public long Staff_Civil_ID { get; set; }

        [JsonProperty("FullName")]
        public string FullName { get; set; }

        [JsonProperty("Title")]
        public string Title { get; set; }

        [JsonProperty("Postion_Type_ID")]
        public int Postion_Type_ID { get; set; }

        [JsonProperty("Subject_Department_ID")]
        public int Subject_Department_ID { get; set; }

        /// <summary>
        /// Kept as a string, so the date is not parsed here.
        /// </summary>
        [JsonProperty("DOB")]
        public string DOB { get; set; }

        [JsonProperty("SchoolID")]
        public int SchoolID { get; set; }

        [JsonProperty("Useraccount")]
        public string Useraccount { get; set; }

        [JsonProperty("School_Name_AR")]
        public string School_Name_AR { get; set; }

        [JsonProperty("School_Name_EN")]
        public string School_Name_EN { get; set; }

        [JsonProperty("Postion_Name")]
        public string Postion_Name { get; set; }

        [JsonProperty("NationalityID")]
        public int NationalityID { get; set; }

        [JsonProperty("Nationality")]
        public string Nationality { get; set; }

        /// <summary>
        /// The key is lower-case stageid; Json.NET also matches other casings on read but writes it
        /// exactly as given.
        /// </summary>
        [JsonProperty("stageid")]
        public int stageid { get; set; }

        [JsonProperty("StageName")]
        public string StageName { get; set; }

        [JsonProperty("SexID")]
        public int SexID { get; set; }

        [JsonProperty("SexTitle")]
        public string SexTitle { get; set; }

        [JsonProperty("Sollidrole")]
        public string Sollidrole { get; set; }

        [JsonProperty("SchoolUrl")]
        public string SchoolUrl { get; set; }

        [JsonProperty("Section_Name_ar")]
        public string Section_Name_ar { get; set; }

        [JsonProperty("Section_Name_en")]
        public string Section_Name_en { get; set; }

        [JsonProperty("Profile_Image")]
        public string Profile_Image { get; set; }
    }
}
