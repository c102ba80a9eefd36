/*
 * Renders the client pages (Home feed, Favourites, Discover, Profile and Slider) with bunit on the
 * PageTest services. It checks both their markup and the requests they make to FakeApi. Signing in
 * means faking the stored authToken as "tok", so tests can check that pages send it as "Bearer
 * tok". Most tests wait with WaitForAssertion or WaitForElement because pages load their data
 * after the first render.
 */
using System.Net;
using BriveRen.Shared.Components.Cards;
using BriveRen.Shared.Models;
using BriveRen.Wasm.Pages;
using Bunit;
using Bunit.TestDoubles;

namespace BriveRen.Tests
{
    public class FeedTests : PageTest
    {
        [Fact]
        public void The_feed_shows_one_card_per_teaser_chosen_by_short_video_then_background_video()
        {
            // Card 1 has both videos and should get the foreground video card. Card 2 has only a
            // background video, and card 3 has only an image, so each falls to the next choice.
            Api.Answers["GET /api/app/teasers"] = Cards(
                new CardItem { ItemId = 1, Title = "Psalm", ShortVideo = "/psalm.webm", BackgroundVideo = "/calm.webm" },
                new CardItem { ItemId = 2, Title = "Calm", BackgroundVideo = "/calm.webm" },
                new CardItem { ItemId = 3, Title = "Dawn", BackgroundImage = "/dawn.svg" });

            var cut = Render<Home>();

            cut.WaitForAssertion(() => Assert.Equal(
                [typeof(CardForegroundVideo), typeof(CardBackgroundVideo), typeof(CardBackgroundImage)],
                cut.FindComponents<CardBase>().Select(c => c.Instance.GetType())));
            // Signed out, the cards show no Like button.
            Assert.Empty(cut.FindAll("button[title=Like]"));
        }

        [Fact]
        public void Signed_in_a_like_flips_the_card_and_posts_the_feedback_with_the_token()
        {
            SignIn();
            Api.Answers["GET /api/app/teasers"] = Cards(new CardItem { ItemId = 1, Title = "Dawn" });
            Api.Answers["POST /api/app/feedbacks"] = HttpStatusCode.OK;
            var cut = Render<Home>();

            // Waits for the Like button, which appears only after the teasers have loaded.
            cut.WaitForElement("button[title=Like]").Click();

            // The feedback body is checked as text, with camelCase property names.
            cut.WaitForAssertion(() => Assert.Contains("\"isLiked\":true", Api.Last("POST /api/app/feedbacks").Body));
            Assert.Equal("Bearer tok", Api.Last("POST /api/app/feedbacks").Request.Headers.Authorization?.ToString());
            // The filled thumbs-up icon shows the card itself flipped to liked.
            Assert.NotNull(cut.Find("button[title=Like] i.bi-hand-thumbs-up-fill"));
        }

        [Fact]
        public void Signed_out_favourites_go_to_the_profile_without_asking_for_them()
        {
            Render<Favourites>();

            // Without a stored token the page forces a full reload of /profile, and no request
            // reaches the API.
            var visit = Assert.Single(((BunitNavigationManager)Navigation).History);
            Assert.Equal(("/profile", true), (visit.Uri, visit.Options.ForceLoad));
            Assert.Empty(Api.Sent);
        }

        [Fact]
        public void Signed_in_favourites_list_the_users_cards_or_say_there_are_none()
        {
            SignIn();
            // An empty list renders the "none" message. A second render with one favourite card
            // shows it full screen with a filled star.
            Api.Answers["GET /api/app/favourites"] = Cards();
            var empty = Render<Favourites>();
            empty.WaitForAssertion(() => Assert.Contains("No favourites yet...", empty.Markup));

            Api.Answers["GET /api/app/favourites"] = Cards(new CardItem { ItemId = 2, Title = "Calm", IsFavourite = true });
            var listed = Render<Favourites>();

            listed.WaitForAssertion(() => Assert.Equal("Calm", listed.Find(".card-fullscreen h1").TextContent));
            Assert.NotNull(listed.Find("button[title=Favourite] i.bi-star-fill"));
        }
    }

    public class DiscoverTests : PageTest
    {
        [Fact]
        public void A_search_of_more_than_two_characters_shows_full_screen_results_and_two_send_nothing()
        {
            // Only the exact path and query q=calm has an answer, because FakeApi keys include the
            // query string.
            Api.Answers["GET /api/app/search?q=calm"] = Cards(new CardItem { ItemId = 3, Title = "Evening calm", Text = "<p>Rest.</p>" });
            var cut = Render<Discover>();
            // With no token stored, the page shows the signed-out notice.
            Assert.Contains("You are not logged in", cut.Markup);

            cut.Find("input").Change("ca");
            cut.Find("form").Submit();
            // Two characters are too short, so submitting sends no request at all.
            Assert.Empty(Api.Sent);

            cut.Find("input").Change("calm");
            cut.Find("form").Submit();

            cut.WaitForAssertion(() => Assert.Equal("Evening calm", cut.Find(".card-fullscreen h1").TextContent));
            // The offcanvas panel id is built from the item's ItemId, here 3, and the panel holds
            // the card's Text.
            Assert.Equal("#offcanvas-3", cut.Find("button[data-bs-toggle=offcanvas]").GetAttribute("data-bs-target"));
            Assert.Contains("Rest.", cut.Find("#offcanvas-3").TextContent);
        }
    }

    public class ProfileTests : PageTest
    {
        [Fact]
        public void Logging_in_stores_the_token_and_reloads_the_page()
        {
            // The answer is an AuthToken whose token field is the new token.
            Api.Answers["POST /api/auth"] = new AuthToken { token = "new-token" };
            var cut = Render<Profile>();

            cut.Find("form").Submit();

            cut.WaitForAssertion(() => Assert.True(((BunitNavigationManager)Navigation).History.Single().Options.ForceLoad));
            // The stored value only needs to contain the token, because Blazored local storage
            // writes values as JSON.
            var stored = JSInterop.Invocations.Single(i => i.Identifier == "localStorage.setItem");
            Assert.Equal("authToken", stored.Arguments[0]);
            Assert.Contains("new-token", (string)stored.Arguments[1]!);
            Assert.Contains("\"username\":\"user@mail.example\"", Api.Last("POST /api/auth").Body);
        }

        [Fact]
        public void A_refused_log_in_says_so_and_stores_no_token()
        {
            // A 401 answer must show an alert, store nothing and not navigate.
            Api.Answers["POST /api/auth"] = HttpStatusCode.Unauthorized;
            var cut = Render<Profile>();

            cut.Find("form").Submit();

            cut.WaitForAssertion(() => Assert.Contains("Log in failed", cut.Find(".alert").TextContent));
            Assert.False(Stored("authToken"));
            Assert.Empty(((BunitNavigationManager)Navigation).History);
        }

        [Fact]
        public void Signed_in_the_profile_shows_the_user_stores_changes_and_logs_out()
        {
            SignIn();
            // A CreatedDate three days back makes the joined text read "Joined 3 days ago".
            Api.Answers["GET /api/users/current"] = new UserProfile
            {
                FirstName = "Ada", LastName = "Nordmann", CreatedDate = DateTime.Today.AddDays(-3), DaysInAppCount = 4, LikeCount = 2, FavouriteCount = 1, EveningPrayer = true
            };
            Api.Answers["POST /api/app/profiles"] = HttpStatusCode.OK;
            var cut = Render<Profile>();
            cut.WaitForAssertion(() => Assert.Equal("Ada Nordmann", cut.Find("h4").TextContent));
            Assert.Contains("Joined 3 days ago", cut.Markup);
            // The stats row is compared with its whitespace collapsed: days in app 4, likes 2,
            // favourites 1, in that order.
            Assert.Equal("4 2 1", string.Join(' ', cut.Find("div.fs-5").TextContent.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries)));

            cut.Find("input[placeholder='First Name']").Change("Adah");
            // The page has three forms: index 0 holds the switches, 1 the names, 2 log out.
            cut.FindAll("form")[1].Submit();

            cut.WaitForAssertion(() => Assert.Contains("Changes were stored", cut.Find(".alert").TextContent));
            Assert.Contains("\"firstName\":\"Adah\"", Api.Last("POST /api/app/profiles").Body);
            Assert.Equal("Bearer tok", Api.Last("POST /api/app/profiles").Request.Headers.Authorization?.ToString());

            // The switches mirror the loaded settings: morning prayer off, evening prayer on,
            // daily psalm off.
            Assert.Equal([false, true, false], cut.FindAll("input[role=switch]").Select(s => s.HasAttribute("checked")));
            cut.FindAll("input[role=switch]")[0].Change(true);
            cut.FindAll("form")[0].Submit();
            // Turning the first switch on posts all three settings together, keeping the others as
            // loaded.
            cut.WaitForAssertion(() => Assert.Contains("\"morningPrayer\":true,\"eveningPrayer\":true,\"dailyPsalm\":false", Api.Last("POST /api/app/profiles").Body));

            // The log-out form writes authToken through setItem and forces a full reload.
            cut.FindAll("form")[2].Submit();

            cut.WaitForAssertion(() => Assert.True(Stored("authToken")));
            Assert.True(((BunitNavigationManager)Navigation).History.Single().Options.ForceLoad);
        }
    }

    public class SliderTests : PageTest
    {
        [Fact]
        public void The_slider_steps_forward_and_back_and_Completed_returns_to_the_feed()
        {
            var cut = Render<Slider>();
            void Press(string text) => cut.FindAll("button").First(b => b.TextContent == text).Click();
            // Reads the text of the slide marked active.
            string Active() => cut.Find(".carousel-slide.active").TextContent.Trim();

            Press("Next");
            Press("Previous");
            Assert.Equal("Slide 1", Active());
            Press("Next");
            Press("Next");
            Assert.Equal("Slide 3", Active());
            // On the last slide the Next button is hidden with d-none.
            Assert.Contains("d-none", cut.FindAll("button").First(b => b.TextContent == "Next").ClassName);

            Press("Completed");

            // Completed navigates to the root, the feed.
            Assert.Equal("http://localhost/", Navigation.Uri);
        }
    }
}
