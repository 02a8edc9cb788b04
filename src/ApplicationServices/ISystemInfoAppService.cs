using Ixdalin.OSSSO.Configurator.Contracts;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    /// System Info service.
    /// </summary>
    public interface ISystemInfoAppService
    {
        /// <summary>
        /// Gets the system info.
        /// </summary>
        /// <returns>The system info.</returns>
        SystemInfo GetSystemInfo();
    }
}
