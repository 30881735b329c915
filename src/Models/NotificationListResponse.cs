/*
 * Maps notification JSON. NotificationListResponse carries a Status string, a Response IList of
 * Notificationslist entries and a separate count string. Entries mix string fields with a bool
 * IsRead. SiteLinkObjectNotification has no attributes and serializes each property under its C#
 * name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MELVILIN.Models
{
    public class NotificationListResponse
    {
        [JsonProperty("Status")]
        public string Status { get; set; }
        [JsonProperty("Response")]
        public IList<Notificationslist> Notificationslistt { get; set; }
        /// <summary>
        /// count is a string under a lower-case key, so numeric use needs parsing, for example "5"
        /// to 5.
        /// </summary>
        [JsonProperty("count")]
        public string count { get; set; }
    }

    public class Notificationslist
    {
        [JsonProperty("Title")]
        public string Title { get; set; }
        [JsonProperty("CID")]
        public string CID { get; set; }
        [JsonProperty("Body")]
        public string Body { get; set; }
        [JsonProperty("NotificationType")]
        public string NotificationType { get; set; }
        [JsonProperty("ID")]
        public string ID { get; set; }
        [JsonProperty("NotificationTitle")]
        public string NotificationTitle { get; set; }
        /// <summary>
        /// The key keeps the spelling NoftificationDate; changing the attribute string would stop
        /// the value from binding.
        /// </summary>
        [JsonProperty("NoftificationDate")]
        public string NoftificationDate { get; set; }
        [JsonProperty("StudentName")]
        public string StudentName { get; set; }
        /// <summary>
        /// IsRead is typed bool, so it stays false when the key is absent.
        /// </summary>
        [JsonProperty("IsRead")]
        public bool IsRead { get; set; }
        [JsonProperty("color")]
        public string color { get; set; }
        public string ItemTemplate { get; set; }
    }


    public class SiteLinkObjectNotification
    {
        public string LinkUrl { get; set; }

        public string UserLoginName { get; set; }

        public string UserPassword { get; set; }

        public string SiteUrl { get; set; }
        public string CivilID { get; set; }
        public string NoftificationDate { get; set; }
        public string NotificationTitle { get; set; }
        public string Userrole { get; set; }
        public string NotificationType { get; set; }
        public string ID { get; set; }
    }
}
