using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    /// <summary>
    /// StudentTasksHomeWorkDataResponse
    /// </summary>
    public class StudentTasksHomeWorkDataResponse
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
        public StudentTasksHomeWorkData StudentTasksHomeWorkDataListt { get; set; }
    }

    /// <summary>
    /// StudentTasksHomeWorkData
    /// </summary>
    public class StudentTasksHomeWorkData
    {
        /// <summary>
        /// HomeWorkList
        /// </summary>
        [JsonProperty("HomeWorkList")]
        public IList<StudentHomeWork> StudentHomeWork { get; set; }

        /// <summary>
        /// ToDolist
        /// </summary>
        [JsonProperty("ToDolist")]
        public IList<MyToDoList> MyToDoList { get; set; }
    }
}
