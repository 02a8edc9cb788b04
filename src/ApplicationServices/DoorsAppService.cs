/*
 * Exposes door list, lookup, add, update and delete by sending request messages through
 * MassTransit request clients and mapping replies between the local Door contract and the broker
 * payload Door with AutoMapper. Both reads share one request type, whose optional Id picks the
 * whole list or a single door. Writes await either a modified-door reply, which is mapped back to
 * a Door, or an error reply, which is rethrown as DomainException. The nested private classes are
 * the concrete message bodies for the broker request interfaces.
 */
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Doors;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Exceptions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using MassTransitContracts = Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    public class DoorsAppService : IDoorsAppService
    {
        private readonly AutoMapper.IMapper _mapper;
        /// <summary>
        /// Serves both GetDoorsAsync and GetDoorByIdAsync; the Id on the request is the only
        /// difference between the two queries.
        /// </summary>
        private readonly MassTransit.IRequestClient<IDoorsRequest> _getRequestClient;
        private readonly MassTransit.IRequestClient<IAddDoorRequest> _addRequestClient;
        private readonly MassTransit.IRequestClient<IUpdateDoorRequest> _updateRequestClient;
        private readonly MassTransit.IRequestClient<IDeleteDoorRequest> _deleteRequestClient;


        public DoorsAppService(
            AutoMapper.IMapper mapper,
            MassTransit.IRequestClient<IDoorsRequest> getRequestClient,
            MassTransit.IRequestClient<IAddDoorRequest> addRequestClient,
            MassTransit.IRequestClient<IUpdateDoorRequest> updateRequestClient,
            MassTransit.IRequestClient<IDeleteDoorRequest> deleteRequestClient
            )
        {
            // Every dependency is required, so a missing registration fails when the service is
            // constructed rather than on the first call.
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _getRequestClient = getRequestClient ?? throw new ArgumentNullException(nameof(getRequestClient));
            _addRequestClient = addRequestClient ?? throw new ArgumentNullException(nameof(addRequestClient));
            _updateRequestClient = updateRequestClient ?? throw new ArgumentNullException(nameof(updateRequestClient));
            _deleteRequestClient = deleteRequestClient ?? throw new ArgumentNullException(nameof(deleteRequestClient));
        }


        public async Task<IReadOnlyList<Door>> GetDoorsAsync(CancellationToken cancellationToken)
        {
            // default for Guid? is null, so this request carries no Id, in contrast to the lookup
            // below that sends one.
            var responseWithContent = await _getRequestClient.GetResponse<IDoorsResponse>(new DoorsRequest(default), cancellationToken);

            var content = responseWithContent?.Message?.Doors;
            // A null response, null message, or null or empty Doors collection all yield an empty
            // array, so callers never get null.
            if (content == null || content.Count == 0)
            {
                return Array.Empty<Door>();
            }

            // Each payload door is mapped on its own, and ToList runs the mapping once, before the
            // method returns.
            return content.Select(x => _mapper.Map<Door>(x)).ToList();
        }

        public async Task<Door> GetDoorByIdAsync(Guid id, CancellationToken cancellationToken)
        {
            var responseWithContent = await _getRequestClient.GetResponse<IDoorsResponse>(new DoorsRequest(id), cancellationToken);

            var content = responseWithContent?.Message?.Doors;
            // Only the first entry is used even if the reply holds several; a missing or empty
            // list becomes KeyNotFoundException naming the id.
            return content != null && content.Count != 0
                ? _mapper.Map<Door>(content.First())
                : throw new KeyNotFoundException($"There is no door for id {id}");
        }

        public async Task<Door> AddDoorAsync(Door door, CancellationToken cancellationToken)
        {
            if (door == null)
            {
                throw new ArgumentNullException(nameof(door));
            }

            var domainModel = _mapper.Map<MassTransitContracts.Door>(door);
            var request = new AddDoorRequest(domainModel);

            // The reply is split into two tasks, one per expected message type; only the task
            // matching the reply that actually arrived completes successfully, which is what the
            // branch below tests.
            var (successfulResponse, errorResponse) = await _addRequestClient.GetResponse<IDoorModifiedResponse, IErrorResponse>(request, cancellationToken);
            if (errorResponse.IsCompletedSuccessfully)
            {
                var error = await errorResponse;
                // Only the error text is carried over into the DomainException.
                throw new DomainException(error.Message);
            }
            else
            {
                var success = await successfulResponse;
                // The result is built from the door in the reply, not from the door passed in.
                return _mapper.Map<Door>(success.Message.Door);
            }
        }

        public async Task<Door> UpdateDoorAsync(Guid id, Door door, CancellationToken cancellationToken)
        {
            if (door == null)
            {
                throw new ArgumentNullException(nameof(door));
            }

            // The id argument overwrites door.Id before mapping, so it wins over any Id in the
            // body, and the caller's object is changed as well.
            door.Id = id;
            var domainModel = _mapper.Map<MassTransitContracts.Door>(door);
            var request = new UpdateDoorRequest(domainModel);

            var (successfulResponse, errorResponse) = await _updateRequestClient.GetResponse<IDoorModifiedResponse, IErrorResponse>(request, cancellationToken);
            if (errorResponse.IsCompletedSuccessfully)
            {
                var error = await errorResponse;
                throw new DomainException(error.Message);
            }
            else
            {
                var success = await successfulResponse;
                return _mapper.Map<Door>(success.Message.Door);
            }
        }

        /// <summary>
        /// Only the id is sent; the returned Door comes from the modified-door reply, with the same
        /// error handling as add and update.
        /// </summary>
        public async Task<Door> DeleteDoorAsync(Guid doorId, CancellationToken cancellationToken)
        {
            var request = new DeleteDoorRequest(doorId);
            var (successfulResponse, errorResponse) = await _deleteRequestClient.GetResponse<IDoorModifiedResponse, IErrorResponse>(request, cancellationToken);
            if (errorResponse.IsCompletedSuccessfully)
            {
                var error = await errorResponse;
                throw new DomainException(error.Message);
            }
            else
            {
                var success = await successfulResponse;
                return _mapper.Map<Door>(success.Message.Door);
            }
        }

        // ReSharper disable MemberCanBePrivate.Global
        // ReSharper disable UnusedAutoPropertyAccessor.Local

        private class DoorsRequest : IDoorsRequest
        {
            /// <summary>
            /// GetDoorsAsync passes null here and GetDoorByIdAsync passes a concrete id.
            /// </summary>
            public DoorsRequest(Guid? id)
            {
                Id = id;
            }

            public Guid? Id { get; }
        }

        private class AddDoorRequest : IAddDoorRequest
        {
            public AddDoorRequest(MassTransitContracts.Door door)
            {
                // This guards the mapped payload, which the earlier null check on the unmapped
                // door does not cover.
                Door = door ?? throw new ArgumentNullException(nameof(door));
            }


            public MassTransitContracts.Door Door { get; }
        }

        private class UpdateDoorRequest : IUpdateDoorRequest
        {
            public UpdateDoorRequest(MassTransitContracts.Door door)
            {
                Door = door ?? throw new ArgumentNullException(nameof(door));
            }

            public MassTransitContracts.Door Door { get; }
        }

        private class DeleteDoorRequest : IDeleteDoorRequest
        {
            public DeleteDoorRequest(Guid id)
            {
                Id = id;
            }

            public Guid Id { get; }
        }
    }
}
