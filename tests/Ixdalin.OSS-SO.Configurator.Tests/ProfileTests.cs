/*
 * Checks OssSoConfiguratorProfile without a host by mapping contract types to message-broker
 * payloads and back. It covers three round trips: day names to a flags number, "HH:mm" strings to
 * TimeSpans, and nested card-technology details to flat site fields.
 */
using System;
using AutoMapper;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Infrastructure.AutoMapper;
using Xunit;
using Payloads = Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.OSSSO.Configurator.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test builds and uses its own
        /// mapper.
        /// </summary>
        private readonly IMapper _mapper = new MapperConfiguration(cfg => cfg.AddProfile(new OssSoConfiguratorProfile())).CreateMapper();

        [Fact]
        public void Schedule_days_map_to_flags_and_back()
        {
            var weekModel = new ScheduleWeekModel { DaysOfWeek = "Monday, Friday", TimePeriods = new[] { new ScheduleTimePeriod { From = "08:00", To = "17:30" } } };

            var payload = _mapper.Map<Payloads.ScheduleWeekModel>(weekModel);

            // The expected value sets Monday as 1 and Friday as 16, so "Monday, Friday" must map
            // to 17, and mapping back must restore the same string.
            Assert.Equal(1 | 16, payload.DaysOfWeek);
            Assert.Equal("Monday, Friday", _mapper.Map<ScheduleWeekModel>(payload).DaysOfWeek);
        }

        [Fact]
        public void A_time_period_ending_at_00_00_ends_with_the_day()
        {
            var payload = _mapper.Map<Payloads.ScheduleTimePeriod>(new ScheduleTimePeriod { From = "08:15", To = "00:00" });

            Assert.Equal(new TimeSpan(8, 15, 0), payload.From);
            // An end of "00:00" becomes 24 hours, not zero, so 08:15 to 00:00 is a period that
            // runs to the end of the day rather than one ending before it starts; mapping back
            // turns 24 hours into "00:00" again.
            Assert.Equal(TimeSpan.FromHours(24), payload.To);
            var period = _mapper.Map<ScheduleTimePeriod>(payload);
            Assert.Equal("08:15", period.From);
            Assert.Equal("00:00", period.To);
        }

        [Fact]
        public void Card_technology_details_map_to_the_flat_site_fields_and_back()
        {
            var details = new CardTechnologyDetails { Type = "DESFire", DataFileSize = 64, ApplicationId = "F51BC0", Key = "00112233", StampLength = 4, Stamp = "ABCD" };

            var payload = _mapper.Map<Payloads.Site>(new Site { Id = Guid.NewGuid(), Name = "HQ", CardTechnologyDetails = details });

            // Type lands in CardTechnologyType, and every other detail keeps its name as a
            // top-level Site field; the tuples compare all six values at once.
            Assert.Equal(("DESFire", 64, "F51BC0", "00112233", 4, "ABCD"), (payload.CardTechnologyType, payload.DataFileSize, payload.ApplicationId, payload.Key, payload.StampLength, payload.Stamp));
            var back = _mapper.Map<Site>(payload).CardTechnologyDetails;
            Assert.Equal((details.Type, details.DataFileSize, details.ApplicationId, details.Key, details.StampLength, details.Stamp), (back.Type, back.DataFileSize, back.ApplicationId, back.Key, back.StampLength, back.Stamp));
        }
    }
}
