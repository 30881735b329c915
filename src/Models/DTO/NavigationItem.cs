/*
 * Holds three strings naming a page, a page type and a direction.
 */
namespace MELVILIN.Models.DTO
{
    public class NavigationItem
    {
        public string Page { get; set; }
        public string PageType { get; set; }
        public string Direction { get; set; }
    }
}
