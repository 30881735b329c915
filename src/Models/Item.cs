/*
 * Holds an item's Id, Text and Description as plain strings.
 */
namespace MELVILIN.Models
{
    public class Item
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
    }
}
