using System;
using System.Collections.Generic;

namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// A schedule made of week models.
    /// </summary>
    public class Schedule
    {
        /// <summary>
        /// Gets or sets the schedule identifier.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the schedule name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the week models of the schedule.
        /// </summary>
        public IList<ScheduleWeekModel> WeekModels { get; set; }
    }
}
