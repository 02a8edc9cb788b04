namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// The card technology of a site.
    /// </summary>
    public class CardTechnologyDetails
    {
        /// <summary>
        /// Gets or sets the card technology type.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the size of the data file on the card.
        /// </summary>
        public int DataFileSize { get; set; }

        /// <summary>
        /// Gets or sets the application identifier on the card.
        /// </summary>
        public string ApplicationId { get; set; }

        /// <summary>
        /// Gets or sets the card key.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the length of the site stamp.
        /// </summary>
        public int StampLength { get; set; }

        /// <summary>
        /// Gets or sets the site stamp.
        /// </summary>
        public string Stamp { get; set; }
    }
}
