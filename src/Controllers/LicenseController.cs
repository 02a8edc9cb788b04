using System;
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
    /// LicenseController for license categories and values provided by MasterConfiguration.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class LicenseController : ControllerBase
    {
        /// <summary>
        /// Authorize on the class covers every action, so Get requires an authenticated caller.
        /// ASP.NET binds the CancellationToken to the request's abort signal, so passing it on lets
        /// a dropped request stop the lookup.
        /// </summary>
        private readonly ILicenseAppService _licenseAppService;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseController"/> class.
        /// </summary>
        /// <param name="licenseAppService">
        /// The license service.
        /// </param>
        public LicenseController(ILicenseAppService licenseAppService)
        {
            // A missing registration fails here, when the controller is built, rather than later
            // as a null reference inside Get.
            _licenseAppService = licenseAppService ?? throw new ArgumentNullException(nameof(licenseAppService));
        }

        /// <summary>
        /// Gets all license categories and values.
        /// </summary>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns all license information.
        /// </returns>
        // GET api/license
        [HttpGet]
        [ProducesAttribute("application/json", Type = typeof(LicenseValues))]
        [SwaggerOperation(Tags = new[] { "Licenses" }, OperationId = "Licenses_Get")]
        public Task<LicenseValues> Get(CancellationToken cancellationToken)
            => _licenseAppService.GetLicenseValuesAsync(cancellationToken);
    }
}
