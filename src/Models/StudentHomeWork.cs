/*
 * Maps the homework reply as a two-level tree: Status plus a Response array of subjects, where
 * each subject has English and Arabic names and its own list of homework items. Each item carries
 * title, dates, status in both languages, score, teacher comments and type, all as strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class StudentHomeWorkResponse
    {


        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "Response")]
        public List<StudentHomeWork> StudentHomeWorkList { get; set; }
    }

    /// <summary>
    /// HomeWorkItemsListSub holds the items of this one subject; it stays null when the subject
    /// object lacks that key.
    /// </summary>
    public class StudentHomeWork
    {

        /// <summary>
        /// HomeWorkItemsListSub
        /// </summary>
        [JsonProperty("HomeWorkItemsListSub")]
        public IList<HomeWorkItemsList> HomeWorkItemsListSub { get; set; }

        /// <summary>
        /// SubjectEn
        /// </summary>
        [JsonProperty("SubjectEn")]
        public string SubjectEn { get; set; }

         
        /// <summary>
        /// SubjectAr
        /// </summary>
        [JsonProperty("SubjectAr")]
        public string SubjectAr { get; set; }
    }

    /// <summary>
    /// None of these properties has a JsonProperty attribute, so Newtonsoft.Json matches them by
    /// their own names, ignoring case when reading; renaming one changes the key it reads.
    /// </summary>
    public class HomeWorkItemsList
    {
        /// <summary>
        /// AssignmentTitle
        /// </summary>
        public string AssignmentTitle { get; set; }

        /// <summary>
        /// DueDate
        /// </summary>
        public string DueDate { get; set; }

        /// <summary>
        /// SubmittedDate
        /// </summary>
        public string SubmittedDate { get; set; }

        /// <summary>
        /// AssignmentStatusAr
        /// </summary>
        public string AssignmentStatusAr { get; set; }

        /// <summary>
        /// AssignmentStatusEn
        /// </summary>
        public string AssignmentStatusEn { get; set; }

        /// <summary>
        /// Score
        /// </summary>
        public string Score { get; set; }

        /// <summary>
        /// TeacherComments
        /// </summary>
        public string TeacherComments { get; set; }

        /// <summary>
        /// AssignmentType
        /// </summary>
        public string AssignmentType { get; set; }
    }

}
