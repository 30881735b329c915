/*
 * Defines two Newtonsoft.Json models: a flat record joining a parent with one student, and a
 * parent's civil ID, login fields and two URLs. Every property has an explicit JsonProperty name,
 * so the JSON key comes from the attribute, not from the C# property name.
 */
namespace MELVILIN.Models.Parent
{
    using Newtonsoft.Json;
   public class  My_Parent_Student
    {
        /// <summary>
        /// Parent_ID and Student_Civil_ID are typed as long, unlike the other fields, so the
        /// matching JSON values must convert to 64-bit integers.
        /// </summary>
        [JsonProperty(PropertyName = "Parent_ID")]
        public long Parent_ID { get; set; }

        [JsonProperty(PropertyName = "Student_Civil_ID")]
        public long Student_Civil_ID { get; set; }

        [JsonProperty(PropertyName = "Parent_Full_name")]
        public string Parent_Full_name { get; set; }

        /// <summary>
        /// The JSON keys keep their mixed casing, such as parent_Mobile_No, and equal the property
        /// names; renaming a property without its attribute leaves the key unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "parent_Mobile_No")]
        public string parent_Mobile_No { get; set; }

        [JsonProperty(PropertyName = "Student_FirstName")]
        public string Student_FirstName { get; set; }

        [JsonProperty(PropertyName = "student_Second_Name")]
        public string student_Second_Name { get; set; }

        [JsonProperty(PropertyName = "student_Third_Name")]
        public string student_Third_Name { get; set; }

        [JsonProperty(PropertyName = "student_Family_Name")]
        public string student_Family_Name { get; set; }

        [JsonProperty(PropertyName = "student_school_Name_En")]
        public string student_school_Name_En { get; set; }

        [JsonProperty(PropertyName = "student_school_Name_ar")]
        public string student_school_Name_ar { get; set; }

        [JsonProperty(PropertyName = "student_sex")]
        public string student_sex { get; set; }

        [JsonProperty(PropertyName = "student_religion")]
        public string student_religion { get; set; }

        [JsonProperty(PropertyName = "student_handiCap")]
        public string student_handiCap { get; set; }

        [JsonProperty(PropertyName = "student_nationality")]
        public string student_nationality { get; set; }

        [JsonProperty(PropertyName = "student_SchoolUrl")]
        public string student_SchoolUrl { get; set; }

        /// <summary>
        /// Held as a string, so any number in it is not parsed here.
        /// </summary>
        [JsonProperty(PropertyName = "student_level_num")]
        public string student_level_num { get; set; }


        [JsonProperty(PropertyName = "parent_Email")]
        public string parent_Email { get; set; }


        /// <summary>
        /// Comes as its own field beside the separate name parts; nothing here builds one from the
        /// other.
        /// </summary>
        [JsonProperty(PropertyName = "student_Full_Name")]
        public string student_Full_Name { get; set; }

        [JsonProperty(PropertyName = "profile_Image")]
        public string profile_Image { get; set; }
    }
    public class ParentBasicInfo
    {
        /// <summary>
        /// The civil ID is a string here, while My_Parent_Student keeps IDs as longs, so moving
        /// values between the two needs a conversion.
        /// </summary>
        [JsonProperty(PropertyName = "ParentCivilID")]
        public string ParentCivilID { get; set; }
        [JsonProperty(PropertyName = "UserName")]
        public string UserName { get; set; }
        [JsonProperty(PropertyName = "Password")]
        public string Password { get; set; }
        [JsonProperty(PropertyName = "LinkUrl")]
        public string LinkUrl { get; set; }
        [JsonProperty(PropertyName = "SiteUrl")]
        public string SiteUrl { get; set; }
    }
}
