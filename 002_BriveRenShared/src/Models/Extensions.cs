/*
 * Helpers for a null-or-empty string test and for attaching the stored bearer token to an
 * HttpClient once.
 */
using Blazored.LocalStorage;

namespace BriveRen.Shared.Models
{
    public static class Extensions
    {
        /// <summary>
        /// Also works on null, since an extension call on a null string passes null in;
        /// whitespace-only text still counts as a value.
        /// </summary>
        public static bool HasValue(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }
        public static async Task<HttpClient> AddToken(this HttpClient httpClient, ILocalStorageService localStorage)
        {
            // An existing Authorization header is kept unchanged, so repeated calls add the token
            // at most once; with no stored token no header is added.
            if (!httpClient.DefaultRequestHeaders.Contains("Authorization"))
            {
                // Retrieve the authentication token from local storage
                var token = await localStorage.GetItemAsync<string>("authToken");

                // Attach the token to the request headers
                if (!string.IsNullOrWhiteSpace(token))
                {
                    httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {token}");
                }
            }

            return httpClient;
        }
    }
}
