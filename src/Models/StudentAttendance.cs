/*
 * Maps a reply of Status plus a Response array of absence entries; each entry holds a single
 * absent date, kept as an unparsed string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class StudentAttendanceResponse
    {


        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "Response")]
        public List<StudentAttendance> StudentAttendanceList { get; set; }
    }

    public class StudentAttendance
    {
        [JsonProperty(PropertyName = "AbsentDate")]
        public string AbsentDate { get; set; }
    }


}
