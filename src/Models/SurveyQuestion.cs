/*
 * Shapes for survey data in JSON. SurveyQuestion holds a question with its Total and a list of
 * Choices, each pairing a choice text with its Count. NewSurveyResponse wraps Status and a
 * Response list of NewSurveyItem, each carrying up to three answer texts and the user's reply.
 * SiteLinkObjectNewSurveyAnswer gathers credentials and one submitted answer for a request.
 */
using System.Collections.Generic;
using MELVILIN.Converters;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class SurveyQuestion
    {
        [JsonProperty("Question")]
        public string Question { get; set; }

        /// <summary>
        /// Total and Count are strings, so any sum or ratio needs parsing first.
        /// </summary>
        [JsonProperty("Total")]
        public string Total { get; set; }

        [JsonProperty("Choices")]
        public IList<Choices> Choices { get; set; }
    }

    public class Choices
    {
        [JsonProperty("Choice")]
        public string Choice { get; set; }

        [JsonProperty("Count")]
        public string Count { get; set; }
    }

    public class NewSurveyResponse
    {
        [JsonProperty("Status")]
        public string Status { get; set; }

        [JsonProperty("Response")]
        public IList<NewSurveyItem> NewSurveyQuestions { get; set; }
    }

    public class NewSurveyItem
    {
        [JsonProperty("QuestionText")]
        public string QuestionText { get; set; }

        [JsonProperty("Answer1")]
        public string Answer1 { get; set; }

        [JsonProperty("Answer2")]
        public string Answer2 { get; set; }

        [JsonProperty("Answer3")]
        public string Answer3 { get; set; }

        [JsonProperty("TargetUsers")]
        public string TargetUsers { get; set; }

        [JsonProperty("OpenClose")]
        public string OpenClose { get; set; }

        [JsonProperty("ID")]
        public string ID { get; set; }

        [JsonProperty("ResponseDate")]
        public string ResponseDate { get; set; }

        [JsonProperty("ResponseAnswer")]
        public string ResponseAnswer { get; set; }

        /// <summary>
        /// A bool, so a JSON null here makes deserialization throw, while a missing key leaves
        /// false.
        /// </summary>
        [JsonProperty("ResponseStatus")]
        public bool ResponseStatus { get; set; }

        [JsonProperty("Author")]
        public string Author { get; set; }
    }

    /// <summary>
    /// No JsonProperty attributes, so Json.NET uses these C# names as JSON keys and renaming a
    /// property changes the payload.
    /// </summary>
    public class SiteLinkObjectNewSurveyAnswer
    {
        public string SiteUrl { get; set; }
        public string LinkUrl { get; set; }
        public string UserLoginName { get; set; }
        public string UserPassword { get; set; }
        public string CivilID { get; set; }
        public string QuestionID { get; set; }
        public string SubmittedAnswer { get; set; }
        public string OtherAnswer { get; set; }
        public string Submitted_By { get; set; }
        public string UserType { get; set; }
    }
}
