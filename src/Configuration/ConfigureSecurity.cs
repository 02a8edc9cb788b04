/*
 * Sets up bearer-token authentication against the given authority and the authorization policies
 * the controllers refer to. The default policy requires an authenticated user on the Bearer
 * scheme. The named configurator policy instead requires one specific claim with the value "True".
 * A transient claims transformation is registered so that it can change the principal after
 * authentication, before policies are checked.
 */
using Ixdalin.Ace.Authorization.Client;
using Ixdalin.OSSSO.Configurator.Security;
using IdentityServer4.AccessTokenValidation;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace Ixdalin.OSSSO.Configurator.Configuration
{
    [ExcludeFromCodeCoverage]
    internal static class ConfigureSecurity
    {
        public static IServiceCollection AddSecurityForApi(this IServiceCollection services, string authority)
        {
            services.AddAuthentication("Bearer")
                .AddIdentityServerAuthentication(options =>
                {
                    options.Authority = authority;
                    // Token validation calls back to the authority through a handler that sends
                    // the process's default network credentials to any proxy.
                    options.JwtBackChannelHandler = new HttpClientHandler
                    {
                        DefaultProxyCredentials = CredentialCache.DefaultNetworkCredentials,
                    };
                });

            services.AddAuthorization(options =>
            {
                // Make sure that all endpoints required an identity
                var schemes = options.DefaultPolicy.AuthenticationSchemes.ToArray();

                // The schemes were captured before this replacement, so the named policy gets
                // whatever schemes the framework's default policy held, not Bearer.
                options.DefaultPolicy =
                    new AuthorizationPolicyBuilder("Bearer")
                        .RequireAuthenticatedUser()
                        .Build();

                // Values are compared exactly, so the claim must read "True". A claim of "true"
                // does not satisfy the policy.
                options.AddPolicy(ConfiguratorApiPolicies.CanUseConfigurator, policy => policy
                    .RequireClaim("http://boschsecurity.com/claims/canviewosssoconfigurator", bool.TrueString)
                    .AddAuthenticationSchemes(schemes));
            });

            services.AddTransient<IClaimsTransformation, ClaimsTransformation>();

            return services;
        }
    }
}
