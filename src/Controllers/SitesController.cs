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
    /// SitesController for site specifications, retrieved from master SiteInformation.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = ConfiguratorApiPolicies.CanUseConfigurator)]
    public class SitesController : ControllerBase
    {
        /// <summary>
        /// All actions require the CanUseConfigurator policy and delegate to the site service.
        /// Not-found and conflict handling come from that service.
        /// </summary>
        private readonly ISitesAppService _sitesAppService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SitesController"/> class.
        /// </summary>
        /// <param name="sitesAppService">
        /// The site service.
        /// </param>
        public SitesController(ISitesAppService sitesAppService)
        {
            // The constructor rejects a null service so that misconfigured injection shows up
            // immediately.
            _sitesAppService = sitesAppService ?? throw new ArgumentNullException(nameof(sitesAppService));
        }

        /// <summary>
        /// Gets all Site specifications.
        /// </summary>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns an array of Sites.
        /// </returns>
        // GET api/sites
        [HttpGet]
        [ProducesAttribute("application/json", Type = typeof(IReadOnlyList<Site>))]
        [SwaggerOperation(Tags = new[] { "Sites" }, OperationId = "Sites_GetAll")]
        public Task<IReadOnlyList<Site>> GetAll(CancellationToken cancellationToken)
            => _sitesAppService.GetSitesAsync(cancellationToken);

        /// <summary>
        /// Gets a Site by its id.
        /// </summary>
        /// <param name="id">
        /// Assign this parameter with the Guid of the Site that should be retrieved.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Site with the corresponding id.
        /// </returns>
        // GET api/sites/5
        [HttpGet("{id}")]
        [ProducesAttribute("application/json", Type = typeof(Site))]
        [SwaggerOperation(Tags = new[] { "Sites" }, OperationId = "Sites_GetById")]
        public Task<Site> GetById(Guid id, CancellationToken cancellationToken)
            => _sitesAppService.GetSiteByIdAsync(id, cancellationToken);

        /// <summary>
        /// Adds a new Site.
        /// </summary>
        /// <param name="site">
        /// The Site that should be added to the core.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns the Site information that was read back after adding is completed.
        /// </returns>
        // POST api/sites
        [HttpPost]
        [ProducesAttribute("application/json", Type = typeof(Site))]
        [SwaggerOperation(Tags = new[] { "Sites" }, OperationId = "Sites_Add")]
        public async Task<ActionResult> Add(Site site, CancellationToken cancellationToken)
        {
            // The Site comes from the request body. [ApiController] rejects an invalid model with
            // 400 before this call.
            var createdSite = await _sitesAppService.AddSiteAsync(site, cancellationToken);
            // Produces 201 with a Location header pointing at GetById. The anonymous member "id"
            // must match that action's "{id}" route parameter.
            return CreatedAtAction(nameof(GetById), new { id = createdSite.Id }, createdSite);
        }

        /// <summary>
        /// Updates an existing Site.
        /// </summary>
        /// <param name="id">
        /// The id of the Site that should be updated.
        /// </param>
        /// <param name="site">
        /// The Site with new values/information of that Site.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns the Site information that was read back after updating is completed.
        /// </returns>
        // PUT api/sites/5
        [HttpPut("{id}")]
        [ProducesAttribute("application/json", Type = typeof(Site))]
        [SwaggerOperation(Tags = new[] { "Sites" }, OperationId = "Sites_Update")]
        public Task<Site> Update(Guid id, Site site, CancellationToken cancellationToken)
            => _sitesAppService.UpdateSiteAsync(id, site, cancellationToken);

        /// <summary>
        /// Deletes an existing Site.
        /// </summary>
        /// <param name="siteId">
        /// The id of the Site that should be deleted.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns the status code.
        /// </returns>
        // DELETE api/sites/5
        [HttpDelete("{siteId}")]
        [SwaggerOperation(Tags = new[] { "Sites" }, OperationId = "Sites_Delete")]
        [ProducesResponseType(204)]
        public async Task<ActionResult> Delete(Guid siteId, CancellationToken cancellationToken)
        {
            // The route parameter here is siteId, unlike the "id" used by GetById and Update.
            await _sitesAppService.DeleteSiteAsync(siteId, cancellationToken);
            // On success the response is 204 with an empty body, matching the declared
            // ProducesResponseType. Failures from the service propagate.
            return NoContent();
        }
    }
}
