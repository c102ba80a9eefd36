/*
 * An entity holding one user's like, favourite and share flags for one item. Each flag may be
 * null, and the database generates FeedbackId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriveRen.Shared.Models
{
    public class Feedback
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int FeedbackId { get; set; }
        public Guid UserId { get; set; }
        public int ItemId { get; set; }
        public bool? IsLiked { get; set; }
        public bool? IsFavourite { get; set; }
        public bool? IsShared { get; set; }
    }
}
