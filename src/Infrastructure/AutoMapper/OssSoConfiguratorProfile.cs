/*
 * Two-way conversions between the message-broker payload types and the API contract types. Most
 * pairs map by matching member names, and ReverseMap registers the opposite direction. Nested
 * members such as doors, groups and schedules are converted through the other maps registered
 * here. Hand-written rules cover four things: day-of-week names, "hh:mm" time strings, whole
 * seconds for durations, and the flattened card-technology fields of a site.
 */
using AutoMapper;
using Ixdalin.MessageBroker.Contracts.Constants;
using Ixdalin.MessageBroker.Contracts.Facts.Versions;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.OSSSO.Configurator.Models;
using System;

namespace Ixdalin.OSSSO.Configurator.Infrastructure.AutoMapper
{
    /// <summary>
    /// Implements AutoMapper object-to-object mapping for other service.
    /// </summary>
    public class OssSoConfiguratorProfile : Profile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OssSoConfiguratorProfile"/> class.
        /// </summary>
        public OssSoConfiguratorProfile()
        {
            // IsApi is ignored, so mapping from a version document never sets it.
            CreateMap<VersionDocument, IVersionFact>()
                .ForMember(d => d.IsApi, opt => opt.Ignore())
                .ReverseMap();

            // Converting an authorization relies on the nested maps below for its doors, door
            // groups, updaters and schedules.
            CreateMap<OssSoAuthorization, Contracts.Authorization>().ReverseMap();
            CreateMap<Ixdalin.MessageBroker.Contracts.Payloads.AuthorizationInfo, Contracts.AuthorizationInfo>().ReverseMap();
            CreateMap<Ixdalin.MessageBroker.Contracts.Payloads.CredentialHolderAuthorization, Contracts.CredentialHolderAuthorization>().ReverseMap();
            CreateMap<Ixdalin.MessageBroker.Contracts.Payloads.AuthorizedDoor, Contracts.AuthorizedDoor>().ReverseMap();
            CreateMap<Ixdalin.MessageBroker.Contracts.Payloads.AuthorizedDoorGroup, Contracts.AuthorizedDoorGroup>().ReverseMap();
            CreateMap<Ixdalin.MessageBroker.Contracts.Payloads.Updater, Contracts.Updater>().ReverseMap();
            CreateMap<Ixdalin.MessageBroker.Contracts.Payloads.Door, Contracts.Door>().ReverseMap();
            CreateMap<Ixdalin.MessageBroker.Contracts.Payloads.DoorGroup, Contracts.DoorGroup>().ReverseMap();
            CreateMap<Ixdalin.MessageBroker.Contracts.Payloads.Schedule, Contracts.Schedule>().ReverseMap();

            // The payload holds days as a number; it is cast to DaysOfWeek and sent as the enum's
            // text. The reverse direction parses that text back, and Enum.Parse throws on text it
            // cannot read.
            CreateMap<Ixdalin.MessageBroker.Contracts.Payloads.ScheduleWeekModel, Contracts.ScheduleWeekModel>()
                .ForMember(d => d.DaysOfWeek, opt => opt.MapFrom(s => ((DaysOfWeek)s.DaysOfWeek).ToString()))
                .ReverseMap()
                .ForMember(d => d.DaysOfWeek, opt => opt.MapFrom(s => Enum.Parse<DaysOfWeek>(s.DaysOfWeek)));

            // Times are sent as "hh:mm", which drops seconds and prints only the hours component.
            // A period ending at midnight, stored as To = 24 hours (one day, zero hours), is
            // therefore written as "00:00".
            CreateMap<Ixdalin.MessageBroker.Contracts.Payloads.ScheduleTimePeriod, Contracts.ScheduleTimePeriod>()
                .ForMember(d => d.From, opt => opt.MapFrom(s => $"{s.From:hh\\:mm}"))
                .ForMember(d => d.To, opt => opt.MapFrom(s => $"{s.To:hh\\:mm}"))
                .ReverseMap()
                .ForMember(d => d.To, opt => opt.MapFrom((s, d) =>
                {
                    // TimeSpan.Parse throws if the client sends text that is not a valid time.
                    var timeSpan = TimeSpan.Parse(s.To);

                    // Turns "00:00" in To back into 24 hours, so a period ending at midnight
                    // survives the round trip. From gets no such rule, so "00:00" there stays
                    // zero.
                    return timeSpan == TimeSpan.Zero
                        ? TimeSpan.FromHours(24)
                        : timeSpan;
                }));

            // Integer durations are counted in seconds; for example, 90 becomes 1 minute 30
            // seconds.
            CreateMap<int, TimeSpan>()
                .ConvertUsing(src => TimeSpan.FromSeconds(src));

            // The cast truncates, so 1.9 seconds becomes 1.
            CreateMap<TimeSpan, int>()
                .ConvertUsing(src => (int)src.TotalSeconds);

            // The contract keeps card settings in a nested CardTechnologyDetails object, while the
            // payload site holds them as flat fields. Each flat field is filled from the matching
            // nested value.
            CreateMap<Contracts.Site, Ixdalin.MessageBroker.Contracts.Payloads.Site>()
                .ForMember(dest => dest.CardTechnologyType, 
                    opt => opt.MapFrom(src => src.CardTechnologyDetails.Type))
                .ForMember(dest => dest.DataFileSize,
                    opt => opt.MapFrom(src => src.CardTechnologyDetails.DataFileSize))
                .ForMember(dest => dest.ApplicationId,
                    opt => opt.MapFrom(src => src.CardTechnologyDetails.ApplicationId))
                .ForMember(dest => dest.Key,
                    opt => opt.MapFrom(src => src.CardTechnologyDetails.Key))
                .ForMember(dest => dest.StampLength,
                    opt => opt.MapFrom(src => src.CardTechnologyDetails.StampLength))
                .ForMember(dest => dest.Stamp,
                    opt => opt.MapFrom(src => src.CardTechnologyDetails.Stamp))
                .ReverseMap();

            // ImportError and license values have no ReverseMap, so they can only be converted
            // toward the contract.
            CreateMap<Ixdalin.MessageBroker.Contracts.Payloads.ImportError, Contracts.ImportError>();
            CreateMap<OssSoLicenseValues, Contracts.LicenseValues>();
            CreateMap<Ixdalin.MessageBroker.Contracts.Payloads.OssSoCard, Contracts.Card>().ReverseMap();
        }
    }
}
