/*
 * Wraps MassTransit request/response calls for updater records. Each public method builds a
 * private request message, sends it through its own request client and awaits a typed reply.
 * AutoMapper converts between the broker payload and the configurator's Updater contract in both
 * directions. Reads go through the get client: listing sends a request with no ids, while lookup
 * by id goes through the private overload with a one-element id list. Add, update and delete all
 * await the same modified-response shape and map its single updater back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MassTransit;
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Updaters;
using Payloads = Ixdalin.MessageBroker.Contracts.Payloads;
using Updater = Ixdalin.OSSSO.Configurator.Contracts.Updater;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    public class UpdatersAppService : IUpdatersAppService
    {
        private readonly IRequestClient<IGetUpdaterRequest> _getUpdaterRequestClient;
        private readonly IRequestClient<IAddUpdaterRequest> _addUpdaterRequestClient;
        private readonly IRequestClient<IUpdateUpdaterRequest> _updateUpdaterRequestClient;
        private readonly IRequestClient<IDeleteUpdaterRequest> _deleteUpdaterRequestClient;
        private readonly IMapper _mapper;

        public UpdatersAppService(IRequestClient<IGetUpdaterRequest> getUpdaterRequestClient,
            IRequestClient<IAddUpdaterRequest> addUpdaterRequestClient,
            IRequestClient<IUpdateUpdaterRequest> updateUpdaterRequestClient,
            IRequestClient<IDeleteUpdaterRequest> deleteUpdaterRequestClient,
            IMapper mapper)
        {
            // Each dependency is checked here, so a missing registration fails at construction
            // rather than on the first request.
            _getUpdaterRequestClient = getUpdaterRequestClient ?? throw new ArgumentNullException(nameof(getUpdaterRequestClient));
            _addUpdaterRequestClient = addUpdaterRequestClient ?? throw new ArgumentNullException(nameof(addUpdaterRequestClient));
            _updateUpdaterRequestClient = updateUpdaterRequestClient ?? throw new ArgumentNullException(nameof(updateUpdaterRequestClient));
            _deleteUpdaterRequestClient = deleteUpdaterRequestClient ?? throw new ArgumentNullException(nameof(deleteUpdaterRequestClient));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<IReadOnlyList<Updater>> GetUpdatersAsync(CancellationToken cancellationToken)
        {
            var getUpdaterRequest = new GetUpdaterRequest();
            // GetResponse waits for the reply, and cancelling the token ends that wait by throwing
            // rather than by returning a null response.
            var response = await _getUpdaterRequestClient.GetResponse<IGetUpdaterResponse>(getUpdaterRequest, cancellationToken);

            // Null-conditional access lets a missing message or list fall through to the empty
            // result instead of throwing.
            var updaters = response?.Message?.Updaters;
            if (updaters is not null && updaters.Count > 0)
            {
                return updaters.Select(updater => _mapper.Map<Payloads.Updater, Updater>(updater)).ToList();
            }

            // Absent and empty lists both give the shared empty array, so callers of either
            // listing never receive null.
            return Array.Empty<Updater>();
        }

        public async Task<Updater> GetUpdaterByIdAsync(int updaterId, CancellationToken cancellationToken)
        {
            // For example, id 7 becomes a request with Ids [7], and the reply may still carry zero
            // or several updaters.
            var updaters = await GetUpdatersAsync(new List<int> { updaterId }, cancellationToken);

            // Returns null when the reply held no updater; if several came back, only the first is
            // kept.
            return updaters.FirstOrDefault();
        }

        public async Task<Updater> AddUpdaterAsync(Updater updater, CancellationToken cancellationToken)
        {
            if (updater is null)
            {
                throw new ArgumentNullException(nameof(updater));
            }

            // The contract object is mapped to the broker payload before sending, and the reply's
            // payload is mapped back on return.
            var addUpdaterRequest = new AddUpdaterRequest
                { Updater = _mapper.Map<Payloads.Updater>(updater) };
            
            var response = await _addUpdaterRequestClient.GetResponse<IUpdaterModifiedResponse>(addUpdaterRequest, cancellationToken);

            // A null response, message or updater passes null straight into the mapper.
            return _mapper.Map<Updater>(response?.Message?.Updater);
        }

        public async Task<Updater> UpdateUpdaterAsync(Updater updater, CancellationToken cancellationToken)
        {
            if (updater is null)
            {
                throw new ArgumentNullException(nameof(updater));
            }

            var updateUpdaterRequest = new UpdateUpdaterRequest
                { Updater = _mapper.Map<Payloads.Updater>(updater) };
            
            // Uses the same reply type as add and delete, so each returns the updater as the
            // responder reports it.
            var response = await _updateUpdaterRequestClient.GetResponse<IUpdaterModifiedResponse>(updateUpdaterRequest, cancellationToken);

            return _mapper.Map<Updater>(response?.Message?.Updater);
        }

        public async Task<Updater> DeleteUpdaterAsync(int updaterId, CancellationToken cancellationToken)
        {
            // Only the id is sent, and the method does no lookup beforehand.
            var deleteUpdaterRequest = new DeleteUpdaterRequest { Id = updaterId };

            var response = await _deleteUpdaterRequestClient.GetResponse<IUpdaterModifiedResponse>(deleteUpdaterRequest, cancellationToken);

            return _mapper.Map<Updater>(response?.Message?.Updater);
        }
        /// <summary>
        /// Differs from the parameterless listing only in passing ids; both handle and map replies
        /// the same way.
        /// </summary>
        private async Task<IReadOnlyList<Updater>> GetUpdatersAsync(IList<int> updaterIds, CancellationToken cancellationToken)
        {
            var getUpdaterRequest = new GetUpdaterRequest(updaterIds);
            var response = await _getUpdaterRequestClient.GetResponse<IGetUpdaterResponse>(getUpdaterRequest, cancellationToken);

            var updaters = response?.Message?.Updaters;
            if (updaters is not null && updaters.Count > 0)
            {
                return updaters.Select(updater => _mapper.Map<Payloads.Updater, Updater>(updater)).ToList();
            }

            return Array.Empty<Updater>();
        }
        
        private class AddUpdaterRequest : IAddUpdaterRequest
        {
            public Payloads.Updater Updater { get; set; }
        }

        private class GetUpdaterRequest : IGetUpdaterRequest
        {
            /// <summary>
            /// The null default leaves Ids unset, which is what the parameterless listing sends.
            /// </summary>
            public GetUpdaterRequest(IList<int> updaterIds = null)
            {
                Ids = updaterIds;
            }
            public IList<int> Ids { get; set; }
        }
        
        private class UpdateUpdaterRequest: IUpdateUpdaterRequest
        {
            public Payloads.Updater Updater { get; set; }
        }
        
        private class DeleteUpdaterRequest: IDeleteUpdaterRequest
        {
            public int Id { get; set; }
        }
    }
}
