/*
 * Holds the scope name and display names of the configurator API as compile-time constants,
 * excluded from code coverage.
 */
using System.Diagnostics.CodeAnalysis;
namespace Ixdalin.OSSSO.Configurator
{
    [ExcludeFromCodeCoverage]
    internal static class ApiConstants
    {
        public const string Scope = "OssSoConfiguratorApi";
        public const string FullDisplayName = "Access Management System OSS-SO Configurator API";
        public const string ApiDisplayName = "Access Management System OSS-SO Configurator API";
    }
}
