// Stand-in for the Access Management System (AMS): its OSS-SO service's consumers of the get, add, update and
// delete requests for sites, doors, door groups, schedules, authorizations and updaters.
using System;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Authorizations;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.DoorGroups;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Doors;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Schedules;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Sites;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Updaters;
using MassTransit;

namespace AccessManagementSystem
{
    public class SitesConsumer : TableConsumer<Guid, Site>,
        IConsumer<ISitesRequest>, IConsumer<IAddSiteRequest>, IConsumer<IUpdateSiteRequest>, IConsumer<IDeleteSiteRequest>
    {
        public SitesConsumer(OssSoData data)
            : base(data, data.Sites, s => s.Id, (s, id) => s.Id = id, s => s.Name, Guid.NewGuid)
        {
        }

        public Task Consume(ConsumeContext<ISitesRequest> context) => Get<ISitesResponse>(context, Ids(context.Message.Id), all => new { Sites = all });

        public Task Consume(ConsumeContext<IAddSiteRequest> context) => Add<ISiteModifiedResponse>(context, context.Message.Site, s => new { Site = s });

        public Task Consume(ConsumeContext<IUpdateSiteRequest> context) => Update<ISiteModifiedResponse>(context, context.Message.Site, s => new { Site = s });

        public Task Consume(ConsumeContext<IDeleteSiteRequest> context) => Delete<ISiteModifiedResponse>(context, context.Message.Id, s => new { Site = s });
    }

    public class DoorsConsumer : TableConsumer<Guid, Door>,
        IConsumer<IDoorsRequest>, IConsumer<IAddDoorRequest>, IConsumer<IUpdateDoorRequest>, IConsumer<IDeleteDoorRequest>
    {
        public DoorsConsumer(OssSoData data)
            : base(data, data.Doors, d => d.Id, (d, id) => d.Id = id, d => d.Name, Guid.NewGuid)
        {
        }

        public Task Consume(ConsumeContext<IDoorsRequest> context) => Get<IDoorsResponse>(context, Ids(context.Message.Id), all => new { Doors = all });

        public Task Consume(ConsumeContext<IAddDoorRequest> context) => Add<IDoorModifiedResponse>(context, context.Message.Door, d => new { Door = d });

        public Task Consume(ConsumeContext<IUpdateDoorRequest> context) => Update<IDoorModifiedResponse>(context, context.Message.Door, d => new { Door = d });

        public Task Consume(ConsumeContext<IDeleteDoorRequest> context) => Delete<IDoorModifiedResponse>(context, context.Message.Id, d => new { Door = d });
    }

    public class DoorGroupsConsumer : TableConsumer<Guid, DoorGroup>,
        IConsumer<IDoorGroupsRequest>, IConsumer<IAddDoorGroupRequest>, IConsumer<IUpdateDoorGroupRequest>, IConsumer<IDeleteDoorGroupRequest>
    {
        public DoorGroupsConsumer(OssSoData data)
            : base(data, data.DoorGroups, g => g.Id, (g, id) => g.Id = id, g => g.Name, Guid.NewGuid)
        {
        }

        public Task Consume(ConsumeContext<IDoorGroupsRequest> context) => Get<IDoorGroupsResponse>(context, Ids(context.Message.Id), all => new { DoorGroups = all });

        public Task Consume(ConsumeContext<IAddDoorGroupRequest> context) => Add<IDoorGroupModifiedResponse>(context, context.Message.DoorGroup, g => new { DoorGroup = g });

        public Task Consume(ConsumeContext<IUpdateDoorGroupRequest> context) => Update<IDoorGroupModifiedResponse>(context, context.Message.DoorGroup, g => new { DoorGroup = g });

        public Task Consume(ConsumeContext<IDeleteDoorGroupRequest> context) => Delete<IDoorGroupModifiedResponse>(context, context.Message.Id, g => new { DoorGroup = g });
    }

    public class SchedulesConsumer : TableConsumer<Guid, Schedule>,
        IConsumer<ISchedulesRequest>, IConsumer<IAddScheduleRequest>, IConsumer<IUpdateScheduleRequest>, IConsumer<IDeleteScheduleRequest>
    {
        public SchedulesConsumer(OssSoData data)
            : base(data, data.Schedules, s => s.Id, (s, id) => s.Id = id, s => s.Name, Guid.NewGuid)
        {
        }

        public Task Consume(ConsumeContext<ISchedulesRequest> context) => Get<ISchedulesResponse>(context, Ids(context.Message.Id), all => new { Schedules = all });

        public Task Consume(ConsumeContext<IAddScheduleRequest> context) => Add<IScheduleModifiedResponse>(context, context.Message.Schedule, s => new { Schedule = s });

        public Task Consume(ConsumeContext<IUpdateScheduleRequest> context) => Update<IScheduleModifiedResponse>(context, context.Message.Schedule, s => new { Schedule = s });

        public Task Consume(ConsumeContext<IDeleteScheduleRequest> context) => Delete<IScheduleModifiedResponse>(context, context.Message.Id, s => new { Schedule = s });
    }

    public class AuthorizationsConsumer : TableConsumer<Guid, OssSoAuthorization>,
        IConsumer<IAuthorizationsRequest>, IConsumer<IAddAuthorizationRequest>, IConsumer<IUpdateAuthorizationRequest>, IConsumer<IDeleteAuthorizationRequest>
    {
        public AuthorizationsConsumer(OssSoData data)
            : base(data, data.Authorizations, a => a.Id, (a, id) => a.Id = id, a => a.Name, Guid.NewGuid)
        {
        }

        public Task Consume(ConsumeContext<IAuthorizationsRequest> context) => Get<IAuthorizationsResponse>(context, Ids(context.Message.Id), all => new { Authorizations = all });

        public Task Consume(ConsumeContext<IAddAuthorizationRequest> context) => Add<IAuthorizationModifiedResponse>(context, context.Message.Authorization, a => new { Authorization = a });

        public Task Consume(ConsumeContext<IUpdateAuthorizationRequest> context) => Update<IAuthorizationModifiedResponse>(context, context.Message.Authorization, a => new { Authorization = a });

        public Task Consume(ConsumeContext<IDeleteAuthorizationRequest> context) => Delete<IAuthorizationModifiedResponse>(context, context.Message.Id, a => new { Authorization = a });
    }

    public class UpdatersConsumer : TableConsumer<int, Updater>,
        IConsumer<IGetUpdaterRequest>, IConsumer<IAddUpdaterRequest>, IConsumer<IUpdateUpdaterRequest>, IConsumer<IDeleteUpdaterRequest>
    {
        public UpdatersConsumer(OssSoData data)
            : base(data, data.Updaters, u => u.Id, (u, id) => u.Id = id, u => u.Name, () => data.Updaters.Keys.DefaultIfEmpty().Max() + 1)
        {
        }

        public Task Consume(ConsumeContext<IGetUpdaterRequest> context) => Get<IGetUpdaterResponse>(context, context.Message.Ids, all => new { Updaters = all });

        public Task Consume(ConsumeContext<IAddUpdaterRequest> context) => Add<IUpdaterModifiedResponse>(context, context.Message.Updater, u => new { Updater = u });

        public Task Consume(ConsumeContext<IUpdateUpdaterRequest> context) => Update<IUpdaterModifiedResponse>(context, context.Message.Updater, u => new { Updater = u });

        public Task Consume(ConsumeContext<IDeleteUpdaterRequest> context) => Delete<IUpdaterModifiedResponse>(context, context.Message.Id, u => new { Updater = u });
    }
}
