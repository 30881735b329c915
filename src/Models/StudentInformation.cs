using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{ 
    /// <summary>
    /// StudentInformationResponse
    /// </summary>
    public class StudentInformationResponse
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
        public  IList<StudentInformation>  StudentInformationList { get; set; }
    }

    /// <summary>
    /// StudentInformation
    /// </summary>
    public class StudentInformation
    {
        /// <summary>
        /// Name
        /// </summary>
        [JsonProperty("Name")]
        public string Name { get; set; }

        /// <summary>
        /// ProfileImage
        /// </summary>
        [JsonProperty("ProfileImage")]
        public string ProfileImage { get; set; }

        /// <summary>
        /// CivilId
        /// </summary>
        [JsonProperty("CivilId")]
        public string CivilId { get; set; }

        /// <summary>
        /// Year
        /// </summary>
        [JsonProperty("Year")]
        public string Year { get; set; }

        /// <summary>
        /// Gender
        /// </summary>
        [JsonProperty("Gender")]
        public string Gender { get; set; }

        /// <summary>
        /// Dob
        /// </summary>
        [JsonProperty("Dob")]
        public string Dob { get; set; }

        /// <summary>
        /// Nationality
        /// </summary>
        [JsonProperty("Nationality")]
        public string Nationality { get; set; }

        /// <summary>
        /// Special
        /// </summary>
        [JsonProperty("Special")]
        public string Special { get; set; }

        /// <summary>
        /// Class
        /// </summary>
        [JsonProperty("Class")]
        public string Class { get; set; }

        /// <summary>
        /// Email
        /// </summary>
        [JsonProperty("Email")]
        public string Email { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        [JsonProperty("Status")]
        public string Status { get; set; }

        /// <summary>
        /// StudentParentInformation
        /// </summary>
        [JsonProperty("StudentParentInformation")]
        public IList<StudentParentInformation> StudentParentInformationList { get; set; }
    }

    /// <summary>
    /// StudentParentInformation
    /// </summary>
    public class StudentParentInformation
    {
        /// <summary>
        /// Name
        /// </summary>
        [JsonProperty("Name")]
        public string Name { get; set; }

        /// <summary>
        /// CivilId
        /// </summary>
        [JsonProperty("CivilId")]
        public string CivilId { get; set; }

        /// <summary>
        /// Mobile
        /// </summary>
        [JsonProperty("Mobile")]
        public string Mobile { get; set; }
    }
}
