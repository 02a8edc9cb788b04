namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// A time period of a day.
    /// </summary>
    public class ScheduleTimePeriod
    {
        /// <summary>
        /// Gets or sets the start, "hh:mm".
        /// </summary>
        public string From { get; set; }

        /// <summary>
        /// Gets or sets the end, "hh:mm"; "00:00" is the end of the day.
        /// </summary>
        public string To { get; set; }
    }
}
