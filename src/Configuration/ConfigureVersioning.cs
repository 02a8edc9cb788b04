/*
 * Registers API versioning and the versioned API explorer on the service collection, then returns
 * the same collection so calls can be chained.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Mvc.Versioning;
using Microsoft.Extensions.DependencyInjection;

namespace Ixdalin.OSSSO.Configurator.Configuration
{
    [ExcludeFromCodeCoverage]
#pragma warning disable 1591
    public static class ConfigureVersioning
    {
        public static IServiceCollection AddAdvancedApiVersioning<T>(this IServiceCollection services) where T:IApiVersionDescriptionProvider
        {
            services.AddApiVersioning(options =>
                {
                    // Responses carry headers that list the supported API versions.
                    options.ReportApiVersions = true;
                    // A client may give the version either in the media type or in the query
                    // string.
                    options.ApiVersionReader = ApiVersionReader.Combine(new List<IApiVersionReader>
                    {
                        new MediaTypeApiVersionReader(),
                        new QueryStringApiVersionReader()
                    });
                    options.AssumeDefaultVersionWhenUnspecified = true;
                    // When a request names no version, the lowest version the controller
                    // implements is chosen.
                    options.ApiVersionSelector = new LowestImplementedApiVersionSelector(options);
                })
                .AddVersionedApiExplorer(options =>
                {
                    // Explorer group names are the letter v followed by the formatted version.
                    options.GroupNameFormat = "\'v\'VVV";
                });

            return services;
        }
    }
#pragma warning restore 1591
}
