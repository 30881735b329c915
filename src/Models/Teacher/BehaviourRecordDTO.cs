/*
 * Holds one teacher's behaviour evaluation for one student and month: login fields, the subject,
 * month names in English and Arabic, and seven result strings, each bound to a fixed JSON key.
 */
using Newtonsoft.Json;

namespace MELVILIN.Models.Teacher
{
    public class BehaviourRecordDTO
    {

        /// <summary>
        /// Credentials sit in the same object as the record, so serializing it writes them into the
        /// JSON.
        /// </summary>
        [JsonProperty("UserLoginName")]
        public string UserLoginName { get; set; }

        [JsonProperty("UserPassword")]
        public string UserPassword { get; set; }

        [JsonProperty("CivilID")]
        public string CivilID { get; set; }

        [JsonProperty("StudentCivilID")]
        public string StudentCivilID { get; set; }

        [JsonProperty("SubjectNameEn")]
        public string SubjectNameEn { get; set; }

        [JsonProperty("MonthID")]
        public string MonthID { get; set; }

        [JsonProperty("MonthEn")]
        public string MonthEn { get; set; }

        [JsonProperty("MonthAr")]
        public string MonthAr { get; set; }

        /// <summary>
        /// The keys are spelled EvalCrieriaResult1 to EvalCrieriaResult7, so changing the
        /// JsonProperty text changes the key sent or read.
        /// </summary>
        [JsonProperty("EvalCrieriaResult1")]
        public string EvalCrieriaResult1 { get; set; }

        [JsonProperty("EvalCrieriaResult2")]
        public string EvalCrieriaResult2 { get; set; }

        [JsonProperty("EvalCrieriaResult3")]
        public string EvalCrieriaResult3 { get; set; }

        [JsonProperty("EvalCrieriaResult4")]
        public string EvalCrieriaResult4 { get; set; }

        [JsonProperty("EvalCrieriaResult5")]
        public string EvalCrieriaResult5 { get; set; }

        [JsonProperty("EvalCrieriaResult6")]
        public string EvalCrieriaResult6 { get; set; }

        [JsonProperty("EvalCrieriaResult7")]
        public string EvalCrieriaResult7 { get; set; }
    }
}
