using System.Threading;
using System.Threading.Tasks;
using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    /// Import service.
    /// </summary>
    public interface IImportAppService
    {
        /// <summary>
        /// Import.
        /// </summary>
        /// <param name="content">Import file content.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns><see cref="ImportResult"/>.</returns>
        Task<ImportResult> ImportAsync(byte[] content, CancellationToken cancellationToken);
    }
}
