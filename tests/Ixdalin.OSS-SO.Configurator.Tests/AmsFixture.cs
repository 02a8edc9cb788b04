/*
 * Starts the AMS app and then the configurator host once for a test collection, both on the same
 * RabbitMQ virtual host, and gives tests HTTP clients for the configurator. InitializeAsync starts
 * the AMS first, because the configurator's AuthorityUrl and every token request point at the AMS
 * port chosen when the fixture is built, and DisposeAsync stops the two in reverse order.
 * ClientAsync fetches a password-grant token from the AMS, and GetWhenReadyAsync polls a path
 * until it answers 200. StartConfiguratorAsync can start further configurator hosts with extra
 * settings, and the fixture does not stop those.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace Ixdalin.OSSSO.Configurator.Tests
{
    /// <summary>
    /// The AMS stand-in and the configurator, started once for the whole run on RabbitMQ's virtual host
    /// ossso-tests, so that no stand-in started by hand answers the run's requests.
    /// </summary>
    public sealed class AmsFixture : IAsyncLifetime
    {
        public const string VirtualHost = "ossso-tests";

        /// <summary>
        /// Web defaults read camelCase property names case-insensitively, and the converter accepts
        /// enums given by name; GetWhenReadyAsync reads every result with these options.
        /// </summary>
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web) { Converters = { new JsonStringEnumConverter() } };

        /// <summary>
        /// Chosen in the field initializer, so Authority is fixed before InitializeAsync hands it
        /// to both programs.
        /// </summary>
        private readonly int _amsPort = FreePort();
        private WebApplication _ams;

        public IHost Configurator { get; private set; }

        public string Authority => $"http://localhost:{_amsPort}/";

        public Uri ConfiguratorUrl { get; private set; }

        public async Task InitializeAsync()
        {
            _ams = AccessManagementSystem.Program.Build(new[] { $"--Authority={Authority}", $"--MessageBrokerSettings:VirtualHost={VirtualHost}" });
            await _ams.StartAsync();
            (Configurator, ConfiguratorUrl) = await StartConfiguratorAsync();
        }

        public async Task DisposeAsync()
        {
            await Configurator.StopAsync();
            await _ams.StopAsync();
        }

        /// <summary>Starts the configurator as Program does, on a free port, with the given settings on top.</summary>
        public async Task<(IHost Host, Uri Url)> StartConfiguratorAsync(params string[] settings)
        {
            var port = FreePort();
            // Caller settings come last, so a setting for a key given here replaces it, because
            // the command-line configuration provider keeps the last value for a key.
            var args = new[]
            {
                $"--HttpServer:Endpoints:Http:Port={port}",
                $"--ApiOptions:AuthorityUrl={Authority}",
                $"--MessageBrokerSettings:VirtualHost={VirtualHost}",
            }.Concat(settings).ToArray();
            // The host is built and started, not run, so StartAsync returns once its hosted
            // services have started and the test goes on with it.
            var host = Program.CreateHostBuilder(args).Build();
            await host.StartAsync();
            return (host, new Uri($"http://localhost:{port}/"));
        }

        /// <summary>A client of the configurator, with a token of the stand-in for the user, or none.</summary>
        public async Task<HttpClient> ClientAsync(string user = "admin", Uri configuratorUrl = null)
        {
            var client = new HttpClient { BaseAddress = configuratorUrl ?? ConfiguratorUrl };
            // A null user gives a client with no Authorization header, for calls made without a
            // token.
            if (user != null)
            {
                using var tokenClient = new HttpClient();
                // The password is the user name itself; the status is not checked, so a refused
                // login shows up when GetProperty finds no access_token and throws.
                var response = await tokenClient.PostAsync(Authority + "connect/token", new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    ["grant_type"] = "password",
                    ["username"] = user,
                    ["password"] = user,
                }));
                var token = (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("access_token").GetString();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }

            return client;
        }

        /// <summary>Waits until the call answers 200 (the bus may not have carried the versions yet).</summary>
        public static async Task<T> GetWhenReadyAsync<T>(HttpClient client, string path)
        {
            // Attempts 0 to 50 with a 200 ms pause after each failed one: at most 50 pauses, about
            // 10 s, before the last response is asserted.
            for (var attempt = 0; ; attempt++)
            {
                var response = await client.GetAsync(path);
                if (response.StatusCode == HttpStatusCode.OK || attempt == 50)
                {
                    // Reached either on 200 or on attempt 50, where a status other than 200 fails
                    // the test with the status it got.
                    Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                    return await response.Content.ReadFromJsonAsync<T>(Json);
                }

                await Task.Delay(200);
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the operating system pick a free loopback port; the listener is stopped
            // at once so that the caller can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// Test classes marked with this collection name share one AmsFixture, which xUnit creates
    /// before the collection's first test and disposes after its last.
    /// </summary>
    [CollectionDefinition(Name)]
    public class AmsCollection : ICollectionFixture<AmsFixture>
    {
        public const string Name = "AMS stand-in";
    }
}
