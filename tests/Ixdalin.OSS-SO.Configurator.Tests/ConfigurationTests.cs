/*
 * Drives the configurator's REST API over HTTP against the shared AmsFixture. One theory runs add,
 * list, read, update and delete for six resource paths. Three facts check that a PUT changes the
 * updater named in the route, that an unknown id gives 404, and that a refused add gives 400 with
 * its message. Request bodies come from BodyAsync, which calls AddAsync to create any resources
 * the body refers to; AddAsync in turn calls BodyAsync, so one authorization body creates a
 * schedule, two sites, two doors and a door group before it is sent.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

namespace Ixdalin.OSSSO.Configurator.Tests
{
    /// <summary>
    /// Every class in this collection gets the same AmsFixture instance, and xUnit does not run
    /// classes of one collection in parallel, so tests see each other's data and must use unique
    /// names.
    /// </summary>
    [Collection(AmsCollection.Name)]
    public class ConfigurationTests
    {
        private readonly AmsFixture _fixture;

        public ConfigurationTests(AmsFixture fixture)
        {
            _fixture = fixture;
        }

        [Theory]
        [InlineData("sites")]
        [InlineData("doors")]
        [InlineData("doorgroups")]
        [InlineData("schedules")]
        [InlineData("authorizations")]
        [InlineData("updaters")]
        public async Task A_resource_is_added_listed_read_updated_and_deleted(string resource)
        {
            using var client = await _fixture.ClientAsync();
            var body = await BodyAsync(client, resource);

            var added = await client.PostAsJsonAsync($"api/{resource}", body);
            Assert.Equal(HttpStatusCode.Created, added.StatusCode);
            // The id is kept as a JsonNode so it can be written back into the update body; its
            // string form is used for routes and comparisons, which works whether the service
            // gives ids as numbers or strings.
            var addedId = (await added.Content.ReadFromJsonAsync<JsonObject>())["id"];
            var id = addedId.ToString();
            Assert.Contains(await client.GetFromJsonAsync<JsonArray>($"api/{resource}"), item => item["id"].ToString() == id);
            Assert.Equal(body["name"].ToString(), (await client.GetFromJsonAsync<JsonObject>($"api/{resource}/{id}"))["name"].ToString());

            // A JsonNode can belong to only one parent, so assigning the node read from the
            // response straight into body would throw; DeepClone gives body its own copy.
            body["id"] = addedId.DeepClone();
            body["name"] = "renamed";
            var updated = await client.PutAsJsonAsync($"api/{resource}/{id}", body);
            // The update is checked from the PUT response body alone, not by reading the resource
            // again.
            Assert.Equal("renamed", (await updated.Content.ReadFromJsonAsync<JsonObject>())["name"].ToString());

            Assert.Equal(HttpStatusCode.NoContent, (await client.DeleteAsync($"api/{resource}/{id}")).StatusCode);
            Assert.DoesNotContain(await client.GetFromJsonAsync<JsonArray>($"api/{resource}"), item => item["id"].ToString() == id);
        }

        [Fact]
        public async Task An_update_changes_the_updater_of_the_route_not_the_one_named_in_the_body()
        {
            using var client = await _fixture.ClientAsync();
            var first = await (await client.PostAsJsonAsync("api/updaters", new { name = "first" })).Content.ReadFromJsonAsync<JsonObject>();
            var second = await (await client.PostAsJsonAsync("api/updaters", new { name = "second" })).Content.ReadFromJsonAsync<JsonObject>();

            // The body names the first updater's id while the route names the second, and the PUT
            // response is not checked; only the reads below decide the outcome.
            await client.PutAsJsonAsync($"api/updaters/{second["id"]}", new { id = first["id"].GetValue<int>(), name = "renamed" });

            Assert.Equal("first", (await client.GetFromJsonAsync<JsonObject>($"api/updaters/{first["id"]}"))["name"].ToString());
            Assert.Equal("renamed", (await client.GetFromJsonAsync<JsonObject>($"api/updaters/{second["id"]}"))["name"].ToString());
        }

        [Fact]
        public async Task Reading_an_unknown_id_answers_404()
        {
            using var client = await _fixture.ClientAsync();

            // A freshly generated Guid cannot match any stored site, so the read must miss.
            var response = await client.GetAsync($"api/sites/{Guid.NewGuid()}");

            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
        }

        [Fact]
        public async Task An_add_that_the_service_refuses_answers_its_status_and_message()
        {
            using var client = await _fixture.ClientAsync();
            var siteId = Guid.NewGuid();

            // The site id is new and was never added, so the service must reject the door; the
            // expected message embeds that exact id.
            var response = await client.PostAsJsonAsync("api/doors", new { name = "Front door", siteId });

            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Equal($"There is no site with id {siteId}.", (await response.Content.ReadFromJsonAsync<JsonObject>())["detail"].ToString());
        }

        /// <summary>
        /// Builds the smallest body the service accepts for a resource, with a name made unique by
        /// a 32-digit Guid in "N" format. For the theory's data, only "updaters" reaches the
        /// default branch.
        /// </summary>
        private static async Task<JsonObject> BodyAsync(HttpClient client, string resource)
        {
            var name = $"{resource} {Guid.NewGuid():N}";
            switch (resource)
            {
                case "sites":
                    return new JsonObject
                    {
                        ["name"] = name,
                        ["cardTechnologyDetails"] = new JsonObject { ["type"] = "DESFire", ["dataFileSize"] = 64, ["applicationId"] = "F51BC0", ["key"] = "00112233", ["stampLength"] = 4, ["stamp"] = "ABCD" },
                    };
                case "doors":
                    // A door needs an existing site, so one is created first, and its id string is
                    // placed in the body.
                    return new JsonObject { ["name"] = name, ["siteId"] = await AddAsync(client, "sites") };
                case "doorgroups":
                    // Creating the door here also creates that door's site, so a door group costs
                    // three POSTs.
                    return new JsonObject { ["name"] = name, ["doorIds"] = new JsonArray(await AddAsync(client, "doors")) };
                case "schedules":
                    // Days go in as comma-separated day names and times as "HH:mm" strings;
                    // ProfileTests shows how these map to flags and TimeSpans.
                    return new JsonObject
                    {
                        ["name"] = name,
                        ["weekModels"] = new JsonArray(new JsonObject
                        {
                            ["daysOfWeek"] = "Monday, Friday",
                            ["timePeriods"] = new JsonArray(new JsonObject { ["from"] = "08:00", ["to"] = "17:30" }),
                        }),
                    };
                case "authorizations":
                    // One schedule serves both the door entry and the door-group entry, so the
                    // authorization creates a single schedule but two doors, one of them inside
                    // the new group.
                    var scheduleId = await AddAsync(client, "schedules");
                    return new JsonObject
                    {
                        ["name"] = name,
                        ["doors"] = new JsonArray(new JsonObject { ["doorId"] = await AddAsync(client, "doors"), ["scheduleId"] = scheduleId }),
                        ["doorGroups"] = new JsonArray(new JsonObject { ["doorGroupId"] = await AddAsync(client, "doorgroups"), ["scheduleId"] = scheduleId }),
                    };
                default:
                    return new JsonObject { ["name"] = name };
            }
        }

        /// <summary>
        /// EnsureSuccessStatusCode throws on any non-success status. A prerequisite that cannot be
        /// created therefore fails the test here, not in a later assert about the main resource.
        /// </summary>
        private static async Task<string> AddAsync(HttpClient client, string resource)
        {
            var response = await client.PostAsJsonAsync($"api/{resource}", await BodyAsync(client, resource));
            return (await response.EnsureSuccessStatusCode().Content.ReadFromJsonAsync<JsonObject>())["id"].ToString();
        }
    }
}
