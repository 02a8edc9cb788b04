// Stand-in for the payloads of the Ixdalin.MessageBroker.Contracts package, which no registry serves:
// the bus messages of the OSS-SO service, with the fields that the configurator maps.
using System;
using System.Collections.Generic;
using Ixdalin.MessageBroker.Contracts.Enums;

namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    public class Site
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string CardTechnologyType { get; set; }
        public int DataFileSize { get; set; }
        public string ApplicationId { get; set; }
        public string Key { get; set; }
        public int StampLength { get; set; }
        public string Stamp { get; set; }
    }

    public class Door
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid SiteId { get; set; }
    }

    public class DoorGroup
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public IList<Guid> DoorIds { get; set; }
    }

    public class Schedule
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public IList<ScheduleWeekModel> WeekModels { get; set; }
    }

    public class ScheduleWeekModel
    {
        /// <summary>Flags of <see cref="Constants.DaysOfWeek"/>.</summary>
        public int DaysOfWeek { get; set; }
        public IList<ScheduleTimePeriod> TimePeriods { get; set; }
    }

    public class ScheduleTimePeriod
    {
        public TimeSpan From { get; set; }
        public TimeSpan To { get; set; }
    }

    public class OssSoAuthorization
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public IList<AuthorizedDoor> Doors { get; set; }
        public IList<AuthorizedDoorGroup> DoorGroups { get; set; }
    }

    public class AuthorizedDoor
    {
        public Guid DoorId { get; set; }
        public Guid ScheduleId { get; set; }
    }

    public class AuthorizedDoorGroup
    {
        public Guid DoorGroupId { get; set; }
        public Guid ScheduleId { get; set; }
    }

    public class AuthorizationInfo
    {
    }

    public class CredentialHolderAuthorization
    {
    }

    public class Updater
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class OssSoCard
    {
        public string CodeData { get; set; }
        public CardState CardState { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidUntil { get; set; }
    }

    public class ImportError
    {
        public int LineNumber { get; set; }
        public string Message { get; set; }
    }

    public class OssSoLicenseValues
    {
        public int LicensedDoors { get; set; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.Enums
{
    public enum CardState
    {
        ValidCard,
        UnknownCard,
        DeletedCard,
        InvalidCard,
        BlackListedCard,
        InvalidCardType,
        InvalidCardUsageType,
        InvalidDateTimeFrame,
        UnknownCredentialHolder,
        CredentialHolderLocked,
        InvalidCredentialHolderClass,
    }

    public enum CardType
    {
        Ace,
    }
}

namespace Ixdalin.MessageBroker.Contracts.Constants
{
    [Flags]
    public enum DaysOfWeek
    {
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64,
    }
}
