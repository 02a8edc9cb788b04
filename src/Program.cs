/*
 * Entry point that builds and runs the web host. Main can open a console window, then builds the
 * host from CreateHostBuilder. It applies the culture supplied by the container's ICultureProvider
 * to the current and future threads, then runs until shutdown. The builder wires Autofac as the
 * container, Kestrel with Startup, layered JSON, environment and command-line settings, and
 * Serilog.
 */
namespace Ixdalin.OSSSO.Configurator
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;

    using Autofac.Extensions.DependencyInjection;

    using Ixdalin.Ace.Hosting.Configuration;
    using Ixdalin.OSSSO.Configurator.Configuration;

    using Microsoft.AspNetCore.Hosting;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Hosting;

    using Serilog;

    [ExcludeFromCodeCoverage]
    internal static class Program
    {
        [DllImport("kernel32.dll")]
        private static extern bool AllocConsole();

        public static Task Main(string[] args)
        {
            // AllocConsole gives the process a new console window, so output has somewhere to
            // appear when the app is started with --console.
            if (args.Contains("--console")) ConfigureConsole();
            var host = CreateHostBuilder(args).Build();

            // The culture must be applied after Build, because the provider comes from the built
            // container, and before RunAsync, so work started by the host inherits it.
            ConfigureCulture(host.Services.GetRequiredService<ICultureProvider>());
            return host.RunAsync();
        }

        public static IHostBuilder CreateHostBuilder(string[] args)
        {
            var homeFolder = Directory.GetCurrentDirectory();

            try
            {
                // Reading the window height throws when no console window is attached, which skips
                // setting the title and prints the fallback message instead.
                var windowHeight = Console.WindowHeight;
                Console.Title = ThisAssembly.RootNamespace;
            }
            catch
            {
                Console.WriteLine("Console title cannot be set");
            }

            return Host
                .CreateDefaultBuilder(args).UseEnvironment(Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") ?? "Production")
                .UseServiceProviderFactory(new AutofacServiceProviderFactory())
                .ConfigureWebHostDefaults(
                    config =>
                        {
                            config.ConfigureKestrel(options => ConfigureHost.ConfigureKestrel(options))
                                .UseStartup<Startup>();
                        })
                .ConfigureAppConfiguration(
                    (hostingContext, config) =>
                        {
                            // Sources added later override earlier ones. A key set in
                            // appsettings.json, the environment file, appsettings.User.json and on
                            // the command line ends up with the command-line value.
                            config.AddJsonFile("appsettings.json", optional: true, reloadOnChange: true)
                                .AddJsonFile("appsettings." + hostingContext.HostingEnvironment.EnvironmentName + ".json", optional: true, reloadOnChange: true)
                                .AddJsonFile("appsettings.User.json", optional: true, reloadOnChange: true)
                                .AddEnvironmentVariables()
                                .AddCommandLine(args);
                        })
                .UseContentRoot(homeFolder)
                .UseSerilog(Startup.ConfigureLogging);
        }

        private static void ConfigureCulture(ICultureProvider cultureProvider)
        {
            if (cultureProvider == null) throw new ArgumentNullException(nameof(cultureProvider));

            var culture = cultureProvider.GetCulture();
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }

        private static void ConfigureConsole()
        {
            AllocConsole();
        }
    }
}
