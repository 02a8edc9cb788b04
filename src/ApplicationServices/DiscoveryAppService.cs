/*
 * Builds the discovery document clients use to sign in, copying the authority URL and client id
 * from the configured API options.
 */
using System;
using Ixdalin.OSSSO.Configurator.Configuration;
using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    public class DiscoveryAppService : IDiscoveryAppService
    {
        private readonly ConfiguratorApiOptions _apiOptions;

        public DiscoveryAppService(ConfiguratorApiOptions apiOptions)
        {
            _apiOptions = apiOptions ?? throw new ArgumentNullException(nameof(apiOptions));
        }

        public DiscoveryDocument GetDiscoveryDocument()
        {
            // Scopes always begin with the fixed OpenID scopes, so a configured Scope of api gives
            // openid profile offline_access api.
            return new DiscoveryDocument
            {
                AuthorityUrl = _apiOptions.AuthorityUrl,
                ClientId = _apiOptions.ClientId,
                Scopes = "openid profile offline_access " + _apiOptions.Scope
            };
        }
    }
}
