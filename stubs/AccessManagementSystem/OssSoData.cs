// Stand-in for the Access Management System (AMS): the in-memory configuration of its OSS-SO service.
using System;
using System.Collections.Generic;
using System.Linq;
using Ixdalin.MessageBroker.Contracts.Payloads;

namespace AccessManagementSystem
{
    /// <summary>The OSS-SO configuration of the stand-in, in memory, and the references between its items.</summary>
    public class OssSoData
    {
        public object Sync { get; } = new object();

        public Dictionary<Guid, Site> Sites { get; } = new Dictionary<Guid, Site>();

        public Dictionary<Guid, Door> Doors { get; } = new Dictionary<Guid, Door>();

        public Dictionary<Guid, DoorGroup> DoorGroups { get; } = new Dictionary<Guid, DoorGroup>();

        public Dictionary<Guid, Schedule> Schedules { get; } = new Dictionary<Guid, Schedule>();

        public Dictionary<Guid, OssSoAuthorization> Authorizations { get; } = new Dictionary<Guid, OssSoAuthorization>();

        public Dictionary<int, Updater> Updaters { get; } = new Dictionary<int, Updater>();

        /// <summary>The first reference of the item to an item that is not there, or null.</summary>
        public string MissingReference(object item)
        {
            return item switch
            {
                Door door => Missing(Sites, "site", door.SiteId),
                DoorGroup group => Missing(Doors, "door", group.DoorIds),
                OssSoAuthorization authorization => new[]
                    {
                        Missing(Doors, "door", authorization.Doors?.Select(d => d.DoorId)),
                        Missing(DoorGroups, "door group", authorization.DoorGroups?.Select(g => g.DoorGroupId)),
                        Missing(Schedules, "schedule", authorization.Doors?.Select(d => d.ScheduleId)),
                        Missing(Schedules, "schedule", authorization.DoorGroups?.Select(g => g.ScheduleId)),
                    }.FirstOrDefault(m => m != null),
                _ => null,
            };
        }

        private static string Missing<T>(Dictionary<Guid, T> table, string name, params Guid[] ids) => Missing(table, name, ids.AsEnumerable());

        private static string Missing<T>(Dictionary<Guid, T> table, string name, IEnumerable<Guid> ids)
        {
            var id = (ids ?? Enumerable.Empty<Guid>()).Where(i => !table.ContainsKey(i)).Select(i => (Guid?)i).FirstOrDefault();
            return id == null ? null : $"There is no {name} with id {id}.";
        }
    }
}
