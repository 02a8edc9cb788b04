using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    /// Interface for request handling for site proxy service.
    /// </summary>
    public interface ISitesAppService
    {
        /// <summary>
        /// Gets the sites.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The sites.</returns>
        Task<IReadOnlyList<Site>> GetSitesAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Gets site by given id.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The site.</returns>
        Task<Site> GetSiteByIdAsync(Guid id, CancellationToken cancellationToken);


        /// <summary>
        /// Add site.
        /// </summary>
        /// <param name="site">Site.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Added site.</returns>
        Task<Site> AddSiteAsync(Site site, CancellationToken cancellationToken);

        /// <summary>
        /// Updates site.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="site">Site.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Updated site.</returns>
        Task<Site> UpdateSiteAsync(Guid id, Site site, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes site by given id.
        /// </summary>
        /// <param name="siteId">Site id.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Deleted site.</returns>
        Task<Site> DeleteSiteAsync(Guid siteId, CancellationToken cancellationToken);
    }
}
