/*
 * Wraps a list of CardItem entries with optional Meta carrying an item count.
 */
namespace BriveRen.Shared.Models
{
    public class ListContent
    {
        public Meta? Meta { get; set; }

        public List<CardItem> Data { get; set; } = null!;
    }

    public class Meta
    {
        public int? ItemCount { get; set; }
    }
}
