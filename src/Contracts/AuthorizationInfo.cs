namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// Authorization information.
    /// </summary>
    public class AuthorizationInfo
    {
    }
}
