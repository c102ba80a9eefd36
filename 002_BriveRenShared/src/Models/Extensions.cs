using Blazored.LocalStorage;

namespace BriveRen.Shared.Models
{
    public static class Extensions
    {
        public static bool HasValue(this string mystring)
        {
            return !string.IsNullOrEmpty(mystring);
        }
        public static async Task<HttpClient> AddToken(this HttpClient httpClient, ILocalStorageService _localStorage)
        {
            if (!httpClient.DefaultRequestHeaders.Contains("Authorization"))
            {
                // Retrieve the authentication token from local storage
                var token = await _localStorage.GetItemAsync<string>("authToken");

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
