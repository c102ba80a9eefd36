// Stand-in for the app's API server, which is not part of this project: it answers the calls that
// the client's pages and the shared library make, through the library's own ApplicationDbContext,
// AuthToken, UserProfile and CardItem on SQLite, runs the SignalR hub, and hosts the client.
using System.Text.Json;
using System.Text.Json.Serialization;
using BriveRen.Api;
using BriveRen.Shared.Data;
using BriveRen.Shared.Models;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddDbContext<ApplicationDbContext>(o => o.UseSqlite(builder.Configuration.GetConnectionString("Default")));
builder.Services.AddSignalR();
var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    var db = scope.ServiceProvider.GetRequiredService<ApplicationDbContext>();
    db.Database.Migrate();
    Seed.IfEmpty(db, Path.Combine(app.Environment.ContentRootPath, "seed.json"));
}

app.UseBlazorFrameworkFiles();
app.UseStaticFiles();

// ItemApiService reads and writes items and categories with ReferenceHandler.Preserve.
var preserve = new JsonSerializerOptions(JsonSerializerDefaults.Web) { ReferenceHandler = ReferenceHandler.Preserve };

Guid? CallerId(HttpRequest request) => AuthToken.GetUserIdFromBearer(request.Headers.Authorization.ToString());

IQueryable<Item> Published(ApplicationDbContext db) => db.Items.Where(i => i.IsPublished && !i.IsDeleted).OrderBy(i => i.ItemId);

// Each card is made from a stored Item, then flagged for the caller by CardItem.GetTeaser.
ListContent Cards(IEnumerable<Item> items, ApplicationDbContext db, Guid? userId)
{
    var data = items.Select(i => new CardItem
    {
        ItemId = i.ItemId, Title = i.Title, Teaser = i.Teaser, Text = i.Text, Thumbnail = i.Thumbnail,
        ImageUrl = i.ImageUrl, VideoUrl = i.VideoUrl, ShortVideo = i.VideoUrl, BackgroundImage = i.BackgroundImage,
        BackgroundVideo = i.BackgroundVideo, LinkText = i.LinkText, LinkUrl = i.LinkUrl, IsPublished = i.IsPublished
    }.GetTeaser(db, userId)).ToList();
    return new ListContent { Meta = new Meta { ItemCount = data.Count }, Data = data };
}

List<Category> StoredCategories(ApplicationDbContext db, IEnumerable<Category>? sent)
{
    var ids = sent?.Select(c => c.CategoryId).ToList() ?? [];
    return db.Categories.Where(c => ids.Contains(c.CategoryId)).ToList();
}

app.MapPost("/api/auth", (AuthCredentials credentials, ApplicationDbContext db) =>
{
    var user = credentials.Username == null ? null
        : db.Users.FirstOrDefault(u => u.UserName == credentials.Username || u.Email == credentials.Username);
    if (user?.PasswordHash == null || credentials.Password == null
        || new PasswordHasher<ApplicationUser>().VerifyHashedPassword(user, user.PasswordHash, credentials.Password) == PasswordVerificationResult.Failed)
        return Results.Unauthorized();
    return Results.Ok(new AuthToken(user));
});

app.MapGet("/api/users/current", (HttpRequest request, ApplicationDbContext db) =>
    db.Users.Find(CallerId(request)?.ToString()) is { } user ? Results.Ok(new UserProfile(user, db)) : Results.Unauthorized());

app.MapPost("/api/app/profiles", (UserProfile profile, HttpRequest request, ApplicationDbContext db) =>
{
    if (db.Users.Find(CallerId(request)?.ToString()) is not { } user)
        return Results.Unauthorized();
    user.FirstName = profile.FirstName;
    user.LastName = profile.LastName;
    user.Email = profile.Email;
    user.Description = profile.Description;
    user.MorningPrayer = profile.MorningPrayer;
    user.EveningPrayer = profile.EveningPrayer;
    user.DailyPsalm = profile.DailyPsalm;
    db.SaveChanges();
    return Results.Ok();
});

app.MapGet("/api/app/teasers", (HttpRequest request, ApplicationDbContext db) =>
    Cards(Published(db).ToList(), db, CallerId(request)));

app.MapGet("/api/app/favourites", (HttpRequest request, ApplicationDbContext db) =>
{
    if (CallerId(request) is not Guid userId)
        return Results.Unauthorized();
    var favourites = db.Feedbacks.Where(f => f.UserId == userId && f.IsFavourite == true).Select(f => f.ItemId);
    return Results.Ok(Cards(db.Items.Where(i => favourites.Contains(i.ItemId)).ToList(), db, userId));
});

app.MapPost("/api/app/feedbacks", (CardItem card, HttpRequest request, ApplicationDbContext db) =>
{
    if (CallerId(request) is not Guid userId)
        return Results.Unauthorized();
    var feedback = db.Feedbacks.FirstOrDefault(f => f.UserId == userId && f.ItemId == card.ItemId);
    if (feedback == null)
        db.Feedbacks.Add(feedback = new Feedback { UserId = userId, ItemId = card.ItemId });
    feedback.IsLiked = card.IsLiked;
    feedback.IsFavourite = card.IsFavourite;
    feedback.IsShared = card.IsShared;
    db.SaveChanges();
    return Results.Ok();
});

app.MapGet("/api/app/search", (string q, HttpRequest request, ApplicationDbContext db) =>
{
    var pattern = $"%{q}%";
    return Cards(Published(db).Where(i => EF.Functions.Like(i.Title, pattern) || EF.Functions.Like(i.Teaser, pattern) || EF.Functions.Like(i.Text, pattern)).ToList(), db, CallerId(request));
});

// Writes to items and categories need a valid Bearer.
var writes = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
    CallerId(context.HttpContext.Request) == null ? Results.Unauthorized() : await next(context));

app.MapGet("/api/items", (ApplicationDbContext db) => Results.Json(db.Items.ToList(), preserve));

app.MapGet("/api/items/{id:int}", (int id, ApplicationDbContext db) =>
    db.Items.Include(i => i.Categories).FirstOrDefault(i => i.ItemId == id) is { } item ? Results.Json(item, preserve) : Results.NotFound());

writes.MapPost("/items", async (HttpRequest request, ApplicationDbContext db) =>
{
    var item = (await request.ReadFromJsonAsync<Item>(preserve))!;
    item.ItemId = 0;
    item.Categories = StoredCategories(db, item.Categories);
    db.Items.Add(item);
    db.SaveChanges();
    return Results.Ok(item);
});

writes.MapPut("/items/{id:int}", async (int id, HttpRequest request, ApplicationDbContext db) =>
{
    var sent = (await request.ReadFromJsonAsync<Item>(preserve))!;
    if (db.Items.Include(i => i.Categories).FirstOrDefault(i => i.ItemId == id) is not { } item)
        return Results.NotFound();
    item.Title = sent.Title;
    item.Text = sent.Text;
    item.Teaser = sent.Teaser;
    item.Categories!.Clear();
    foreach (var category in StoredCategories(db, sent.Categories))
        item.Categories.Add(category);
    db.SaveChanges();
    return Results.Ok();
});

writes.MapDelete("/items/{id:int}", (int id, ApplicationDbContext db) =>
    db.Items.Where(i => i.ItemId == id).ExecuteDelete() == 1 ? Results.Ok() : Results.NotFound());

app.MapGet("/api/categories", (ApplicationDbContext db) => Results.Json(db.Categories.ToList(), preserve));

app.MapGet("/api/categories/{id:int}", (int id, ApplicationDbContext db) =>
    db.Categories.Find(id) is { } category ? Results.Json(category, preserve) : Results.NotFound());

writes.MapPost("/categories", async (HttpRequest request, ApplicationDbContext db) =>
{
    var category = (await request.ReadFromJsonAsync<Category>(preserve))!;
    category.CategoryId = 0;
    db.Categories.Add(category);
    db.SaveChanges();
    return Results.Ok(category);
});

writes.MapPut("/categories/{id:int}", async (int id, HttpRequest request, ApplicationDbContext db) =>
{
    var sent = (await request.ReadFromJsonAsync<Category>(preserve))!;
    if (db.Categories.Find(id) is not { } category)
        return Results.NotFound();
    category.CategoryName = sent.CategoryName;
    category.Description = sent.Description;
    category.CategoryType = sent.CategoryType;
    db.SaveChanges();
    return Results.Ok();
});

writes.MapDelete("/categories/{id:int}", (int id, ApplicationDbContext db) =>
    db.Categories.Where(c => c.CategoryId == id).ExecuteDelete() == 1 ? Results.Ok() : Results.NotFound());

app.MapHub<NotificationHub>("/NotificationHub");
app.MapFallbackToFile("index.html");

app.Run();
