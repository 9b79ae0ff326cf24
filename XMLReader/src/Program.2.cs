/*
 * Starts the process as a host. It builds configuration, installs a Serilog bootstrap logger that
 * ships to Loki, and checks that XML source folders are configured. It then runs a host, which can
 * run as a Windows service, with a named API HTTP client, the scoped services and the Worker. An
 * exception escaping startup or the run gives exit code 1 and a normal stop gives 0, with the
 * logger flushed either way.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Extensions.Hosting;

using Serilog.Sinks.Grafana.Loki;
using XMLReader.Models;
using XMLReader.Services;


namespace XMLReader
{

    public static class XMLReader
    {
        public static async Task<int> Main(string[] args)
        {

            // May be null when unset; the environment-specific JSON file is optional, so that case
            // just finds no file.
            var environment = Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT");

            var configuration = CreateConfiguration(environment);

            var logger = CreateLogger(configuration);

            Log.Logger = logger;

            try
            {
                Log.Information("Getting the motors running...");
                // Runs before the host is built, so a bad XML:SourceFolders section throws
                // straight into the catch below and the process exits with 1 without starting the
                // worker.
                EnsureXmlSourcesConfigured(configuration);
                await CreateHostBuilder(args, configuration)
                    .ConfigureLogging((context, builder) =>
                    {
                        // These callbacks run after the one in CreateHostBuilder, which clears all
                        // providers first, so Serilog ends up as the only logging provider.
                        Log.Logger = logger;
                        builder.AddSerilog(logger);
                    }).Build().RunAsync();
                return 0;

            }
            catch (Exception ex)
            {
                Log.Fatal(ex, "Host terminated unexpectedly");
                return 1;
            }
            finally
            {
                Log.CloseAndFlush();
            }
        }

        // Fail fast at startup if the configured XML source folders don't yield any valid
        // entry (e.g. the stale old 'XML:SourceFolders' format where it came out as a list of
        // plain strings).
        private static void EnsureXmlSourcesConfigured(IConfiguration configuration)
        {
            var sources = Models.XmlSourceFolder.ReadFrom(configuration);
            if (sources.Count == 0)
                throw new InvalidOperationException(
                    "No XML source folders configured. XML:SourceFolders must be a list of " +
                    "objects with id, name and path. The old format, a list of plain paths, " +
                    "binds to nothing and is no longer supported. Check appsettings.json on " +
                    "this machine.");
        }

        private static IConfigurationRoot CreateConfiguration(string? env)
        {
            // Later sources override earlier ones, so appsettings.json and then
            // appsettings.{env}.json win over environment variables with the same key. Only
            // appsettings.json is required, and it is reloaded when it changes.
            return new ConfigurationBuilder()
                .AddEnvironmentVariables()
                    .AddJsonFile("appsettings.json", optional: false, reloadOnChange: true)
                    .AddJsonFile($"appsettings.{env}.json", optional: true)
                    .Build();
        }

        public static IHostBuilder CreateHostBuilder(string[] args, IConfiguration configuration)
        {
            return Host.CreateDefaultBuilder(args)
            .UseWindowsService()
            .ConfigureAppConfiguration(conf =>
            {
                // Resolves the host's own configuration files against the executable's directory
                // rather than the working directory, which differs under a Windows service.
                conf.SetBasePath(AppDomain.CurrentDomain.BaseDirectory);
            })
            .ConfigureLogging(logging =>
            {
                // important to clear the cached loggers (such as EF).   We want to use Serilog only
                logging.ClearProviders();
            })
            .ConfigureServices((services) =>
            {

                services.AddHttpClient("SYTENEX-REF-API", httpClient =>
                {
                    // Runs when the client factory builds this named client, reading APIConfig:URL
                    // and AuthToken from the configuration passed in; a missing URL makes the Uri
                    // constructor throw.
                    string BASE_URI = configuration.GetSection("APIConfig")["URL"];
                    string AUTH_TOKEN = configuration.GetSection("APIConfig")["AuthToken"];
                    httpClient.BaseAddress = new Uri(BASE_URI);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + AUTH_TOKEN);
                    httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                });

                // Worker is a singleton hosted service, so it takes the scoped services from a
                // scope it creates itself.
                services.AddHostedService<Worker>();
                services.AddScoped<XmlService>();
                services.AddScoped<FeedFromLogsService>();
                services.AddScoped<TaskService>();
                services.AddScoped<RootService>();
            });
        }



       private static ReloadableLogger CreateLogger(IConfigurationRoot configuration)
       {
           // Uses a local Loki endpoint when Serilog:LokiUrl is absent, and missing credentials
           // become empty strings. HTTP client and Microsoft logs are held at Warning and above,
           // and events carry app and machine_name labels.
           var lokiUrl = configuration["Serilog:LokiUrl"] ?? "http://localhost:3100";
           return new LoggerConfiguration()
                .Enrich.FromLogContext()
                .ReadFrom.Configuration(configuration)
                .MinimumLevel.Override("System.Net.Http.HttpClient", Serilog.Events.LogEventLevel.Warning)
                .MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Warning)
                .MinimumLevel.Override("Microsoft.Hosting.Lifetime", Serilog.Events.LogEventLevel.Warning)
                .WriteTo.GrafanaLoki(
                    lokiUrl,
                    new[]
                    {
                        new LokiLabel{ Key="app", Value="xml-service"},
                        new LokiLabel { Key="machine_name", Value = Environment.MachineName }
                    },
                    null,
                    new LokiCredentials
                    {
                        Login = configuration["Serilog:LokiCredentials:Login"] ?? string.Empty,
                        Password = configuration["Serilog:LokiCredentials:Password"] ?? string.Empty
                    },
                    null,
                    Serilog.Events.LogEventLevel.Verbose,
                    1000,
                    null,
                    null,
                    null,
                    null,
                    null,
                    false,
                    false)
                .CreateBootstrapLogger();
        }
    }

}
