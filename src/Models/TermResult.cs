/*
 * Nests the shapes of a term results reply inside TermResult, so callers name them as
 * TermResult.PersonalInfo and so on. TermResultResponse is the root, holding PersonalInfo for the
 * student and a Results list of TermsResults. Each TermsResults has five term slots, but only
 * Term2 is typed as CurrentTermResult, with totals, percentage, a result code and a Subjects list
 * of per-subject marks. The other slots are object, so Json.NET stores whatever JSON value arrives
 * there without mapping it to a class.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models
{
    public class TermResult
    {
        public class PersonalInfo
        {
            [JsonProperty("year")]
            public string year { get; set; }

            /// <summary>
            /// cid and seatno are double, so whole numbers are read as floating point; a double
            /// keeps integers exact only up to 2^53.
            /// </summary>
            [JsonProperty("cid")]
            public double cid { get; set; }

            [JsonProperty("fullName")]
            public string fullName { get; set; }

            [JsonProperty("nationality")]
            public string nationality { get; set; }

            [JsonProperty("sex")]
            public string sex { get; set; }

            [JsonProperty("educationArea")]
            public string educationArea { get; set; }

            [JsonProperty("educationAreaID")]
            public int educationAreaID { get; set; }

            [JsonProperty("level")]
            public string level { get; set; }

            [JsonProperty("levelID")]
            public int levelID { get; set; }

            [JsonProperty("school")]
            public string school { get; set; }

            [JsonProperty("schoolid")]
            public int schoolid { get; set; }

            [JsonProperty("seatno")]
            public double seatno { get; set; }

            [JsonProperty("division")]
            public string division { get; set; }

            [JsonProperty("divisionID")]
            public int divisionID { get; set; }

            [JsonProperty("EnglishName")]
            public string EnglishName { get; set; }

            [JsonProperty("POB")]
            public string POB { get; set; }

            [JsonProperty("ExtraInfo")]

            public string ExtraInfo { get; set; }

        }

        /// <summary>
        /// mark, mininum and maximum are strings, so comparing marks needs parsing first; the key
        /// mininum is spelled that way in both the JSON and the C# name.
        /// </summary>
        public class TermResultSubject
        {
            [JsonProperty("subject")]
            public string subject { get; set; }

            [JsonProperty("mark")]
            public string mark { get; set; }

            [JsonProperty("mininum")]
            public string mininum { get; set; }

            [JsonProperty("maximum")]
            public string maximum { get; set; }

            [JsonProperty("Resultstat")]
            public string Resultstat { get; set; }
        }

        public class CurrentTermResult
        {
            /// <summary>
            /// A plain int, so a JSON null here makes Json.NET throw, while a missing key leaves 0.
            /// </summary>
            [JsonProperty("termid")]

            public int termid { get; set; }

            [JsonProperty("total")]
            public double total { get; set; }

            [JsonProperty("totalMax")]
            public double totalMax { get; set; }

            /// <summary>
            /// Read as sent; nothing here derives it from total and totalMax.
            /// </summary>
            [JsonProperty("percentage")]
            public double percentage { get; set; }

            [JsonProperty("result")]
            public int result { get; set; }

            [JsonProperty("resultDesc")]
            public string resultDesc { get; set; }

            [JsonProperty("Subjects")]
            public IList<TermResultSubject> Subjects { get; set; }


        }

        public class TermsResults
        {
            /// <summary>
            /// Typed object, so a JSON object here becomes a JObject and a null stays null; reading
            /// it needs a cast or a further ToObject call.
            /// </summary>
            [JsonProperty("Term1")]
            public object Term1 { get; set; }

            [JsonProperty("Term2")]
            public CurrentTermResult Term2 { get; set; }

            [JsonProperty("Term3")]
            public object Term3 { get; set; }

            [JsonProperty("Term4")]
            public object Term4 { get; set; }

            [JsonProperty("Term5")]
            public object Term5 { get; set; }


        }
        /// <summary>
        /// Root of the reply: deserialize into TermResult.TermResultResponse, then walk ResultsList
        /// to reach each term.
        /// </summary>
        public class TermResultResponse
        {
            [JsonProperty("PersonalInfo")]
            public PersonalInfo PersonalInfo { get; set; }

            [JsonProperty("Results")]
            public IList<TermsResults> ResultsList { get; set; }

        }
    }



}
