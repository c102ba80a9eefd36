/*
 * Entity pairing an item Guid with a user Guid, with a Guid key that the database generates.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriveRen.Shared.Models
{
    public class SeenItem
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid SeenItemId { get; set; }
        /// <summary>
        /// Required cannot reject Guid.Empty here, because a Guid is a value type and is never
        /// null.
        /// </summary>
        [Required]
        public Guid ItemId { get; set; }
        [Required]
        public Guid UserId { get; set; }

    }
}
