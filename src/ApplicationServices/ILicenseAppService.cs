using System.Threading;
using System.Threading.Tasks;
using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    /// License service.
    /// </summary>
    public interface ILicenseAppService
    {
        /// <summary>
        /// Gets license values.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>License values.</returns>
        Task<LicenseValues> GetLicenseValuesAsync(CancellationToken cancellationToken);
    }
}
