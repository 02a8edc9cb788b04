// Stand-in for the secret providers of the Ixdalin.Ace.Core and Ixdalin.Ace.Hosting packages, which no registry
// serves: the configurator only registers them, so they have no members.
namespace Ixdalin.Ace.Core.Authentication
{
    public interface IApiSecretProvider
    {
    }

    public interface IClientSecretProvider
    {
    }
}

namespace Ixdalin.Ace.Hosting.Authentication
{
    using Ixdalin.Ace.Core.Authentication;

    public class ApiSecretProvider : IApiSecretProvider
    {
    }

    public class ClientSecretProvider : IClientSecretProvider
    {
    }
}

namespace Ixdalin.Ace.Authorization.Client
{
    using System.Security.Claims;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Authentication;

    /// <summary>
    /// Stand-in for the claims transformation of the Ixdalin.Ace.Authorization.Client package: the AMS identity
    /// server's tokens already carry the permission claims, so the principal is handed on as it is.
    /// </summary>
    public class ClaimsTransformation : IClaimsTransformation
    {
        public Task<ClaimsPrincipal> TransformAsync(ClaimsPrincipal principal) => Task.FromResult(principal);
    }
}
