extern alias v1;

using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using FeedFromV1.Services;
using XMLReader.Services;

// The tests share one database; one at a time keeps their rows and locks apart.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XMLReader.Tests;

/// <summary>The REF API as the workers reach it: every call is recorded, then answered by the inner handler
/// (the API hosted in the test) or, with none, by an empty JSON object. A call whose body holds
/// <see cref="FailOnce"/> is recorded and then fails once as if the network dropped.</summary>
public class ApiRecorder(HttpMessageHandler inner = null) : HttpMessageHandler
{
    private readonly HttpMessageInvoker _inner = inner == null ? null : new HttpMessageInvoker(inner, false);
    public List<(string Method, string Path, string Body)> Calls { get; } = new();
    public string FailOnce { get; set; }

    public List<(string Method, string Path, string Body)> To(string path)
    {
        lock (Calls) return Calls.Where(c => c.Path.StartsWith(path, StringComparison.OrdinalIgnoreCase)).ToList();
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
    {
        var body = request.Content == null ? "" : await request.Content.ReadAsStringAsync(ct);
        lock (Calls) Calls.Add((request.Method.Method, request.RequestUri.PathAndQuery, body));
        if (FailOnce != null && body.Contains(FailOnce))
        {
            FailOnce = null;
            throw new HttpRequestException("connection reset");
        }
        return _inner != null ? await _inner.SendAsync(request, ct)
            : new HttpResponseMessage(System.Net.HttpStatusCode.OK) { Content = new StringContent("{}", Encoding.UTF8, "application/json") };
    }
}

public static class Harness
{
    public static IConfiguration Config(string json) =>
        new ConfigurationBuilder().AddJsonStream(new MemoryStream(Encoding.UTF8.GetBytes(json))).Build();

    public static string TempDir()
    {
        var dir = Path.Combine(Path.GetTempPath(), "xmlreader-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string WriteXml(string dir, string name, string text, DateTime writtenUtc)
    {
        var path = Path.Combine(dir, name);
        File.WriteAllText(path, text);
        File.SetLastWriteTimeUtc(path, writtenUtc);
        return path;
    }

    /// <summary>The registrations of XMLReader's Program.cs, with the named client sent to <paramref name="api"/>.</summary>
    public static ServiceProvider XMLReaderServices(IConfiguration config, HttpMessageHandler api) =>
        Services(config, api, s => s.AddHostedService<Worker>().AddScoped<XmlService>().AddScoped<FeedFromLogsService>()
            .AddScoped<TaskService>().AddScoped<RootService>());

    /// <summary>The registrations of FeedFromV1's Program.cs, with the named client sent to <paramref name="api"/>.</summary>
    public static ServiceProvider FeedFromV1Services(IConfiguration config, HttpMessageHandler api) =>
        Services(config, api, s => s.AddHostedService<v1::FeedFromV1.Worker>().AddScoped<v1::FeedFromV1.Services.XmlService>()
            .AddScoped<v1::FeedFromV1.Services.FeedFromLogsService>().AddScoped<v1::FeedFromV1.Services.TaskService>()
            .AddScoped<v1::FeedFromV1.Services.RootService>());

    private static ServiceProvider Services(IConfiguration config, HttpMessageHandler api, Action<IServiceCollection> register)
    {
        var services = new ServiceCollection().AddSingleton(config).AddLogging();
        services.AddHttpClient("SYTENEX-REF-API", c =>
        {
            c.BaseAddress = new Uri(config["APIConfig:URL"] ?? "http://127.0.0.1/");
            c.DefaultRequestHeaders.Add("Authorization", $"Bearer {config["APIConfig:AuthToken"]}");
        }).ConfigurePrimaryHttpMessageHandler(() => api);
        register(services);
        return services.BuildServiceProvider();
    }

    public static async Task<IHostedService> StartWorker(ServiceProvider services)
    {
        var worker = services.GetServices<IHostedService>().Single();
        await worker.StartAsync(CancellationToken.None);
        return worker;
    }

    /// <summary>Waits until <paramref name="done"/> holds, at most thirty seconds.</summary>
    public static async Task Until(Func<bool> done)
    {
        for (var i = 0; i < 300 && !done(); i++) await Task.Delay(100);
    }
}
