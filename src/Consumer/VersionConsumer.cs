/*
 * Handles two message-bus messages about component versions. A send-version command is answered by
 * publishing this service's own version fact. That fact is built from the executing assembly's
 * version and its file's product version. Incoming version facts are mapped to a VersionDocument
 * and passed to the version store. Both handlers return without doing anything when the context or
 * its message is null.
 */
using AutoMapper;
using Ixdalin.MessageBroker.Contracts.Commands.Versions;
using Ixdalin.MessageBroker.Contracts.Facts;
using Ixdalin.MessageBroker.Contracts.Facts.Versions;
using Ixdalin.OSSSO.Configurator.ApplicationServices;
using Ixdalin.OSSSO.Configurator.Models;
using MassTransit;
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;

namespace Ixdalin.OSSSO.Configurator.Consumer
{
    internal class VersionConsumer :
        IConsumer<ISendVersionCommand>,
        IConsumer<IVersionFact>
    {
        private readonly IVersionStore _versionStore;
        private readonly IMapper _mapper;
        private readonly ILogger<VersionConsumer> _logger;

        public VersionConsumer(IVersionStore versionStore, IMapper mapper, ILogger<VersionConsumer> logger)
        {
            _versionStore = versionStore ?? throw new ArgumentNullException(nameof(versionStore));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task Consume(ConsumeContext<ISendVersionCommand> context)
        {
            if (context?.Message == null)
            {
                return;
            }

            _logger.LogDebug("Received version request");

            // The executing assembly is the one holding this consumer, so the reported versions
            // are this service's.
            var assembly = Assembly.GetExecutingAssembly();

            // The version comes from the assembly name, such as 1.2.0.0. ProductVersion comes from
            // the file's metadata and can be any string.
            var version = assembly.GetName().Version.ToString();
            var versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
            var productVersion = versionInfo.ProductVersion;

            var message = new VersionFact
            {
                Id = "AccessManagementSystemOssSoConfigurator",
                Name = "Access Management System OSS-SO Service",
                Description = "Provides services related to OSS-SO for Access Management System.",
                IsApi = true,
                Version = version,
                ProductVersion = productVersion
            };

            // Publishing sends the fact to every subscriber of version facts, not only to whoever
            // sent the command.
            await context.Publish(message);
        }

        public Task Consume(ConsumeContext<IVersionFact> context)
        {
            if (context?.Message == null)
            {
                return Task.CompletedTask;
            }

            _logger.LogDebug("Received API / service version response");

            // The store update is synchronous, which is why a completed task is returned.
            var fact = _mapper.Map<VersionDocument>(context.Message);
            _versionStore.UpdateVersion(fact);
            return Task.CompletedTask;
        }

        /// <summary>
        /// A private concrete type used only to publish. The bus delivers it under the interfaces
        /// it implements, including IVersionFact.
        /// </summary>
        private class VersionFact : IVersionFact
        {
            public string Id { get; set; } = default!;

            public string Name { get; set; } = default!;

            public string Description { get; set; } = default!;

            public bool IsApi { get; set; }

            public string Version { get; set; } = default!;

            public string ProductVersion { get; set; } = default!;
        }
    }
}
