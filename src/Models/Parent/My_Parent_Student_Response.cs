/*
 * Binds a reply of a Status string and a Response array read into My_Parent_Student items; a
 * missing Response leaves the list null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELVILIN.Models.Parent
{
    public class My_Parent_Student_Response
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "Response")]
        public List<My_Parent_Student> ResponseList { get; set; }
    }
}
