/*
 * Registers controllers with views, the JSON output settings, serving of the single-page client
 * from its build folder, and the HTTP context accessor. It returns the same collection so calls
 * can be chained.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SpaServices.StaticFiles;
using Microsoft.Extensions.DependencyInjection;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace Ixdalin.OSSSO.Configurator.Configuration
{
    [ExcludeFromCodeCoverage]
    internal static class ConfigureMvc
    {
        public static IServiceCollection AddMvcForApi(this IServiceCollection services)
        {
            // With client error mapping suppressed, 4xx results from actions are not turned into
            // ProblemDetails bodies.
            services
                .AddControllersWithViews()
                .SetCompatibilityVersion(CompatibilityVersion.Version_3_0)
                .ConfigureApiBehaviorOptions(options => options.SuppressMapClientErrors = true)
                .AddJsonOptions(options =>
                {
                    options.JsonSerializerOptions.WriteIndented = true;
                    // Enums are written and read as their member names instead of numbers.
                    options.JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
                });

            services.AddSpaStaticFiles(configuration =>
            {
                configuration.RootPath = "ClientApp/build";
            });
            services.AddHttpContextAccessor();

            return services;
        }
    }
}
