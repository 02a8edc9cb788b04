/*
 * Reads the current request's user claims and reports whether one specific claim grants access to
 * the configurator. The result is built synchronously and returned as an already completed task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    public class UserAuthorizationAppService : IUserAuthorizationAppService
    {
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly ILogger<UserAuthorizationAppService> _logger;

        public UserAuthorizationAppService(IHttpContextAccessor httpContextAccessor, ILogger<UserAuthorizationAppService> logger)
        {
            _httpContextAccessor = httpContextAccessor ?? throw new ArgumentNullException(nameof(httpContextAccessor));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public Task<UserAuthorization> GetUserAuthorizationAsync()
        {
            _logger.LogDebug("Requesting authorizations...");
            // Needs an active HTTP request: outside one, HttpContext is null and this line throws.
            var claims = _httpContextAccessor.HttpContext.User.Claims;
            // Only the first claim of that type counts. Its value must equal bool.TrueString
            // ("True") exactly, since the comparison is case-sensitive; a missing claim or any
            // other value gives false.
            var authorizations = new UserAuthorization
            {
                IsConfiguratorAllowed = claims.FirstOrDefault(x => x.Type == "http://boschsecurity.com/claims/canviewosssoconfigurator")?.Value == bool.TrueString
            };
            return Task.FromResult(authorizations);
        }
    }
}
