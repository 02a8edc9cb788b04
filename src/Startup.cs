/*
 * Configures services, the Autofac container and the HTTP pipeline for the host built in Program.
 * ConfigureServices binds and validates options first and keeps ConfiguratorApiOptions in a
 * property. Later registrations, ConfigureContainer and Configure all read that property.
 * Configure fixes the middleware order and ends with a single-page-app fallback, and
 * ConfigureLogging supplies the Serilog sinks.
 */
namespace Ixdalin.OSSSO.Configurator
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Autofac;

    using Ixdalin.Ace.Hosting.Configuration;
    using Ixdalin.Ace.Hosting.Constants;
    using Ixdalin.Ace.Hosting.Middleware;
    using Ixdalin.MessageBroker.Integration;
    using Ixdalin.MessageBroker.Integration.Configuration;
    using Ixdalin.MessageBroker.Integration.Options;
    using Ixdalin.MessageBroker.Integration.Services;
    using Ixdalin.OSSSO.Configurator.Configuration;
    using Ixdalin.OSSSO.Configurator.Infrastructure;
    using Ixdalin.OSSSO.Configurator.Infrastructure.AutofacModules;
    using Ixdalin.OSSSO.Configurator.Services;

    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Mvc.ApiExplorer;
    using Microsoft.AspNetCore.SpaServices.ReactDevelopmentServer;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Hosting;

    using MassTransit;

    using Serilog;
    using Serilog.Events;

    [ExcludeFromCodeCoverage]
    public class Startup
    {
        public Startup(IConfiguration configuration, IHostEnvironment environment)
        {
            Configuration = configuration;
            CurrentEnvironment = environment;
        }

        public IHostEnvironment CurrentEnvironment { get; }

        public IConfiguration Configuration { get; }

        public ConfiguratorApiOptions ConfiguratorApiOptions { get; private set; }

        public virtual void ConfigureServices(IServiceCollection services)
        {
            // This call must come first, because the calls below read ConfiguratorApiOptions,
            // which is null until ConfigureOptions binds it.
            ConfigureOptions(services);
            services.AddAdvancedApiVersioning<IApiVersionDescriptionProvider>();
            services.AddMvcForApi();
            services.AddSecurityForApi(ConfiguratorApiOptions.AuthorityUrl);
            services.AddSwaggerForApi(ConfiguratorApiOptions.AuthorityUrl, ConfiguratorApiOptions.Scope);
            services.AddHostedService<MessageBrokerService>();
            services.AddHostedService<VersionRequestService>();
        }

        public virtual void ConfigureContainer(ContainerBuilder builder)
        {
            builder.RegisterModule<ConfiguratorApiModule>();
            builder.RegisterModule(new AutoMapperModule());
            // The development module is registered only when the bound API options enable local
            // development, regardless of the hosting environment.
            if (ConfiguratorApiOptions.EnableLocalDevelopment)
            {
                builder.RegisterModule<DevelopmentModule>();
            }
            
            // The development flag passed to the message broker comes from the hosting
            // environment, not from EnableLocalDevelopment.
            builder.AddMessageBroker(new MessageBrokerConfiguration(), CurrentEnvironment.IsDevelopment());
        }

        public void Configure(
            IApplicationBuilder app,
            IWebHostEnvironment env,
            IApiVersionDescriptionProvider apiVersionProvider)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseExceptionHandler("/Error");
                app.UseHsts();
            }

            app.UseHttpsRedirection();
            app.UseMiddleware<HostFilteringMiddleware>();
            app.UseMiddleware<SerilogMiddleware>();
            // This sits after logging and before Swagger, static files and endpoints, so anything
            // thrown in those later steps becomes a JSON problem response here and never reaches
            // the handlers above.
            app.UseMiddleware<ExceptionMiddleware>();
            app.UseSwaggerForApi(apiVersionProvider, ConfiguratorApiOptions.ClientId);
            
            app.UseStaticFiles();
            app.UseSpaStaticFiles();
            app.UseRouting();
            // Authentication and authorization sit between routing and endpoints so they can see
            // the matched endpoint and run before it.
            app.UseAuthentication();
            app.UseAuthorization();
            app.UseEndpoints(endpoints =>
            {
                // The controller segment is required, the action defaults to Index and the id is
                // optional. For example, /Home/Edit/3 selects Edit with id 3, and /Home selects
                // Index.
                endpoints.MapControllerRoute(
                    name: "default",
                    pattern: "{controller}/{action=Index}/{id?}");
            });

            // This is last in the pipeline, so requests that no earlier step handled are answered
            // by the client app in ClientApp. In Development, its npm start script serves the app.
            app.UseSpa(spa =>
            {
                spa.Options.SourcePath = "ClientApp";

                if (env.IsDevelopment())
                {
                    spa.UseReactDevelopmentServer(npmScript: "start");
                }
            });
        }

        /// <summary>
        ///     Configure the serilog in the chain of responsiblity.
        /// </summary>
        public static void ConfigureLogging(HostBuilderContext hostContext, LoggerConfiguration config)
        {
            // Settings from configuration are read first, then console and file sinks are added at
            // Verbose. The file sink rolls daily, inserting the date before .log, keeps seven
            // files and caps each file at 100,000,000 bytes.
            config.ReadFrom.Configuration(hostContext.Configuration)
                .Enrich.FromLogContext()
                .WriteTo.Console(
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} {Level:u3} {Message:lj}{NewLine}{Exception}",
                    restrictedToMinimumLevel: LogEventLevel.Verbose)
                .WriteTo.File(
                    $"{PathConstants.LogPath}/{hostContext.HostingEnvironment.ApplicationName}-.log",
                    restrictedToMinimumLevel: LogEventLevel.Verbose,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} {Level:u3} {Message:lj}{NewLine}{Exception}",
                    fileSizeLimitBytes: 100000000L,
                    retainedFileCountLimit: 7,
                    rollingInterval: RollingInterval.Day);
        }

        private void ConfigureOptions(IServiceCollection services)
        {
            // The HttpServer and ApiOptions sections are used directly after binding, so they must
            // be present. Validation receives true outside Development.
            var httpConfiguration = Configuration.GetSection("HttpServer").Get<HttpServerConfiguration>();
            httpConfiguration.ValidateConfiguration(!CurrentEnvironment.IsDevelopment());
            services.AddSingleton(httpConfiguration);

            ConfiguratorApiOptions = Configuration.GetSection("ApiOptions").Get<ConfiguratorApiOptions>();

            // Defaults are filled in from the HTTP settings and the API constants before
            // validation, so the check sees the completed options.
            ConfiguratorApiOptions.SetDefaultOptions(httpConfiguration, ApiConstants.Scope, ApiConstants.ApiDisplayName);
            ConfiguratorApiOptions.ValidateOptions();
            services.AddSingleton(ConfiguratorApiOptions);
            services.AddSingleton<ApiOptions>(ConfiguratorApiOptions);

            var hostingConfig = Configuration.GetSection("HostingOptions").Get<HostingOptions>();
            services.AddSingleton(hostingConfig);

            // A missing MessageBrokerSettings section falls back to a default instance, which is
            // still validated.
            var messageBrokerConfig = Configuration.GetSection("MessageBrokerSettings").Get<MessageBrokerSettings>() ?? new MessageBrokerSettings();
            messageBrokerConfig.ValidateOptions();
            services.AddSingleton(messageBrokerConfig);

        }
    }
}
