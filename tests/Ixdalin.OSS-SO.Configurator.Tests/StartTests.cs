/*
 * Covers what the configurator answers to a client with no user: the discovery document with the
 * fixture's authority, client id and scopes, a Swagger description with a path for each listed
 * controller, and a 401 from a protected route.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Ixdalin.OSSSO.Configurator.Contracts;
using Xunit;

namespace Ixdalin.OSSSO.Configurator.Tests
{
    [Collection(AmsCollection.Name)]
    public class StartTests
    {
        private readonly AmsFixture _fixture;

        public StartTests(AmsFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task Discovery_answers_the_document_of_the_settings_without_a_token()
        {
            using var client = await _fixture.ClientAsync(user: null);

            var document = await client.GetFromJsonAsync<DiscoveryDocument>("api/discovery");

            Assert.Equal(_fixture.Authority, document.AuthorityUrl);
            Assert.Equal("OssSoConfigurator", document.ClientId);
            Assert.Equal("openid profile offline_access OssSoConfiguratorApi", document.Scopes);
        }

        [Fact]
        public async Task Api_description_lists_the_route_of_every_controller()
        {
            using var client = await _fixture.ClientAsync(user: null);

            var paths = (await client.GetFromJsonAsync<JsonElement>("swagger/v1/swagger.json")).GetProperty("paths");

            foreach (var controller in new[] { "Authorizations", "Cards", "Discovery", "DoorGroups", "Doors", "Import", "License", "Schedules", "Sites", "SystemInfo", "Updaters", "UserAuthorization" })
            {
                // JsonElement.TryGetProperty matches case-sensitively, so the casing in the list
                // must equal the route in the document. Controllers routed only with a code-data
                // parameter pass through the second form, and the controller name is the failure
                // message.
                Assert.True(paths.TryGetProperty("/api/" + controller, out _) || paths.TryGetProperty($"/api/{controller}/{{codeData}}", out _), controller);
            }
        }

        [Fact]
        public async Task A_protected_route_without_a_token_answers_401()
        {
            using var client = await _fixture.ClientAsync(user: null);

            var response = await client.GetAsync("api/doors");

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        }
    }
}
