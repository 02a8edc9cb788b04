/*
 * Answers GET api/UserAuthorization with the current caller's authorization details from the
 * application service. It is guarded only by the default policy, so any authenticated bearer
 * caller can use it, without the configurator claim.
 */
using Ixdalin.OSSSO.Configurator.ApplicationServices;
using Ixdalin.OSSSO.Configurator.Contracts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Swashbuckle.AspNetCore.Annotations;
using System;
using System.Threading.Tasks;

namespace Ixdalin.OSSSO.Configurator.Controllers
{
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class UserAuthorizationController : ControllerBase
    {
        private readonly IUserAuthorizationAppService _userAuthorizationAppService;

        public UserAuthorizationController(IUserAuthorizationAppService userAuthorizationAppService)
        {
            _userAuthorizationAppService = userAuthorizationAppService ?? throw new ArgumentNullException(nameof(userAuthorizationAppService));
        }

        [HttpGet]
        [Produces("application/json", Type = typeof(UserAuthorization))]
        [SwaggerOperation(
            OperationId = "Authorizations_Get",
            Tags = new[] { "Authorizations" })]
        public Task<UserAuthorization> Get()
        {
            // No cancellation token is accepted or passed, so the lookup runs to completion even
            // if the client disconnects.
            return _userAuthorizationAppService.GetUserAuthorizationAsync();
        }

    }
}
