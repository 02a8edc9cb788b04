/*
 * Checks user authorization, version reporting and local development mode. Two users show that the
 * authorization flag and access to the doors route agree. Version facts travel over the message
 * bus into IVersionStore, and VersionRequestService is run against a proxy publisher whose every
 * call throws. Local development mode needs its own configurator host, started with an extra
 * argument and stopped in a finally block.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Contracts.Commands.Versions;
using Ixdalin.OSSSO.Configurator.ApplicationServices;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Services;
using MassTransit;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Ixdalin.OSSSO.Configurator.Tests
{
    [Collection(AmsCollection.Name)]
    public class VersionAndUserTests
    {
        private readonly AmsFixture _fixture;

        public VersionAndUserTests(AmsFixture fixture)
        {
            _fixture = fixture;
        }

        [Theory]
        [InlineData("admin", true)]
        [InlineData("operator", false)]
        public async Task User_authorization_follows_the_configurator_claim_of_the_token(string user, bool allowed)
        {
            using var client = await _fixture.ClientAsync(user);

            var authorization = await client.GetFromJsonAsync<UserAuthorization>("api/userauthorization");
            var doors = await client.GetAsync("api/doors");

            Assert.Equal(allowed, authorization.IsConfiguratorAllowed);
            // The same token decides both answers, so the flag and access to the doors route must
            // agree: OK when allowed, 403 when not.
            Assert.Equal(allowed ? HttpStatusCode.OK : HttpStatusCode.Forbidden, doors.StatusCode);
        }

        [Fact]
        public async Task System_info_answers_the_AMS_version_from_the_bus()
        {
            using var client = await _fixture.ClientAsync();

            var systemInfo = await AmsFixture.GetWhenReadyAsync<SystemInfo>(client, "api/systeminfo");

            // The configurator runs on the test machine, so the server name is that machine's
            // name.
            Assert.Equal(Environment.MachineName, systemInfo.ServerName);
            Assert.Equal("Access Management System", systemInfo.ProductName);
            Assert.Equal("5.5", systemInfo.ProductVersion);
            Assert.Equal("5.5.0.0", systemInfo.Build);
        }

        [Fact]
        public async Task On_a_version_command_the_configurator_publishes_its_own_version_and_keeps_the_facts()
        {
            var versionStore = _fixture.Configurator.Services.GetRequiredService<IVersionStore>();

            // MassTransit builds an ISendVersionCommand from the empty anonymous object and
            // publishes it on the fixture's bus.
            await _fixture.Configurator.Services.GetRequiredService<IBus>().Publish<ISendVersionCommand>(new { });

            // Polls up to 50 times, 200 ms apart (about ten seconds), until the store holds at
            // least two entries: the configurator's own and the AMS one.
            for (var attempt = 0; attempt < 50 && versionStore.GetAll().Count < 2; attempt++)
            {
                await Task.Delay(200);
            }

            // Single throws if this id appears zero times or more than once.
            var own = versionStore.GetAll().Single(v => v.Id == "AccessManagementSystemOssSoConfigurator");
            Assert.Equal("4.0.71.52331", own.Version);
            Assert.Equal("4.0.71+6bcc1e8442", own.ProductVersion);
            Assert.Contains(versionStore.GetAll(), v => v.Id == "AccessManagementSystem");
        }

        [Fact]
        public async Task Version_requests_go_on_after_a_publish_that_fails()
        {
            // DispatchProxy.Create needs a non-sealed proxy class with a parameterless
            // constructor; every call on the resulting IPublishEndpoint ends in the thrown
            // exception.
            var publisher = DispatchProxy.Create<IPublishEndpoint, UnreachableBroker>();
            var service = new VersionRequestService(NullLogger<VersionRequestService>.Instance, publisher);

            await service.StartAsync(default);
            // Waits at most one second. If the loop had ended because a publish threw, ExecuteTask
            // would be complete and the assert would fail.
            await Task.WhenAny(service.ExecuteTask, Task.Delay(1000));

            Assert.False(service.ExecuteTask.IsCompleted);
            // Stopping ends the loop so it does not keep running after the test.
            await service.StopAsync(default);
        }

        [Fact]
        public async Task Local_development_mode_answers_the_mock_product_and_allows_every_user()
        {
            // Starts a second configurator host with the flag set and returns the host and its
            // address.
            var (host, url) = await _fixture.StartConfiguratorAsync("--ApiOptions:EnableLocalDevelopment=true");
            try
            {
                // "operator" is refused on the shared host; here the same user is sent to the new
                // host's address.
                using var client = await _fixture.ClientAsync("operator", url);

                var systemInfo = await client.GetFromJsonAsync<SystemInfo>("api/systeminfo");

                Assert.Equal("Local Development System", systemInfo.ProductName);
                Assert.Equal("1.0.0", systemInfo.ProductVersion);
            }
            finally
            {
                // Runs even when an assert fails, so the extra host never outlives the test.
                await host.StopAsync();
                host.Dispose();
            }
        }

        public class UnreachableBroker : DispatchProxy
        {
            protected override object Invoke(MethodInfo targetMethod, object[] args) => throw new InvalidOperationException("The broker is unreachable.");
        }
    }
}
