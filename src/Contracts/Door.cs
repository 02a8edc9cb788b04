using System;

namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// A door of a site.
    /// </summary>
    public class Door
    {
        /// <summary>
        /// Gets or sets the door identifier.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the door name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the site the door belongs to.
        /// </summary>
        public Guid SiteId { get; set; }
    }
}
