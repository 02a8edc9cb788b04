/*
 * Fetches license values from the broker with an empty request message and maps the reply's
 * payload to the local LicenseValues type.
 */
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Licenses;
using Ixdalin.OSSSO.Configurator.Contracts;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    public class LicenseAppService : ILicenseAppService
    {
        private readonly MassTransit.IRequestClient<IOssSoLicenseRequest> _licenseRequestClient;
        private readonly AutoMapper.IMapper _mapper;


        public LicenseAppService(
            MassTransit.IRequestClient<IOssSoLicenseRequest> licenseRequestClient,
            AutoMapper.IMapper mapper)
        {
            _licenseRequestClient = licenseRequestClient ?? throw new ArgumentNullException(nameof(licenseRequestClient));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }


        /// <summary>
        /// A missing reply, message or LicenseValues returns null rather than throwing, so callers
        /// must handle a null result.
        /// </summary>
        public async Task<LicenseValues> GetLicenseValuesAsync(CancellationToken cancellationToken)
        {
            var request = new LicenseRequest();
            var responseWithContent = await _licenseRequestClient.GetResponse<IOssSoLicenseResponse>(request, cancellationToken);
            var content = responseWithContent?.Message?.LicenseValues;
            return content != null
                ? _mapper.Map<LicenseValues>(content)
                : null;
        }

        // ReSharper disable MemberCanBePrivate.Global
        private class LicenseRequest : IOssSoLicenseRequest
        {
        }
    }
}
