using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;

namespace Ixdalin.OSSSO.Configurator.Security
{
    internal class ClaimsTransformationMock : IClaimsTransformation
    {
        public async Task<ClaimsPrincipal> TransformAsync(ClaimsPrincipal principal)
        {
            await Task.CompletedTask;

            // Unauthenticated principals are returned unchanged. Identity must not be null.
            if (!principal.Identity.IsAuthenticated)
            {
                // Do not add new claims if user is not authenticated
                return principal;
            }

            var refreshClaims = new List<Claim>
            {
                new Claim("http://boschsecurity.com/claims/canviewosssoconfigurator", bool.TrueString)
            };

            // Create a new identity and add the new claims to that identity. Then add that identity in the principal.
            var identity = new ClaimsIdentity(refreshClaims);
            // The added identity has no authentication type, so it is not itself authenticated.
            // Each call adds another identity, and this transformation can run more than once.
            principal.AddIdentity(identity);

            return principal;
        }
    }
}
