using System;
using System.Collections.Generic;

namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// An authorization for doors and door groups at given schedules.
    /// </summary>
    public class Authorization
    {
        /// <summary>
        /// Gets or sets the authorization identifier.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the authorization name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the authorized doors.
        /// </summary>
        public IList<AuthorizedDoor> Doors { get; set; }

        /// <summary>
        /// Gets or sets the authorized door groups.
        /// </summary>
        public IList<AuthorizedDoorGroup> DoorGroups { get; set; }
    }
}
