using System.Collections.Generic;

namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// The time periods of a schedule on some days of the week.
    /// </summary>
    public class ScheduleWeekModel
    {
        /// <summary>
        /// Gets or sets the days of the week, e.g. "Monday, Friday".
        /// </summary>
        public string DaysOfWeek { get; set; }

        /// <summary>
        /// Gets or sets the time periods on these days.
        /// </summary>
        public IList<ScheduleTimePeriod> TimePeriods { get; set; }
    }
}
