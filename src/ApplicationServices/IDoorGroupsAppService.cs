using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    /// Interface for request handling for door group proxy service.
    /// </summary>
    public interface IDoorGroupsAppService
    {
        /// <summary>
        /// Gets the doorGroups.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The doorGroups.</returns>
        Task<IReadOnlyList<DoorGroup>> GetDoorGroupsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Gets doorGroup by given id.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The doorGroup.</returns>
        Task<DoorGroup> GetDoorGroupByIdAsync(Guid id, CancellationToken cancellationToken);

        /// <summary>
        /// Add doorGroup.
        /// </summary>
        /// <param name="doorGroup">DoorGroup.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Added DoorGroup.</returns>
        Task<DoorGroup> AddDoorGroupAsync(DoorGroup doorGroup, CancellationToken cancellationToken);

        /// <summary>
        /// Updates doorGroup.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="doorGroup">DoorGroup.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Updated doorGroup.</returns>
        Task<DoorGroup> UpdateDoorGroupAsync(Guid id, DoorGroup doorGroup, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes doorGroup by given id.
        /// </summary>
        /// <param name="doorGroupId">DoorGroup id.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Deleted doorGroup.</returns>
        Task<DoorGroup> DeleteDoorGroupAsync(Guid doorGroupId, CancellationToken cancellationToken);
    }
}
