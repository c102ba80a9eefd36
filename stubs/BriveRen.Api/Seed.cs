// Part of the stand-in API server: fills an empty database from seed.json, hashing each user's
// password with Identity's PasswordHasher.
using System.Text.Json;
using System.Text.Json.Nodes;
using BriveRen.Shared.Data;
using BriveRen.Shared.Models;
using Microsoft.AspNetCore.Identity;

namespace BriveRen.Api
{
    public static class Seed
    {
        public static void IfEmpty(ApplicationDbContext db, string path)
        {
            if (db.Users.Any())
                return;
            var web = new JsonSerializerOptions(JsonSerializerDefaults.Web);
            var seed = JsonNode.Parse(File.ReadAllText(path))!;
            var hasher = new PasswordHasher<ApplicationUser>();
            foreach (var node in seed["users"]!.AsArray())
            {
                var user = node.Deserialize<ApplicationUser>(web)!;
                user.PasswordHash = hasher.HashPassword(user, (string)node["password"]!);
                db.Users.Add(user);
            }
            db.Categories.AddRange(seed["categories"].Deserialize<List<Category>>(web)!);
            db.SaveChanges();
            foreach (var item in seed["items"].Deserialize<List<Item>>(web)!)
            {
                var names = item.Categories?.Select(c => c.CategoryName).ToList() ?? [];
                item.Categories = db.Categories.Where(c => names.Contains(c.CategoryName)).ToList();
                db.Items.Add(item);
            }
            db.SaveChanges();
        }
    }
}
