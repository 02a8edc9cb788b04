/*
 * Exposes create, read, update and delete of updaters under api/Updaters at API version 1.0,
 * limited to callers who satisfy the configurator policy. Each action forwards to the updaters
 * application service and passes the request's cancellation token along. The controller itself
 * adds only the HTTP details. Creation answers 201 with a location. An update takes its id from
 * the route. A deletion answers 204 with no body.
 */
using Ixdalin.OSSSO.Configurator.ApplicationServices;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Security;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Swashbuckle.AspNetCore.Annotations;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.OSSSO.Configurator.Controllers
{
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = ConfiguratorApiPolicies.CanUseConfigurator)]
    public class UpdatersController : ControllerBase
    {
        private readonly IUpdatersAppService _updaterAppService;

        public UpdatersController(IUpdatersAppService updaterAppService)
        {
            _updaterAppService = updaterAppService ?? throw new ArgumentNullException(nameof(updaterAppService));
        }

        [HttpGet]
        [Produces("application/json", Type = typeof(IReadOnlyList<Updater>))]
        [SwaggerOperation(
            OperationId = "Updaters_Get",
            Tags = new[] { "Updaters" })]
        public Task<IReadOnlyList<Updater>> GetUpdaters(CancellationToken cancellationToken)
        {
            // The service's list is returned as is and serialized as JSON.
            return _updaterAppService.GetUpdatersAsync(cancellationToken);
        }

        /// <summary>
        /// The id is bound as an int, so a non-numeric id is rejected with 400 by model validation
        /// before the service runs.
        /// </summary>
        [HttpGet("{updaterId}")]
        [Produces("application/json", Type = typeof(Updater))]
        [SwaggerOperation(
            OperationId = "Updaters_GetById",
            Tags = new[] { "Updaters" })]
        public Task<Updater> GetUpdaterById(int updaterId, CancellationToken cancellationToken)
        {
            return _updaterAppService.GetUpdaterByIdAsync(updaterId, cancellationToken);
        }

        [HttpPost]
        [Produces("application/json", Type = typeof(Updater))]
        [SwaggerOperation(
            OperationId = "Updaters_Add",
            Tags = new[] { "Updaters" })]
        [ProducesResponseType(StatusCodes.Status201Created)]
        public async Task<ActionResult<Updater>> AddUpdater([FromBody] Updater updater, CancellationToken cancellationToken)
        {
            // The returned updater, not the posted one, supplies the id used for the location.
            var result = await _updaterAppService.AddUpdaterAsync(updater, cancellationToken);

            // The Location header points at GetUpdaterById. For example, a result with Id 7 gives
            // .../api/Updaters/7, and the body is the created updater.
            return CreatedAtAction(nameof(GetUpdaterById), new { updaterId = result.Id }, result);
        }

        [HttpPut("{updaterId}")]
        [Produces("application/json", Type = typeof(Updater))]
        [SwaggerOperation(
            OperationId = "Updaters_Update",
            Tags = new[] { "Updaters" })]
        public Task<Updater> UpdateUpdater(int updaterId, [FromBody][Required] Updater updater, CancellationToken cancellationToken)
        {
            // The route id overrides any Id in the body, so a PUT to /5 whose body says Id 9
            // updates updater 5.
            updater.Id = updaterId;
            return _updaterAppService.UpdateUpdaterAsync(updater, cancellationToken);
        }

        [HttpDelete("{updaterId}")]
        [SwaggerOperation(
            OperationId = "Updaters_Delete",
            Tags = new[] { "Updaters" })]
        [ProducesResponseType(StatusCodes.Status204NoContent)]
        public async Task<ActionResult<bool>> DeleteUpdater(int updaterId, CancellationToken cancellationToken)
        {
            // The service's outcome is not inspected. When the call completes the response is 204,
            // and failures surface only as exceptions.
            await _updaterAppService.DeleteUpdaterAsync(updaterId, cancellationToken);
            return NoContent();
        }
    }
}
