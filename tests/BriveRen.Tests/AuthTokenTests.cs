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
            Assert.Equal(Guid.Parse(User.Id), AuthToken.GetUserIdFromBearer("Bearer " + made.token));
        }
    }
}
