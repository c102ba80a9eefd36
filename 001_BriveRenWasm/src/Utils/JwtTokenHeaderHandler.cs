/*
 * Attaches a bearer token from local storage to outgoing HttpClient requests, and offers helpers
 * that read or clear that same "authToken" entry. Clearing it through LogOut stops later requests
 * from receiving the header.
 */
using Blazored.LocalStorage;
using BriveRen.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.Extensions.Configuration;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
namespace BriveRen.Wasm.Utils
{
    public class JwtTokenHeaderHandler(ILocalStorageService localStorage) : DelegatingHandler
    {
        private readonly ILocalStorageService _localStorage = localStorage;
    
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // A header the caller has already set is left untouched; storage is read only when no
            // such header is present.
            if (!request.Headers.Contains("Authorization"))
            {
                var token = await _localStorage.GetItemAsync<string>("authToken");
                // A null, empty or whitespace token adds nothing, so the request goes out without
                // credentials.
                if(!string.IsNullOrWhiteSpace(token))
                {

                  request.Headers.Add("Authorization", $"Bearer {token}");
                }
            }

            return await base.SendAsync(request, cancellationToken);
        }
    }
    public static class Security
    {
        public static async Task<bool> IsLoggedIn(ILocalStorageService localStorage) {
            string? token = await localStorage.GetItemAsync<string>("authToken");
            if (token == null)
            {
                return false;
            }
            else
            {
                return token.HasValue();
            }


        }
        /// <summary>
        /// Extension method that writes null under the key rather than removing the entry.
        /// </summary>
        public static async Task LogOut(this ILocalStorageService localStorage)
        {
            await localStorage.SetItemAsync<string>("authToken", null);
        }
    }
}
