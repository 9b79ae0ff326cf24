/*
 * Starts the program as a host that can run as a Windows service. It builds configuration from
 * environment variables and JSON files, sets up a Serilog logger that ships to Grafana Loki, and
 * registers a named HTTP client, the background worker and the scoped services the worker
 * resolves. Main builds this configuration before the host because both the logger and the HTTP
 * client setup read from that instance, not from the host's own configuration. Serilog becomes the
 * host's only logging provider, and the process returns 0 after a normal shutdown or 1 when the
 * host throws, flushing logs in both cases.
 */
using FeedFromV1.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Extensions.Hosting;
using Serilog.Sinks.Grafana.Loki;

namespace FeedFromV1
{
    public static class FeedFromV1
    {
        public static async Task<int> Main(string[] args)
        {
            // When the variable is unset, the environment-specific file name becomes
            // "appsettings..json". That file is optional, so only the base file applies.
            var environment = Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT");
            var configuration = CreateConfiguration(environment);

            // The bootstrap logger is assigned globally before the try, so the startup message and
            // any fatal error are recorded through it.
            var logger = CreateLogger(configuration);
            Log.Logger = logger;

            try
            {
                Log.Information("Getting the motors running...");

                await CreateHostBuilder(args, configuration)
                     .ConfigureLogging((context, builder) =>
                        {
                            Log.Logger = logger;
                            // dispose is false because the finally block flushes and closes the
                            // global logger itself. This callback is registered after the one that
                            // clears providers, so Serilog ends up as the only provider.
                            builder.AddSerilog(logger, dispose: false);
                        })
                       .Build()
                       .RunAsync();

                return 0;
            }
            catch (Exception ex)
            {
                // Build and RunAsync failures land here. Configuration errors from
                // CreateConfiguration happen before the try and are not caught.
                Log.Fatal(ex, "Host terminated unexpectedly");
                return 1;
            }
            finally
            {
                Log.CloseAndFlush();
            }
        }
        /// <summary>
        /// Later sources override earlier ones, so JSON values win over environment variables, and
        /// the environment file wins over the base file. The base file is required, and Build
        /// throws if it is missing.
        /// </summary>
        private static IConfigurationRoot CreateConfiguration(string env) => new ConfigurationBuilder()
            .AddEnvironmentVariables()
            .AddJsonFile("appsettings.json", optional: false, reloadOnChange: true)
            .AddJsonFile($"appsettings.{env}.json", optional: true)
            .Build();


        public static IHostBuilder CreateHostBuilder(string[] args, IConfiguration configuration) =>
            Host.CreateDefaultBuilder(args)
                .UseWindowsService()
                .ConfigureAppConfiguration(conf =>
                {
                    // Points the host's file lookup at the executable's folder, so JSON files are
                    // found there even when the process starts with a different working directory,
                    // as a Windows service does.
                    conf.SetBasePath(AppDomain.CurrentDomain.BaseDirectory);
                })
                .ConfigureLogging(logging =>
                {
                    // Removes the default providers so the Serilog provider added in Main is the
                    // only output.
                    logging.ClearProviders();
                })
                .ConfigureServices((services) =>
                {
                    // The delegate runs each time the factory creates this named client, so URL
                    // and token are read on every creation. A missing URL makes the Uri
                    // constructor throw.
                    services.AddHttpClient("SYTENEX-REF-API", (httpClient) =>
                    {
                        string baseURL = configuration.GetSection("APIConfig")["URL"];
                        string authToken = configuration.GetSection("APIConfig")["AuthToken"];

                        httpClient.BaseAddress = new Uri(baseURL);
                        // Every request from this client carries the configured token as a bearer
                        // Authorization header and asks for JSON responses.
                        httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {authToken}");
                        httpClient.DefaultRequestHeaders.Accept.Add(
                            new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    });

                    // The worker is a singleton hosted service, so it opens its own scope to use
                    // the scoped services registered below.
                    services.AddHostedService<Worker>();

                    services.AddScoped<XmlService>();
                    services.AddScoped<FeedFromLogsService>();
                    services.AddScoped<TaskService>();
                    services.AddScoped<RootService>();
                    
                });

        private static ReloadableLogger CreateLogger(IConfigurationRoot configuration)
        {
            // Falls back to a local endpoint on port 3100 when no Loki URL is configured.
            var lokiUrl = configuration["Serilog:LokiUrl"] ?? "http://localhost:3100";

            // ReadFrom.Configuration applies the Serilog section first, then the overrides cap
            // HTTP client and framework namespaces at Warning. The labels tag each entry with the
            // machine name, and missing credentials become empty strings.
            return new LoggerConfiguration()
                        .Enrich.FromLogContext()
                        .ReadFrom.Configuration(configuration)
                        .MinimumLevel.Override("System.Net.Http.HttpClient", Serilog.Events.LogEventLevel.Warning)
                        .MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Warning)
                        .MinimumLevel.Override("Microsoft.Hosting.Lifetime", Serilog.Events.LogEventLevel.Warning)

                        .WriteTo.GrafanaLoki(lokiUrl,
                        labels: new[]
                         {
                new LokiLabel { Key = "app", Value = "xml-service" },
                new LokiLabel { Key = "machine_name", Value = Environment.MachineName }
            },
                        credentials: new LokiCredentials
                        {
                            Login = configuration["Serilog:LokiCredentials:Login"] ?? string.Empty,
                            Password = configuration["Serilog:LokiCredentials:Password"] ?? string.Empty
                        }
                    ).CreateBootstrapLogger();

        }
    }
}
