using System;

namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// A door of an authorization with its schedule.
    /// </summary>
    public class AuthorizedDoor
    {
        /// <summary>
        /// Gets or sets the door identifier.
        /// </summary>
        public Guid DoorId { get; set; }

        /// <summary>
        /// Gets or sets the schedule identifier.
        /// </summary>
        public Guid ScheduleId { get; set; }
    }
}
