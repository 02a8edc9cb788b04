namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// Authorization of a credential holder.
    /// </summary>
    public class CredentialHolderAuthorization
    {
    }
}
