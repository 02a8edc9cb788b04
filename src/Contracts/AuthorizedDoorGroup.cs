using System;

namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// A door group of an authorization with its schedule.
    /// </summary>
    public class AuthorizedDoorGroup
    {
        /// <summary>
        /// Gets or sets the door group identifier.
        /// </summary>
        public Guid DoorGroupId { get; set; }

        /// <summary>
        /// Gets or sets the schedule identifier.
        /// </summary>
        public Guid ScheduleId { get; set; }
    }
}
