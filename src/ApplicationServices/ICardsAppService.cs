using System.Threading;
using System.Threading.Tasks;
using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    ///     Card service.
    /// </summary>
    public interface ICardsAppService
    {
        /// <summary>
        /// Gets the card by code data.
        /// </summary>
        /// <param name="codeData">The code data.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The card.</returns>
        Task<Card> GetCardByCodeDataAsync(string codeData, CancellationToken cancellationToken);
    }
}
