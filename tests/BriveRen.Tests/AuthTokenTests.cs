/*
 * Checks that AuthToken round-trips. A token built from an ApplicationUser is parsed back by the
 * string constructor, and GetUserIdFromBearer takes the user id from a "Bearer " header. Validity
 * is tested against a swapped signature segment, a negative expiry and an empty header.
 */
using BriveRen.Shared.Models;

namespace BriveRen.Tests
{
    public class AuthTokenTests
    {
        private static readonly ApplicationUser User = new() { UserName = "ada@mail.example", FirstName = "Ada", LastName = "Nordmann" };

        [Fact]
        public void A_token_made_for_a_user_reads_back_valid_with_its_names_and_id()
        {
            var made = new AuthToken(User);

            var read = new AuthToken(made.token);

            Assert.True(read.IsValid);
            Assert.Equal("ada@mail.example", read.Username);
            Assert.Equal("Ada Nordmann", read.Name);
            // The id comes back as a Guid, so the user's string Id is parsed before comparing.
            Assert.Equal(Guid.Parse(User.Id), AuthToken.GetUserIdFromBearer("Bearer " + made.token));
        }

        [Fact]
        public void A_token_with_another_signature_is_not_valid_and_gives_no_user()
        {
            var parts = new AuthToken(User).token!.Split('.');
            // Takes the third dot-separated segment from a token made for another user, so only
            // the signature changes and the header and payload stay the same.
            parts[2] = new AuthToken(new ApplicationUser { UserName = "other" }).token!.Split('.')[2];
            var forged = string.Join('.', parts);

            Assert.False(new AuthToken(forged).IsValid);
            Assert.Null(AuthToken.GetUserIdFromBearer("Bearer " + forged));
        }

        [Fact]
        public void A_token_past_its_expiry_is_not_valid()
        {
            // A negative minute count puts the expiry before the moment of creation, so the token
            // is already past it when it is read back.
            var expired = new AuthToken(User, expiresInMinutes: -1);

            Assert.False(new AuthToken(expired.token).IsValid);
        }

        [Fact]
        public void No_bearer_gives_no_user()
        {
            Assert.Null(AuthToken.GetUserIdFromBearer(""));
        }
    }
}
