/*
 * Runs UserProfile and CardItem.GetTeaser against a real ApplicationDbContext on SQLite. Each test
 * instance opens its own connection, migrates the schema and adds one user, and Dispose releases
 * both. The profile tests check that counts come only from the user's own rows, and that loading a
 * profile records at most one day per calendar day. The teaser test checks that flags come from
 * stored feedback rather than from the card passed in.
 */
using BriveRen.Shared.Data;
using BriveRen.Shared.Models;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace BriveRen.Tests
{
    /// <summary>
    /// UserProfile and CardItem.GetTeaser on SQLite in memory, its schema made by Migrate(), that
    /// is, by InitialMigration and Reminders.
    /// </summary>
    public class DataTests : IDisposable
    {
        /// <summary>
        /// The in-memory database lives only while this connection stays open, so the context
        /// reuses the connection instead of a connection string. Disposing the connection discards
        /// the data.
        /// </summary>
        private readonly SqliteConnection connection = new("Data Source=:memory:");
        private readonly ApplicationDbContext db;
        private readonly ApplicationUser user = new() { UserName = "ada" };
        private readonly Guid userId;

        public DataTests()
        {
            connection.Open();
            db = new ApplicationDbContext(new DbContextOptionsBuilder<ApplicationDbContext>().UseSqlite(connection).Options);
            db.Database.Migrate();
            db.Users.Add(user);
            db.SaveChanges();
            // The Id is read after SaveChanges and parsed as a Guid, because feedback and day rows
            // store user ids as Guid.
            userId = Guid.Parse(user.Id);
        }

        public void Dispose()
        {
            db.Dispose();
            connection.Dispose();
        }

        [Fact]
        public void The_profile_counts_the_users_own_feedback_and_records_today()
        {
            db.Feedbacks.AddRange(
                new Feedback { UserId = userId, ItemId = 1, IsLiked = true, IsFavourite = true },
                new Feedback { UserId = userId, ItemId = 2, IsLiked = true, IsShared = true },
                new Feedback { UserId = Guid.NewGuid(), ItemId = 1, IsLiked = true, IsFavourite = true });
            db.DaysInApp.Add(new DayInApp { UserId = userId, Date = DateTime.Today.AddDays(-3) });
            db.SaveChanges();

            var profile = new UserProfile(user, db);

            Assert.Equal("ada", profile.UserName);
            // Expected values: two likes, one favourite and one share from the user's two rows,
            // with the other user's row ignored. The day count is two: the row dated three days
            // back plus today, which loading the profile records.
            Assert.Equal((2, 1, 1, 2), (profile.LikeCount, profile.FavouriteCount, profile.ShareCount, profile.DaysInAppCount));
        }

        [Fact]
        public void A_second_profile_load_on_the_same_day_adds_no_day()
        {
            _ = new UserProfile(user, db);

            // The first load records today, so the second load on the same day still counts one
            // day.
            Assert.Equal(1, new UserProfile(user, db).DaysInAppCount);
        }

        [Fact]
        public void The_profile_of_a_deleted_or_null_user_is_empty_and_records_nothing()
        {
            user.IsDeleted = true;

            Assert.Null(new UserProfile(user, db).UserName);
            Assert.Null(new UserProfile(null, db).UserName);
            // Neither the deleted user's load nor the null load wrote a day row.
            Assert.Empty(db.DaysInApp);
        }

        [Fact]
        public void GetTeaser_flags_a_card_from_the_callers_own_feedback_only()
        {
            db.Feedbacks.AddRange(
                new Feedback { UserId = userId, ItemId = 7, IsFavourite = true },
                new Feedback { UserId = Guid.NewGuid(), ItemId = 7, IsLiked = true });
            db.SaveChanges();

            var card = new CardItem { ItemId = 7, IsLiked = true }.GetTeaser(db, userId);
            var anonymous = new CardItem { ItemId = 7 }.GetTeaser(db, null);

            // The card's own IsLiked=true is replaced by stored feedback. The user's row has only
            // IsFavourite, and the other user's like for item 7 does not count.
            Assert.Equal((false, true), (card.IsLiked, card.IsFavourite));
            Assert.Equal((false, false), (anonymous.IsLiked, anonymous.IsFavourite));
        }
    }
}
