// Stand-in for the requests, responses, facts and commands of the Ixdalin.MessageBroker.Contracts package,
// which no registry serves: the messages that the configurator and the OSS-SO service exchange on the bus.
using System;
using System.Collections.Generic;
using Ixdalin.MessageBroker.Contracts.Enums;
using Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.MessageBroker.Contracts.RequestResponse
{
    public interface IErrorResponse
    {
        int ErrorCode { get; }
        string ErrorMessage { get; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Sites
{
    public interface ISitesRequest { Guid? Id { get; } }
    public interface ISitesResponse { IList<Site> Sites { get; } }
    public interface IAddSiteRequest { Site Site { get; } }
    public interface IUpdateSiteRequest { Site Site { get; } }
    public interface IDeleteSiteRequest { Guid Id { get; } }
    public interface ISiteModifiedResponse { Site Site { get; } }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Doors
{
    public interface IDoorsRequest { Guid? Id { get; } }
    public interface IDoorsResponse { IList<Door> Doors { get; } }
    public interface IAddDoorRequest { Door Door { get; } }
    public interface IUpdateDoorRequest { Door Door { get; } }
    public interface IDeleteDoorRequest { Guid Id { get; } }
    public interface IDoorModifiedResponse { Door Door { get; } }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.DoorGroups
{
    public interface IDoorGroupsRequest { Guid? Id { get; } }
    public interface IDoorGroupsResponse { IList<DoorGroup> DoorGroups { get; } }
    public interface IAddDoorGroupRequest { DoorGroup DoorGroup { get; } }
    public interface IUpdateDoorGroupRequest { DoorGroup DoorGroup { get; } }
    public interface IDeleteDoorGroupRequest { Guid Id { get; } }
    public interface IDoorGroupModifiedResponse { DoorGroup DoorGroup { get; } }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Schedules
{
    public interface ISchedulesRequest { Guid? Id { get; } }
    public interface ISchedulesResponse { IList<Schedule> Schedules { get; } }
    public interface IAddScheduleRequest { Schedule Schedule { get; } }
    public interface IUpdateScheduleRequest { Schedule Schedule { get; } }
    public interface IDeleteScheduleRequest { Guid Id { get; } }
    public interface IScheduleModifiedResponse { Schedule Schedule { get; } }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Authorizations
{
    public interface IAuthorizationsRequest { Guid? Id { get; } }
    public interface IAuthorizationsResponse { IList<OssSoAuthorization> Authorizations { get; } }
    public interface IAddAuthorizationRequest { OssSoAuthorization Authorization { get; } }
    public interface IUpdateAuthorizationRequest { OssSoAuthorization Authorization { get; } }
    public interface IDeleteAuthorizationRequest { Guid Id { get; } }
    public interface IAuthorizationModifiedResponse { OssSoAuthorization Authorization { get; } }
    public interface IDoorsAndDoorGroupsForAuthorizationsInfoRequest { }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Updaters
{
    public interface IGetUpdaterRequest { IList<int> Ids { get; } }
    public interface IGetUpdaterResponse { IList<Updater> Updaters { get; } }
    public interface IAddUpdaterRequest { Updater Updater { get; } }
    public interface IUpdateUpdaterRequest { Updater Updater { get; } }
    public interface IDeleteUpdaterRequest { int Id { get; } }
    public interface IUpdaterModifiedResponse { Updater Updater { get; } }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Import
{
    public interface IImportRequest { byte[] RawXmlContent { get; } }

    public interface IImportResponse
    {
        IList<ImportError> Errors { get; }
        IList<Door> Doors { get; }
        IList<DoorGroup> DoorGroups { get; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Licenses
{
    public interface IOssSoLicenseRequest { }
    public interface IOssSoLicenseResponse { OssSoLicenseValues LicenseValues { get; } }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.Cards
{
    public interface IOssSoCardsRequest
    {
        string CodeData { get; }
        CardType CardType { get; }
        string DomainId { get; }
    }

    public interface IOssSoCardsResponse { IList<OssSoCard> Cards { get; } }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.CredentialHolders
{
    public interface ICredentialHolderAuthorizationsRequest { }
    public interface IAddCredentialHolderAuthorizationsRequest { }
    public interface IUpdateCredentialHolderAuthorizationsRequest { }
    public interface IDeleteCredentialHolderAuthorizationsRequest { }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.Sites
{
    public interface ISitesInfoRequest { }
}

namespace Ixdalin.MessageBroker.Contracts.Facts.Versions
{
    public interface IVersionFact
    {
        string Id { get; }
        string Name { get; }
        string Description { get; }
        bool IsApi { get; }
        string Version { get; }
        string ProductVersion { get; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.Commands.Versions
{
    public interface ISendVersionCommand { }
}
