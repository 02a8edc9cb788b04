// Stand-in for the middleware part of the Ixdalin.Ace.Hosting package, which no registry serves:
// host filtering (handed on to ASP.NET Core's, with the AllowedHosts setting) and a log line for each request.
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.AspNetCore.HostFiltering;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Ixdalin.Ace.Hosting.Middleware
{
    public class HostFilteringMiddleware : Microsoft.AspNetCore.HostFiltering.HostFilteringMiddleware
    {
        public HostFilteringMiddleware(
            RequestDelegate next,
            ILogger<Microsoft.AspNetCore.HostFiltering.HostFilteringMiddleware> logger,
            IOptionsMonitor<HostFilteringOptions> optionsMonitor)
            : base(next, logger, optionsMonitor)
        {
        }
    }

    public class SerilogMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly ILogger<SerilogMiddleware> _logger;

        public SerilogMiddleware(RequestDelegate next, ILogger<SerilogMiddleware> logger)
        {
            _next = next;
            _logger = logger;
        }

        public async Task InvokeAsync(HttpContext context)
        {
            var stopwatch = Stopwatch.StartNew();
            try
            {
                await _next(context);
            }
            finally
            {
                _logger.LogInformation(
                    "HTTP {RequestMethod} {RequestPath} responded {StatusCode} in {Elapsed:0.0} ms",
                    context.Request.Method,
                    context.Request.Path,
                    context.Response.StatusCode,
                    stopwatch.Elapsed.TotalMilliseconds);
            }
        }
    }
}
