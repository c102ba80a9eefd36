/*
 * Entity for one content item, mapped through data annotations. The database assigns its integer
 * key. Navigation properties link the item to a template, categories, tags, custom field values, a
 * parent and child items, so items form a tree. The other properties hold display text, media
 * links, publishing state, timestamps, layout names and SEO metadata.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace BriveRen.Shared.Models
{
    public class Item
    {
        /// <summary>
        /// Because the key is an identity column, ItemId stays 0 on a new instance until the
        /// database fills it in on insert.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int ItemId { get; set; }
        public Guid? GUID { get; set; }
        /// <summary>
        /// MaxLength(4000) caps this string and the other annotated strings for validation and
        /// column size.
        /// </summary>
        [MaxLength(4000)]
        public string? ItemUrl { get; set; }
        [MaxLength(4000)]
        public string? ItemName { get; set; }
        public Template? Template { get; set; }
        public ICollection<Category>? Categories { get; set; }
        public ICollection<Tag>? Tags { get; set; }
        public int? ItemOrder { get; set; }
        /// <summary>
        /// ParentItem and ChildItems are the two sides of the self-reference that builds the item
        /// tree.
        /// </summary>
        public Item? ParentItem { get; set; }
        public string? NameInMenu { get; set; }
        public ICollection<Item>? ChildItems { get; set; }
        [MaxLength(4000)]
        public string? Title { get; set; }
        public string? Teaser { get; set; }
        public string? Text { get; set; }
        public string? Thumbnail { get; set; }
        public string? ImageUrl { get; set; }
        public string? VideoUrl { get; set; }
        public string? Caption { get; set; }
        [MaxLength(4000)]
        public string? LinkText { get; set; }
        [MaxLength(4000)]
        public string? LinkUrl { get; set; }
        public string? BackgroundImage { get; set; }
        public string? BackgroundVideo { get; set; }
        public ICollection<ItemField>? ItemFields { get; set; }
        public string? Keywords { get; set; }
        public int? UserId { get; set; }
        public string? Author { get; set; }
        public int? Hits { get; set; }
        /// <summary>
        /// IsPublished and IsDeleted are plain bools, so they default to false and can never be
        /// null, unlike NotSearchable.
        /// </summary>
        public bool IsPublished { get; set; }
        public bool IsDeleted { get; set; }
        public bool? NotSearchable { get; set; }
        public DateTime? PublishDate { get; set; }
        public DateTime? RemoveDate { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public int? OriginalItemId { get; set; }
        public int? Version { get; set; }
        public string? Language { get; set; }
        public string? Layout { get; set; }
        public string? SubLayout { get; set; }
        public string? Container { get; set; }
        public string? Rendering { get; set; }
        public string? MetaTitle { get; set; }
        public string? MetaDescription { get; set; }
        public string? MetaKeywords { get; set; }
        public DateTime? SyncedDate { get; set; }
        public DateTime? IndexedDate { get; set; }
    }

}
