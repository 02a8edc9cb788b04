/*
 * Adds to the base API options a client id with a fixed default, the API scope, and a local
 * development flag that starts false.
 */
using Ixdalin.Ace.Hosting.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace Ixdalin.OSSSO.Configurator.Configuration
{
    [ExcludeFromCodeCoverage]
    public class ConfiguratorApiOptions : ApiOptions
    {
        public string ClientId { get; set; } = "OssSoConfigurator";

        public string Scope { get; set; } = ApiConstants.Scope;

        public bool EnableLocalDevelopment { get; set; }
    }
}
