/*
 * Sets up OpenAPI document generation and the Swagger UI for each discovered API version, with
 * OAuth2 authorization-code login against the given authority. AddSwaggerForApi defers its setup
 * until SwaggerGenOptions is built so that the version description provider can be injected. It
 * then adds one document per version group, the XML comment files, the oauth2 scheme and
 * requirement, and the schema and parameter filters. UseSwaggerForApi serves those documents in
 * Swagger 2.0 form and registers one UI endpoint per version. The UI endpoint paths must match the
 * group names used for the documents.
 */
using Ixdalin.Ace.Hosting.Swagger;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;
using Swashbuckle.AspNetCore.SwaggerUI;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Ixdalin.OSSSO.Configurator.Configuration
{
    [ExcludeFromCodeCoverage]
    internal static class ConfigureSwagger
    {
        public static IServiceCollection AddSwaggerForApi(this IServiceCollection services, string authority, string scope)
        {
            services.AddSwaggerGen();
            // Configure with a dependency runs when the options are first resolved, which lets the
            // provider come from the container.
            services.AddOptions<SwaggerGenOptions>().Configure<IApiVersionDescriptionProvider>((options, provider) =>
            {
                foreach (var description in provider.ApiVersionDescriptions)
                {
                    options.SwaggerDoc(description.GroupName, CreateInfoForApiVersion(description));
                }

                var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // Reads each .xml file directly in the base directory, without subfolders, as a
                // source of XML comments.
                var xmlDocs = Directory.GetFiles(baseDirectory, "*.xml", SearchOption.TopDirectoryOnly);
                foreach (var xmlDoc in xmlDocs)
                {
                    options.IncludeXmlComments(xmlDoc);
                }

                // The URLs are built by plain concatenation, so the authority must end with "/".
                // With the slash it yields ".../connect/authorize". Without it, "connect" is glued
                // onto the authority's last segment.
                options.AddSecurityDefinition("oauth2", new OpenApiSecurityScheme
                {
                    Type = SecuritySchemeType.OAuth2,
                    Flows = new OpenApiOAuthFlows
                    {
                        AuthorizationCode = new OpenApiOAuthFlow
                        {
                            AuthorizationUrl = new Uri($"{authority}connect/authorize"),
                            TokenUrl = new Uri($"{authority}connect/token"),
                            Scopes = new Dictionary<string, string> { { scope, ApiConstants.FullDisplayName } }
                        }
                    }
                });

                // Applies the oauth2 scheme with the API scope to every operation, so the UI sends
                // the token on all of its calls.
                options.AddSecurityRequirement(new OpenApiSecurityRequirement
                {
                    {
                        new OpenApiSecurityScheme
                        {
                            Type = SecuritySchemeType.OAuth2,
                            Reference = new OpenApiReference { Type = ReferenceType.SecurityScheme, Id = "oauth2" }
                        },
                        new[] { scope }
                    }
                });

                options.OperationFilter<SwaggerDefaultValues>();
                options.SchemaFilter<AutoRestSchemaFilter>();
                options.SchemaFilter<AutoRestReverseAllOfPropertiesFilter>();
                options.ParameterFilter<AutoRestParameterFilter>();

                // Required for SwaggerOperationAttribute
                options.EnableAnnotations();
            });

            return services;
        }

        public static IApplicationBuilder UseSwaggerForApi(this IApplicationBuilder app, IApiVersionDescriptionProvider apiVersionProvider, string clientId)
        {
            app.UseSwagger(options =>
            {
                // Documents are emitted as Swagger 2.0 instead of OpenAPI 3.
                options.SerializeAsV2 = true;
            });
            app.UseSwaggerUI(options =>
            {
                foreach (var description in apiVersionProvider.ApiVersionDescriptions)
                {
                    // The path reuses the group names given to SwaggerDoc above. For example,
                    // group "v1" gives /swagger/v1/swagger.json, labelled with "V1".
                    options.SwaggerEndpoint($"/swagger/{description.GroupName}/swagger.json", $"Ixdalin OSS-Configurator API {description.GroupName.ToUpperInvariant()}");
                }

                options.OAuthClientId(clientId);
                options.OAuthClientSecret("Not required");
                options.OAuthRealm("Swagger");
                // PKCE adds a per-login code verifier to the authorization code exchange.
                options.OAuthUsePkce();
            });

            return app;
        }

        private static OpenApiInfo CreateInfoForApiVersion(ApiVersionDescription description)
        {
            var info = new OpenApiInfo()
            {
                Title = "OssSoConfiguratorClient",
                Version = description.ApiVersion.ToString(),
                Description = "Ixdalin OSS-SO Configurator API provides set of services that allow external systems to interact with a Ixdalin Access Control System OSS-Configurator Api.",
            };

            // Deprecated versions keep their document, and only a note is appended to the
            // description.
            if (description.IsDeprecated)
            {
                info.Description += " This API version has been deprecated.";
            }

            return info;
        }
    }
}
