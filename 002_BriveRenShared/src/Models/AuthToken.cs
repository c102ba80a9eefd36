/*
 * Creates and reads HMAC-SHA256 signed JWTs for a user. CreateToken builds a claim dictionary from
 * an ApplicationUser and encodes it into token, and ReadTokenToVariables reverses this by
 * verifying the signature, parsing the custom expires claim and copying the claims back into
 * properties. IsValid and the string constructor both run that read, so each call overwrites the
 * claim properties from token. GetUserIdFromBearer wraps the whole read for an Authorization
 * header value.
 */
using JWT;
using JWT.Algorithms;
using JWT.Exceptions;
using JWT.Serializers;

namespace BriveRen.Shared.Models
{
	public class AuthToken
	{
        private IJwtAlgorithm algorithm = new HMACSHA256Algorithm();
        public AuthToken()
        {
            sub = "";
            Role = "";
            Language = "";
            Name = "";
            this.token = "";
		}

        /// <summary>
        /// Built afresh from a constant string on each access; encoding and decoding must use the
        /// same bytes or verification fails.
        /// </summary>
        private static byte[] SecretKey
        {
            get {return System.Text.Encoding.ASCII.GetBytes("<jwt-signing-key>");}
        }

        /// <summary>
        /// Not a cached flag: each read decodes token again and rewrites the claim properties.
        /// </summary>
        public bool IsValid
        {
            get {return ReadTokenToVariables();}
        }

        private bool ReadTokenToVariables()
        {
            if(token.HasValue())
            {
                try
                {
                    // JWTDecode returns an empty string on expiry or a bad signature;
                    // deserializing that throws, and the catch below turns it into false.
                    var res = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, object>>(JWTDecode(token, SecretKey));
                    if (res != null && res.ContainsKey("sub") && res.ContainsKey("expires"))
                    {
						sub = res["sub"]?.ToString() ?? "";
						string expiresText = res["expires"]?.ToString() ?? "";
						// On unparseable text TryParse leaves DateTime.MinValue, so the expiry
						// check below fails and the method returns false.
						DateTime.TryParse(expiresText, out DateTime parsedExpires);
                        expires = parsedExpires;
                        if (expires > DateTime.Now)
                        {
							if (res.ContainsKey("userid"))
								this.UserId = res["userid"]?.ToString() ?? "";

							this.Role = "none";
                            if (res.ContainsKey("language"))
								this.Language = res["language"]?.ToString() ?? "";
							if (res.ContainsKey("name"))
								this.Name = res["name"]?.ToString() ?? "";
                            // An unexpired token still needs a userid claim; HasValue is false for
                            // a null UserId, so the result is false.
                            return this.UserId.HasValue();
                        }
                        
                    }
                } catch { }
            }
            return false;
        }


        private string JWTEncode(Dictionary<string, object> payload, byte[] secretKey)
        {
            IJsonSerializer serializer = new JsonNetSerializer();
            IBase64UrlEncoder urlEncoder = new JwtBase64UrlEncoder();
            IJwtEncoder encoder = new JwtEncoder(algorithm, serializer, urlEncoder);
            return encoder.Encode(payload, secretKey);
        }

        private string JWTDecode(string token, byte[] secretKey)
        {
            try
            {
                IJsonSerializer serializer = new JsonNetSerializer();
                IDateTimeProvider dateProvider = new UtcDateTimeProvider();
                IJwtValidator? validator = new JwtValidator(serializer, dateProvider);
                IBase64UrlEncoder urlEncoder = new JwtBase64UrlEncoder();
                IJwtDecoder? decoder = new JwtDecoder(serializer, validator, urlEncoder, algorithm);
                // Other decode exceptions are not caught here and reach the catch in
                // ReadTokenToVariables.
                return decoder.Decode(token, secretKey, verify: true);
            }
            catch (TokenExpiredException)
            {
            }
            catch (SignatureVerificationException)
            {
            }
            return string.Empty;
        }

        private DateTime expires { get; set; }
        internal string? UserId { get; set; }
        string sub { get; set; } = "";
        public string Username
        {
            get {return sub;}
        }
        internal string? Role { get; private set; }
        internal string? Language { get; set; }
		public string? Name { get; set; }

		public AuthToken(string? inputToken)
		{
			// A null input skips the set-up the parameterless constructor does, leaving token,
			// Role, Language and Name null while sub keeps its empty initializer.
			if (inputToken is null)
            {
                return;
            }
            if (inputToken.HasValue())
            {
                this.token = inputToken;
                ReadTokenToVariables();
            }
		}
		public AuthToken(ApplicationUser user, int expiresInMinutes = 2880)
        {
            CreateToken(user, expiresInMinutes);
		}
		/// <summary>
		/// Does nothing when user or its UserName is null, so token keeps its previous value.
		/// </summary>
		public void CreateToken(ApplicationUser? user, int expiresInMinutes = 2880)
        {
            if (user != null && user.UserName != null)
            {
                this.sub = user.UserName;
                // Local time, written with the current culture below and parsed back the same way
                // by ReadTokenToVariables.
                expires = DateTime.Now.AddMinutes(expiresInMinutes);
                // The exp claim is milliseconds since the Unix epoch: an expires one day after the
                // epoch gives 864,000,000,000 ticks, and dividing by 10,000 ticks per millisecond
                // gives 86,400,000.
                System.DateTime diff = expires.Subtract(new System.TimeSpan(DateTime.UnixEpoch.Ticks));
                var payload = new Dictionary<string, object>
                {
                    {"sub", sub},
                    {"exp", diff.Ticks/TimeSpan.TicksPerMillisecond},
                    {"expires", expires.ToString()},
                    {"role", user.Role},
                    {"username", user.UserName},
					{"name", (user.FirstName + " "+ user.LastName).Trim()},
					{"userid", user.Id}
                };
                if (user.Language.HasValue())
                    payload.Add("language", user.Language);
                if (user.ExternalUserId.HasValue())
                    payload.Add("externaluserid", user.ExternalUserId);
                this.token = JWTEncode(payload, SecretKey);
            }
        }
		public string? token { get; set; }

		public static Guid? GetUserIdFromBearer(string authBearer)
        {
            if (!string.IsNullOrEmpty(authBearer))
            {
                // Removes every "Bearer " occurrence, not only a leading one, before reading the
                // rest as the token.
                authBearer = authBearer.Replace("Bearer ", "");

                var token = new AuthToken(authBearer);
                // Null comes back when the token does not validate or its userid claim is not GUID
                // text.
                if (token != null && Guid.TryParse(token.UserId, out Guid userIdGuid))
                {
                    return userIdGuid;
                }
            }

            return null;
        }
    }
}
