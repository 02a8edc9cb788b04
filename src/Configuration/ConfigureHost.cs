/*
 * Creates Kestrel listeners from the child sections of HttpServer:Endpoints, taking configuration
 * and the host environment from the application's services. Each child section is bound to an
 * EndpointConfiguration and becomes one or more listen addresses on a single port. The host
 * decides the addresses and the scheme decides the port and TLS. An https listener loads its
 * certificate through the certificate helper, passing whether the environment is not Development.
 */
using Ixdalin.Ace.Hosting.Common;
using Ixdalin.Ace.Hosting.Configuration;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;

namespace Ixdalin.OSSSO.Configurator.Configuration
{
    [ExcludeFromCodeCoverage]
    internal static class ConfigureHost
    {
        public static void ConfigureKestrel(this KestrelServerOptions options)
        {
            // Fails early, because the service lookups below need options.ApplicationServices.
            if (options is null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            var configuration = options.ApplicationServices.GetRequiredService<IConfiguration>();
            var environment = options.ApplicationServices.GetRequiredService<IHostEnvironment>();

            var endpoints = configuration.GetSection("HttpServer:Endpoints").GetChildren()
                .ToDictionary(section => section.Key, section =>
                {
                    var endpoint = new EndpointConfiguration();

                    section.Bind(endpoint);
                    return endpoint;
                });

            foreach (var endpoint in endpoints)
            {
                var config = endpoint.Value;
                // A missing port falls back by scheme: "https" gives 443, and anything else,
                // including a missing scheme, gives 80.
                var port = config.Port ?? (config.Scheme == "https" ? 443 : 80);
                var ipAddresses = new List<IPAddress>();

                // Only the exact text "localhost" gets two listeners on the same port, one for
                // IPv6 loopback and one for IPv4 loopback.
                if (config.Host == "localhost")
                {
                    ipAddresses.Add(IPAddress.IPv6Loopback);
                    ipAddresses.Add(IPAddress.Loopback);
                }
                else
                {
                    // A literal IP address binds just that address. Any other host name, and a
                    // null host, falls back to listening on IPv6Any.
                    if (IPAddress.TryParse(config.Host, out var address))
                    {
                        ipAddresses.Add(address);
                    }
                    else
                    {
                        ipAddresses.Add(IPAddress.IPv6Any);
                    }
                }

                foreach (var address in ipAddresses)
                {
                    options.Listen(address, port, listenOptions =>
                    {
                        // The comparison is case-sensitive, so a scheme written "HTTPS" is served
                        // as plain http.
                        if (config.Scheme != "https")
                        {
                            return;
                        }

                        // The certificate is loaded inside the per-address callback, so localhost
                        // over https loads it once for each of its two listeners.
                        var certificate = CertificateHelper.LoadCertificate(config, !environment.IsDevelopment());
                        listenOptions.UseHttps(certificate);
                    });
                }
            }
        }
    }
}
