using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Ixdalin.OSSSO.Configurator.ApplicationServices;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Security;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

using Swashbuckle.AspNetCore.Annotations;

namespace Ixdalin.OSSSO.Configurator.Controllers
{
    /// <summary>
    /// ImportController for importing new SiteInformations.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = ConfiguratorApiPolicies.CanUseConfigurator)]
    public class ImportController : ControllerBase
    {
        /// <summary>
        /// Access is restricted to the CanUseConfigurator policy, as on the other configurator
        /// controllers.
        /// </summary>
        private readonly IImportAppService _importAppService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportController"/> class.
        /// </summary>
        /// <param name="importAppService">
        /// The import service.
        /// </param>
        public ImportController(IImportAppService importAppService)
        {
            _importAppService = importAppService ?? throw new ArgumentNullException(nameof(importAppService));
        }

        /// <summary>
        /// This method performs a import of the site information with the file specified in the request body.
        /// </summary>
        /// <param name="files">
        /// The import file in the form of a FormCollection.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// An ActionResult with the status result regarding the request.
        /// </returns>
        // POST api/import
        [HttpPost]
        [ProducesAttribute("application/json", Type = typeof(ImportResult))]
        [SwaggerOperation(Tags = new[] { "Import" }, OperationId = "Import_Import")]
        public async Task<ActionResult> Import(IFormFileCollection files, CancellationToken cancellationToken)
        {
            // Only the first uploaded file is imported; any further files in the form are ignored.
            // A null collection gets the same 400 as an empty one.
            var file = files?.FirstOrDefault();
            if (file is null)
            {
                return BadRequest("There is no file provided to import!");
            }

            var buffer = await ReadFileContentAsync(file, cancellationToken);

            var importResult = await _importAppService.ImportAsync(buffer, cancellationToken);
            return Ok(importResult);
        }

        private static async Task<byte[]> ReadFileContentAsync(IFormFile file, CancellationToken cancellationToken)
        {
            // The stream is disposed when the method returns, including when the read fails.
            await using Stream fileStream = file.OpenReadStream();
            // The buffer is sized from the stream length. A zero-length file gives an empty array,
            // which is still handed to the import service.
            var buffer = new byte[fileStream.Length];
            // Unlike ReadAsync, ReadExactlyAsync never returns a partial read. It throws
            // EndOfStreamException if the stream ends before the buffer is full.
            await fileStream.ReadExactlyAsync(buffer, cancellationToken);
            return buffer;
        }
    }
}
