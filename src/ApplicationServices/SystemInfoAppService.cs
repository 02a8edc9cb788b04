/*
 * Builds a SystemInfo snapshot from the host's machine name and from the product name, product
 * version and build returned by the injected product-info provider. Any exception raised while
 * building it is logged as a warning and rethrown.
 */
using System;
using Microsoft.Extensions.Logging;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Models;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    public class SystemInfoAppService : ISystemInfoAppService
    {
        private readonly IProductInfoProvider _productInfoProvider;
        private readonly ILogger<SystemInfoAppService> _logger;

        /// <summary>
        /// Both dependencies are required, and a null argument throws ArgumentNullException.
        /// </summary>
        public SystemInfoAppService(IProductInfoProvider productInfoProvider, ILogger<SystemInfoAppService> logger)
        {
            _productInfoProvider = productInfoProvider ?? throw new ArgumentNullException(nameof(productInfoProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public SystemInfo GetSystemInfo()
        {
            try
            {
                VersionDocument product = _productInfoProvider.GetProductInformation();

                return new SystemInfo
                {
                    ServerName = Environment.MachineName,
                    ProductName = product.Name,
                    ProductVersion = product.ProductVersion,
                    Build = product.Version
                };
            }
            catch (Exception exception)
            {
                _logger.LogWarning(exception, "Error while GetSystemInfo call: {ExceptionMessage}", exception.Message);
                // The bare throw rethrows the original exception with its stack trace intact, so
                // callers still see the failure after it has been logged.
                throw;
            }
        }
    }
}
