namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// The licence values of OSS-SO.
    /// </summary>
    public class LicenseValues
    {
        /// <summary>
        /// Gets or sets the number of licensed doors.
        /// </summary>
        public int LicensedDoors { get; set; }
    }
}
