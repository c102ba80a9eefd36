/*
 * Entity for a category row with a database-generated integer key, an optional parent category and
 * a collection of items that JSON output leaves out.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace BriveRen.Shared.Models
{
    public class Category
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        
        public int CategoryId { get; set; }
        [MaxLength(4000)]
        public string? CategoryName { get; set; }
        public string? Description { get; set; }
        public int? UserId { get; set; }
        public string? CategoryType { get; set; }
        public Category? ParentCategory { get; set; }
        
        public DateTime? CreatedDate { get; set; }
        
        public int? ItemOrder { get; set; }
        public int? ItemId { get; set; }
        public int? TemplateId { get; set; }
        /// <summary>
        /// Each new instance starts with a fresh random value.
        /// </summary>
        public Guid GUID { get; set; } = Guid.NewGuid();
        public string? ExternalCategoryId { get; set; }
        /// <summary>
        /// Excluded from System.Text.Json serialization, so a category is sent without its items.
        /// </summary>
        [JsonIgnore]    
        public ICollection<Item>? Items { get; set; }

        public Category() { }
    }
}
