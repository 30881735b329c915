using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{ 
    /// <summary>
    /// StaffPersonalInformationResponse
    /// </summary>
    public class StaffPersonalInformationResponse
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
        public  IList<StaffPersonalInformation>  StaffPersonalInformationList { get; set; }
    }

    /// <summary>
    /// StaffPersonalInformation
    /// </summary>
    public class StaffPersonalInformation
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
        /// Dob
        /// </summary>
        [JsonProperty("Dob")]
        public string Dob { get; set; }

        /// <summary>
        /// Department
        /// </summary>
        [JsonProperty("Department")]
        public string Department { get; set; }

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
    }
}
