using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Ixdalin.OSSSO.Configurator.ApplicationServices;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Security;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Swashbuckle.AspNetCore.Annotations;

namespace Ixdalin.OSSSO.Configurator.Controllers
{
    /// <summary>
    /// DoorsController for Door specifications provided by MasterConfiguration.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = ConfiguratorApiPolicies.CanUseConfigurator)]
    public class DoorsController : ControllerBase
    {
        /// <summary>
        /// Every action requires the CanUseConfigurator policy. Each one only forwards to the door
        /// service, so validation, lookup and missing-id behaviour are decided there.
        /// </summary>
        private readonly IDoorsAppService _doorsAppService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DoorsController"/> class.
        /// </summary>
        /// <param name="doorsAppService">
        /// The Door service.
        /// </param>
        public DoorsController(IDoorsAppService doorsAppService)
        {
            // A missing service fails when the controller is constructed, not later on the first
            // request.
            _doorsAppService = doorsAppService ?? throw new ArgumentNullException(nameof(doorsAppService));
        }

        /// <summary>
        /// Gets all Door specifications.
        /// </summary>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns an array of Doors.
        /// </returns>
        // GET api/doors
        [HttpGet]
        [ProducesAttribute("application/json", Type = typeof(IReadOnlyList<Door>))]
        [SwaggerOperation(Tags = new[] { "Doors" }, OperationId = "Doors_GetAll")]
        public Task<IReadOnlyList<Door>> GetAll(CancellationToken cancellationToken)
            => _doorsAppService.GetDoorsAsync(cancellationToken);

        /// <summary>
        /// Gets a Door by its id.
        /// </summary>
        /// <param name="id">
        /// Assign this parameter with the Guid of the Door that should be retrieved.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Door with the corresponding id.
        /// </returns>
        // GET api/doors/5
        [HttpGet("{id}")]
        [ProducesAttribute("application/json", Type = typeof(Door))]
        [SwaggerOperation(Tags = new[] { "Doors" }, OperationId = "Doors_GetById")]
        public Task<Door> GetById(Guid id, CancellationToken cancellationToken)
            => _doorsAppService.GetDoorByIdAsync(id, cancellationToken);

        /// <summary>
        /// Adds a new Door.
        /// </summary>
        /// <param name="door">
        /// The Door that should be added to the core.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns the Door information that was read back after adding is completed.
        /// </returns>
        // POST api/doors
        [HttpPost]
        [ProducesAttribute("application/json", Type = typeof(Door))]
        [SwaggerOperation(Tags = new[] { "Doors" }, OperationId = "Doors_Add")]
        public async Task<ActionResult> Add(Door door, CancellationToken cancellationToken)
        {
            // With [ApiController], the Door is bound from the request body. An invalid model is
            // answered with 400 before this line runs.
            var createdDoor = await _doorsAppService.AddDoorAsync(door, cancellationToken);
            // Returns 201 with a Location header built from GetById. The route value must stay
            // named "id" to match the "{id}" template, or the link cannot be generated.
            return CreatedAtAction(nameof(GetById), new { id = createdDoor.Id }, createdDoor);
        }

        /// <summary>
        /// Updates an existing Door.
        /// </summary>
        /// <param name="id">
        /// The id of the Door that should be updated.
        /// </param>
        /// <param name="door">
        /// The Door with new values/information of that Door.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns the Door information that was read back after updating is completed.
        /// </returns>
        // PUT api/doors/5
        [HttpPut("{id}")]
        [ProducesAttribute("application/json", Type = typeof(Door))]
        [SwaggerOperation(Tags = new[] { "Doors" }, OperationId = "Doors_Update")]
        public async Task<Door> Update(Guid id, Door door, CancellationToken cancellationToken)
        {
            // The route id and the body are passed to the service as they are. Whether the body's
            // own Id must agree with the route is left to the service.
            return await _doorsAppService.UpdateDoorAsync(id, door, cancellationToken);
        }

        /// <summary>
        /// Deletes an existing Door.
        /// </summary>
        /// <param name="doorId">
        /// The id of the Door that should be deleted.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns the status code.
        /// </returns>
        // DELETE api/doors/5
        [HttpDelete("{doorId}")]
        [ProducesAttribute("application/json")]
        [SwaggerOperation(Tags = new[] { "Doors" }, OperationId = "Doors_Delete")]
        public async Task<ActionResult> Delete(Guid doorId, CancellationToken cancellationToken)
        {
            // This route parameter is named doorId, not id, so the template and the parameter name
            // must be changed together.
            await _doorsAppService.DeleteDoorAsync(doorId, cancellationToken);
            // Answers 204 with no body once the service call returns. Exceptions from the service
            // are not caught here.
            return NoContent();
        }
    }
}
