// Stand-in for the Swagger filters of the Ixdalin.Ace.Hosting package, which no registry serves: the API
// description takes the defaults of the versioned API explorer and the extensions that AutoRest reads.
using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Interfaces;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace Ixdalin.Ace.Hosting.Swagger
{
    /// <summary>Marks deprecated operations and fills the parameters' descriptions and defaults from the API explorer.</summary>
    public class SwaggerDefaultValues : IOperationFilter
    {
        public void Apply(OpenApiOperation operation, OperationFilterContext context)
        {
            var apiDescription = context.ApiDescription;
            operation.Deprecated |= apiDescription.IsDeprecated();

            foreach (var parameter in operation.Parameters ?? Enumerable.Empty<OpenApiParameter>())
            {
                var description = apiDescription.ParameterDescriptions.FirstOrDefault(p => p.Name == parameter.Name);
                if (description == null)
                {
                    continue;
                }

                parameter.Description ??= description.ModelMetadata?.Description;
                if (parameter.Schema.Default == null && description.DefaultValue != null)
                {
                    parameter.Schema.Default = new OpenApiString(description.DefaultValue.ToString());
                }

                parameter.Required |= description.IsRequired;
            }
        }
    }

    /// <summary>Names each enum schema for AutoRest (x-ms-enum), so that clients get an enum type rather than strings.</summary>
    public class AutoRestSchemaFilter : ISchemaFilter
    {
        public void Apply(OpenApiSchema schema, SchemaFilterContext context)
        {
            AddEnumExtension(schema.Extensions, context.Type);
        }

        internal static void AddEnumExtension(System.Collections.Generic.IDictionary<string, IOpenApiExtension> extensions, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum && !extensions.ContainsKey("x-ms-enum"))
            {
                extensions.Add("x-ms-enum", new OpenApiObject
                {
                    ["name"] = new OpenApiString(type.Name),
                    ["modelAsString"] = new OpenApiBoolean(true),
                });
            }
        }
    }

    /// <summary>Replaces a property's allOf that wraps a single reference by the reference itself, which AutoRest reads.</summary>
    public class AutoRestReverseAllOfPropertiesFilter : ISchemaFilter
    {
        public void Apply(OpenApiSchema schema, SchemaFilterContext context)
        {
            foreach (var property in schema.Properties.Values.Where(p => p.AllOf?.Count == 1 && p.AllOf[0].Reference != null))
            {
                property.Reference = property.AllOf[0].Reference;
                property.AllOf.Clear();
            }
        }
    }

    /// <summary>Names each enum parameter for AutoRest (x-ms-enum).</summary>
    public class AutoRestParameterFilter : IParameterFilter
    {
        public void Apply(OpenApiParameter parameter, ParameterFilterContext context)
        {
            if (context.ApiParameterDescription?.Type != null)
            {
                AutoRestSchemaFilter.AddEnumExtension(parameter.Extensions, context.ApiParameterDescription.Type);
            }
        }
    }
}
