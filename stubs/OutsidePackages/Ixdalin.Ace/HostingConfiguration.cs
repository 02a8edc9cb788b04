// Stand-in for the configuration part of the Ixdalin.Ace.Hosting package, which no registry serves:
// the options that a hosted Ace API reads from its settings, and the culture it runs in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Ixdalin.Ace.Hosting.Configuration
{
    public interface ICultureProvider
    {
        CultureInfo GetCulture();
    }

    public class AceCultureProvider : ICultureProvider
    {
        private readonly HostingOptions _hostingOptions;

        public AceCultureProvider(HostingOptions hostingOptions)
        {
            _hostingOptions = hostingOptions ?? throw new ArgumentNullException(nameof(hostingOptions));
        }

        public CultureInfo GetCulture()
        {
            return string.IsNullOrEmpty(_hostingOptions.Culture)
                ? CultureInfo.InvariantCulture
                : CultureInfo.GetCultureInfo(_hostingOptions.Culture);
        }
    }

    public class HostingOptions
    {
        /// <summary>Name of the culture the host runs in, e.g. "en-US"; empty for the invariant culture.</summary>
        public string Culture { get; set; }
    }

    public class ApiOptions
    {
        /// <summary>Url of the identity server, ending with a slash.</summary>
        public string AuthorityUrl { get; set; }

        /// <summary>Ends the authority url with a slash; the other arguments give nothing that this stand-in keeps.</summary>
        public void SetDefaultOptions(HttpServerConfiguration httpServerConfiguration, string apiName, string apiDisplayName)
        {
            if (!string.IsNullOrEmpty(AuthorityUrl) && !AuthorityUrl.EndsWith("/", StringComparison.Ordinal))
            {
                AuthorityUrl += "/";
            }
        }

        public void ValidateOptions()
        {
            if (!Uri.TryCreate(AuthorityUrl, UriKind.Absolute, out _))
            {
                throw new InvalidOperationException($"ApiOptions:AuthorityUrl '{AuthorityUrl}' is not an absolute url.");
            }
        }
    }

    public class HttpServerConfiguration
    {
        public Dictionary<string, EndpointConfiguration> Endpoints { get; set; } = new Dictionary<string, EndpointConfiguration>();

        /// <param name="requireCertificates">Whether each https endpoint must name a certificate file that is there.</param>
        public void ValidateConfiguration(bool requireCertificates)
        {
            if (Endpoints.Count == 0)
            {
                throw new InvalidOperationException("HttpServer:Endpoints names no endpoint.");
            }

            var missing = Endpoints.Keys.FirstOrDefault(key => requireCertificates && Endpoints[key].Scheme == "https" && !File.Exists(Endpoints[key].CertificateFile));
            if (missing != null)
            {
                throw new InvalidOperationException($"The https endpoint '{missing}' has no certificate file.");
            }
        }
    }

    public class EndpointConfiguration
    {
        public string Host { get; set; }

        public int? Port { get; set; }

        public string Scheme { get; set; }

        public string CertificateFile { get; set; }

        public string CertificatePassword { get; set; }
    }
}

namespace Ixdalin.Ace.Hosting.Constants
{
    public static class PathConstants
    {
        /// <summary>The folder of the log files.</summary>
        public static readonly string LogPath = Path.Combine(AppContext.BaseDirectory, "logs");
    }
}

namespace Ixdalin.Ace.Hosting.Common
{
    using System.Security.Cryptography.X509Certificates;
    using Ixdalin.Ace.Hosting.Configuration;

    public static class CertificateHelper
    {
        /// <param name="isProduction">Whether the certificate must still be valid.</param>
        public static X509Certificate2 LoadCertificate(EndpointConfiguration configuration, bool isProduction)
        {
            var certificate = X509CertificateLoader.LoadPkcs12FromFile(configuration.CertificateFile, configuration.CertificatePassword);
            if (isProduction && certificate.NotAfter < DateTime.Now)
            {
                throw new InvalidOperationException($"The certificate '{configuration.CertificateFile}' has expired.");
            }

            return certificate;
        }
    }
}
