/*
 * Holds two plain data classes: page names in Arabic and English with two flags and a
 * Xamarin.Forms title color, and bilingual subject and page-title strings.
 */
namespace MELVILIN.Models.DTO
{
    using Xamarin.Forms;
    public class PageDto
    {
        public string ArabicPageName { get; set; }
        public string EnglishPageName { get; set; }
        public bool NotLastItem { get; set; }
        public bool Selected { get; set; }
        public Color TitleColor { get; set; }

    }
    public class SubjectItem
    {
        /// <summary>
        /// Each string starts empty rather than null unless a caller assigns null.
        /// </summary>
        public string SubjectAr { get; set; } = "";
        public string SubjectEn { get; set; } = "";
        public string PageTitleAr { get; set; } = "";
        public string PageTitleEn { get; set; } = "";
    }
}
