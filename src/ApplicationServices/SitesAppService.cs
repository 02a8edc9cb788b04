/*
 * Serves site lookups, adds, updates and deletes by sending MassTransit request messages, with one
 * request client per message contract. AutoMapper converts between the local Site model and the
 * broker payload Site. Both reads use the same request type, and its nullable Id separates the
 * list call from the by-id call. Add, update and delete accept either a modified-site reply or an
 * error reply. An error reply becomes a DomainException; otherwise the site in the reply is mapped
 * back and returned. The nested private classes are the concrete messages sent for each contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MassTransit;
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Sites;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Exceptions;
using Payloads = Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    public class SitesAppService : ISitesAppService
    {
        private readonly IMapper _mapper;
        private readonly IRequestClient<ISitesRequest> _getRequestClient;
        private readonly IRequestClient<IAddSiteRequest> _addRequestClient;
        private readonly IRequestClient<IUpdateSiteRequest> _updateRequestClient;
        private readonly IRequestClient<IDeleteSiteRequest> _deleteRequestClient;

        /// <summary>
        /// All five dependencies are required, so a null argument fails construction with
        /// ArgumentNullException instead of failing later inside a call.
        /// </summary>
        public SitesAppService(IMapper mapper,
            IRequestClient<ISitesRequest> getRequestClient,
            IRequestClient<IAddSiteRequest> addRequestClient,
            IRequestClient<IUpdateSiteRequest> updateRequestClient,
            IRequestClient<IDeleteSiteRequest> deleteRequestClient)
        {
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _getRequestClient = getRequestClient ?? throw new ArgumentNullException(nameof(getRequestClient));
            _addRequestClient = addRequestClient ?? throw new ArgumentNullException(nameof(addRequestClient));
            _updateRequestClient = updateRequestClient ?? throw new ArgumentNullException(nameof(updateRequestClient));
            _deleteRequestClient = deleteRequestClient ?? throw new ArgumentNullException(nameof(deleteRequestClient));
        }

        public async Task<IReadOnlyList<Site>> GetSitesAsync(CancellationToken cancellationToken)
        {
            // A null Id is sent here, while GetSiteByIdAsync sends its id through the same request
            // client.
            var getSitesRequest = new SitesRequest(null);
            var response = await _getRequestClient.GetResponse<ISitesResponse>(getSitesRequest, cancellationToken);

            // A missing response, message or site list, or an empty list, yields an empty array
            // rather than null, so callers can enumerate the result without checking.
            var sites = response?.Message?.Sites;
            return sites == null || sites.Count == 0
                ? Array.Empty<Site>()
                : sites.Select(x => _mapper.Map<Site>(x)).ToList();
        }

        public async Task<Site> GetSiteByIdAsync(Guid id, CancellationToken cancellationToken)
        {
            var getSitesRequest = new SitesRequest(id);
            var response = await _getRequestClient.GetResponse<ISitesResponse>(getSitesRequest, cancellationToken);
            var apiSites = response?.Message?.Sites;

            // Only the first returned site is mapped even if the reply lists several, and a null
            // or empty list throws KeyNotFoundException naming the requested id.
            return apiSites != null && apiSites.Count > 0 ? _mapper.Map<Site>(apiSites.First())
                : throw new KeyNotFoundException($"There is no site for id {id}");
        }

        public async Task<Site> AddSiteAsync(Site site, CancellationToken cancellationToken)
        {
            if (site == null) throw new ArgumentNullException(nameof(site));

            var mappedSiteRequest = _mapper.Map<Payloads.Site>(site);
            var requestMessage = new AddSiteRequest(mappedSiteRequest);

            // The two type arguments let the responder answer with either a modified-site reply or
            // an error reply.
            var requestTask = _addRequestClient.GetResponse<ISiteModifiedResponse, IErrorResponse>(requestMessage, cancellationToken);

            // The awaited Response deconstructs into one task per reply type, and only the task
            // for the type actually received completes successfully. The error task is therefore
            // checked first, and the modified-site task is awaited only when no error arrived.
            var (response, validationFailedResponse) = await requestTask;
            if (validationFailedResponse.IsCompletedSuccessfully)
            {
                var validationError = await validationFailedResponse;
                throw new DomainException(validationError.Message);
            }

            var modifiedSiteResponse = await response;
            return _mapper.Map<Site>(modifiedSiteResponse.Message.Site);
        }

        public async Task<Site> UpdateSiteAsync(Guid id, Site site, CancellationToken cancellationToken)
        {
            if (site == null) throw new ArgumentNullException(nameof(site));
            
            // The id argument overwrites any Id already on the caller's Site object, which is
            // changed in place. This must happen before mapping so that the outgoing payload
            // carries it.
            site.Id = id;

            var mappedSiteRequest = _mapper.Map<Payloads.Site>(site);
            var requestMessage = new UpdateSiteRequest(mappedSiteRequest);

            var requestTask = _updateRequestClient.GetResponse<ISiteModifiedResponse, IErrorResponse>(requestMessage, cancellationToken);

            // Same reply handling as AddSiteAsync: an error reply throws DomainException, and
            // otherwise the returned site is mapped back.
            var (response, validationFailedResponse) = await requestTask;
            if (validationFailedResponse.IsCompletedSuccessfully)
            {
                var validationError = await validationFailedResponse;
                throw new DomainException(validationError.Message);
            }

            var modifiedSiteResponse = await response;
            return _mapper.Map<Site>(modifiedSiteResponse.Message.Site);
        }

        public async Task<Site> DeleteSiteAsync(Guid siteId, CancellationToken cancellationToken)
        {
            var requestTask =
                _deleteRequestClient.GetResponse<ISiteModifiedResponse, IErrorResponse>(new DeleteSiteRequest(siteId), cancellationToken);

            var (response, validationFailedResponse) = await requestTask;
            if (validationFailedResponse.IsCompletedSuccessfully)
            {
                var validationError = await validationFailedResponse;
                throw new DomainException(validationError.Message);
            }

            // The site carried in the modified-site reply is what the caller receives.
            var modifiedSiteResponse = await response;
            return _mapper.Map<Site>(modifiedSiteResponse.Message.Site);
        }

        /// <summary>
        /// A null Id is accepted and passed through unchanged.
        /// </summary>
        private class SitesRequest : ISitesRequest
        {
            public SitesRequest(Guid? id)
            {
                Id = id;
            }

            public Guid? Id { get; }
        }

        /// <summary>
        /// The add and update messages reject a null payload at construction, so a null mapping
        /// result fails here before any request is sent.
        /// </summary>
        private class AddSiteRequest : IAddSiteRequest
        {
            public AddSiteRequest(Payloads.Site site)
            {
                Site = site ?? throw new ArgumentNullException(nameof(site));
            }

            public Payloads.Site Site { get; }
        }

        private class UpdateSiteRequest : IUpdateSiteRequest
        {
            public UpdateSiteRequest(Payloads.Site site)
            {
                Site = site ?? throw new ArgumentNullException(nameof(site));
            }

            public Payloads.Site Site { get; }
        }

        private class DeleteSiteRequest : IDeleteSiteRequest
        {
            public DeleteSiteRequest(Guid id)
            {
                Id = id;
            }

            public Guid Id { get; }
        }
    }
}
