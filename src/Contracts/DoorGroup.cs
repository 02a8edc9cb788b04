using System;
using System.Collections.Generic;

namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// A group of doors.
    /// </summary>
    public class DoorGroup
    {
        /// <summary>
        /// Gets or sets the door group identifier.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the door group name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the identifiers of the doors in the group.
        /// </summary>
        public IList<Guid> DoorIds { get; set; }
    }
}
