using System;

using Ixdalin.OSSSO.Configurator.ApplicationServices;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Security;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Swashbuckle.AspNetCore.Annotations;

namespace Ixdalin.OSSSO.Configurator.Controllers
{
    /// <summary>
    /// SystemInfoController providing information about the platform on which the Configurator is running.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = ConfiguratorApiPolicies.CanUseConfigurator)]
    public class SystemInfoController : ControllerBase
    {
        /// <summary>
        /// Get is synchronous and takes no cancellation token. The whole result comes from one call
        /// to the service.
        /// </summary>
        private readonly ISystemInfoAppService _systemInfoAppService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemInfoController"/> class.
        /// </summary>
        /// <param name="systemInfoAppService">
        /// The <see cref="ISystemInfoAppService"/> to use in this controller.
        /// </param>
        public SystemInfoController(ISystemInfoAppService systemInfoAppService)
        {
            // A null service is rejected at construction time.
            _systemInfoAppService = systemInfoAppService ?? throw new ArgumentNullException(nameof(systemInfoAppService));
        }

        /// <summary>
        /// Returns information about the current running environment and Configurator.
        /// </summary>
        /// <returns>
        /// A <see cref="SystemInfo"/> instance containing information.
        /// </returns>
        [HttpGet]
        [ProducesAttribute("application/json", Type = typeof(SystemInfo))]
        [SwaggerOperation(Tags = new[] { "SystemInfo" }, OperationId = "SystemInfo_Get")]
        public SystemInfo Get() => _systemInfoAppService.GetSystemInfo();
    }
}
