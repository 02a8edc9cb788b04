using Autofac;
using System.Diagnostics.CodeAnalysis;

namespace Ixdalin.OSSSO.Configurator.Infrastructure.AutofacModules
{
    [ExcludeFromCodeCoverage]
    internal class DevelopmentModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
        }
    }
}
