/*
 * Groups a title, a file location, icon text and a flag for showing a details icon.
 */
namespace MELVILIN.Models.DTO
{
    public class FileDetail
    {
        public string Title { get; set; }
        public string FileLocation { get; set; }
        public string IconText { get; set; }
        public bool ShowDetailsIcon { get; set; }
    }
}
