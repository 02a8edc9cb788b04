using Ixdalin.OSSSO.Configurator.ApplicationServices;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Security;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Swashbuckle.AspNetCore.Annotations;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.OSSSO.Configurator.Controllers
{
    /// <summary>
    /// Presents a controller for working with authorizations in the service.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = ConfiguratorApiPolicies.CanUseConfigurator)]
    public class AuthorizationsController : ControllerBase
    {
        /// <summary>
        /// Every action requires the CanUseConfigurator policy from the class attribute, in
        /// addition to the default policy that demands an authenticated bearer user.
        /// </summary>
        private readonly IAuthorizationsAppService _authorizationsAppService;

        /// <summary>
        /// Initializes a <see cref="AuthorizationsController"/> instance.
        /// </summary>
        /// <param name="authorizationsAppService"><see cref="IAuthorizationsAppService"/> instance.</param>
        public AuthorizationsController(IAuthorizationsAppService authorizationsAppService)
        {
            // Rejects null so the actions can call the service without checks.
            _authorizationsAppService = authorizationsAppService ?? throw new ArgumentNullException(nameof(authorizationsAppService));
        }

        /// <summary>
        /// Gets authorizations.
        /// </summary>
        /// <response code="200">List of authorizations</response>
        [HttpGet]
        [Produces("application/json", Type = typeof(IReadOnlyList<Authorization>))]
        [SwaggerOperation(OperationId = "Authorizations_" + nameof(GetAll), Tags = new[] { "Authorizations" })]
        public Task<IReadOnlyList<Authorization>> GetAll(CancellationToken cancellationToken) =>
            _authorizationsAppService.GetAuthorizationsAsync(cancellationToken);

        /// <summary>
        /// Gets authorization by it's id.
        /// </summary>
        /// <param name="id">Authorization id.</param>
        /// <response code="200">Authorization data.</response>
        [HttpGet("{id}")]
        [Produces("application/json", Type = typeof(Authorization))]
        [SwaggerOperation(OperationId = "Authorizations_" + nameof(GetById), Tags = new[] { "Authorizations" })]
        public Task<Authorization> GetById(Guid id, CancellationToken cancellationToken) =>
            _authorizationsAppService.GetAuthorizationByIdAsync(id, cancellationToken);

        /// <summary>
        /// Adds authorizations.
        /// </summary>
        /// <param name="authorization">Authorization that will be added.</param>
        /// <response code="201">Created.</response>
        [HttpPost]
        [Produces("application/json", Type = typeof(Authorization))]
        [SwaggerOperation(OperationId = "Authorizations_" + nameof(Add), Tags = new[] { "Authorizations" })]
        public async Task<ActionResult> Add(Authorization authorization, CancellationToken cancellationToken)
        {
            // The service's returned authorization, not the request body, supplies the Id and the
            // response content.
            var addedAuthorization = await _authorizationsAppService.AddAuthorizationAsync(authorization, cancellationToken);

            // The anonymous member becomes route value "Id". Route values match the {id} template
            // case-insensitively, so the Location header points at GetById. If no route matches,
            // CreatedAtAction throws.
            return CreatedAtAction(nameof(GetById), new { addedAuthorization.Id }, addedAuthorization);
        }

        /// <summary>
        /// Updates authorization.
        /// </summary>
        /// <param name="id">Authorization id.</param>
        /// <param name="authorization">Authorization that will be updated.</param>
        /// <response code="200">Updated authorization.</response>
        [HttpPut("{id}")]
        [Produces("application/json", Type = typeof(Authorization))]
        [SwaggerOperation(OperationId = "Authorizations_" + nameof(Update), Tags = new[] { "Authorizations" })]
        public Task<Authorization> Update(Guid id, Authorization authorization, CancellationToken cancellationToken) =>
            _authorizationsAppService.UpdateAuthorizationAsync(id, authorization, cancellationToken);

        /// <summary>
        /// Deletes authorization.
        /// </summary>
        /// <param name="authorizationId">Authorization id.</param>
        /// <response code="204">Authorization has been deleted.</response>
        [HttpDelete("{authorizationId}")]
        [Produces("application/json")]
        [SwaggerOperation(OperationId = "Authorizations_" + nameof(Delete), Tags = new[] { "Authorizations" })]
        public async Task<ActionResult> Delete(Guid authorizationId, CancellationToken cancellationToken)
        {
            // Any exception from the service propagates to the pipeline, so the 204 is sent only
            // after deletion completes.
            await _authorizationsAppService.DeleteAuthorizationAsync(authorizationId, cancellationToken);

            // Answers 204 with no body, even though the attribute lists application/json.
            return NoContent();
        }
    }
}
