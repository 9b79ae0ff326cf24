/*
 * Exercises the hosting defaults end to end through TestHost: each test adds the defaults to a
 * builder, builds and runs or disposes the host, and only then reads what the defaults wrote to
 * the rolling log file. In the Loki test, it instead reads what an HttpListener on a free loopback
 * port received. The lifecycle test checks where the defaults' start, heartbeat and stop lines
 * fall around a worker registered after them. The level test changes configuration values and
 * reloads them on a built host. The failure test checks that a fatal line reaches the file even
 * though AddDefaults throws before any host exists.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using WELSAVAN.Core.ServiceDefaults;

namespace ServiceDefaults.Tests;

public class HostingTests
{
    /// <summary>A service of the program, registered after the defaults, as XmlWriter's workers are.</summary>
    private sealed class Worker(ILogger<Worker> logger) : IHostedService
    {
        /// <summary>
        /// Each worker line marks where the worker's start or stop falls relative to the lifecycle
        /// service's own lines.
        /// </summary>
        public Task StartAsync(CancellationToken _) { logger.LogInformation("worker started"); return Task.CompletedTask; }
        public Task StopAsync(CancellationToken _) { logger.LogInformation("worker stopped"); return Task.CompletedTask; }
    }

    [Fact]
    public async Task Lifecycle_StartLineFirst_HeartbeatsAtTheInterval_StopLineLast()
    {
        // Service:Project is required; without it AddDefaults throws, as the last test shows.
        // TestHost supplies the name "svc" and the environment "Test" that the assertions expect.
        using var folder = new TestHost(new() { ["Service:Project"] = "proj" });
        folder.AddDefaults(o => o.HeartbeatIntervalOverride = TimeSpan.FromMilliseconds(200));
        // Registered after the defaults, so the generic host starts it after the lifecycle service
        // and stops it before, in reverse registration order.
        folder.Builder.Services.AddHostedService<Worker>();

        using (var host = folder.Builder.Build())
        {
            await host.StartAsync();
            // With a 200 ms interval, 1100 ms leaves room for about five heartbeats.
            await Task.Delay(1100);
            await host.StopAsync();
        }

        var lines = folder.LogLines();
        // Index 0 means nothing may be logged before the start line. Each line carries the level
        // in brackets, then the source context, then the message.
        Assert.Contains("[INF] WELSAVAN.Core.ServiceDefaults.Hosting.WelsavanLifecycleService Service started: svc v", lines[0]);
        Assert.Contains("project proj, environment Test", lines[0]);
        Assert.Contains("worker started", lines[1]);
        // A range rather than exactly five absorbs timer jitter and the timing of the first beat.
        Assert.InRange(lines.Count(l => l.Contains("Heartbeat svc v")), 2, 6);
        // The last two lines mirror the start order: the worker stops first, and the lifecycle
        // service's stopping line comes last.
        Assert.Contains("worker stopped", lines[^2]);
        Assert.Contains("Service stopping: svc v", lines[^1]);
    }

    [Fact]
    public void LogLevels_AreReReadWhenTheConfigurationReloads()
    {
        // Before the reload, "App" at Information is below Warning and "Noisy" at Warning is below
        // its Error override, so neither "before" line is written.
        using var folder = new TestHost(new()
        {
            ["Service:Project"] = "proj", ["Serilog:MinimumLevel"] = "Warning",
            ["Serilog:MinimumLevel:Override:Noisy"] = "Error",
        });
        folder.AddDefaults();
        // Kept so values can be changed on the same configuration after the host is built.
        var configuration = folder.Builder.Configuration;

        using (var host = folder.Builder.Build())
        {
            var loggers = host.Services.GetRequiredService<ILoggerFactory>();
            void LogBoth(string text)
            {
                loggers.CreateLogger("App").LogInformation("app {Text}", text);
                loggers.CreateLogger("Noisy").LogWarning("noisy {Text}", text);
            }

            LogBoth("before");
            // Setting through the indexer writes into the in-memory source; Reload then signals
            // the change, after which both loggers must pass their lines.
            configuration["Serilog:MinimumLevel"] = "Information";
            configuration["Serilog:MinimumLevel:Override:Noisy"] = "Warning";
            ((IConfigurationRoot)configuration).Reload();
            LogBoth("after");
        }

        // Only the two "after" lines may appear. Trace for "... [INF] App app after": after the
        // last ']' comes " App app after", and Split(' ', 3) gives "", "App", "app after", so
        // index 2 is the message.
        Assert.Equal(["app after", "noisy after"],
            folder.LogLines().Select(l => l[(l.LastIndexOf(']') + 1)..].Split(' ', 3)[2]));
    }

    [Fact]
    public async Task Loki_ReceivesTheEventsWithTheServiceLabelsAndCredentials()
    {
        // Read once and used both for the listener prefix and for the configured Loki URL.
        var port = FreePort();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        var pushes = new ConcurrentQueue<(string Path, string? Auth, string Body)>();
        // Records the path, the Authorization header and the body of each push for as long as the
        // listener runs.
        var receiving = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                using var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
                pushes.Enqueue((context.Request.Url!.AbsolutePath, context.Request.Headers["Authorization"],
                    await reader.ReadToEndAsync()));
                // 204 No Content gives the sink a success reply with no body.
                context.Response.StatusCode = 204;
                context.Response.Close();
            }
        });

        using var folder = new TestHost(new()
        {
            ["Service:Project"] = "proj", ["Serilog:LokiUrl"] = $"http://127.0.0.1:{port}",
            ["Serilog:LokiCredentials:Login"] = "user", ["Serilog:LokiCredentials:Password"] = "pw",
            ["Serilog:LokiLabels:site"] = "north",
        });
        // The legacy value must appear as the "app" label.
        folder.AddDefaults(o => o.LegacyAppLabel = "legacy");
        string version;
        using (var host = folder.Builder.Build())
        {
            // Read from the service info so the expected version label isn't hard-coded.
            version = host.Services.GetRequiredService<WelsavanServiceInfo>().Version;
            host.Services.GetRequiredService<ILogger<HostingTests>>().LogInformation("hello {Who}", "loki");
        }   // disposing the host flushes the Loki batch

        // Polls up to 50 × 100 ms = 5 s for the push to arrive.
        for (var i = 0; i < 50 && pushes.IsEmpty; i++) await Task.Delay(100);
        var (path, auth, body) = Assert.Single(pushes);
        Assert.Equal("/loki/api/v1/push", path);
        // Basic auth is the base64 of "login:password", here "user:pw".
        Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:pw")), auth);
        var stream = JsonDocument.Parse(body).RootElement.GetProperty("streams")[0];
        // The label order is fixed labels, then app, then configured labels, with "site" coming
        // from Serilog:LokiLabels.
        Assert.Equal(
            $"service_name=svc,project=proj,machine_name={Environment.MachineName},environment=Test,version={version},app=legacy,site=north",
            string.Join(",", stream.GetProperty("stream").EnumerateObject().Select(p => p.Name + "=" + p.Value.GetString())));
        // values[0] is a [timestamp, line] pair. The line is itself JSON, whose Message renders
        // the string argument in quotes.
        var line = JsonDocument.Parse(stream.GetProperty("values")[0][1].GetString()!).RootElement;
        Assert.Equal("hello \"loki\"", line.GetProperty("Message").GetString());
        listener.Stop();
    }

    [Fact]
    public void StartupFailure_IsWrittenToTheLogFile_BeforeTheExceptionLeaves()
    {
        // Missing Service:Project is what makes AddDefaults throw.
        using var folder = new TestHost(new());   // no Service:Project

        var error = Assert.Throws<InvalidOperationException>(() => folder.AddDefaults());

        // Exactly one line, written before the exception left AddDefaults.
        var line = Assert.Single(folder.LogLines());
        Assert.Contains("[FTL] WELSAVAN.Core.ServiceDefaults Service svc failed to start: " + error.Message, line);
    }

    /// <summary>
    /// Binds port 0 so the OS picks an unused loopback port, then releases it for the HttpListener
    /// to take.
    /// </summary>
    private static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
