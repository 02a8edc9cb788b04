/*
 * Background service that publishes a version request command over the message bus as soon as it
 * starts and then every five minutes until the host stops.
 */
namespace Ixdalin.OSSSO.Configurator.Services
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using Ixdalin.MessageBroker.Contracts.Commands.Versions;

    using Microsoft.Extensions.Hosting;
    using Microsoft.Extensions.Logging;

    using MassTransit;

    internal class VersionRequestService : BackgroundService
    {
        private readonly ILogger<VersionRequestService> _logger;
        private readonly IPublishEndpoint _publisher;

        public VersionRequestService(ILogger<VersionRequestService> logger, IPublishEndpoint publishEndpoint)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _publisher = publishEndpoint ?? throw new ArgumentNullException(nameof(publishEndpoint));
        }

        protected override async Task ExecuteAsync(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                _logger.LogDebug("Requesting versions ...");
                // Publish failures are logged and the loop carries on. During shutdown the
                // exception filter lets the exception propagate and end the service.
                try
                {
                    await _publisher.Publish(new SendVersionCommand(), cancellationToken);
                }
                catch (Exception exception) when (!cancellationToken.IsCancellationRequested)
                {
                    _logger.LogWarning(exception, "Error while requesting versions: {ExceptionMessage}", exception.Message);
                }

                // Cancelling the token makes the delay throw, which ends ExecuteAsync on host stop
                // rather than waiting out the five minutes.
                await Task.Delay(TimeSpan.FromMinutes(5), cancellationToken);
            }
        }

        /// <summary>
        /// The command carries no data; this empty class exists only so there is a concrete
        /// instance to publish.
        /// </summary>
        private class SendVersionCommand : ISendVersionCommand
        {
        }
    }
}
