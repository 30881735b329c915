/*
 * Holds one feed item as a Prism BindableBase, so each setter goes through SetProperty and raises
 * PropertyChanged only on a real change. No property has a JsonProperty attribute, so any
 * Newtonsoft.Json mapping uses the C# names as keys.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace MELVILIN.Models
{
    public class RSSFeedItem : BindableBase
    {
        private string _Title;
        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { SetProperty(ref _Description, value); }
        }

        private string _Link;
        public string Link
        {
            get { return _Link; }
            set { SetProperty(ref _Link, value); }
        }

        private string _PublishDate;
        public string PublishDate
        {
            get { return _PublishDate; }
            set { SetProperty(ref _PublishDate, value); }
        }

        private string _Image;
        public string Image
        {
            get { return _Image; }
            set { SetProperty(ref _Image, value); }
        }


        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        /// <summary>
        /// This stays false until it is set, and changing it notifies bound views.
        /// </summary>
        private bool _IsMoreDetailsVisible;
        public bool IsMoreDetailsVisible
        {
            get { return _IsMoreDetailsVisible; }
            set { SetProperty(ref _IsMoreDetailsVisible, value); }
        }
    }
}
