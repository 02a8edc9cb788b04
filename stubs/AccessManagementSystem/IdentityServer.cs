// Stand-in for the AMS identity server: password-grant tokens for the users of the settings, signed with an
// RSA key made at start, and the discovery document and keys that a bearer-token validator reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace AccessManagementSystem
{
    public class IdentityServer
    {
        public const string ConfiguratorClaim = "http://boschsecurity.com/claims/canviewosssoconfigurator";

        private readonly AmsSettings _settings;
        private readonly RsaSecurityKey _key = new RsaSecurityKey(RSA.Create(2048)) { KeyId = Guid.NewGuid().ToString("N") };

        public IdentityServer(AmsSettings settings)
        {
            _settings = settings;
        }

        public void MapEndpoints(WebApplication app)
        {
            // A conforming OpenID Connect provider also lists authorization_endpoint,
            // response_types_supported and subject_types_supported here; this stub leaves them
            // out.
            app.MapGet("/.well-known/openid-configuration", () => Results.Json(new Dictionary<string, object>
            {
                ["issuer"] = _settings.Authority,
                ["jwks_uri"] = _settings.Authority + ".well-known/openid-configuration/jwks",
                ["token_endpoint"] = _settings.Authority + "connect/token",
                ["grant_types_supported"] = new[] { "password" },
                ["id_token_signing_alg_values_supported"] = new[] { SecurityAlgorithms.RsaSha256 },
            }));

            app.MapGet("/.well-known/openid-configuration/jwks", () =>
            {
                var jwk = JsonWebKeyConverter.ConvertFromRSASecurityKey(new RsaSecurityKey(_key.Rsa.ExportParameters(false)) { KeyId = _key.KeyId });
                return Results.Json(new { keys = new[] { new { kty = jwk.Kty, use = "sig", alg = SecurityAlgorithms.RsaSha256, kid = jwk.Kid, e = jwk.E, n = jwk.N } } });
            });

            app.MapPost("/connect/token", (HttpRequest request) => IssueToken(request.Form));
        }

        private IResult IssueToken(IFormCollection form)
        {
            if (form["grant_type"] != "password")
            {
                return Results.Json(new { error = "unsupported_grant_type" }, statusCode: 400);
            }

            // Only user name and password are checked; client_id and any client secret in the form
            // are ignored, unlike an OAuth 2.0 token endpoint, which identifies the client.
            var user = _settings.Users.FirstOrDefault(u => u.UserName == form["username"] && u.Password == form["password"]);
            if (user == null)
            {
                return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
            }

            var scope = string.IsNullOrEmpty(form["scope"]) ? "openid profile OssSoConfiguratorApi" : form["scope"].ToString();
            var claims = new Dictionary<string, object> { ["sub"] = user.UserName, ["name"] = user.Name, ["scope"] = scope };
            if (user.CanViewOssSoConfigurator)
            {
                claims[ConfiguratorClaim] = bool.TrueString;
            }

            var lifetime = TimeSpan.FromHours(1);
            var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
            {
                Issuer = _settings.Authority,
                Claims = claims,
                Expires = DateTime.UtcNow + lifetime,
                SigningCredentials = new SigningCredentials(_key, SecurityAlgorithms.RsaSha256),
            });

            return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = (int)lifetime.TotalSeconds, scope });
        }
    }
}
