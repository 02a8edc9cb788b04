// Stand-in for the IdentityServer4.AccessTokenValidation package, which no registry serves: bearer tokens of
// the identity server are validated by ASP.NET Core's JwtBearer handler against the authority's metadata and keys.
using System;
using System.Net.Http;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.DependencyInjection;

namespace IdentityServer4.AccessTokenValidation
{
    public class IdentityServerAuthenticationOptions
    {
        public string Authority { get; set; }

        public HttpMessageHandler JwtBackChannelHandler { get; set; }
    }

    public static class IdentityServerAuthenticationExtensions
    {
        public static AuthenticationBuilder AddIdentityServerAuthentication(this AuthenticationBuilder builder, Action<IdentityServerAuthenticationOptions> configureOptions)
        {
            var options = new IdentityServerAuthenticationOptions();
            configureOptions(options);

            return builder.AddJwtBearer("Bearer", jwt =>
            {
                jwt.Authority = options.Authority;
                jwt.BackchannelHttpHandler = options.JwtBackChannelHandler;
                jwt.RequireHttpsMetadata = !new Uri(options.Authority).IsLoopback;
                jwt.TokenValidationParameters.ValidateAudience = false;
            });
        }
    }
}
