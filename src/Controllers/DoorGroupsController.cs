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
    /// DoorGroupsController for DoorGroup specifications provided by MasterConfiguration.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = ConfiguratorApiPolicies.CanUseConfigurator)]
    public class DoorGroupsController : ControllerBase
    {
        /// <summary>
        /// Every action requires the CanUseConfigurator policy from the class attribute, in
        /// addition to the default policy that demands an authenticated bearer user. The routes
        /// resolve under api/DoorGroups.
        /// </summary>
        private readonly IDoorGroupsAppService _doorGroupsAppService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DoorGroupsController"/> class.
        /// </summary>
        /// <param name="doorGroupsAppService">
        /// The DoorGroup service.
        /// </param>
        public DoorGroupsController(IDoorGroupsAppService doorGroupsAppService)
        {
            // Rejects null so the actions can call the service without checks.
            _doorGroupsAppService = doorGroupsAppService ?? throw new ArgumentNullException(nameof(doorGroupsAppService));
        }

        /// <summary>
        /// Gets all DoorGroup specifications.
        /// </summary>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns an array of DoorGroups.
        /// </returns>
        // GET api/doorgroups
        [HttpGet]
        [ProducesAttribute("application/json", Type = typeof(IReadOnlyList<DoorGroup>))]
        [SwaggerOperation(Tags = new[] { "DoorGroups" }, OperationId = "DoorGroups_GetAll")]
        public Task<IReadOnlyList<DoorGroup>> GetAll(CancellationToken cancellationToken)
            => _doorGroupsAppService.GetDoorGroupsAsync(cancellationToken);

        /// <summary>
        /// Gets a DoorGroup by its id.
        /// </summary>
        /// <param name="id">
        /// Assign this parameter with the Guid of the DoorGroup that should be retrieved.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// DoorGroup with the corresponding id.
        /// </returns>
        // GET api/doorgroups/5
        [HttpGet("{id}")]
        [ProducesAttribute("application/json", Type = typeof(DoorGroup))]
        [SwaggerOperation(Tags = new[] { "DoorGroups" }, OperationId = "DoorGroups_GetById")]
        public Task<DoorGroup> GetById(Guid id, CancellationToken cancellationToken)
            => _doorGroupsAppService.GetDoorGroupByIdAsync(id, cancellationToken);

        /// <summary>
        /// Adds a new DoorGroup.
        /// </summary>
        /// <param name="doorGroup">
        /// The DoorGroup that should be added to the core.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns the DoorGroup information that was read back after adding is completed.
        /// </returns>
        // POST api/doorgroups
        [HttpPost]
        [ProducesAttribute("application/json", Type = typeof(DoorGroup))]
        [SwaggerOperation(Tags = new[] { "DoorGroups" }, OperationId = "DoorGroups_Add")]
        public async Task<ActionResult> Add(DoorGroup doorGroup, CancellationToken cancellationToken)
        {
            // The group read back from the service, not the request body, supplies the Id for the
            // Location header and the response content.
            var createdDoorGroup = await _doorGroupsAppService.AddDoorGroupAsync(doorGroup, cancellationToken);
            // The route value is named id to match the GetById template. If it is renamed on
            // either side, no route matches and CreatedAtAction throws instead of returning 201.
            return CreatedAtAction(nameof(GetById), new { id = createdDoorGroup.Id }, createdDoorGroup);
        }

        /// <summary>
        /// Updates an existing DoorGroup.
        /// </summary>
        /// <param name="id">
        /// The id of the DoorGroup that should be updated.
        /// </param>
        /// <param name="doorGroup">
        /// The DoorGroup with new values/information of that DoorGroup.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns the DoorGroup information that was read back after updating is completed.
        /// </returns>
        // PUT api/doorgroups/5
        [HttpPut("{id}")]
        [ProducesAttribute("application/json", Type = typeof(DoorGroup))]
        [SwaggerOperation(Tags = new[] { "DoorGroups" }, OperationId = "DoorGroups_Update")]
        public Task<DoorGroup> Update(Guid id, DoorGroup doorGroup, CancellationToken cancellationToken)
            => _doorGroupsAppService.UpdateDoorGroupAsync(id, doorGroup, cancellationToken);

        /// <summary>
        /// Deletes an existing DoorGroup.
        /// </summary>
        /// <param name="doorGroupId">
        /// The id of the DoorGroup that should be deleted.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns the status code.
        /// </returns>
        // DELETE api/doorgroups/5
        [HttpDelete("{doorGroupId}")]
        [ProducesAttribute("application/json")]
        [SwaggerOperation(Tags = new[] { "DoorGroups" }, OperationId = "DoorGroups_Delete")]
        public async Task<ActionResult> Delete(Guid doorGroupId, CancellationToken cancellationToken)
        {
            // This route parameter is doorGroupId, unlike the id used by GetById and Update. The
            // method parameter name must keep matching the template, or the value is not bound and
            // stays Guid.Empty.
            await _doorGroupsAppService.DeleteDoorGroupAsync(doorGroupId, cancellationToken);
            // Answers 204 with no body, even though the attribute lists application/json.
            return NoContent();
        }
    }
}
