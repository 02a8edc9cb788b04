namespace Ixdalin.OSSSO.Configurator.Authorization
{
    internal static class ConfiguratorApiPolicies
    {
        public const string CanUseConfigurator = "CanUseConfigurator";
    }
}
