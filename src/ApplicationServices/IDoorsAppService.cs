using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    /// Interface for request handling for door proxy service.
    /// </summary>
    public interface IDoorsAppService
    {
        /// <summary>
        /// Gets the doors.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The doors.</returns>
        Task<IReadOnlyList<Door>> GetDoorsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Gets door by given id.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The door.</returns>
        Task<Door> GetDoorByIdAsync(Guid id, CancellationToken cancellationToken);

        /// <summary>
        /// Add door.
        /// </summary>
        /// <param name="door">Door.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Added door.</returns>
        Task<Door> AddDoorAsync(Door door, CancellationToken cancellationToken);

        /// <summary>
        /// Updates door.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="door">Door.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Updated door.</returns>
        Task<Door> UpdateDoorAsync(Guid id, Door door, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes door by given id.
        /// </summary>
        /// <param name="doorId">Door id.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Deleted door.</returns>
        Task<Door> DeleteDoorAsync(Guid doorId, CancellationToken cancellationToken);
    }
}
