using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Ixdalin.OSSSO.Configurator.ApplicationServices;
using Ixdalin.OSSSO.Configurator.Contracts;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Swashbuckle.AspNetCore.Annotations;

namespace Ixdalin.OSSSO.Configurator.Controllers
{
    /// <summary>
    /// SchedulesController for Schedule specifications provided by MasterConfiguration.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class SchedulesController : ControllerBase
    {
        /// <summary>
        /// Authorize on the class covers every action here, including the reads.
        /// </summary>
        private readonly ISchedulesAppService _schedulesAppService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulesController"/> class.
        /// </summary>
        /// <param name="schedulesAppService">
        /// The schedule service.
        /// </param>
        public SchedulesController(ISchedulesAppService schedulesAppService)
        {
            // A missing registration fails here, when the controller is built, rather than later
            // as a null reference in an action.
            _schedulesAppService = schedulesAppService ?? throw new ArgumentNullException(nameof(schedulesAppService));
        }

        /// <summary>
        /// Gets all Schedule specifications.
        /// </summary>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns an array of Schedules.
        /// </returns>
        // GET api/schedules
        [HttpGet]
        [ProducesAttribute("application/json", Type = typeof(IReadOnlyList<Schedule>))]
        [SwaggerOperation(Tags = new[] { "Schedules" }, OperationId = "Schedules_GetAll")]
        public Task<IReadOnlyList<Schedule>> GetAll(CancellationToken cancellationToken)
            => _schedulesAppService.GetSchedulesAsync(cancellationToken);

        /// <summary>
        /// Gets a Schedule by its id.
        /// </summary>
        /// <param name="id">
        /// Assign this parameter with the Guid of the Schedule that should be retrieved.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Schedule with the corresponding id.
        /// </returns>
        // GET api/schedules/5
        [HttpGet("{id}")]
        [ProducesAttribute("application/json", Type = typeof(Schedule))]
        [SwaggerOperation(Tags = new[] { "Schedules" }, OperationId = "Schedules_GetById")]
        public Task<Schedule> GetById(Guid id, CancellationToken cancellationToken)
            => _schedulesAppService.GetScheduleByIdAsync(id, cancellationToken);

        /// <summary>
        /// Adds a new Schedule.
        /// </summary>
        /// <param name="schedule">
        /// The Schedule that should be added to the core.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns the Schedule information that was read back after adding is completed.
        /// </returns>
        // POST api/schedules
        [HttpPost]
        [ProducesAttribute("application/json", Type = typeof(Schedule))]
        [SwaggerOperation(Tags = new[] { "Schedules" }, OperationId = "Schedules_Add")]
        public async Task<ActionResult> Add(Schedule schedule, CancellationToken cancellationToken)
        {
            // With ApiController, schedule is bound from the body, and an invalid model is
            // answered with 400 before this method runs. The returned object is used rather than
            // the input, so the response carries the Id the service assigned.
            var createdSchedule = await _schedulesAppService.AddScheduleAsync(schedule, cancellationToken);
            // This sends 201 with a Location header built from the GetById route. The anonymous
            // property must stay named id to match that route's {id} parameter, or link generation
            // fails. A null result from the service would throw here.
            return CreatedAtAction(nameof(GetById), new { id = createdSchedule.Id }, createdSchedule);
        }

        /// <summary>
        /// Updates an existing Schedule.
        /// </summary>
        /// <param name="id">
        /// The id of the Schedule that should be updated.
        /// </param>
        /// <param name="schedule">
        /// The Schedule with new values/information of that Schedule.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns the Schedule information that was read back after updating is completed.
        /// </returns>
        // PUT api/schedules/5
        [HttpPut("{id}")]
        [ProducesAttribute("application/json", Type = typeof(Schedule))]
        [SwaggerOperation(Tags = new[] { "Schedules" }, OperationId = "Schedules_Update")]
        public Task<Schedule> Update(Guid id, Schedule schedule, CancellationToken cancellationToken)
            => _schedulesAppService.UpdateScheduleAsync(id, schedule, cancellationToken);

        /// <summary>
        /// Deletes an existing Schedule.
        /// </summary>
        /// <param name="scheduleId">
        /// The id of the Schedule that should be deleted.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns the status code.
        /// </returns>
        // DELETE api/schedules/5
        [HttpDelete("{scheduleId}")]
        [ProducesAttribute("application/json")]
        [SwaggerOperation(Tags = new[] { "Schedules" }, OperationId = "Schedules_Delete")]
        public async Task<ActionResult> Delete(Guid scheduleId, CancellationToken cancellationToken)
        {
            // The route template uses {scheduleId}, not {id}, so it must keep matching this
            // parameter's name.
            await _schedulesAppService.DeleteScheduleAsync(scheduleId, cancellationToken);
            // This answers 204 with an empty body, even though the Produces attribute names JSON.
            return NoContent();
        }
    }
}
