using System.Collections.Generic;

namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// The result of an import.
    /// </summary>
    public class ImportResult
    {
        /// <summary>
        /// Gets or sets the import errors.
        /// </summary>
        public List<ImportError> Errors { get; set; }

        /// <summary>
        /// Gets or sets the imported doors.
        /// </summary>
        public List<Door> Doors { get; set; }

        /// <summary>
        /// Gets or sets the imported door groups.
        /// </summary>
        public List<DoorGroup> DoorGroups { get; set; }
    }
}
