using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    /// Interface for request handling for schedule proxy service.
    /// </summary>
    public interface ISchedulesAppService
    {
        /// <summary>
        /// Gets the schedules.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The schedules.</returns>
        Task<IReadOnlyList<Schedule>> GetSchedulesAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Gets schedule by given id.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The schedule.</returns>
        Task<Schedule> GetScheduleByIdAsync(Guid id, CancellationToken cancellationToken);

        /// <summary>
        /// Add schedules.
        /// </summary>
        /// <param name="schedule">Schedule.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>The added schedule.</returns>
        Task<Schedule> AddScheduleAsync(Schedule schedule, CancellationToken cancellationToken);
        /// <summary>
        /// Updates schedule.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="schedule">schedule.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Updated schedule.</returns>
        Task<Schedule> UpdateScheduleAsync(Guid id, Schedule schedule, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes schedule by given id.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Deleted schedule.</returns>
        Task<Schedule> DeleteScheduleAsync(Guid id, CancellationToken cancellationToken);
    }
}
