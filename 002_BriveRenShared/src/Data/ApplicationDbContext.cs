/*
 * An Entity Framework Core context that adds the item, category, feedback and day tables to the
 * ASP.NET Identity tables for ApplicationUser. The provider and other options come from whoever
 * constructs it.
 */
using BriveRen.Shared.Models;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace BriveRen.Shared.Data
{
    public class ApplicationDbContext : IdentityDbContext<ApplicationUser>
    {
        public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options) : base(options)
        {
        }

        public DbSet<Item> Items { get; set; }
        public DbSet<Category> Categories { get; set; }
        public DbSet<Feedback> Feedbacks { get; set; }
        public DbSet<DayInApp> DaysInApp { get; set; }
    }
}
