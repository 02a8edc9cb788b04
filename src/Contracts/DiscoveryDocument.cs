namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// The discovery document of the API.
    /// </summary>
    public class DiscoveryDocument
    {
        /// <summary>
        /// Gets or sets the url of the identity server.
        /// </summary>
        public string AuthorityUrl { get; set; }

        /// <summary>
        /// Gets or sets the client identifier.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Gets or sets the scopes to request.
        /// </summary>
        public string Scopes { get; set; }
    }
}
