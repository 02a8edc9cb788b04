/*
 * Configures MassTransit for this service in two parts: registering with the Autofac container one
 * consumer and a request client for each message contract the service sends, and setting up the
 * RabbitMQ receive endpoint that hosts that consumer. The registered request clients are what make
 * IRequestClient<T> injectable into application services such as the authorization and card
 * services.
 */
using Autofac;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Cards;
using Ixdalin.MessageBroker.Contracts.RequestResponse.CredentialHolders;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Authorizations;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Doors;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.DoorGroups;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Import;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Licenses;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Schedules;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Sites;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Updaters;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Sites;
using Ixdalin.MessageBroker.Integration.Configuration;
using Ixdalin.OSSSO.Configurator.Consumer;
using MassTransit;
using MassTransit.AutofacIntegration;
using MassTransit.RabbitMqTransport;

namespace Ixdalin.OSSSO.Configurator.Configuration
{
    internal class MessageBrokerConfiguration : IMessageBrokerConfiguration
    {
        public void ConfigureContainer(IContainerBuilderConfigurator config)
        {
            // VersionConsumer is registered here so that ConfigureEndpoints can resolve it from
            // the component context; without this registration that lookup has nothing to resolve.
            config.AddConsumer<VersionConsumer>();

            // Each AddRequestClient<T> makes IRequestClient<T> resolvable, so every client a
            // service constructor asks for must appear in this list.
            config.AddRequestClient<IImportRequest>();
            config.AddRequestClient<IOssSoLicenseRequest>();

            config.AddRequestClient<IGetUpdaterRequest>();
            config.AddRequestClient<IAddUpdaterRequest>();
            config.AddRequestClient<IUpdateUpdaterRequest>();
            config.AddRequestClient<IDeleteUpdaterRequest>();

            config.AddRequestClient<IDoorsRequest>();
            config.AddRequestClient<IAddDoorRequest>();
            config.AddRequestClient<IUpdateDoorRequest>();
            config.AddRequestClient<IDeleteDoorRequest>();

            config.AddRequestClient<IDoorGroupsRequest>();
            config.AddRequestClient<IAddDoorGroupRequest>();
            config.AddRequestClient<IUpdateDoorGroupRequest>();
            config.AddRequestClient<IDeleteDoorGroupRequest>();

            config.AddRequestClient<ISchedulesRequest>();
            config.AddRequestClient<IAddScheduleRequest>();
            config.AddRequestClient<IUpdateScheduleRequest>();
            config.AddRequestClient<IDeleteScheduleRequest>();

            // Resolved by CardsAppService for card lookups by code data.
            config.AddRequestClient<IOssSoCardsRequest>();

            // These four match the request client parameters of the AuthorizationsAppService
            // constructor one for one.
            config.AddRequestClient<IAuthorizationsRequest>();
            config.AddRequestClient<IAddAuthorizationRequest>();
            config.AddRequestClient<IUpdateAuthorizationRequest>();
            config.AddRequestClient<IDeleteAuthorizationRequest>();

            config.AddRequestClient<ICredentialHolderAuthorizationsRequest>();
            config.AddRequestClient<IAddCredentialHolderAuthorizationsRequest>();
            config.AddRequestClient<IUpdateCredentialHolderAuthorizationsRequest>();
            config.AddRequestClient<IDeleteCredentialHolderAuthorizationsRequest>();

            config.AddRequestClient<IDoorsAndDoorGroupsForAuthorizationsInfoRequest>();

            config.AddRequestClient<ISitesInfoRequest>();
            config.AddRequestClient<ISitesRequest>();
            config.AddRequestClient<IAddSiteRequest>();
            config.AddRequestClient<IUpdateSiteRequest>();
            config.AddRequestClient<IDeleteSiteRequest>();
        }

        public void ConfigureEndpoints(IComponentContext context, IRabbitMqBusFactoryConfigurator config)
        {
            // PrefetchCount caps how many unacknowledged messages RabbitMQ delivers to the
            // endpoint at once, here 20.
            config.PrefetchCount = 20;

            // ReceiveEndpoint without a queue name creates a temporary endpoint with a generated
            // name, and the consumer instance is resolved from the Autofac context.
            config.ReceiveEndpoint(ec => ec.ConfigureConsumer<VersionConsumer>(context));
        }
    }
}
