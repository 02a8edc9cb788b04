// Stand-in for the Ixdalin.MessageBroker.Integration package, which no registry serves: one RabbitMQ bus
// (MassTransit) built from the MessageBrokerSettings and registered in the Autofac container, the settings,
// and the hosted service that starts and stops the bus.
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Ixdalin.MessageBroker.Integration.Configuration;
using Ixdalin.MessageBroker.Integration.Options;
using MassTransit;
using MassTransit.AutofacIntegration;
using MassTransit.RabbitMqTransport;
using Microsoft.Extensions.Hosting;

namespace Ixdalin.MessageBroker.Integration
{
    public static class ContainerBuilderExtensions
    {
        /// <param name="isDevelopment">Not used by this stand-in: the bus is the same in every environment.</param>
        public static ContainerBuilder AddMessageBroker(this ContainerBuilder builder, IMessageBrokerConfiguration configuration, bool isDevelopment)
        {
            configuration.ConfigureContainer(new ContainerBuilderConfigurator(builder));

            builder.Register(context =>
                {
                    var scope = context.Resolve<ILifetimeScope>();
                    var settings = scope.Resolve<MessageBrokerSettings>();
                    return Bus.Factory.CreateUsingRabbitMq(cfg =>
                    {
                        cfg.Host(settings.Host, settings.VirtualHost, host =>
                        {
                            host.Username(settings.UserName);
                            host.Password(settings.Password);
                        });
                        configuration.ConfigureEndpoints(scope, cfg);
                    });
                })
                .As<IBusControl, IBus, IPublishEndpoint>()
                .SingleInstance();

            return builder;
        }
    }
}

namespace Ixdalin.MessageBroker.Integration.Configuration
{
    public interface IMessageBrokerConfiguration
    {
        void ConfigureContainer(IContainerBuilderConfigurator config);

        void ConfigureEndpoints(IComponentContext context, IRabbitMqBusFactoryConfigurator config);
    }
}

namespace Ixdalin.MessageBroker.Integration.Options
{
    public class MessageBrokerSettings
    {
        public string Host { get; set; } = "localhost";

        public string VirtualHost { get; set; } = "/";

        public string UserName { get; set; } = "guest";

        public string Password { get; set; } = "guest";

        public void ValidateOptions()
        {
            if (string.IsNullOrWhiteSpace(Host) || string.IsNullOrWhiteSpace(VirtualHost) || string.IsNullOrEmpty(UserName))
            {
                throw new InvalidOperationException("MessageBrokerSettings need a Host, a VirtualHost and a UserName.");
            }
        }
    }
}

namespace Ixdalin.MessageBroker.Integration.Services
{
    public class MessageBrokerService : IHostedService
    {
        private readonly IBusControl _bus;

        public MessageBrokerService(IBusControl bus)
        {
            _bus = bus ?? throw new ArgumentNullException(nameof(bus));
        }

        public Task StartAsync(CancellationToken cancellationToken) => _bus.StartAsync(cancellationToken);

        public Task StopAsync(CancellationToken cancellationToken) => _bus.StopAsync(cancellationToken);
    }
}
