/*
 * Registers replacement types: a mock version store and a mock claims transformation.
 */
using Autofac;
using Ixdalin.OSSSO.Configurator.ApplicationServices;
using Ixdalin.OSSSO.Configurator.Security;
using Microsoft.AspNetCore.Authentication;
using System.Diagnostics.CodeAnalysis;

namespace Ixdalin.OSSSO.Configurator.Infrastructure.AutofacModules
{
    [ExcludeFromCodeCoverage]
    internal class DevelopmentModule : Module
    {
        /// <summary>
        /// VersionStoreMock uses the same two interfaces as VersionStore, so the registration
        /// Autofac sees last decides which one is resolved.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<VersionStoreMock>()
                .As<IVersionStore, IProductInfoProvider>()
                .SingleInstance();

            // ASP.NET Core applies IClaimsTransformation to the authenticated principal, so this
            // mock shapes the claims that policies check.
            builder.RegisterType<ClaimsTransformationMock>()
                .As<IClaimsTransformation>();
        }
    }
}
