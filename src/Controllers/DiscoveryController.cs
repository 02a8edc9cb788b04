using System;

using Ixdalin.OSSSO.Configurator.ApplicationServices;
using Ixdalin.OSSSO.Configurator.Contracts;

using Microsoft.AspNetCore.Mvc;

using Swashbuckle.AspNetCore.Annotations;

namespace Ixdalin.OSSSO.Configurator.Controllers
{
    /// <summary>
    ///     DiscoveryController for SiteScouting.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    public class DiscoveryController : ControllerBase
    {
        /// <summary>
        /// Unlike the license and schedule controllers, this class has no Authorize attribute, so
        /// it adds no authentication requirement of its own.
        /// </summary>
        private readonly IDiscoveryAppService _discoveryAppService;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DiscoveryController" /> class.
        /// </summary>
        /// <param name="discoveryAppService">
        ///     The discovery app service.
        /// </param>
        public DiscoveryController(IDiscoveryAppService discoveryAppService)
        {
            // A missing registration fails here, when the controller is built, rather than later
            // as a null reference inside Get.
            _discoveryAppService = discoveryAppService ?? throw new ArgumentNullException(nameof(discoveryAppService));
        }

        /// <summary>
        ///     Gets the discovery document.
        /// </summary>
        /// <returns>
        ///     Returns the discovery document.
        /// </returns>
        // GET api/discovery
        [HttpGet]
        [ProducesAttribute("application/json", Type = typeof(DiscoveryDocument))]
        [SwaggerOperation(Tags = new[] { "Discovery" }, OperationId = "Discovery_Get")]
        public DiscoveryDocument Get()
        {
            // The call is synchronous and its result is returned as is, serialized as JSON.
            return _discoveryAppService.GetDiscoveryDocument();
        }
    }
}
