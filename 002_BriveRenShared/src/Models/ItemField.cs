/*
 * Entity holding one custom field value for an item: FieldGuid identifies the field, Value holds
 * its text, and the database assigns the integer key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace BriveRen.Shared.Models
{
    public class ItemField
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int ContentItemFieldId { get; set; }
        public Guid? FieldGuid { get; set; }
        public string? Value { get; set; }
        public string? CustomName { get; set; }
    }
}
