// Stand-in for the Access Management System (AMS): its identity server (token, discovery and keys) and its
// OSS-SO service, which answers the configurator's requests on RabbitMQ from in-memory data.
using System;
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Integration.Options;
using MassTransit;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace AccessManagementSystem
{
    public static class Program
    {
        public static Task Main(string[] args) => Build(args).RunAsync();

        /// <summary>
        /// Builds the stand-in from AccessManagementSystem.json beside it; the command line overrides it
        /// (e.g. --Authority=http://localhost:5100/ --MessageBrokerSettings:VirtualHost=/).
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Configuration.AddJsonFile("AccessManagementSystem.json").AddCommandLine(args);
            var settings = builder.Configuration.Get<AmsSettings>();
            builder.WebHost.UseUrls(settings.Authority);

            builder.Services.AddSingleton(settings);
            builder.Services.AddSingleton<IdentityServer>();
            builder.Services.AddSingleton<OssSoData>();
            builder.Services.AddMassTransit(x =>
            {
                x.AddConsumers(typeof(Program).Assembly);
                x.UsingRabbitMq((context, cfg) =>
                {
                    var broker = settings.MessageBrokerSettings;
                    cfg.Host(broker.Host, broker.VirtualHost, host =>
                    {
                        host.Username(broker.UserName);
                        host.Password(broker.Password);
                    });
                    cfg.ConfigureEndpoints(context);
                });
            });
            builder.Services.AddMassTransitHostedService(true);

            var app = builder.Build();
            app.Services.GetRequiredService<IdentityServer>().MapEndpoints(app);
            return app;
        }
    }

    public class AmsSettings
    {
        /// <summary>Base url of the identity server, ending with a slash; the stand-in listens there.</summary>
        public string Authority { get; set; }

        public UserSettings[] Users { get; set; }

        public VersionSettings Version { get; set; }

        /// <summary>The card data file, beside the program.</summary>
        public string CardsFile { get; set; }

        public MessageBrokerSettings MessageBrokerSettings { get; set; } = new MessageBrokerSettings();
    }

    public class UserSettings
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string Name { get; set; }

        public bool CanViewOssSoConfigurator { get; set; }
    }

    public class VersionSettings
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Version { get; set; }

        public string ProductVersion { get; set; }
    }
}
