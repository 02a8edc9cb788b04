// Stand-in for the Access Management System (AMS): the version fact that it publishes when versions are asked for.
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Contracts.Commands.Versions;
using Ixdalin.MessageBroker.Contracts.Facts.Versions;
using MassTransit;

namespace AccessManagementSystem
{
    /// <summary>Publishes the AMS version fact when versions are asked for.</summary>
    public class VersionConsumer : IConsumer<ISendVersionCommand>
    {
        private readonly AmsSettings _settings;

        public VersionConsumer(AmsSettings settings)
        {
            _settings = settings;
        }

        public Task Consume(ConsumeContext<ISendVersionCommand> context)
        {
            return context.Publish<IVersionFact>(new
            {
                Id = "AccessManagementSystem",
                _settings.Version.Name,
                _settings.Version.Description,
                IsApi = false,
                _settings.Version.Version,
                _settings.Version.ProductVersion,
            });
        }
    }
}
