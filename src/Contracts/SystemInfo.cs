namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// Information about the system the configurator runs on.
    /// </summary>
    public class SystemInfo
    {
        /// <summary>
        /// Gets or sets the server name.
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets the product name.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the product version.
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// Gets or sets the build of the product.
        /// </summary>
        public string Build { get; set; }
    }
}
