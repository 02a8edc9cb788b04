/*
 * Wraps the rest of the request pipeline in a try/catch and turns any exception into a JSON
 * ProblemDetails response. InvokeAsync passes the request on. HandleExceptionAsync picks the
 * status through the type switch in HandleException, logs the exception and writes the serialized
 * body.
 */
namespace Ixdalin.OSSSO.Configurator.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Threading.Tasks;

    using Ixdalin.OSSSO.Configurator.Exceptions;

    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Logging;

    using MassTransit;

    public class ExceptionMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly ILogger<ExceptionMiddleware> _logger;

        public ExceptionMiddleware(RequestDelegate next, ILogger<ExceptionMiddleware> logger)
        {
            _next = next ?? throw new ArgumentNullException(nameof(next));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task InvokeAsync(HttpContext context)
        {
            try
            {
                // Every exception from downstream middleware and endpoints lands here and nothing
                // is rethrown, so outer handlers never see it.
                await _next(context);
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(context, ex);
            }
        }

        private Task HandleExceptionAsync(HttpContext context, Exception exception)
        {
            context.Response.ContentType = "application/json";
            var problemDetails = HandleException(context, exception);
            // A null Status falls back to 500. For example, a KeyNotFoundException yields 404 and
            // a warning entry, while an unmatched exception yields 500 and an error entry.
            context.Response.StatusCode = problemDetails.Status ?? 500;
            if (context.Response.StatusCode == 500)
            {
                _logger.LogError(exception, "Response status code indicates an internal server error");
            }
            else
            {
                _logger.LogWarning(exception, "Request failed");
            }

            return context.Response.WriteAsync(JsonSerializer.Serialize(problemDetails));
        }

        private static ProblemDetails HandleException(HttpContext context, Exception exception)
        {
            context.Response.ContentType = "application/json";

            // Arms are tried top to bottom, so ArgumentException also covers subclasses such as
            // ArgumentNullException (400). A DomainException takes its status from its ErrorCode,
            // and every arm copies the exception message into Detail.
            return exception switch
                {
                    DomainException ex => new ProblemDetails {Status = ex.ErrorCode, Detail = ex.Message},
                    ArgumentException ex => new ProblemDetails {Status = 400, Detail = ex.Message},
                    KeyNotFoundException ex => new ProblemDetails {Status = 404, Detail = ex.Message},
                    RequestTimeoutException ex => new ProblemDetails {Status = 504, Detail = ex.Message},
                    RequestFaultException ex => new ProblemDetails {Status = 500, Detail = ex.Message},
                    _ => new ProblemDetails {Status = 500, Detail = exception.Message}
                };
        }
    }
}
