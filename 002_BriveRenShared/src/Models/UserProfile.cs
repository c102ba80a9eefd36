/*
 * Builds a profile from an ApplicationUser. It copies account and preference fields, and when a
 * database context is given it records today's visit and counts the user's likes, favourites,
 * shares and visit days. The user Guid is parsed from the string UserId each time it is read, so
 * every query depends on that parse.
 */
using BriveRen.Shared.Data;

namespace BriveRen.Shared.Models
{
    public class UserProfile
    {
        public UserProfile(ApplicationUser? user, ApplicationDbContext? dbContext)
        {
            // A null or deleted user returns here, leaving every property at its default: the
            // counts read 0 and UserId stays null.
            if (user == null || user.IsDeleted == true )
                return;

            UserName = user.UserName;
            FirstName = user.FirstName;
            LastName = user.LastName;
            Description = user.Description;
            Email = user.Email;
            // UserId must be set before the queries below, because UserGuid parses it; a value
            // that is not a Guid makes them filter on Guid.Empty.
            UserId = user.Id;
            Expires = user.Expires;
            IsActive = user.IsActive;
            LastLogIn = user.LastLogIn;
            CreatedDate = user.CreatedDate;
            PasswordUpdated = user.PasswordUpdated;
            Role = user.Role;
            StartPage = user.StartPage;
            MorningPrayer = user.MorningPrayer;
            EveningPrayer = user.EveningPrayer;
            DailyPsalm = user.DailyPsalm;
            if ( dbContext != null)
            {
                LikeCount = dbContext.Feedbacks.Where(i => i.UserId == UserGuid && i.IsLiked == true).Count();
                FavouriteCount = dbContext.Feedbacks.Where(i => i.UserId == UserGuid && i.IsFavourite == true).Count();
                ShareCount = dbContext.Feedbacks.Where(i => i.UserId == UserGuid && i.IsShared == true).Count();
                // Today's visit is recorded before DaysInAppCount is read, so a first visit today
                // is already in the count.
                SetDayInApp(user, dbContext);
                DaysInAppCount = dbContext.DaysInApp.Where(i => i.UserId == UserGuid).Count();
            }

            
        }

        /// <summary>
        /// Adds at most one DayInApp row per user per local day and saves it immediately. The
        /// lookup uses UserGuid, while the new row takes user.GetGuid(), and nothing is written
        /// when that is null or Guid.Empty.
        /// </summary>
        private void SetDayInApp(ApplicationUser user, ApplicationDbContext dbContext)
        {
            var dayinapp = dbContext.DaysInApp.FirstOrDefault(i => i.UserId == UserGuid && i.Date == DateTime.Today);

            if (dayinapp == null)
            {
                dayinapp = new DayInApp { Date = DateTime.Today, UserId = user.GetGuid() ?? Guid.Empty };

                if (dayinapp.UserId != Guid.Empty)
                {
                    dbContext.DaysInApp.Add(dayinapp);
                    dbContext.SaveChanges();
                }
            }

        }

        public UserProfile()
        {
        }
        public string? UserName { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? Description { get; set; }
        public string? Email { get; set; }
        public string? UserId { get; set; }
        public Guid UserGuid
        {
            get
            {
                return GetGuid();
            }
        }

        /// <summary>
        /// For example, a null UserId or "abc" fails TryParse and returns Guid.Empty.
        /// </summary>
        public Guid GetGuid()
        {
            if (Guid.TryParse(UserId, out var result))
                return result;

            return Guid.Empty;
        }

        /// <summary>
        /// BirthYear, UserGroups and NewPassword are not filled by the copying constructor.
        /// </summary>
        public int? BirthYear { get; set; }
        public DateTime? LastLogIn { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? Expires { get; set; }
        public bool? IsActive { get; set; }
        public DateTime? PasswordUpdated { get; set; }
        public string? Role { get; set; }
        public List<string>? UserGroups { get; set; }
        public string? StartPage { get; set; }
        public string? NewPassword { get; set; }
        public int LikeCount { get; set; }
        public int FavouriteCount { get; set; }

        public int ShareCount { get; set; }
        public int DaysInAppCount { get; set; }
        public bool MorningPrayer { get; set; }
        public bool EveningPrayer { get; set; }
        public bool DailyPsalm { get; set; }
    }
}
