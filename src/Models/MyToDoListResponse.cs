/*
 * Maps to-do JSON and keeps the items observable. MyToDoListResponse wraps a Status string and a
 * Response array of MyToDoList items. Each item derives from Prism's BindableBase and routes every
 * setter through SetProperty. SetProperty stores the value and raises PropertyChanged only when it
 * differs, so bound views refresh on edits. SiteLinkObjectTodo and SiteLinkObjectTodoStaff have no
 * attributes, so their properties serialize under their C# names; the staff class adds UserType
 * and UserRole.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.Generic;
using Xamarin.Forms;

namespace MELVILIN.Models
{
    public class MyToDoListResponse
    {
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "Response")]
        public List<MyToDoList> MyToDoListt { get; set; }
    }

    /// <summary>
    /// Setting a property to its current value is silent for listeners, because SetProperty returns
    /// without raising PropertyChanged.
    /// </summary>
    public class MyToDoList : BindableBase
    {
        private string _Attachments;
        [JsonProperty("Attachments")]
        public string Attachments
        {
            get { return _Attachments; }
            set { SetProperty(ref _Attachments, value); }
        }
        private string _Title;
        [JsonProperty("Title")]
        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }

        private string _Date;
        [JsonProperty("Date")]
        public string Date
        {
            get { return _Date; }
            set { SetProperty(ref _Date, value); }
        }

        private string _DateAr;
        [JsonProperty("DateAr")]
        public string DateAr
        {
            get { return _DateAr; }
            set { SetProperty(ref _DateAr, value); }
        }

        /// <summary>
        /// Finished is a string, not a bool, so any check against it compares text.
        /// </summary>
        private string _Finished;
        [JsonProperty("Finished")]
        public string Finished
        {
            get { return _Finished; }
            set { SetProperty(ref _Finished, value); }
        }

        private string _ID;
        [JsonProperty("ID")]
        public string ID
        {
            get { return _ID; }
            set { SetProperty(ref _ID, value); }
        }

        /// <summary>
        /// The next three properties carry no JsonProperty attribute, but Newtonsoft.Json still
        /// maps them by name. TaskColor uses the Xamarin.Forms Color struct rather than a string.
        /// </summary>
        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        private Color _TaskColor;
        public Color TaskColor
        {
            get { return _TaskColor; }
            set { SetProperty(ref _TaskColor, value); }
        }

        private bool _ISOptionsVisible;
        public bool ISOptionsVisible
        {
            get { return _ISOptionsVisible; }
            set { SetProperty(ref _ISOptionsVisible, value); }
        }

        private string _FormattedDate;
        [JsonProperty("FormattedDate")]
        public string FormattedDate
        {
            get { return _FormattedDate; }
            set { SetProperty(ref _FormattedDate, value); }
        }
    }

    /// <summary>
    /// Every property here, Date and Finished included, is text, and all use the same names as the
    /// JSON keys of MyToDoList.
    /// </summary>
    public class SiteLinkObjectTodo
    {
        public string LinkUrl { get; set; }
      
        public string UserLoginName { get; set; }
       
        public string UserPassword { get; set; }
      
        public string SiteUrl { get; set; }
        public string CivilID { get; set; } 
        public string Title { get; set; }
        public string Date { get; set; }
        public string Finished { get; set; }
        public string ID { get; set; }
    }

    public class SiteLinkObjectTodoStaff
    {
        public string LinkUrl { get; set; }

        public string UserLoginName { get; set; }

        public string UserPassword { get; set; }

        public string SiteUrl { get; set; }
        public string UserType { get; set; }
        public string UserRole { get; set; }
        public string CivilID { get; set; }
        public string Title { get; set; }
        public string Date { get; set; }
        public string Finished { get; set; }
        public string ID { get; set; }
    }
}
