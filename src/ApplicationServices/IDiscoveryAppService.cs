using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    /// Discovery service.
    /// </summary>
    public interface IDiscoveryAppService
    {
        /// <summary>
        /// Gets discovery document.
        /// </summary>
        /// <returns>Discovery document.</returns>
        DiscoveryDocument GetDiscoveryDocument();
    }
}
