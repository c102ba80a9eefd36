/*
 * A migration that adds three reminder flags, DailyPsalm, EveningPrayer and MorningPrayer, to the
 * Identity users table, and drops them again on Down.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BriveRen.Shared.Migrations
{
    /// <inheritdoc />
    public partial class Reminders : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each column is a non-null INTEGER, the SQLite way of storing a bool as 0 or 1. The
            // default of false gives every existing user row a value, which a non-nullable column
            // added to a table with data requires.
            migrationBuilder.AddColumn<bool>(
                name: "DailyPsalm",
                table: "AspNetUsers",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "EveningPrayer",
                table: "AspNetUsers",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "MorningPrayer",
                table: "AspNetUsers",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes exactly the three columns that Up added, so rolling back discards every
            // user's reminder choices.
            migrationBuilder.DropColumn(
                name: "DailyPsalm",
                table: "AspNetUsers");

            migrationBuilder.DropColumn(
                name: "EveningPrayer",
                table: "AspNetUsers");

            migrationBuilder.DropColumn(
                name: "MorningPrayer",
                table: "AspNetUsers");
        }
    }
}
