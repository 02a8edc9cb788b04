namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// What the current user may do.
    /// </summary>
    public class UserAuthorization
    {
        /// <summary>
        /// Gets or sets whether the user may use the configurator.
        /// </summary>
        public bool IsConfiguratorAllowed { get; set; }
    }
}
