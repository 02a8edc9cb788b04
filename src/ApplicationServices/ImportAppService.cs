/*
 * Sends raw XML bytes to a broker import handler and turns its reply into an ImportResult holding
 * import errors, doors and door groups, each list mapped with AutoMapper. An error reply becomes a
 * DomainException, carrying the error text when there is one.
 */
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Import;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Exceptions;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    public class ImportAppService : IImportAppService
    {
        private readonly MassTransit.IRequestClient<IImportRequest> _requestClient;
        private readonly AutoMapper.IMapper _mapper;

        public ImportAppService(
            MassTransit.IRequestClient<IImportRequest> requestClient,
            AutoMapper.IMapper mapper)
        {
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }


        /// <summary>
        /// The bytes are forwarded unchanged; nothing here parses or size-checks them, so
        /// validation problems surface only through the reply.
        /// </summary>
        public async Task<ImportResult> ImportAsync(byte[] content, CancellationToken cancellationToken)
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            var request = new ImportRequest(content);
            // The successful completion of the error task decides between the error branch and the
            // import branch.
            var (successfulResponse, errorResponse) = await _requestClient.GetResponse<IImportResponse, IErrorResponse>(request, cancellationToken);
            if (errorResponse.IsCompletedSuccessfully)
            {
                var error = await errorResponse;
                // A missing error message object or null Message text falls back to the
                // parameterless DomainException instead of passing null as the text.
                if (error?.Message == null)
                {
                    throw new DomainException();
                }

                throw new DomainException(error.Message);
            }
            else
            {
                var success = await successfulResponse;
                var successResponse = success.Message;
                // The three lists are mapped independently, so one result can report both import
                // errors and imported doors and groups.
                return new ImportResult
                {
                    Errors = _mapper.Map<System.Collections.Generic.List<ImportError>>(successResponse.Errors),
                    Doors = _mapper.Map<System.Collections.Generic.List<Door>>(successResponse.Doors),
                    DoorGroups = _mapper.Map<System.Collections.Generic.List<DoorGroup>>(successResponse.DoorGroups)
                };
            }
        }

        // ReSharper disable UnusedAutoPropertyAccessor.Local
        private class ImportRequest : IImportRequest
        {
            public ImportRequest(byte[] rawXmlContent)
            {
                RawXmlContent = rawXmlContent ?? throw new ArgumentNullException(nameof(rawXmlContent));
            }


            public byte[] RawXmlContent { get; }
        }
    }
}
