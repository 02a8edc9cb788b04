using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    /// Interface for request handling for updater proxy service.
    /// </summary>
    public interface IUpdatersAppService
    {
        /// <summary>
        /// Gets the updaters.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The updaters.</returns>
        Task<IReadOnlyList<Updater>> GetUpdatersAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Gets updater by given id.
        /// </summary>
        /// <param name="updaterId">Identifier.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The updater.</returns>
        Task<Updater> GetUpdaterByIdAsync(int updaterId, CancellationToken cancellationToken);

        /// <summary>
        /// Add updater.
        /// </summary>
        /// <param name="updater">Updater.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Added Updater.</returns>
        Task<Updater> AddUpdaterAsync(Updater updater, CancellationToken cancellationToken);

        /// <summary>
        /// Updates updater.
        /// </summary>
        /// <param name="updater">Updater.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Updated updater.</returns>
        Task<Updater> UpdateUpdaterAsync(Updater updater, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes Updater by given id.
        /// </summary>
        /// <param name="updaterId">Updater id.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Deleted Updater.</returns>
        Task<Updater> DeleteUpdaterAsync(int updaterId, CancellationToken cancellationToken);
    }
}
