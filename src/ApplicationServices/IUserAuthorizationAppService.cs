using System.Threading.Tasks;
using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    /// User authorization service.
    /// </summary>
    public interface IUserAuthorizationAppService
    {
        /// <summary>
        /// Gets user authorization.
        /// </summary>
        /// <returns><see cref="UserAuthorization"/>UserAuthorization.</returns>
        Task<UserAuthorization> GetUserAuthorizationAsync();
    }
}
