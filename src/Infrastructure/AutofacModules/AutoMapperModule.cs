/*
 * Registers one AutoMapper configuration built from OssSoConfiguratorProfile, and one IMapper made
 * from it, both shared for the container's lifetime.
 */
using Autofac;
using Ixdalin.OSSSO.Configurator.Infrastructure.AutoMapper;
using System.Diagnostics.CodeAnalysis;

namespace Ixdalin.OSSSO.Configurator.Infrastructure.AutofacModules
{
    /// <summary>
    /// Defines module for automapper.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class AutoMapperModule : Module
    {
        /// <summary>
        /// Loads autofac module.
        /// </summary>
        /// <param name="builder">Container builder instance.</param>
        protected override void Load(ContainerBuilder builder)
        {
            // AutoActivate builds the configuration when the container is built, so the profile is
            // loaded at startup rather than on first use.
            builder
                .Register(
                    _ => new global::AutoMapper.MapperConfiguration(cfg =>
                    {
                        cfg.AddProfile(new OssSoConfiguratorProfile());
                    }))
                .AsSelf()
                .AutoActivate()
                .SingleInstance();

            // Every consumer of IMapper gets this same mapper, created from the single
            // configuration above.
            builder.Register(ctx => ctx.Resolve<global::AutoMapper.MapperConfiguration>().CreateMapper())
                .As<global::AutoMapper.IMapper>()
                .SingleInstance();
        }
    }
}
