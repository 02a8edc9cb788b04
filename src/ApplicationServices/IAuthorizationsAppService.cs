using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    /// Interface for request handling for authorization proxy service.
    /// </summary>
    public interface IAuthorizationsAppService
    {
        /// <summary>
        /// Gets the authorizations.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The authorizations.</returns>
        Task<IReadOnlyList<Authorization>> GetAuthorizationsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Gets authorization by given id.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The authorization.</returns>
        Task<Authorization> GetAuthorizationByIdAsync(Guid id, CancellationToken cancellationToken);

        /// <summary>
        /// Add authorization.
        /// </summary>
        /// <param name="authorization">Authorization.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Added Authorization.</returns>
        Task<Authorization> AddAuthorizationAsync(Authorization authorization, CancellationToken cancellationToken);

        /// <summary>
        /// Updates authorization.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="authorization">Authorization.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Updated authorization.</returns>
        Task<Authorization> UpdateAuthorizationAsync(Guid id, Authorization authorization, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes authorization by given id.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Deleted authorization.</returns>
        Task<Authorization> DeleteAuthorizationAsync(Guid id, CancellationToken cancellationToken);
    }
}
