namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// An updater.
    /// </summary>
    public class Updater
    {
        /// <summary>
        /// Gets or sets the updater identifier.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the updater name.
        /// </summary>
        public string Name { get; set; }
    }
}
