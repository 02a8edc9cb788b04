namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// An error of an import.
    /// </summary>
    public class ImportError
    {
        /// <summary>
        /// Gets or sets the line of the import file.
        /// </summary>
        public int LineNumber { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        public string Message { get; set; }
    }
}
