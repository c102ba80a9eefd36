/*
 * Carries a login request's username, password and optional remember-me flag.
 */
namespace BriveRen.Shared.Models
{
    public class AuthCredentials
    {
        public string? Username { get; set; }
        public string? Password { get; set; }
        public bool? RememberMe { get; set; }
    }
}
