using System;

namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// A site of the OSS-SO configuration.
    /// </summary>
    public class Site
    {
        /// <summary>
        /// Gets or sets the site identifier.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the site name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the card technology of the site.
        /// </summary>
        public CardTechnologyDetails CardTechnologyDetails { get; set; }
    }
}
