/*
 * Holds the name of the configurator authorization policy as a constant.
 */
namespace Ixdalin.OSSSO.Configurator.Security
{
    internal static class ConfiguratorApiPolicies
    {
        public const string CanUseConfigurator = "CanUseConfigurator";
    }
}
