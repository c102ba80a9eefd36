/*
 * Entity naming a tag, with a database-generated Guid key and the collection of items that carry
 * it.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace BriveRen.Shared.Models
{
    public class Tag
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid TagId { get; set; }
        [MaxLength(4000)]
        public string? Name { get; set; }
        /// <summary>
        /// JsonIgnore keeps a serialized tag from listing its items, so serializing Item, then
        /// Tags, then Items cannot loop.
        /// </summary>
        [JsonIgnore]
        public ICollection<Item>? Items { get; set; }
    }

}
