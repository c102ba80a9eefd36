using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BriveRen.Shared.Migrations
{
    /// <inheritdoc />
    public partial class InitialMigration : Migration
    {
    }
}
