/*
 * An entity that pairs a user id with a date, keyed by an integer that the database generates.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace BriveRen.Shared.Models
{
    public class DayInApp
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int DayInAppId { get; set; }
        public Guid UserId { get; set; }
        public DateTime Date { get; set; }
    }
}
