/*
 * Builds and runs the hosted service. Shared service defaults are applied first, then startup
 * stops unless at least one XML source folder is configured and every one passes validation. After
 * that it registers an authenticated JSON HTTP client, the background worker and the services the
 * worker resolves. The process then blocks in the host until shutdown.
 */
using System;
using WELSAVAN.Core.ServiceDefaults;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Serilog;
using XMLReader.Models;
using XMLReader.Services;

namespace XMLReader
{
    public static class XMLReader
    {
        public static void Main(string[] args)
        {
            var builder = Host.CreateApplicationBuilder(args);

            builder.AddWelsavanServiceDefaults("xml-reader", o =>
            {
                o.WindowsServiceName = "XMLReader";
                o.LegacyAppLabel = "xml-service";
            });

            // Refuse to start when no XML source folders are configured.
            EnsureXmlSourcesConfigured(builder.Configuration);

            var config = builder.Configuration;

            // The URL and token are read inside the callback, so they are taken from configuration
            // each time the client is created, not at registration; every request then carries the
            // bearer token and accepts JSON.
            builder.Services.AddHttpClient("SYTENEX-REF-API", httpClient =>
            {
                var url = config.GetSection("APIConfig")["URL"];
                var authToken = config.GetSection("APIConfig")["AuthToken"];
                httpClient.BaseAddress = new Uri(url);
                httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {authToken}");
                httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            });

            builder.Services.AddHostedService<Worker>();
            builder.Services.AddSingleton<UncFileAccess>();
            // These are scoped, so the worker resolves them from its own scope rather than taking
            // them through its constructor.
            builder.Services.AddScoped<XmlService>();
            builder.Services.AddScoped<FeedFromLogsService>();
            builder.Services.AddScoped<TaskService>();
            builder.Services.AddScoped<RootService>();
            
            var host = builder.Build();

            host.Run();
        }

        private static void EnsureXmlSourcesConfigured(IConfiguration configuration)
        {
            try
            {
                // Validation runs before the host is built, so a bad configuration stops the
                // process before any service starts.
                var sources = XmlSourceFolder.ReadFrom(configuration);
                if (sources.Count == 0)
                {
                    throw new InvalidOperationException(
                        "No XML source folders configured. XML:SourceFolders must be a list of " +
                        "objects with id, name and path. The old format, a list of plain paths, " +
                        "binds to nothing and is no longer supported. Check appsettings.json on this machine.");
                }
                foreach (var source in sources)
                {
                    // Each folder is checked in turn, and the first failure ends startup.
                    UncFileAccess.Validate(source);
                }
            }
            catch (Exception ex)
            {
                // The logger is flushed before the rethrow so the fatal entry is written before
                // the process exits.
                Log.Fatal(ex, "Invalid XMLReader configuration");
                Log.CloseAndFlush();
                throw;
            }
        }
    }
}
