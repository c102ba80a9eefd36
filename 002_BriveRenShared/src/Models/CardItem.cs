/*
 * Extends Item with media links and per-user feedback flags; GetTeaser fills IsLiked and
 * IsFavourite from the stored feedback row for one user.
 */
using BriveRen.Shared.Data;
namespace BriveRen.Shared.Models
{
    public class CardItem : Item
    {
        public string? AudioTrack { get; set; }
        public string? ShortVideo { get; set; }
        public string? LongVideo { get; set; }
        public int? TotalLikes { get; set; }
        public bool? IsLiked { get; set; }
        public bool? IsFavourite { get; set; }
        public bool? IsShared { get; set; }
        public CardItem GetTeaser(ApplicationDbContext db, Guid? userId)
        {
            bool isLiked = false;
            bool isFavourite = false;
            // With no matching feedback row both flags end as false rather than null; the item is
            // changed in place and returned for chaining.
            var feedback = db.Feedbacks.FirstOrDefault(i => i.UserId == userId && i.ItemId == ItemId);
            if (feedback != null)
            {
                isLiked = feedback.IsLiked ?? false;
                isFavourite = feedback.IsFavourite ?? false;
            }
            IsLiked = isLiked;
            IsFavourite = isFavourite;
            return this;
        }
    }
}
