/*
 * An ASP.NET Core Identity user extended with profile text, lifecycle dates, status flags and
 * three prayer-preference switches. The prayer booleans are non-nullable and default to false,
 * while every other added field may be null.
 */
using Microsoft.AspNetCore.Identity;

namespace BriveRen.Shared.Models
{
    public class ApplicationUser : IdentityUser
    {
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? Description { get; set; }

        public string? StartPage { get; set; }
        public string? Role { get; set; }
        public string? Language { get; set; }
        public string? ExternalUserId { get; set; }

        public DateTime? CreatedDate { get; set; }
        public DateTime? Updated { get; set; }
        public DateTime? Expires { get; set; }
        public DateTime? LastLogIn { get; set; }
        public DateTime? PasswordUpdated { get; set; }
		public int? BirthYear { get; set; }
 
        public bool? IsActive { get; set; }
        public bool? IsDeleted { get; set; }

        public bool MorningPrayer { get; set; }
        public bool EveningPrayer { get; set; }
        public bool DailyPsalm { get; set; }

        /// <summary>
        /// Converts the string Identity key to a Guid; Guid.Parse throws FormatException when Id is
        /// not GUID text, so a returned value is never null.
        /// </summary>
        public Guid? GetGuid()
        {
            return Guid.Parse(Id);
        }

    }
}
