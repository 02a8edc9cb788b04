/*
 * Binds each application service and support provider to its interface so controllers and other
 * types can receive them through constructors. Registrations without a lifetime use Autofac's
 * default, which creates a new instance on each resolve. VersionStore is the exception: one shared
 * instance serves two interfaces.
 */
using Autofac;
using Ixdalin.Ace.Core.Authentication;
using Ixdalin.Ace.Hosting.Authentication;
using Ixdalin.Ace.Hosting.Configuration;
using Ixdalin.OSSSO.Configurator.ApplicationServices;
using System.Diagnostics.CodeAnalysis;

namespace Ixdalin.OSSSO.Configurator.Infrastructure.AutofacModules
{
    /// <summary>
    /// Defines module for service logic.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class ConfiguratorApiModule : Module
    {
        /// <summary>
        /// Loads autofac module.
        /// </summary>
        /// <param name="builder">Container builder instance.</param>
        protected override void Load(ContainerBuilder builder)
        {
            // Culture and secret providers are resolved fresh for each dependency, like the
            // application services below.
            builder.RegisterType<AceCultureProvider>()
                .As<ICultureProvider>();

            builder.RegisterType<ApiSecretProvider>()
                .As<IApiSecretProvider>();

            builder.RegisterType<ClientSecretProvider>()
                .As<IClientSecretProvider>();

            // Supplies the IAuthorizationsAppService that AuthorizationsController takes in its
            // constructor.
            builder.RegisterType<AuthorizationsAppService>()
                .As<IAuthorizationsAppService>();

            builder.RegisterType<UpdatersAppService>()
                .As<IUpdatersAppService>();

            builder.RegisterType<DoorsAppService>()
                .As<IDoorsAppService>();

            builder.RegisterType<DoorGroupsAppService>()
                .As<IDoorGroupsAppService>();

            builder.RegisterType<SchedulesAppService>()
                .As<ISchedulesAppService>();

            builder.RegisterType<SitesAppService>()
                .As<ISitesAppService>();

            builder.RegisterType<SystemInfoAppService>()
                .As<ISystemInfoAppService>();

            builder.RegisterType<DiscoveryAppService>()
                .As<IDiscoveryAppService>();

            builder.RegisterType<ImportAppService>()
                .As<IImportAppService>();

            builder.RegisterType<CardsAppService>()
                .As<ICardsAppService>();

            // A single VersionStore instance answers both IVersionStore and IProductInfoProvider,
            // so state it holds is seen through both interfaces.
            builder.RegisterType<VersionStore>()
                .As<IVersionStore, IProductInfoProvider>()
                .SingleInstance();

            builder.RegisterType<UserAuthorizationAppService>()
                .As<IUserAuthorizationAppService>();

            builder.RegisterType<LicenseAppService>()
                .As<ILicenseAppService>();
        }
    }
}
