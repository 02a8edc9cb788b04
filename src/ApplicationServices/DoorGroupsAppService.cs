/*
 * Carries out door group reads, adds, updates and deletes by sending request messages through
 * MassTransit request clients and mapping each reply to the contract model with AutoMapper. Each
 * public method builds one of the nested private request classes, sends it through the client for
 * that message type and awaits the reply before mapping it. Reads expect a single reply type. Add,
 * update and delete accept either a modified-group reply or an error reply, and turn an error
 * reply into a DomainException. The class keeps no state beyond the mapper and clients supplied to
 * its constructor.
 */
using AutoMapper;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.DoorGroups;
using Ixdalin.OSSSO.Configurator.Exceptions;
using MassTransit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    public class DoorGroupsAppService : IDoorGroupsAppService
    {
        private readonly IMapper _mapper;
        /// <summary>
        /// Both the list read and the lookup by id go through this one client and differ only in
        /// the id they put in the request.
        /// </summary>
        private readonly IRequestClient<IDoorGroupsRequest> _getRequestClient;
        private readonly IRequestClient<IAddDoorGroupRequest> _addRequestClient;
        private readonly IRequestClient<IUpdateDoorGroupRequest> _updateRequestClient;
        private readonly IRequestClient<IDeleteDoorGroupRequest> _deleteRequestClient;

        public DoorGroupsAppService(IMapper mapper,
            IRequestClient<IDoorGroupsRequest> getRequestClient,
            IRequestClient<IAddDoorGroupRequest> addRequestClient,
           IRequestClient<IUpdateDoorGroupRequest> updateRequestClient,
            IRequestClient<IDeleteDoorGroupRequest> deleteRequestClient)
        {
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _getRequestClient = getRequestClient ?? throw new ArgumentNullException(nameof(getRequestClient));
            _addRequestClient = addRequestClient ?? throw new ArgumentNullException(nameof(addRequestClient));
            _updateRequestClient = updateRequestClient ?? throw new ArgumentNullException(nameof(updateRequestClient));
            _deleteRequestClient = deleteRequestClient ?? throw new ArgumentNullException(nameof(deleteRequestClient));
        }

        public async Task<IReadOnlyList<Contracts.DoorGroup>> GetDoorGroupsAsync(
            CancellationToken cancellationToken)
        {
            // The request carries a null id, unlike GetDoorGroupByIdAsync, which passes the id it
            // is given.
            var response = await _getRequestClient.GetResponse<IDoorGroupsResponse>(
                new DoorGroupsRequest(null),
                cancellationToken);
            var result = response?.Message?.DoorGroups;

            // A missing response, message or list, or an empty list, all give an empty array, so
            // callers never receive null.
            if (result == null || result.Count == 0)
            {
                return Array.Empty<Contracts.DoorGroup>();
            }

            return result.Select(x => _mapper.Map<Contracts.DoorGroup>(x)).ToList();
        }

        public async Task<Contracts.DoorGroup> GetDoorGroupByIdAsync(
           Guid id,
           CancellationToken cancellationToken)
        {
            var response = await _getRequestClient.GetResponse<IDoorGroupsResponse>(
                new DoorGroupsRequest(id),
                cancellationToken);
            var result = response?.Message?.DoorGroups;

            // Only the first entry of the reply is mapped, so any further entries are dropped.
            if (result != null && result.Count>0)
            {
                return _mapper.Map<Contracts.DoorGroup>(result.First());
            }

            // A missing or empty reply is treated as "not found", and the requested id goes into
            // the message.
            throw new KeyNotFoundException($"There is no door group for id {id}");
        }
        public async Task<Contracts.DoorGroup> AddDoorGroupAsync(
            Contracts.DoorGroup doorGroup,
            CancellationToken cancellationToken)
        {
            if (doorGroup == null)
            {
                throw new ArgumentNullException(nameof(doorGroup));
            }

            // The contract model is converted to the unqualified DoorGroup type that the request
            // message holds, which is a different type from Contracts.DoorGroup.
            var mapped = _mapper.Map<DoorGroup>(doorGroup);
            var request = new AddDoorGroupRequest(mapped);

            // The awaited call returns once one of the two reply types arrives. The task for the
            // type that arrived completes successfully, so testing the error task alone decides
            // which branch runs.
            var (successfulResponse, errorResponse) = await _addRequestClient.GetResponse<IDoorGroupModifiedResponse, IErrorResponse>(request, cancellationToken);

            if (errorResponse.IsCompletedSuccessfully)
            {
                var error = await errorResponse;

                // The error reply's message text is passed on, so callers see the text the
                // responder sent.
                throw new DomainException(error.Message);
            }
            else
            {
                // This branch runs whenever no error reply completed successfully, and the group
                // it returns comes from the reply, not from the input.
                var success = await successfulResponse;
                return _mapper.Map<Contracts.DoorGroup>(success.Message.DoorGroup);
            }

        }

        public async Task<Contracts.DoorGroup> UpdateDoorGroupAsync(
            Guid id,
            Contracts.DoorGroup doorGroup,
            CancellationToken cancellationToken)
        {
            if (doorGroup == null)
            {
                throw new ArgumentNullException(nameof(doorGroup));
            }

            var mapped = _mapper.Map<DoorGroup>(doorGroup);
            // The id argument overwrites whatever Id the mapped body held, so the id given
            // separately decides which group is updated.
            mapped.Id = id;
            var request = new UpdateDoorGroupRequest(mapped);

            var (successfulResponse, errorResponse) = await _updateRequestClient.GetResponse<IDoorGroupModifiedResponse, IErrorResponse>(request, cancellationToken);

            if (errorResponse.IsCompletedSuccessfully)
            {
                var error = await errorResponse;

                throw new DomainException(error.Message);
            }
            else
            {
                var success = await successfulResponse;
                return _mapper.Map<Contracts.DoorGroup>(success.Message.DoorGroup);
            }


        }

        public async Task<Contracts.DoorGroup> DeleteDoorGroupAsync(
            Guid doorGroupId,
            CancellationToken cancellationToken)
        {
            // Only the id is sent, yet the reply is mapped back to a full door group in the same
            // way as add and update.
            var request = new DeleteDoorGroupRequest(doorGroupId);

            var (successfulResponse, errorResponse) = await _deleteRequestClient.GetResponse<IDoorGroupModifiedResponse, IErrorResponse>(request, cancellationToken);

            if (errorResponse.IsCompletedSuccessfully)
            {
                var error = await errorResponse;

                throw new DomainException(error.Message);
            }
            else
            {
                var success = await successfulResponse;
                return _mapper.Map<Contracts.DoorGroup>(success.Message.DoorGroup);
            }


        }

        /// <summary>
        /// Each nested class implements one request interface and sets its properties only in its
        /// constructor, so a message cannot change after it is built.
        /// </summary>
        private class DoorGroupsRequest : IDoorGroupsRequest
        {
            public DoorGroupsRequest(Guid? id)
            {
                Id = id;
            }

            public Guid? Id { get; }
        }

        private class AddDoorGroupRequest : IAddDoorGroupRequest
        {
            public AddDoorGroupRequest(DoorGroup doorGroup)
            {
                // Add and update requests reject a null payload at construction, before anything
                // is sent.
                DoorGroup = doorGroup ?? throw new ArgumentNullException(nameof(doorGroup));
            }

            public DoorGroup DoorGroup { get; }
        }

        private class UpdateDoorGroupRequest : IUpdateDoorGroupRequest
        {
            public UpdateDoorGroupRequest(DoorGroup doorGroup)
            {
                DoorGroup = doorGroup ?? throw new ArgumentNullException(nameof(doorGroup));
            }

            public DoorGroup DoorGroup { get; }
        }

        private class DeleteDoorGroupRequest : IDeleteDoorGroupRequest
        {
            /// <summary>
            /// A Guid cannot be null, so an empty Guid would still be sent here without a check.
            /// </summary>
            public DeleteDoorGroupRequest(Guid id)
            {
                Id = id;
            }

            public Guid Id { get; }
        }
    }
}
