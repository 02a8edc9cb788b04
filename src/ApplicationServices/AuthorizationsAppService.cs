/*
 * Exposes create, read, update and delete operations on authorizations by sending request messages
 * over MassTransit request clients, one client per kind of message. Replies are mapped with
 * AutoMapper between the broker payload type OssSoAuthorization and the Authorization contract.
 * The by-id read and each write accept either a success reply or an IErrorResponse, and an error
 * reply becomes a DomainException. The private nested classes are the message bodies sent to the
 * responder, and the service keeps no state beyond the injected mapper and clients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Authorizations;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Exceptions;
using MassTransit;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    public class AuthorizationsAppService : IAuthorizationsAppService
    {
        private readonly IMapper _mapper;
        /// <summary>
        /// _getRequestClient serves both the list read and the by-id read; the two differ only in
        /// the Id carried by AuthorizationsRequest.
        /// </summary>
        private readonly IRequestClient<IAuthorizationsRequest> _getRequestClient;
        private readonly IRequestClient<IAddAuthorizationRequest> _addRequestClient;
        private readonly IRequestClient<IUpdateAuthorizationRequest> _updateRequestClient;
        private readonly IRequestClient<IDeleteAuthorizationRequest> _deleteRequestClient;

        public AuthorizationsAppService(IMapper mapper,
                                        IRequestClient<IAuthorizationsRequest> getRequestClient,
                                        IRequestClient<IAddAuthorizationRequest> addRequestClient,
                                        IRequestClient<IUpdateAuthorizationRequest> updateRequestClient,
                                        IRequestClient<IDeleteAuthorizationRequest> deleteRequestClient)
        {
            // Every dependency is checked here so the methods below can use the fields without
            // null checks.
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _getRequestClient = getRequestClient ?? throw new ArgumentNullException(nameof(getRequestClient));
            _addRequestClient = addRequestClient ?? throw new ArgumentNullException(nameof(addRequestClient));
            _updateRequestClient = updateRequestClient ?? throw new ArgumentNullException(nameof(updateRequestClient));
            _deleteRequestClient = deleteRequestClient ?? throw new ArgumentNullException(nameof(deleteRequestClient));
        }

        public async Task<IReadOnlyList<Authorization>> GetAuthorizationsAsync(CancellationToken cancellationToken)
        {
            // Sends a request with a null Id and waits for the success reply type alone; unlike
            // the other methods, no IErrorResponse type is passed to GetResponse here.
            var response = await _getRequestClient.GetResponse<IAuthorizationsResponse>(new AuthorizationsRequest(null), cancellationToken);

            var payload = response?.Message?.Authorizations;

            // A missing message or an empty list returns an empty array without calling the
            // mapper, so callers get an empty list rather than null in these cases.
            if (payload == null || payload.Count == 0)
            {
                return Array.Empty<Authorization>();
            }

            return _mapper.Map<IReadOnlyList<Authorization>>(payload);
        }

        /// <summary>
        /// Returns only the first authorization in the reply for the given id; the reply is a list,
        /// so any further entries are ignored.
        /// </summary>
        public async Task<Authorization> GetAuthorizationByIdAsync(Guid id, CancellationToken cancellationToken)
        {
            (Task<Response<IAuthorizationsResponse>> response, Task<Response<IErrorResponse>> error) = await _getRequestClient
                .GetResponse<IAuthorizationsResponse, IErrorResponse>(new AuthorizationsRequest(id), cancellationToken);

            // GetResponse with two response types returns one task per type, and only the task for
            // the reply that actually arrived completes successfully, so testing the error task
            // first decides which reply came back.
            if (error.IsCompletedSuccessfully)
            {
                Response<IErrorResponse> errorResponse = await error;

                // The whole IErrorResponse message is handed to DomainException so the responder's
                // error details reach the caller.
                throw new DomainException(errorResponse.Message);
            }

            Response<IAuthorizationsResponse> successResponse = await response;

            var payload = successResponse?.Message?.Authorizations;

            if (payload != null && payload.Count != 0)
            {
                return _mapper.Map<Authorization>(payload.First());
            }
            else
            {
                // A success reply with no entries becomes KeyNotFoundException, which keeps not
                // found apart from the DomainException raised for an error reply.
                throw new KeyNotFoundException($"There is no authorization for id {id}");
            }
        }

        public async Task<Authorization> AddAuthorizationAsync(Authorization authorization, CancellationToken cancellationToken)
        {
            if (authorization == null)
            {
                throw new ArgumentNullException(nameof(authorization));
            }

            // The contract model is mapped to the broker payload before sending; the add request
            // constructor rejects a null payload.
            var payload = _mapper.Map<OssSoAuthorization>(authorization);

            var request = new AddAuthorizationRequest(payload);

            (Task<Response<IAuthorizationModifiedResponse>> response, Task<Response<IErrorResponse>> error) = await _addRequestClient.GetResponse<IAuthorizationModifiedResponse, IErrorResponse>(request, cancellationToken);

            if (error.IsCompletedSuccessfully)
            {
                Response<IErrorResponse> errorResponse = await error;

                throw new DomainException(errorResponse.Message);
            }

            Response<IAuthorizationModifiedResponse> successResponse = await response;

            // The reply carries the authorization returned by the responder, which is mapped back
            // so the caller sees those values rather than its own input.
            return _mapper.Map<Authorization>(successResponse.Message.Authorization);
        }

        public async Task<Authorization> UpdateAuthorizationAsync(Guid id, Authorization authorization, CancellationToken cancellationToken)
        {
            if (authorization == null)
            {
                throw new ArgumentNullException(nameof(authorization));
            }

            var payload = _mapper.Map<OssSoAuthorization>(authorization);

            // Set Id property from route here
            payload.Id = id;

            // Because the id is written after mapping, it overrides any Id the mapped body
            // carried; a body holding one id sent with a different route id updates the route's
            // id.
            var request = new UpdateAuthorizationRequest(payload);

            (Task<Response<IAuthorizationModifiedResponse>> response, Task<Response<IErrorResponse>> error) = await _updateRequestClient.GetResponse<IAuthorizationModifiedResponse, IErrorResponse>(request, cancellationToken);

            if (error.IsCompletedSuccessfully)
            {
                Response<IErrorResponse> errorResponse = await error;

                throw new DomainException(errorResponse.Message);
            }

            Response<IAuthorizationModifiedResponse> successResponse = await response;

            return _mapper.Map<Authorization>(successResponse.Message.Authorization);
        }

        /// <summary>
        /// Deletion sends only the id; the Authorization in the reply is mapped and returned as the
        /// result.
        /// </summary>
        public async Task<Authorization> DeleteAuthorizationAsync(Guid id, CancellationToken cancellationToken)
        {
            (Task<Response<IAuthorizationModifiedResponse>> response, Task<Response<IErrorResponse>> error) = await _deleteRequestClient.GetResponse<IAuthorizationModifiedResponse, IErrorResponse>(new DeleteAuthorizationRequest(id), cancellationToken);

            if (error.IsCompletedSuccessfully)
            {
                Response<IErrorResponse> errorResponse = await error;

                throw new DomainException(errorResponse.Message);
            }

            Response<IAuthorizationModifiedResponse> successResponse = await response;

            return _mapper.Map<Authorization>(successResponse.Message.Authorization);
        }

        /// <summary>
        /// Body for both reads: GetAuthorizationsAsync sends a null Id and
        /// GetAuthorizationByIdAsync sends a concrete one.
        /// </summary>
        private class AuthorizationsRequest : IAuthorizationsRequest
        {
            public AuthorizationsRequest(Guid? id)
            {
                Id = id;
            }

            public Guid? Id { get; }
        }

        /// <summary>
        /// Add and update bodies both wrap a non-null OssSoAuthorization; they differ only in the
        /// contract interface, which decides the request client and message type.
        /// </summary>
        private class AddAuthorizationRequest : IAddAuthorizationRequest
        {
            public AddAuthorizationRequest(OssSoAuthorization authorization)
            {
                Authorization = authorization ?? throw new ArgumentNullException(nameof(authorization));
            }

            public OssSoAuthorization Authorization { get; }
        }

        private class UpdateAuthorizationRequest : IUpdateAuthorizationRequest
        {
            public UpdateAuthorizationRequest(OssSoAuthorization authorization)
            {
                Authorization = authorization ?? throw new ArgumentNullException(nameof(authorization));
            }

            public OssSoAuthorization Authorization { get; }
        }

        /// <summary>
        /// The delete body carries only the Guid of the authorization to remove.
        /// </summary>
        private class DeleteAuthorizationRequest : IDeleteAuthorizationRequest
        {
            public DeleteAuthorizationRequest(Guid id)
            {
                Id = id;
            }

            public Guid Id { get; }
        }
    }
}
